/*
 * Extends the shared save state with the party and the battle time scale, moving both between this
 * object and the running game through RPGAgent. SetData copies the battle manager's time scalar,
 * the party state returned by RPGAgent.Party.ToState and the party's play time into this object.
 * Load runs base.Load and then pushes the same three values back. GetSummary builds an
 * RPGSaveStateSummary from the stored Party: per-member model lists, the first active member's
 * models as leader, and the money and steps.
 */
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Models.DataManagement;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.DataManagement
{
    /// <summary>
    /// Represents the data managed by the <see cref="RPGAgent"/>.
    /// </summary>
    public class RPGSaveState : SaveState
    {
        /// <summary>
        /// Starts as a new PartySaveState, so GetSummary, Load and LoadCore can reach Party on a
        /// save that SetData has never filled.
        /// </summary>
        private PartySaveState party = new PartySaveState();
        /// <summary>
        /// Gets or sets the state of the party.
        /// </summary>
        public PartySaveState Party { get => party; set => party = value; }

        /// <summary>
        /// Gets or sets the scalar to apply to time during battle.
        /// </summary>
        public float BattleUpdateTimeScalar { get; set; }

        /// <summary>
        /// Leaves UniqueID, Index, Created and Updated at their defaults; only Party starts
        /// non-empty.
        /// </summary>
        public RPGSaveState()
        {

        }

        /// <summary>
        /// Sets only the inherited identity and timestamps; BattleUpdateTimeScalar stays 0 and
        /// Party stays empty until SetData runs, so a Load before that would set the battle time
        /// scalar to 0.
        /// </summary>
        public RPGSaveState(Guid uniqueID, int index, DateTime created, DateTime updated)
        {
            UniqueID = uniqueID;
            Index = index;
            Created = created;
            Updated = updated;
        }

        /// <inheritdoc/>
        public override SaveStateSummary GetSummary()
        {
            RPGSaveStateSummary summary = new RPGSaveStateSummary();
            // The base summary fields are filled first, then the model lists are built from the
            // stored Party, not from the live party.
            SetSummaryData(summary);
            SetCharacterModels(summary);
            summary.Money = Party.Money;
            summary.Steps = Party.Steps;

            return summary;
        }

        /// <inheritdoc/>
        public override void Load()
        {
            base.Load();
            RPGAgent.BattleManager.UpdateTimeScalar = BattleUpdateTimeScalar;
            Party.Load();
            // Elapsed is the value SetData took from RPGAgent.Party.PlayTime, so play time makes a
            // round trip through the save.
            RPGAgent.Party.PlayTime = Elapsed;
        }

        /// <inheritdoc/>
        /// <remarks>Also takes what <see cref="Load"/> gives back: the battle time scaling, the party and the play time.</remarks>
        public override void SetData(bool includeSystemSettings)
        {
            base.SetData(includeSystemSettings);
            BattleUpdateTimeScalar = RPGAgent.BattleManager.UpdateTimeScalar;
            // Replaces the Party reference with whatever ToState returns rather than updating the
            // existing PartySaveState.
            Party = RPGAgent.Party.ToState();
            Elapsed = RPGAgent.Party.PlayTime;
        }

        /// <inheritdoc/>
        public override void LoadCore()
        {
            // Unlike Load, restores neither the battle time scalar nor the play time; only the
            // base data and the party's core data.
            base.LoadCore();
            Party.LoadCore();
        }

        /// <summary>
        /// Builds three lists per group with one entry per member, in member order, so index i of
        /// each list belongs to the same member. Example: 3 active members give three-entry active
        /// lists, and the leader models are those of member 0.
        /// </summary>
        private void SetCharacterModels(RPGSaveStateSummary summary)
        {
            List<CharacterModel> activeBattlerModels = new List<CharacterModel>();
            List<CharacterModel> activeCharacterModels = new List<CharacterModel>();
            List<CharacterModel> activePortraitModels = new List<CharacterModel>();

            List<CharacterModel> inactiveBattlerModels = new List<CharacterModel>();
            List<CharacterModel> inactiveCharacterModels = new List<CharacterModel>();
            List<CharacterModel> inactivePortraitModels = new List<CharacterModel>();

            // Count is an int? here; when ActiveMembers is null the comparison i < null is false,
            // the loop is skipped and the active lists stay empty.
            for (int i = 0; i < Party.ActiveMembers?.Count; i++)
            {
                activeBattlerModels.Add(Party.ActiveMembers[i].BattlerModel);
                activeCharacterModels.Add(Party.ActiveMembers[i].CharacterModel);
                activePortraitModels.Add(Party.ActiveMembers[i].PortraitModel);
            }

            for (int i = 0; i < Party.InactiveMembers?.Count; i++)
            {
                inactiveBattlerModels.Add(Party.InactiveMembers[i].BattlerModel);
                inactiveCharacterModels.Add(Party.InactiveMembers[i].CharacterModel);
                inactivePortraitModels.Add(Party.InactiveMembers[i].PortraitModel);
            }


            summary.ActiveBattlerModels = activeBattlerModels;
            summary.ActiveCharacterModels = activeCharacterModels;
            summary.ActivePortraitModels = activePortraitModels;

            summary.InactiveBattlerModels = inactiveBattlerModels;
            summary.InactiveCharacterModels = inactiveCharacterModels;
            summary.InactivePortraitModels = inactivePortraitModels;

            // With no active members all three leader models are null.
            summary.LeaderBattlerModel = activeBattlerModels.Count > 0 ? activeBattlerModels[0] : null;
            summary.LeaderCharacterModel = activeCharacterModels.Count > 0 ? activeCharacterModels[0] : null;
            summary.LeaderPortraitModel = activePortraitModels.Count > 0 ? activePortraitModels[0] : null;
        }
    }

    /// <summary>
    /// Listing view of a save, filled by RPGSaveState.GetSummary; the Active and Inactive triples
    /// are parallel by member index.
    /// </summary>
    public class RPGSaveStateSummary : SaveStateSummary
    {
        public IReadOnlyList<CharacterModel> ActiveBattlerModels { get; set; }

        public IReadOnlyList<CharacterModel> ActiveCharacterModels { get; set; }

        public IReadOnlyList<CharacterModel> ActivePortraitModels { get; set; }

        public IReadOnlyList<CharacterModel> InactiveBattlerModels { get; set; }

        public IReadOnlyList<CharacterModel> InactiveCharacterModels { get; set; }

        public IReadOnlyList<CharacterModel> InactivePortraitModels { get; set; }
        /// <summary>
        /// Null when the party has no active members.
        /// </summary>
        public CharacterModel LeaderBattlerModel { get; set; }

        public CharacterModel LeaderCharacterModel { get; set; }

        public CharacterModel LeaderPortraitModel { get; set; }

        public int Money { get; set; }

        public float Steps { get; set; }
    }
}
