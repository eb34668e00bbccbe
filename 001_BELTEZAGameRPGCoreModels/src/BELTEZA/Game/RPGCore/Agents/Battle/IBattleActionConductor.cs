/*
 * Battle action conductor contract that declares no members of its own; implementers satisfy only
 * what ICoreInterface requires.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.RPGCore.Agents.Battle
{
    public interface IBattleActionConductor : ICoreInterface
    {
    }
}
