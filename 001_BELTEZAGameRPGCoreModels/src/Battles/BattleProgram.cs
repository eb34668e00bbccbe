using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles.BattleConditions;
using BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Annotations;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    /// <summary>
    ///     Defines a battle program for an enemy or hero. A battle program consists of one battle progam element per action, which cumulatively form the AI for each enemy or hero.
    /// </summary>
    public class BattleProgram : Observable
    {
        #region Private Fields

        /// <summary>
        /// Conditions start as an empty collection, and an empty collection evaluates to false, so
        /// a new program is never valid until a condition is added.
        /// </summary>
        private BattleConditionCollection conditions = new();
        private BulkObservableCollection<BattleProgramElement> elements = new();
        private bool ignoresBattleUpdates = false;
        private bool isInterrupt = false;
        private bool preventsFurtherInterrupts = false;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets/sets the conditions that must be true for this battle program to be valid.
        /// </summary>
        public BattleConditionCollection Conditions
        {
            get => conditions;
            set => UpdateProperty(ref conditions, value);
        }

        /// <summary>
        ///     Gets/sets the elements involved in this battle program.
        /// </summary>
        public BulkObservableCollection<BattleProgramElement> Elements
        {
            get => elements;
            set => UpdateProperty(ref elements, value);
        }

        /// <summary>
        ///     Gets/sets whether or not this battle program ignores battle updates; if so, it will be selected regardless.
        /// </summary>
        public bool IgnoresBattleUpdates
        {
            get => ignoresBattleUpdates;
            set => UpdateProperty(ref ignoresBattleUpdates, value);
        }

        /// <summary>
        ///     Gets/sets whether or not this battle program is an interrupt; if so, this battle program will trigger if valid no matter what else was selected by ever battle program.
        /// </summary>
        public bool IsInterrupt
        {
            get => isInterrupt;
            set => UpdateProperty(ref isInterrupt, value);
        }

        /// <summary>
        ///     Gets/sets whether or not this battle program prevents interrupts from occurring; if set to true, all battle programs defined as interrupts will be ignored (unless <see cref="IgnoresBattleUpdates"/> is true).
        /// </summary>
        public bool PreventsFurtherInterrupts
        {
            get => preventsFurtherInterrupts;
            set => UpdateProperty(ref preventsFurtherInterrupts, value);
        }

        #endregion

        #region Public Functions

        /// <summary>
        ///     Gets the battle action for this program for an actor, based on the battle context.
        /// </summary>
        /// <param name="battler">The battler choosing the battle actions.</param>
        public IBattleAction[] GetBattleActions(IBattler battler)
        {
            // The array matches Elements by index; a slot holds whatever that element returns and
            // is passed on as is.
            IBattleAction[] actions = new IBattleAction[Elements.Count];
            for (int i = 0; i < Elements.Count; i++)
            {
                actions[i] = Elements[i].GetBattleAction(battler);
            }
            return actions;
        }

        /// <summary>
        ///     Verifies that this battle program is valid; all of the conditions given to be evaluated, as well as all of the elements being valid.
        /// </summary>
        /// <param name="battler">The battler to validate with.</param>
        public bool IsValid(IBattler battler)
        {
            // Conditions are checked first; element validity is looked at only when they pass, and
            // the first invalid element fails the whole program.
            if (conditions.Evaluate(battler))
            {
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (!Elements[i].IsValid())
                    {
                        return false;
                    }
                }
                // When the conditions pass and there are no elements, the program counts as valid
                // and will yield an empty action array.
                return true;
            }
            return false;
        }

        #endregion
    }
    
}
