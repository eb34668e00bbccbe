/*
 * Battle action manager contract adding no members beyond those inherited from ICoreInterface.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Agents;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.RPGCore.Agents.Battle
{
    public interface IBattleActionManager : ICoreInterface
    {
    }
}
