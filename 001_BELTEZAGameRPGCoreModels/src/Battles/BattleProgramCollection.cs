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
            // Programs are tried in list order and the first one that yields a usable action wins,
            // so the order sets priority.
            foreach (BattleProgram program in Programs)
            {
                if (program.IsValid(battler))
                {
                    IBattleAction[] actions = program.GetBattleActions(battler);
                    for (int i = 0; i < actions.Length; i++)
                    {
                        // An action counts as usable if it has at least one target or a coded
                        // action; a valid program whose actions are all unusable is skipped.
                        if (actions[i].Targets?.Length > 0 || actions[i].CodedAction != null)
                        {
                            return actions;
                        }
                    }
                }
            }

            // When no program gives a usable action, the result is a single action with only its
            // user set, so callers always receive at least one entry.
            IBattleAction noOpAction = GameAgent.Composer.CreateNew<IBattleAction>();
            noOpAction.User = battler;

            return new IBattleAction[]
            {
                noOpAction
            };
        }

        #endregion
    }
    
}
