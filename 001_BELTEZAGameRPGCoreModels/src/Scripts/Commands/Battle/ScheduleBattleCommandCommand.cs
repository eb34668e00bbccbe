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
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle
{
    /// <summary>
    /// Defines the complete programmatic instructions which dynamically schedule an instance of a <see cref="IBattleCommand" />
    /// to a designated <see cref="IBattler" />.
    /// </summary>
    [JsonTypeRegistry(typeof(ScheduleBattleCommandCommand), typeof(Command))]
    public class ScheduleBattleCommandCommand : BattleCommand, IUserInterfaceCommand, IContextualCommand
    {
        #region Fields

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
        /// Gets or sets the UUID representing the specific target to be scheduled when <xref href="BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle.ScheduleBattleCommandCommand.SelectAll" />
        /// and <xref href="BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle.ScheduleBattleCommandCommand.SelectRandom" /> are both
        /// disabled.
        /// </summary>
        public VariableOrValue TargetUniqueID
        {
            get => targetUniqueID;
            set => UpdateProperty(ref targetUniqueID, value);
        }

        #region Serialization Ignored

        /// <summary>
        /// Gets or sets the context the user interface hands over: the selected list item's
        /// <see cref="IBattleCommand" />, which is scheduled in place of the one named by
        /// <see cref="BattleCommandUniqueID" />.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public object Context { get; set; }

        /// <summary>
        /// Gets the path to the help topic for the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Schedule Battle Command";

        /// <summary>
        /// Gets the plain-text name of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Schedule Battle Command";

        /// <summary>
        /// Gets a value indicating the relative order of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ScheduleBattleCommandCommandOrder;

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Parameter passed related to the execution of the command.</param>
        public override void Execute(object? parameter)
        {
            // ds is null when the parameter is not a local data source. The null-conditional
            // accesses below then pass null for the local variables and switches instead of
            // throwing.
            var ds = parameter as ILocalDataSource;
            var slot = BattleCommandUniqueID.EvaluateString(ds?.Variables, GameAgent.GlobalData.Variables);
            // A battle command handed over as the context (the selected list item's) is scheduled;
            // otherwise the one the slot names. When there is neither, the command does nothing,
            // including the untargeting at the end.
            var targetBattleCommand = Context as IBattleCommand ?? (!string.IsNullOrEmpty(slot) && Guid.TryParse(slot, out var slotGuid) ? FindBattleCommand(slotGuid) : null);
            if (targetBattleCommand is not null)
            {
                // The action from the battle command is changed in place. Its User, UseScope
                // and possibly Targets are overwritten on every run.
                var action = targetBattleCommand.Action;
                action.User = RPGAgent.BattleManager.SchedulingBattler;
                action.UseScope = targetBattleCommand.UseScope;

                // A null SelectAll or SelectRandom counts as false.
                var doSelectAll = SelectAll?.Evaluate(ds?.Switches, GameAgent.GlobalData.Switches) ?? false;
                var doSelectRandom = SelectRandom?.Evaluate(ds?.Switches, GameAgent.GlobalData.Switches) ?? false;

                // AutoTarget takes precedence. When it is set, SelectAll, SelectRandom and
                // TargetUniqueID are all ignored and the battle manager chooses targets from
                // the scope.
                if (targetBattleCommand.AutoTarget)
                {
                    action.Targets = RPGAgent.BattleManager.SelectTargets(targetBattleCommand.UseScope, action.User);
                }
                else if (doSelectAll || doSelectRandom)
                {
                    var targets = new List<IBattler>(targetBattleCommand.Targets);
                    // SelectAll wins when both flags are true. The targets are copied into a
                    // list so Count and indexing are available for the random pick.
                    action.Targets = doSelectAll ? targets.ToArray() : [targets[MathAgent.RandomInteger(targets.Count)]];
                }
                else
                {
                    var targetSlot = TargetUniqueID.EvaluateString(ds?.Variables, GameAgent.GlobalData.Variables);
                    if (!string.IsNullOrEmpty(targetSlot) && Guid.TryParse(targetSlot, out var targetSlotGuid))
                    {
                        // Only battlers in the command's own Targets can match. Only the first
                        // match is used. If nothing matches, action.Targets is not assigned
                        // here.
                        foreach (var targetActor in targetBattleCommand.Targets)
                        {
                            if (targetActor.UniqueID == targetSlotGuid)
                            {
                                action.Targets = [targetActor];
                                break;
                            }
                        }
                    }
                }

                // A null Targets makes this comparison false, so the action is scheduled only
                // when at least one target was resolved.
                if (action.Targets?.Length > 0)
                {
                    RPGAgent.BattleManager.ScheduleBattleActions([action]);
                }

                // Every battler is untargeted afterwards, even when nothing was scheduled.
                // This clears highlights such as those set by ShowBattleCommandTargetsCommand.
                RPGAgent.BattleManager.Battlers.ForEach(i => i.Untarget());
            }
        }

        #endregion
    }
}
