/*
 * Holds the state of one encounter: the battle, the encounter group with its enemies, and step
 * progress against a frequency value.
 */
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Resources;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Agents.Encounters
{
    public interface IEncounterManager : ICoreInterface
    {
        Models.Battles.Battle Battle { get; set; }
        EncounterGroup Group { get; set; }
        List<Enemy> Enemies { get; set; }
        /// <summary>
        /// Stored as a float, so fractional steps can accumulate between encounters.
        /// </summary>
        float Steps { get; set; }
        float Frequency { get; set; }
    }
}
