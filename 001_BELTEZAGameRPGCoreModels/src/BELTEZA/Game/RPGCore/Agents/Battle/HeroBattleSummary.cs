/*
 * Records a hero's combined core and permanent statistic values at two points and derives their
 * per-key difference. Initialize must run first: it stores the hero and takes the before snapshot.
 * Calculate later reads that same hero for the after snapshot, then diffs the two. Each snapshot
 * and the difference are new dictionaries, so references taken earlier through the properties keep
 * the older values.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.RPGCore.Models.Statistics;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Contains information to describe a summary of battle for a hero.
/// </summary>
public class HeroBattleSummary : BaseModel<IHeroBattleSummary>, IHeroBattleSummary
{
    #region Fields

        /// <summary>
        /// Empty until Calculate runs, which replaces this dictionary rather than clearing it.
        /// </summary>
        private Dictionary<string, int> statisticsAfter = [];
        private Dictionary<string, int> statisticsBefore = [];
        private Dictionary<string, int> statisticsDifference = [];

    #endregion

    #region Essential members

        /// <summary>
        /// Gets the hero.
        /// </summary>
        public IHero Hero { get; private set; }

        /// <summary>
        /// Gets a hero's after battle statistics.
        /// </summary>
        public Dictionary<string, int> StatisticsAfter => statisticsAfter;

        /// <summary>
        /// Gets the hero's before battle statistics.
        /// </summary>
        public Dictionary<string, int> StatisticsBefore => statisticsBefore;

        /// <summary>
        /// Gets the hero's difference between the before and after statistics.
        /// </summary>
        public Dictionary<string, int> StatisticsDifference => statisticsDifference;

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        public Guid UniqueID { get; set; } = Guid.NewGuid();

        /// <inheritdoc />
        public bool IsSealed => false;

    #endregion

    #region Utility members (private)

        private Dictionary<string, int> CalculateDifference(
            Dictionary<string, int> before, Dictionary<string, int> after)
        {
            Dictionary<string, int> difference = [];
            // The keys to compare are the union of the before and after fields' keys, kept in
            // first-seen order with no duplicates.
            List<string> keys = new(statisticsBefore.Keys);
            foreach (string key in statisticsAfter.Keys)
            {
                if (!keys.Contains(key))
                {
                    keys.Add(key);
                }
            }

            foreach (string key in keys)
            {
                // A key found only in the before snapshot is recorded with its before value
                // unchanged. For example, before STR 4 and no STR after gives STR 4.
                if (!after.ContainsKey(key))
                {
                    difference.Add(key, before[key]);
                }
                else
                {
                    int value = after[key];
                    // A key missing from the before snapshot counts from zero. For example, before
                    // HP 10 and after HP 15 plus MP 3 give HP 5 and MP 3.
                    if (before.ContainsKey(key))
                    {
                        value -= before[key];
                    }

                    difference.Add(key, value);
                }
            }

            return difference;
        }

        private Dictionary<string, int> GetStatisticsValues(IStatisticsContainer statisticsContainer)
        {
            Dictionary<string, int> values = [];
            // Starts from the core provider's keys and adds permanent modifier keys not yet
            // listed, so a statistic present in either source appears once.
            List<string> keys = new(
                statisticsContainer.Statistics
                    .CoreStatisticsProvider.ValueModifiers.Keys);
            foreach (string key in statisticsContainer.Statistics
                         .PermanentModifiers.ValueModifiers.Keys)
            {
                if (!keys.Contains(key))
                {
                    keys.Add(key);
                }
            }

            foreach (string key in keys)
            {
                // The value is the sum of both sources. For example, core STR 10 plus permanent
                // STR 2 gives 12; a key in only one source takes that value alone.
                int value = 0;
                if (statisticsContainer.Statistics
                    .CoreStatisticsProvider.ValueModifiers.ContainsKey(key))
                {
                    value +=
                        statisticsContainer.Statistics
                            .CoreStatisticsProvider.ValueModifiers[key];
                }
                if (statisticsContainer.Statistics
                    .PermanentModifiers.ValueModifiers.ContainsKey(key))
                {
                    value +=
                        statisticsContainer.Statistics
                            .PermanentModifiers.ValueModifiers[key];
                }

                values.Add(key, value);
            }

            return values;
        }

    #endregion

    #region Utility methods

        /// <inheritdoc/>
        public void Calculate()
        {
            // Relies on Hero having been set by Initialize.
            statisticsAfter = GetStatisticsValues(Hero);
            statisticsDifference = CalculateDifference(statisticsBefore, statisticsAfter);
        }

        /// <inheritdoc/>
        public void Initialize(IHero hero)
        {
            Hero = hero;
            // The before snapshot is taken here and kept until the next Initialize.
            statisticsBefore = GetStatisticsValues(Hero);
        }

    #endregion
}
