/*
 * Troop encounter manager contract that declares no members of its own, relying only on
 * ICoreInterface's members.
 */
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.RPGCore.Agents.Encounters
{
    public interface ITroopEncounterManager : ICoreInterface
    {
    }
}
