using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Models.Database;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Database.Statistics
{
    /// <summary>
    /// Defines a list of statistics used in the statistics system database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Statistics.Statistic}" />
    public class StatisticDatabase : ObservableDatabaseSet<Statistic>
    {
        #region Fields

        /// <summary>
        /// The target prefix
        /// </summary>
        public const string TargetPrefix = "Target";

        /// <summary>
        /// The user prefix
        /// </summary>
        public const string UserPrefix = "User";

        #endregion

        /// <summary>
        /// Gets a collection of statistic formula names that matches the order of statistic statistics in the database.
        /// </summary>
        /// <param name="includeUser">If true, this collection will include user-prefixed names after regular 
        /// formula names.</param>
        /// <param name="includeTarget">If true, this collection will include target-prefixed names after
        /// user-prefixed names and regular formula names.</param>
        /// <returns>The statistic formula names including prefixes.</returns>
        public string[] GetFormulaNames(bool includeUser = false, bool includeTarget = false)
        {
            // The names follow the item order; a Store statistic adds a second entry right after
            // its own name, for example "hp" followed by "max_hp".
            var results = new List<string>();
            for(var i = 0; i < Items.Count; i++)
            {
                // Null entries and statistics without a formula name are left out, so indexes in
                // the result need not match indexes in Items.
                if(Items[i] != null &&
                    !string.IsNullOrEmpty(Items[i].FormulaName))
                {
                    results.Add(Items[i].FormulaName);
                    if(Items[i].Category == StatisticCategoryType.Store)
                    {
                        results.Add($"max_{Items[i].FormulaName}");
                    }
                }
            }

            // The prefixed names are built from the plain list only, so "User." and "Target."
            // copies never stack on each other. With plain names hp, max_hp and both flags set,
            // the result is hp, max_hp, User.hp, User.max_hp, Target.hp and Target.max_hp.
            var endResults = new List<string>(results);
            if(includeUser)
            {
                for(var i = 0; i < results.Count; i++)
                {
                    endResults.Add($"{UserPrefix}.{results[i]}");
                }
            }

            if(includeTarget)
            {
                for(var i = 0; i < results.Count; i++)
                {
                    endResults.Add($"{TargetPrefix}.{results[i]}");
                }
            }

            return endResults.ToArray();
        }
    }
}
