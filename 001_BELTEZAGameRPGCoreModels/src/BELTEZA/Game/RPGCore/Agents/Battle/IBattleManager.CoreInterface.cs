using BELTEZA.Game.RPGCore.Models;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.RPGCore.Agents.Battle
{
    /// <summary>
    /// Battle manager agent; it declares no members of its own, so any ICoreInterface
    /// implementation satisfies it.
    /// </summary>
    public partial interface IBattleManager : ICoreInterface
    {
    }
}
