using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    /// <summary>
    ///     Defines a collection of battle programs for combat against an enemy or hero. Only the first valid battle program will be used for determining battle actions, unless the battle program ignores battle updates.
    /// </summary>
    public class BattleProgramCollection : Observable
    {
        #region Private Fields

        private List<BattleProgram> programs = new();

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets/sets the battle programs.
        /// </summary>
        public List<BattleProgram> Programs
        {
            get => programs;
            set => UpdateProperty(ref programs, value);
        }

        #endregion

        #region Public Functions

        /// <summary>
        ///     Gets the valid battle actions from this battle program for an actor based on the battle context.
        /// </summary>
        /// <param name="battler">The battler to get the battle action specific to its context.</param>
        public IBattleAction[] GetBattleActions(IBattler battler)
        {
            // Programs other than interrupts are tried in list order and the first one that yields a
            // usable action wins, so the order sets priority; the battler's valid interrupts go first.
            foreach (BattleProgram program in Programs)
            {
                if (!program.IsInterrupt && program.IsValid(battler))
                {
                    IBattleAction[] actions = program.GetBattleActions(battler);
                    for (int i = 0; i < actions.Length; i++)
                    {
                        // An action counts as usable if it has at least one target or a coded
                        // action; a valid program whose actions are all unusable is skipped.
                        if (actions[i].Targets?.Length > 0 || actions[i].CodedAction != null)
                        {
                            return [.. battler.InterruptPrograms.GetInterruptActions(battler, program.PreventsFurtherInterrupts), .. actions];
                        }
                    }
                }
            }

            // When no program gives a usable action, the result is (after the interrupts) a single
            // action with only its user set, so callers always receive at least one entry.
            IBattleAction noOpAction = GameAgent.Composer.CreateNew<IBattleAction>();
            noOpAction.User = battler;

            return [.. battler.InterruptPrograms.GetInterruptActions(battler, false), noOpAction];
        }

        /// <summary>
        ///     Gets the actions of the valid interrupt programs, marked as interrupts. Once a program that prevents further interrupts was chosen or has triggered, only those that ignore battle updates trigger.
        /// </summary>
        /// <param name="battler">The battler to get the battle actions for.</param>
        /// <param name="isPrevented">Whether the chosen program prevents further interrupts.</param>
        public List<IBattleAction> GetInterruptActions(IBattler battler, bool isPrevented)
        {
            List<IBattleAction> interrupts = new();
            foreach (BattleProgram program in Programs)
            {
                if ((!isPrevented || program.IgnoresBattleUpdates) && program.IsValid(battler))
                {
                    isPrevented |= program.PreventsFurtherInterrupts;
                    foreach (IBattleAction action in program.GetBattleActions(battler))
                    {
                        action.IsInterrupt = true;
                        interrupts.Add(action);
                    }
                }
            }

            return interrupts;
        }

        #endregion
    }
    
}
