using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle
{
    /// <summary>
    /// Defines the complete programmatic instructions which display the targets of an <see cref="IBattleCommand" />
    /// currently scheduled.
    /// </summary>
    [JsonTypeRegistry(typeof(ShowBattleCommandTargetsCommand), typeof(Command))]
    public class ShowBattleCommandTargetsCommand : BattleCommand, IUserInterfaceCommand
    {
        #region Fields

        /// <summary>
        /// These settings match ScheduleBattleCommandCommand's, and its SortOrder of 101 places it
        /// right after that command.
        /// </summary>
        private VariableOrValue battleCommandUniqueID = 0;
        private SwitchOrValue selectAll = false;
        private SwitchOrValue selectRandom = false;
        private VariableOrValue targetUniqueID = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the UUID representing the <see cref="IBattleCommand" /> to be scheduled.
        /// </summary>
        public VariableOrValue BattleCommandUniqueID
        {
            get => battleCommandUniqueID;
            set => UpdateProperty(ref battleCommandUniqueID, value);
        }

        /// <summary>
        /// Gets or sets whether the battle command should be scheduled against all available targets.
        /// </summary>
        public SwitchOrValue SelectAll
        {
            get => selectAll;
            set => UpdateProperty(ref selectAll, value);
        }

        /// <summary>
        /// Gets or sets whether the battle command should be scheduled against a random member of the available targets.
        /// </summary>
        public SwitchOrValue SelectRandom
        {
            get => selectRandom;
            set => UpdateProperty(ref selectRandom, value);
        }

        /// <summary>
        /// Gets or sets the UUID representing the specific target when <xref href="BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle.ShowBattleCommandTargetsCommand.SelectAll" />
        /// and <xref href="BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle.ShowBattleCommandTargetsCommand.SelectRandom" /> are both
        /// disabled.
        /// </summary>
        public VariableOrValue TargetUniqueID
        {
            get => targetUniqueID;
            set => UpdateProperty(ref targetUniqueID, value);
        }

        #region Serialization Ignored

        /// <summary>
        /// Gets the plain-text name of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Show Battle Command Targets";

        /// <summary>
        /// Gets a value indicating the relative order of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ShowBattleCommandTargetsCommandOrder;

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Parameter passed related to the execution of the command.</param>
        public override void Execute(object? parameter)
        {
            // Unlike ScheduleBattleCommandCommand, this command requires a local data source. Any
            // other parameter makes it do nothing.
            if (parameter is ILocalDataSource ds)
            {
                var slot = BattleCommandUniqueID.EvaluateString(ds.Variables, GameAgent.GlobalData.Variables);
                if (!string.IsNullOrEmpty(slot) && Guid.TryParse(slot, out var slotGuid))
                {
                    var battleCommand = FindBattleCommand(slotGuid);
                    if (battleCommand is not null)
                    {
                        // The command's targets are cleared first so that an earlier highlight
                        // does not stay alongside the new one.
                        battleCommand.Targets.ForEach(i => i.Untarget());

                        // SelectRandom also highlights every target, because no random pick is
                        // made here. AutoTarget is not consulted.
                        if ((SelectAll?.Evaluate(ds.Switches, GameAgent.GlobalData.Switches) ?? false) || (SelectRandom?.Evaluate(ds.Switches, GameAgent.GlobalData.Switches) ?? false))
                        {
                            battleCommand.Targets.ForEach(i => i.Target(battleCommand.TargetingAnimation));
                        }
                        else
                        {
                            var targetSlot = TargetUniqueID.EvaluateString(ds.Variables, GameAgent.GlobalData.Variables);
                            if (!string.IsNullOrEmpty(targetSlot) && Guid.TryParse(targetSlot, out var targetSlotGuid))
                            {
                                // Only the first battler with the matching ID is highlighted. With
                                // no match, nothing stays highlighted after the clear above.
                                foreach (var targetActor in battleCommand.Targets)
                                {
                                    if (targetActor.UniqueID == targetSlotGuid)
                                    {
                                        targetActor.Target(battleCommand.TargetingAnimation);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
