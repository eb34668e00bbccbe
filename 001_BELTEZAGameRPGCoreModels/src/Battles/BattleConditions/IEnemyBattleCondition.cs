namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions;

/// <summary>
/// Marks a condition that tests the acting enemy battler, passed as its first parameter.
/// </summary>
public interface IEnemyBattleCondition
{
}
