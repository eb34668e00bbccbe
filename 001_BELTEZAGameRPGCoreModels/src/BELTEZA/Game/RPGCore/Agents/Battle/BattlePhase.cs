namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Describes the phase of a battle.
/// </summary>
public enum BattlePhase
{
    /// <summary>
    /// The battle is being introduced.
    /// </summary>
    Introduction = 0,

    /// <summary>
    /// The battle is active.
    /// </summary>
    Active = 1,

    /// <summary>
    /// The battle has been won.
    /// </summary>
    Victory = 2,

    /// <summary>
    /// The battle has been lost.
    /// </summary>
    Defeat = 3,
}
