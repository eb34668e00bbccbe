/*
 * Ties one database skill, chosen by ReferenceSkillIndex, to one party hero, chosen by
 * UniqueParentID, and keeps derived values such as IsUseable and GrowthToNextRank current. Setting
 * the index runs CacheSkill, which looks up the skill, builds a statistics provider when needed
 * and then calls CacheValues. CacheValues does nothing until the skill, the slot's statistics
 * container and the hero are all available; the hero is found lazily by scanning the party
 * members. The slot listens for StatisticsRecalculated on its own container and on the hero's
 * statistics and recomputes on each event, and ToState turns it into a saveable HeroSkillState.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;

namespace BELTEZA.Game.RPGCore.Models.Skills
{
    public class SkillSlot : Observable, IStatisticsContainer, ITagsContainer, IUniqueID
    {
        /// <summary>
        /// Reads from and writes through to the statistics container when one is set; the nullable
        /// field is the value only when Statistics is null, and an unset growth then reads as 0.
        /// </summary>
        public int Growth
        {
            get => Statistics != null ? Statistics.Growth : growth.GetValueOrDefault();
            set
            {
                if (UpdateProperty(ref growth, value) && Statistics != null)
                    Statistics.Growth = growth.Value;
            }
        }

        /// <summary>
        /// The getter resolves the hero on first use by matching UniqueParentID against the party
        /// members, then subscribes to its recalculation event and recomputes; a failed search
        /// caches nothing, so later reads search again. The setter moves the subscription from the
        /// old hero to the new one and writes the parent ID field directly, bypassing the
        /// UniqueParentID setter and its extra recompute.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public IHero Hero
        {
            get
            {
                if (hero == null && UniqueParentID != Guid.Empty)
                {
                    for (int i = 0; i < RPGAgent.Party.Members.Count; i++)
                    {
                        var member = RPGAgent.Party.Members[i];
                        if (member.UniqueID == UniqueParentID)
                        {
                            hero = member;
                            break;
                        }
                    }

                    if (hero == null)
                        return null;

                    hero.Statistics.StatisticsRecalculated += StatisticsChanged;
                    CacheValues();
                }
                return hero;
            }
            set
            {
                if (hero != null)
                    hero.Statistics.StatisticsRecalculated -= StatisticsChanged;

                hero = value;
                uniqueParentID = hero?.UniqueID ?? Guid.Empty;

                if (hero != null)
                {
                    hero.Statistics.StatisticsRecalculated += StatisticsChanged;
                    CacheValues();
                }
            }
        }

        public int Rank
        {
            get => Statistics != null ? Statistics.Rank : rank.GetValueOrDefault();
            set
            {
                if (UpdateProperty(ref rank, value) && Statistics != null)
                    Statistics.Rank = rank.Value;
            }
        }

        /// <summary>
        /// Starts at -1; each actual change re-resolves the skill through CacheSkill, while
        /// assigning the same index again does nothing.
        /// </summary>
        public int ReferenceSkillIndex
        {
            get => referenceSkillIndex;
            set
            {
                if (UpdateProperty(ref referenceSkillIndex, value))
                    CacheSkill();
            }
        }

        public StatisticsContainer Statistics
        {
            get => statisticsContainer;
            set
            {
                // The old container is captured before UpdateProperty replaces the field so its
                // handler can still be removed; otherwise the slot would keep reacting to a
                // container it no longer holds.
                var previousContainer = statisticsContainer;
                if (UpdateProperty(ref statisticsContainer, value))
                {
                    if (previousContainer != null)
                        previousContainer.StatisticsRecalculated -= StatisticsChanged;

                    if (statisticsContainer != null)
                        statisticsContainer.StatisticsRecalculated += StatisticsChanged;

                    CacheValues();
                }
            }
        }

        public Tags Tags { get; set; } = new Tags();

        public Guid UniqueID { get; set; }

        /// <summary>
        /// A change reruns CacheValues, which reads Hero and so starts the party search when no
        /// hero is cached yet.
        /// </summary>
        public Guid UniqueParentID
        {
            get => uniqueParentID; set
            {
                if (UpdateProperty(ref uniqueParentID, value))
                    CacheValues();
            }
        }

        public int Uses
        {
            get => uses;
            set => UpdateProperty(ref uses, value);
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool AutoTarget => Skill?.AutoTarget == true;

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public string Description => Skill?.Description;

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsUseable { get; private set; }

        /// <summary>
        /// False whenever no hero resolves; IsUseable itself is only recomputed when a hero is
        /// present.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsUseableInBattle { get => Hero != null && IsUseable && Skill?.IsUsedInBattle == true; }

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsUseableInMenu { get => Hero != null && IsUseable && Skill?.IsUsedInMenu == true; }

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public int GrowthToNextRank { get; private set; }

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public int Icon { get => Skill?.Icon ?? -1; }

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsItemUse { get => Skill?.IsUseItem == true; }

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public string Name { get => Skill?.Name; }

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Skill Skill { get; private set; }

        [System.Text.Json.Serialization.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public int SkillType { get => Skill?.SkillType ?? -1; }

        private int? growth;
        private IHero hero;
        private int? rank;
        private int referenceSkillIndex = -1;
        private StatisticsContainer statisticsContainer;
        private Guid uniqueParentID;
        private int uses;

        /// <summary>
        /// Assigning Statistics here subscribes the slot to the new container; CacheValues returns
        /// at once because no skill is set yet.
        /// </summary>
        public SkillSlot()
        {
            UniqueID = Guid.NewGuid();

            Statistics = new StatisticsContainer();
        }

        public void Refresh()
        {
            CacheValues();
        }

        /// <summary>
        /// Snapshots the slot for saving; Values holds the permanent modifiers only when they are a
        /// PermanentStatisticsProvider, otherwise null, and Statistics must be non-null because the
        /// loop below reads Statistics.Current directly.
        /// </summary>
        public HeroSkillState ToState()
        {
            var state = new HeroSkillState()
            {
                Growth = Growth,
                Rank = Rank,
                ReferenceIndex = ReferenceSkillIndex,
                Tags = Tags,
                UniqueID = UniqueID,
                Uses = Uses,
                Values = Statistics?.PermanentModifiers as PermanentStatisticsProvider,
            };

            // For each current key with the max_ prefix, the value of the unprefixed key is stored
            // under the unprefixed name; for example, keys max_x and x give StoreValues["x"] =
            // Current["x"], and keys without a max_ partner are not stored.
            state.StoreValues.Clear();
            foreach (var key in Statistics.Current.Keys)
            {
                if (key.StartsWith("max_"))
                {
                    var k = key.Remove(0, "max_".Length);
                    state.StoreValues.Add(k, Statistics.Current[k]);
                }
            }

            return state;
        }

        /// <summary>
        /// Looks up the skill by index, then replaces the core statistics provider only when there
        /// is none or it belongs to another index, carrying over the current growth and rank and
        /// the lower-cased formula names of the growth and rank statistics named by the skill's
        /// table; it finishes with CacheValues.
        /// </summary>
        private void CacheSkill()
        {
            Skill = RPGAgent.Database.Skills.GetValueAtIndexOrDefault(ReferenceSkillIndex);

            if (Statistics.CoreStatisticsProvider == null || 
                Statistics.CoreStatisticsProvider.Index != ReferenceSkillIndex)
            {
                Statistics.CoreStatisticsProvider = new SkillStatisticsProvider()
                {
                    Index = ReferenceSkillIndex,
                    Growth = Growth,
                    GrowthFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(Skill.StatisticsTable.GrowthIndex)?.FormulaName?.ToLower(),
                    RankFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(Skill.StatisticsTable.RankIndex)?.FormulaName?.ToLower(),
                    Rank = Rank,
                };
            }

            CacheValues();
        }

        private void CacheValues()
        {
            // Returning early leaves IsUseable and GrowthToNextRank at their previous values.
            if (Skill == null || Statistics == null || Hero == null)
                return;

            var equipStats = Skill.UserEffectTable.CalculateUserStatisticEffects(Statistics, Hero?.Statistics, null);
            IsUseable = true;

            // The check runs on a copy of the hero's current statistics, so the trial effects
            // never change the hero's real values.
            var clonedStats = new Dictionary<string, int>(Hero.Statistics.Current);
            foreach (var e in equipStats)
            {
                clonedStats.AddOrIncrement(e.Key, e.Value);

                // An effect on a max_ key is checked against the statistic whose formula name is
                // the key without the prefix, but the compared value is still the one under the
                // full key; keys with no matching statistic are not checked.
                string key = e.Key;
                if (key.StartsWith("max_"))
                    key = key.Substring("max_".Length);

                Statistic stat = null;
                for (int i = 0; i < RPGAgent.Database.Statistics.Items.Count; i++)
                {
                    var statistic = RPGAgent.Database.Statistics.Items[i];
                    if (statistic.FormulaName == key)
                    {
                        stat = statistic;
                        break;
                    }
                }

                if (stat != null)
                {
                    // Example with a minimum of 0: a combined value of 0 passes normally but fails
                    // when RequiresUserCost is set, since it is not strictly above 0; the first
                    // failure stops the loop.
                    if (clonedStats[e.Key] < stat.Minimum || (Skill.RequiresUserCost && !(clonedStats[e.Key] > stat.Minimum)))
                    {
                        IsUseable = false;
                        break;
                    }
                }
            }

            int growthToNextRank = 0;
            // At or above the table's maximum rank, or when no row has the next rank, the result
            // stays 0.
            if (Statistics.Rank < Skill.StatisticsTable.MaximumRank)
            {
                for (int i = 0; i < Skill.StatisticsTable.Rows.Count; i++)
                {
                    var row = Skill.StatisticsTable.Rows[i];
                    // Example: at rank 2 with growth 40 the rank 3 row is used, and if its growth
                    // value is 100 the result is 60.
                    if (row.Rank == Statistics.Rank + 1)
                    {
                        // Takes column 1 of the next rank's row and subtracts the current growth.
                        growthToNextRank = row.Values[StatisticsRow.GrowthIndex] - Statistics.Growth;
                        break;
                    }
                }
            }

            // Special case: If we have a valid skill type, check to see wether we have the proper type to use the skill!
            if (IsUseable && Skill != null && Skill.SkillType >= 0 && Hero != null && !Hero.SkillTypes.ContainsItem(Skill.SkillType))
                IsUseable = false;

            // Stored even when the usability checks failed, since the growth figure does not
            // depend on them.
            GrowthToNextRank = growthToNextRank;
        }

        /// <summary>
        /// Builds a new map from property type to property names on each call; both the string and
        /// the int entry list only Tags.
        /// </summary>
        public static Dictionary<Type, List<string>> GetTemplatedProperties()
        {
            Dictionary<Type, List<string>> dictionary = new Dictionary<Type, List<string>>();
            dictionary.Add(typeof(string), new List<string>()
            {
                nameof(Tags),
            });

            dictionary.Add(typeof(int), new List<string>()
            {
                nameof(Tags),
            });

            return dictionary;
        }

        /// <summary>
        /// Shared handler for the slot container's and the hero's recalculation events; each event
        /// reruns the whole CacheValues.
        /// </summary>
        private void StatisticsChanged(object sender, EventArgs e)
        {
            CacheValues();
        }
    }

    /// <summary>
    /// Orders slots by ascending skill index; both arguments must be non-null because their index
    /// is read directly, and the static Instance can be reused for every sort.
    /// </summary>
    public class SortedSkillSlotComparison : IComparer<SkillSlot>
    {
        public static SortedSkillSlotComparison Instance { get; } = new SortedSkillSlotComparison();

        public int Compare(SkillSlot x, SkillSlot y)
        {
            return x.ReferenceSkillIndex.CompareTo(y.ReferenceSkillIndex);
        }
    }
}
