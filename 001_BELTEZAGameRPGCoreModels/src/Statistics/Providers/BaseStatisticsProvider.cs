/*
 * Holds the shared base for statistics providers: lookups from formula name to Statistic that
 * every instance shares, plus change events that subclasses raise. Each of the four static lookups
 * scans RPGAgent.Database.Statistics.Items on its first read, under one shared lock, and caches
 * the result. The backing fields are private and never reset here, so statistics added to the
 * database later are not picked up. EquipmentSlots, ItemTypes, SkillTypes and TileTags read null
 * and drop any value set unless a subclass overrides them. Subclasses call RaiseValuesChanged
 * after a change, and it fires only while IsValid and IsActive both hold.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public abstract class BaseStatisticsProvider : IStatisticsProvider
    {
        /// <summary>
        /// One lock guards the building of all four static caches, so concurrent first reads build
        /// each dictionary only once. After building, callers read the returned instance outside
        /// the lock.
        /// </summary>
        private static readonly object SyncObject = new object();
        /// <summary>
        /// Keyed by FormulaName. Each Store-category entry appears twice, under its own name and
        /// with a max_ prefix, and both keys point at the same Statistic.
        /// </summary>
        private static Dictionary<string, Statistic> allStatistics;
        private static Dictionary<string, Statistic> growthStatistics;
        private static Dictionary<string, Statistic> rankStatistics;
        private static Dictionary<string, Statistic> storeStatistics;
        public Guid ID { get; set; } = Guid.NewGuid();

        public static IReadOnlyDictionary<string, Statistic> AllStatistics
        {
            get
            {
                lock (SyncObject)
                {
                    if (allStatistics == null)
                    {
                        // Statistics with a null or empty FormulaName are skipped. Dictionary.Add
                        // throws ArgumentException on a repeated key, so a read fails if two
                        // statistics share a formula name or if one is literally named max_x
                        // alongside a Store statistic x. The field is assigned before the loop, so
                        // after such a throw later reads return the partly filled dictionary.
                        allStatistics = [];
                        for (int i = 0; i < RPGAgent.Database.Statistics.Items.Count; i++)
                        {
                            Statistic statistic = RPGAgent.Database.Statistics.Items[i];
                            if (string.IsNullOrEmpty(statistic.FormulaName))
                                continue;
                            allStatistics.Add(statistic.FormulaName, statistic);
                            // Also allow max versions of store statistics to be used and interpreted as the default
                            if (statistic.Category == StatisticCategoryType.Store)
                                allStatistics.Add("max_" + statistic.FormulaName, statistic);
                        }
                    }
                    return allStatistics;
                }
            }
        }
        public static IReadOnlyDictionary<string, Statistic> GrowthStatistics
        {
            get
            {
                lock (SyncObject)
                {
                    if (growthStatistics == null)
                    {
                        // This is the same scan as AllStatistics, but it keeps only
                        // Growth-category statistics and adds no max_ alias.
                        growthStatistics = [];
                        for (int i = 0; i < RPGAgent.Database.Statistics.Items.Count; i++)
                        {
                            Statistic statistic = RPGAgent.Database.Statistics.Items[i];
                            if (string.IsNullOrEmpty(statistic.FormulaName))
                                continue;
                            if (statistic.Category == StatisticCategoryType.Growth)
                                growthStatistics.Add(statistic.FormulaName, statistic);
                        }
                    }
                    return growthStatistics;
                }
            }
        }
        public static IReadOnlyDictionary<string, Statistic> RankStatistics
        {
            get
            {
                lock (SyncObject)
                {
                    if (rankStatistics == null)
                    {
                        // It keeps only Rank-category statistics.
                        rankStatistics = [];
                        for (int i = 0; i < RPGAgent.Database.Statistics.Items.Count; i++)
                        {
                            Statistic statistic = RPGAgent.Database.Statistics.Items[i];
                            if (string.IsNullOrEmpty(statistic.FormulaName))
                                continue;
                            if (statistic.Category == StatisticCategoryType.Rank)
                                rankStatistics.Add(statistic.FormulaName, statistic);
                        }
                    }
                    return rankStatistics;
                }
            }
        }
        public static IReadOnlyDictionary<string, Statistic> StoreStatistics
        {
            get
            {
                lock (SyncObject)
                {
                    if (storeStatistics == null)
                    {
                        // It keeps only Store-category statistics under their plain names.
                        // PermanentStatisticsProvider checks this lookup to redirect modifiers to
                        // the max_ key.
                        storeStatistics = [];
                        for (int i = 0; i < RPGAgent.Database.Statistics.Items.Count; i++)
                        {
                            Statistic statistic = RPGAgent.Database.Statistics.Items[i];
                            if (string.IsNullOrEmpty(statistic.FormulaName))
                                continue;
                            if (statistic.Category == StatisticCategoryType.Store)
                                storeStatistics.Add(statistic.FormulaName, statistic);
                        }
                    }
                    return storeStatistics;
                }
            }
        }
        /// <summary>
        /// Both Newtonsoft and System.Text.Json skip this property. The same null-by-default,
        /// discard-on-set pattern applies to ItemTypes, SkillTypes and TileTags.
        /// </summary>
        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public virtual IReadOnlyDictionary<int, int> EquipmentSlots
        {
            get => null;
            set
            {
            }
        }
        public abstract int Growth { get; set; }
        public string GrowthFormulaName { get; set; }
        public abstract int Index { get; set; }
        public abstract bool IsActive { get; set; }
        public virtual bool IsTransient { get; set; } = false;
        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public virtual IReadOnlyDictionary<int, int> ItemTypes
        {
            get => null;
            set
            {
            }
        }

        public abstract int Order { get; }
        public abstract IReadOnlyDictionary<string, float> PhysicsPropertiesModifiers { get; set; }
        public abstract int Rank { get; set; }
        public string RankFormulaName { get; set; }

        public abstract IReadOnlyDictionary<string, float> ScaleModifiers { get; set; }

        public abstract string Slot { get; }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public virtual IReadOnlyDictionary<int, int> SkillTypes
        {
            get => null;
            set
            {
            }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public virtual IReadOnlyDictionary<int, int> TileTags
        {
            get => null;
            set
            {
            }
        }
        public abstract IReadOnlyDictionary<string, int> ValueModifiers { get; set; }

        public event EventHandler<SkillChangedEventArgs> SkillsChanged;
        public event EventHandler ValuesChanged;
        public virtual void AddToValueModifier(string formulaName, int value)
        {
        }

        public virtual void SetScalarModifier(string formulaName, float value)
        {
        }

        public virtual void SetValueModifier(string formulaName, int value)
        {
        }

        /// <summary>
        /// Subclasses override this to suppress ValuesChanged notifications; the base accepts every
        /// state.
        /// </summary>
        protected virtual bool IsValid() => true;
        /// <summary>
        /// The event is raised with this provider as sender. Unlike ValuesChanged, it does not
        /// check IsValid or IsActive.
        /// </summary>
        protected void RaiseSkillChanged(SkillChangedEventArgs e)
        {
            SkillsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Nothing is raised while the provider is inactive or invalid, and this method does not
        /// report those changes later.
        /// </summary>
        protected virtual void RaiseValuesChanged()
        {
            if (IsValid() && IsActive)
            {
                ValuesChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
