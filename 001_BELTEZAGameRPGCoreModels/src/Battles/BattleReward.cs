using BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    /// <summary>
    ///     Defines a reward for a battle. 
    /// </summary>
    public class BattleReward : Observable
    {
        #region Private Fields

        /// <summary>
        /// Both start empty rather than null; the empty condition collection evaluates to false.
        /// </summary>
        private BattleConditionCollection conditions = new();
        private BulkObservableCollection<BattleRewardElement> elements = new();

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets/sets the conditions that need to be set prior to this battle reward being given.
        /// </summary>
        public BattleConditionCollection Conditions
        {
            get => conditions;
            set => UpdateProperty(ref conditions, value);
        }

        /// <summary>
        ///     Gets/sets the battle reward elements for this battle reward.
        /// </summary>
        public BulkObservableCollection<BattleRewardElement> Elements
        {
            get => elements;
            set => UpdateProperty(ref elements, value);
        }

        #endregion
    }
}
