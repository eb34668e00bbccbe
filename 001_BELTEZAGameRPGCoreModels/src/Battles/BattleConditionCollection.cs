using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Battles.BattleConditions;
using BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    /// <summary>
    ///     Defines a collection of battle conditions; whether it is all of these conditions are true or just one of them, this is considered a single condition.
    /// </summary>
    public class BattleConditionCollection : Observable
    {
        #region Public Properties

        /// <summary>
        ///     Gets/sets the battle conditions being evaluated.
        /// </summary>
        public BulkObservableCollection<BattleCondition> Conditions
        {
            get => conditions;
            set => UpdateProperty(ref conditions, value);
        }

        /// <summary>
        ///     Gets/sets whether or not <see cref="IsAll"/> vs <see cref="IsAny"/>. All is AND, Any is OR. 
        /// </summary>
        public bool IsAll
        {
            get => isAll;
            // IsAny is only the inverse of IsAll, so both change notices are raised here; its own
            // setter routes through this one.
            set => UpdateProperty(ref isAll, value, nameof(IsAll), nameof(IsAny));
        }

        /// <summary>
        ///     Gets/sets whether or not <see cref="IsAny"/> vs <see cref="IsAll"/>. Any is OR, All is AND. 
        /// </summary>
        public bool IsAny
        {
            get => !IsAll;
            set => IsAll = !value;
        }

        #endregion

        #region Private Fields

        private BulkObservableCollection<BattleCondition> conditions = new();
        private bool isAll;

        #endregion

        #region Public Functions

        /// <summary>
        ///     Evaluates whether or not this condition is met.
        /// </summary>
        /// <param name="parameters">The actor to use for comparison.</param>
        public bool Evaluate(params object[] parameters)
        {
            // A null or empty list evaluates to false whether the mode is All or Any, so an empty
            // collection never passes.
            if (Conditions?.Count > 0)
            {
                foreach (BattleCondition condition in Conditions)
                {
                    // Is this condition true?
                    if (condition.Evaluate(parameters))
                    {
                        // Any returns on the first true and All returns on the first false;
                        // conditions after that point are never evaluated.
                        if (IsAny)
                        {
                            // It's either any, so one good condition means we're done
                            return true;
                        }
                    }
                    else if (IsAll)
                    {
                        // It's either all, so a single false condition means we're done
                        return false;
                    }
                }
                // Reached only when no early exit happened: in All mode every condition held, and
                // in Any mode none did.
                return IsAll;
            }
            return false;
        }

        #endregion
    }
}
