/*
 * Keeps one character's statistics. A core provider, a permanent-modifier provider, class
 * providers, transient providers and trait-effect providers all feed Recalculate, which rebuilds
 * the Current table and the derived slot, item-type, skill-type and tile-tag lists. A successful
 * Add and every Remove subscribe or unsubscribe the provider's events and end with a full
 * Recalculate, and any subscribed provider's ValuesChanged triggers one too. Direct edits such as
 * AddValue, AddScale and SetValue either write store statistics straight into Current or fold the
 * change into the permanent modifiers. Status effects enter as trait-effect providers: adding one
 * can evict mutually exclusive effects, and removing one runs its exit trait table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.RPGCore.Extensions;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;
using System.Numerics;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public class StatisticsContainer : Observable
    {
        /// <summary>
        /// ClassesChanged fires on each class provider added or removed. EquipmentSlotsChanged,
        /// ItemTypesChanged, SkillTypesChanged and TileTagsChanged fire from Recalculate only when
        /// the set of keys with a positive total differs from the previous list.
        /// </summary>
        public event EventHandler ClassesChanged;
        public event EventHandler EquipmentSlotsChanged;
        public event EventHandler ItemTypesChanged;
        public event EventHandler PhysicsPropertiesChanged;
        /// <summary>
        /// Carries two kinds of change: skill changes forwarded from providers, with the provider
        /// as sender, and changes built from Skill rows of a trait table, with this container as
        /// sender.
        /// </summary>
        public event EventHandler<SkillChangedEventArgs> SkillsChanged;
        public event EventHandler SkillTypesChanged;
        /// <summary>
        /// Raised at the end of every Recalculate and also by direct mutators such as AddValue that
        /// only edit Current without a rebuild, so a listener cannot assume the tables were
        /// rebuilt.
        /// </summary>
        public event EventHandler StatisticsRecalculated;
        public event EventHandler StatusEffectsChanged;
        public event EventHandler TileTagsChanged;
        public event EventHandler<TraitEffectPublishedArgs> TraitEffectPublished;

        /// <summary>
        /// A single shared instance built by the normal constructor; its state is as mutable as
        /// that of any other container.
        /// </summary>
        public static readonly StatisticsContainer Empty = new();

        private IStatisticsProvider coreStatisticsProvider, permanentModifiers;
        /// <summary>
        /// Final statistic values after every provider, scale and clamp. Store statistics here also
        /// hold live amounts that Recalculate carries across rebuilds.
        /// </summary>
        private Dictionary<string, int> current = new();

        /// <summary>
        /// Parallel to classModifiers: each successful class Add appends the database class here
        /// and its provider there.
        /// </summary>
        private List<Class> classes = new();
        private Dictionary<int, int> currentEquipmentSlots = new(), currentItemTypes = new(), currentSkillTypes = new(), currentTileTags = new();
        private Dictionary<string, float> currentPhysicsProperties = new(), currentScales = new();
        /// <summary>
        /// Sum of the core, permanent and class value modifiers before any scale; Current starts
        /// each rebuild as a copy of it.
        /// </summary>
        private Dictionary<string, int> currentValues = new();
        private List<IStatisticsProvider> classModifiers = new();
        /// <summary>
        /// Keys whose total in the matching current dictionary is positive. Recalculate replaces
        /// each list with a new one, rather than editing it, when the set changes.
        /// </summary>
        private List<int> equipmentSlots = new(), itemTypes = new(), skillTypes = new(), tileTags = new();
        private List<StatusEffect> statusEffects = new();
        private List<ITraitEffectOccurrenceProvider> traitEffectProviders = new();
        private List<IStatisticsProvider> transientModifiers = new();

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyList<Class> Classes => classes;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyList<IStatisticsProvider> ClassModifiers => classModifiers;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IStatisticsProvider CoreStatisticsProvider
        {
            get => coreStatisticsProvider;
            set
            {
                // Reassigning the same provider does nothing, so its handlers are never subscribed
                // twice.
                if (coreStatisticsProvider == value)
                    return;

                if (coreStatisticsProvider != null)
                {
                    // Old handlers are detached before the swap so a discarded provider no longer
                    // triggers rebuilds.
                    coreStatisticsProvider.SkillsChanged -= ProviderSkillsChanged;
                    coreStatisticsProvider.ValuesChanged -= ProviderValuesChanged;
                }

                coreStatisticsProvider = value;

                if (coreStatisticsProvider != null)
                {
                    coreStatisticsProvider.SkillsChanged += ProviderSkillsChanged;
                    coreStatisticsProvider.ValuesChanged += ProviderValuesChanged;
                }

                // Runs even for a null provider, which drops the old core contributions from
                // Current.
                Recalculate();
            }
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<string, int> Current => current;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<int, int> CurrentEquipmentSlots => currentEquipmentSlots;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<int, int> CurrentItemTypes => currentItemTypes;

        /// <summary>
        /// This property, like EquipmentSlots, ItemTypes, SkillTypes, StatusEffects and TileTags,
        /// carries no JsonIgnore, so both serializers include it by default.
        /// </summary>
        public IReadOnlyDictionary<string, float> CurrentPhysicsProperties => currentPhysicsProperties;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<string, float> CurrentScales => currentScales;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<int, int> CurrentSkillTypes => currentSkillTypes;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<int, int> CurrentTileTags => currentTileTags;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<string, int> CurrentValues => currentValues;

        public IReadOnlyList<int> EquipmentSlots => equipmentSlots;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int Growth
        {
            // Rank and Growth pass through to the core provider; without one they read 0 and
            // writes are dropped.
            get => CoreStatisticsProvider?.Growth ?? 0;
            set
            {
                if (CoreStatisticsProvider != null)
                    CoreStatisticsProvider.Growth = value;
            }
        }

        public IReadOnlyList<int> ItemTypes => itemTypes;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IStatisticsProvider PermanentModifiers
        {
            get => permanentModifiers;
            set
            {
                if (permanentModifiers == value)
                    return;

                // Only ValuesChanged is wired for the permanent provider, so its skill changes are
                // not forwarded.
                if (permanentModifiers != null)
                    permanentModifiers.ValuesChanged -= ProviderValuesChanged;

                permanentModifiers = value;

                if (permanentModifiers != null)
                    permanentModifiers.ValuesChanged += ProviderValuesChanged;

                Recalculate();
            }
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int Rank
        {
            get => CoreStatisticsProvider?.Rank ?? 0;
            set
            {
                if (CoreStatisticsProvider != null)
                    CoreStatisticsProvider.Rank = value;
            }
        }

        public IReadOnlyList<int> SkillTypes => skillTypes;

        public IReadOnlyList<StatusEffect> StatusEffects => statusEffects;

        public IReadOnlyList<int> TileTags => tileTags;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyList<ITraitEffectOccurrenceProvider> TraitEffectProviders => traitEffectProviders;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyList<IStatisticsProvider> TransientModifiers => transientModifiers;

        public StatisticsContainer()
        {
            // Going through the setter subscribes to the provider and runs a first Recalculate
            // while there is no core provider; Apply skips the null core.
            PermanentModifiers = new PermanentStatisticsProvider();
        }

        public bool Add(IStatisticsProvider provider)
        {
            // IsProviderValid does more than check. For a status-effect provider it already evicts
            // conflicting effects, calls Setup and records the effect.
            if (!IsProviderValid(provider))
                return false;

            // Class providers are tracked separately from transients, even when they are
            // transient. A value change on a class provider, such as a new rank, recalculates.
            if (provider is ClassStatisticsProvider classStatisticsProvider)
            {
                // The class is looked up by the provider's Index; IsProviderValid has already
                // refused a missing or already-held class.
                var @class = RPGAgent.Database.Classes.GetValueAtIndexOrDefault(classStatisticsProvider.Index);
                classes.Add(@class);

                classModifiers.Add(classStatisticsProvider);
                classStatisticsProvider.SkillsChanged += ProviderSkillsChanged;
                classStatisticsProvider.ValuesChanged += ProviderValuesChanged;
                ClassesChanged?.Invoke(this, EventArgs.Empty);
            }
            else if (provider.IsTransient)
            {
                // Transient providers are subscribed for both skills and values. A provider that
                // is neither class nor transient is kept in neither list, and contributes only
                // through the trait registration and store-statistic deltas below.
                provider.SkillsChanged += ProviderSkillsChanged;
                provider.ValuesChanged += ProviderValuesChanged;
                transientModifiers.Add(provider);
            }

            // Trait-effect providers are registered in addition to, not instead of, the class or
            // transient lists; Remove undoes each registration separately.
            if (provider is ITraitEffectOccurrenceProvider traitEffectProvider)
            {
                traitEffectProvider.TraitsEffectEnded += ProviderTraitsEffectEnded;
                traitEffectProvider.TraitEffectOccurred += ProviderTraitEffectsOccurred;
                traitEffectProviders.Add(traitEffectProvider);
            }

            // Store-statistic modifiers are applied once as deltas through AddValue, because
            // Recalculate writes saved store amounts back over whatever providers contribute for
            // them. Example: a provider with hp +30 raises hp from 50 to 80, capped at max_hp.
            if (provider.ValueModifiers?.Count > 0)
            {
                foreach (var pair in provider.ValueModifiers)
                {
                    if (BaseStatisticsProvider.StoreStatistics.ContainsKey(pair.Key))
                        AddValue(pair.Key, pair.Value);
                }
            }

            Recalculate();

            return true;
        }

        public void AddEquipmentSlot(int equipmentSlot, int modifier)
        {
            // The permanent provider's dictionary is copied, changed and assigned back as a new
            // instance instead of being edited in place. Trait rows pass 1 to grant and -1 to take
            // back, and the derived slot list counts a slot only while its total is above zero.
            var equipmentSlots = new Dictionary<int, int>(PermanentModifiers.EquipmentSlots);
            equipmentSlots.AddOrIncrement(equipmentSlot, modifier);

            PermanentModifiers.EquipmentSlots = equipmentSlots;
            // No Recalculate is called here, so EquipmentSlots only reflects the change once a
            // rebuild runs.
            StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
        }

        public void AddItemType(int itemType, int modifier)
        {
            var itemTypes = new Dictionary<int, int>(PermanentModifiers.ItemTypes);
            itemTypes.AddOrIncrement(itemType, modifier);

            PermanentModifiers.ItemTypes = itemTypes;
            StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
        }

        public void AddPhysicsProperty(string formulaName, float scale)
        {
            var values = new Dictionary<string, float>(PermanentModifiers.PhysicsPropertiesModifiers);
            // Physics property modifiers are combined through AddOrMultiply rather than summed,
            // into a copy that replaces the permanent provider's dictionary.
            values.AddOrMultiply(formulaName, scale, true);

            PermanentModifiers.PhysicsPropertiesModifiers = values;
            PhysicsPropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void AddScale(string formulaName, float scale)
        {
            string maximum = ("max_" + formulaName);

            if (BaseStatisticsProvider.StoreStatistics.ContainsKey(formulaName))
            {
                // For store statistics the scale is a fraction of the maximum, applied directly to
                // Current. Example: max_hp 200, hp 50 and scale 0.25 give change 50, so hp becomes
                // 100; it never goes above 200 or below the statistic Minimum.
                int change = (int)(current[maximum] * scale);
                current[formulaName] = Math.Max(BaseStatisticsProvider.StoreStatistics[formulaName].Minimum, Math.Min(current[formulaName] + change, current[maximum]));
            }
            else
            {
                // Other statistics scale their current value and add the result as a permanent
                // modifier, truncating toward zero. Example: attack 40 with scale 0.5 adds 20,
                // then Recalculate rebuilds.
                int change = (int)(current[formulaName] * scale);
                PermanentModifiers.AddToValueModifier(formulaName, change);

                Recalculate();
            }

            StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
        }

        public void AddScales(IDictionary<string, float> values)
        {
            // Unlike AddScale, the change is a fraction of the current amount rather than of the
            // maximum: hp 80 with 0.5 gains 40, capped at max_hp. Keys that are not store
            // statistics are skipped, and no event is raised.
            foreach (var key in values.Keys)
            {
                string maximum = ("max_" + key);

                if (BaseStatisticsProvider.StoreStatistics.ContainsKey(key))
                {
                    int change = (int)(current[key] * values[key]);
                    current[key] = Math.Max(BaseStatisticsProvider.StoreStatistics[key].Minimum, Math.Min(current[key] + change, current[maximum]));
                }
            }
        }

        public void AddSkillType(int skillType, int modifier)
        {
            var skillTypes = new Dictionary<int, int>(PermanentModifiers.SkillTypes);
            skillTypes.AddOrIncrement(skillType, modifier);

            PermanentModifiers.SkillTypes = skillTypes;
            StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
        }

        public void AddTileTag(int tileTag, int modifier)
        {
            var tileTags = new Dictionary<int, int>(PermanentModifiers.TileTags);
            tileTags.AddOrIncrement(tileTag, modifier);

            PermanentModifiers.TileTags = tileTags;
            StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
        }

        public void AddValue(string formulaName, int value)
        {
            // A null or empty name returns before any event. Unknown names fall through unchanged
            // and still raise StatisticsRecalculated.
            if (string.IsNullOrEmpty(formulaName))
                return;

            string maximum = ("max_" + formulaName);

            if (BaseStatisticsProvider.AllStatistics.ContainsKey(formulaName))
            {
                // Maximum entries are capped at their own statistic Maximum. Example: max_hp at
                // 950 with a bound of 999 and value 100 keeps only 49.
                if (formulaName.StartsWith("max_"))
                {
                    if (current[formulaName] + value > BaseStatisticsProvider.AllStatistics[formulaName].Maximum)
                        value = BaseStatisticsProvider.AllStatistics[formulaName].Maximum - current[formulaName];
                }

                // Store statistics change only their live amount in Current, clamped between
                // Minimum and the current max_ entry. No provider is touched, and the next
                // Recalculate keeps this amount.
                if (BaseStatisticsProvider.StoreStatistics.ContainsKey(formulaName))
                {
                    current[formulaName] = MathAgent.Clamp(
                        current[formulaName] + value,
                        BaseStatisticsProvider.StoreStatistics[formulaName].Minimum,
                        current[maximum]);
                }
                else
                {
                    // Rank and growth formula names go to the core provider's counters instead of
                    // the value modifiers.
                    if (coreStatisticsProvider.RankFormulaName == formulaName)
                    {
                        coreStatisticsProvider.Rank += value;
                    }
                    else if (coreStatisticsProvider.GrowthFormulaName == formulaName)
                    {
                        coreStatisticsProvider.Growth += value;
                    }
                    else
                    {
                        // If the skill goes over its potential maximum, set it there
                        if (current[formulaName] + value > BaseStatisticsProvider.AllStatistics[formulaName].Maximum)
                            value = BaseStatisticsProvider.AllStatistics[formulaName].Maximum - current[formulaName];
                        // If the skill goes below its potential minimum, set it there
                        else if (current[formulaName] + value < BaseStatisticsProvider.AllStatistics[formulaName].Minimum)
                            value = BaseStatisticsProvider.AllStatistics[formulaName].Minimum - current[formulaName];

                        // The clamped delta becomes a permanent value modifier, so it survives
                        // every rebuild; Current itself is not edited here. Example: bound 100,
                        // current 95 and value 10 store 5.
                        PermanentModifiers.AddToValueModifier(formulaName, value);
                    }

                    // A matching rank or growth change also goes to every class provider whose
                    // rank or growth formula has the same name, on top of the core provider.
                    for (int c = 0, cend = classModifiers.Count; c < cend; c++)
                    {
                        var classModifier = classModifiers[c];

                        if (classModifier.RankFormulaName == formulaName)
                            classModifier.Rank += value;
                        else if (classModifier.GrowthFormulaName == formulaName)
                            classModifier.Growth += value;
                    }
                }
            }

            StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
        }

        public void AddValues(IDictionary<string, int> values)
        {
            foreach (var key in values.Keys)
            {
                string maximum = ("max_" + key);

                if (BaseStatisticsProvider.StoreStatistics.ContainsKey(key))
                {
                    // Store keys take the value as a delta, clamped between Minimum and the
                    // current max_ entry: hp 50 with -30 becomes 20.
                    current[key] = Math.Max(BaseStatisticsProvider.StoreStatistics[key].Minimum, Math.Min(current[key] + values[key], current[maximum]));
                }
                else if (BaseStatisticsProvider.AllStatistics.ContainsKey(key))
                {
                    // Other known statistics take the value as a new absolute amount clamped to
                    // their bounds. It is written only into Current, so the next Recalculate
                    // rebuilds it from the providers.
                    current[key] = Math.Max(BaseStatisticsProvider.AllStatistics[key].Minimum, Math.Min(values[key], BaseStatisticsProvider.AllStatistics[key].Maximum));
                }
            }

            StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
        }

        public bool AreValidChanges(IDictionary<string, int> values)
        {
            // Returns true as soon as any one entry would change its statistic; an empty
            // dictionary yields false.
            foreach (var pair in values)
            {
                if (IsValidChange(pair.Key, pair.Value))
                    return true;
            }

            return false;
        }

        public bool IsProviderValid(IStatisticsProvider provider)
        {
            // A transient provider that is already present is refused. Apart from this, only
            // status effects and classes are checked below.
            if (provider.IsTransient && transientModifiers.Contains(provider))
                return false;

            // A status-effect provider whose StatusEffect is null falls through and is accepted.
            if (provider is StatusEffectStatisticsProvider statusEffectProvider && statusEffectProvider.StatusEffect != null)
                return HandleStatusEffectAddition(statusEffectProvider);
            else if (provider is ClassStatisticsProvider classProvider)
            {
                var @class = RPGAgent.Database.Classes.GetValueAtIndexOrDefault(classProvider.Index);
                // The class must exist in the database at the provider's Index and must not
                // already be held.
                return @class != null && !classes.Contains(@class);
            }

            return true;
        }

        public bool IsValidChange(string formulaName, float scale)
        {
            string maximum = ("max_" + formulaName);
            var before = current[formulaName];
            int after;
            var statistic = BaseStatisticsProvider.AllStatistics[formulaName];

            if (BaseStatisticsProvider.StoreStatistics.ContainsKey(formulaName))
            {
                // Same arithmetic as AddScale for store statistics, predicted without changing
                // anything. With hp already at max_hp 100, any positive scale predicts 100, so the
                // result is false.
                int change = (int)(current[maximum] * scale);
                after = Math.Max(statistic.Minimum, Math.Min(current[formulaName] + change, current[maximum]));
            }
            else
            {
                // Other statistics scale their own current value and clamp it to the statistic
                // bounds: attack 40 with scale 0.5 predicts 60.
                int change = (int)(current[formulaName] * scale);
                after = Math.Min(statistic.Maximum, Math.Max(statistic.Minimum, current[formulaName] + change));
            }

            return before != after;
        }

        public bool IsValidChange(string formulaName, int value)
        {
            string maximum = ("max_" + formulaName);
            var before = current[formulaName];
            int after;
            var statistic = BaseStatisticsProvider.AllStatistics[formulaName];

            if (BaseStatisticsProvider.StoreStatistics.ContainsKey(formulaName))
            {
                // Example: hp 95 of max 100 with +10 predicts 100, a change, so true; at hp 100
                // the same call returns false.
                after = Math.Max(statistic.Minimum, Math.Min(current[formulaName] + value, current[maximum]));
            }
            else
            {
                after = Math.Min(statistic.Maximum, Math.Max(statistic.Minimum, current[formulaName] + value));
            }

            return before != after;
        }

        /// <summary>
        /// Recalculates the statistics of the character.
        /// This is where the values are calculated based on the transient, permanent, and class modifiers, as well as trait effects.
        /// </summary>
        public void Recalculate()
        {
            // Write down all the store statistics as they only have maximums and no other formulaic application
            var storeStatistics = new Dictionary<string, int>();
            // Live store amounts are saved before the tables are cleared, because they are not
            // derived from the providers.
            foreach (var key in current)
            {
                if (BaseStatisticsProvider.StoreStatistics.ContainsKey(key.Key))
                {
                    storeStatistics.Add(key.Key, key.Value);
                }
            }

            // We have to reset the values/scales to default before the base would be a problem because of irant/growth values.
            current.Clear();
            currentEquipmentSlots.Clear();
            currentItemTypes.Clear();
            currentPhysicsProperties.Clear();
            currentScales.Clear();
            currentSkillTypes.Clear();
            currentTileTags.Clear();
            currentValues.Clear();

            // Apply in reverse order of importance; the transient are applied last for full effect as they override the previous modifiers.
            // Calculates primarily the irant/growth values first so the class modifiers aren't incorporating their own as well.
            Apply(coreStatisticsProvider, currentValues, currentScales, currentEquipmentSlots, currentItemTypes, currentPhysicsProperties, currentSkillTypes, currentTileTags);
            Apply(permanentModifiers, currentValues, currentScales, currentEquipmentSlots, currentItemTypes, currentPhysicsProperties, currentSkillTypes, currentTileTags);
            for (int c = 0, cend = classModifiers.Count; c < cend; c++)
                Apply(classModifiers[c], currentValues, currentScales, currentEquipmentSlots, currentItemTypes, currentPhysicsProperties, currentSkillTypes, currentTileTags);

            // Current is a fresh copy, so the transient and trait providers below add into it
            // without altering currentValues.
            current = new Dictionary<string, int>(currentValues);

            // Scales are currently separate
            foreach (var pair in currentScales)
            {
                // Core, permanent and class scales multiply the summed values with truncation; a
                // scale with no matching value is ignored. Example: attack 100 with scale 1.5
                // becomes 150.
                if (current.ContainsKey(pair.Key))
                    current[pair.Key] = (int)(current[pair.Key] * pair.Value);
            }

            // Parsing transient modifiers and trait effects last to properly override values
            var transientAndTraitScales = new Dictionary<string, float>();
            // Transient and trait values add onto the already scaled numbers, and their own scales
            // multiply afterwards. Example: 150 plus 10, then scale 0.5, gives 80.
            foreach (var transientModifier in TransientModifiers)
            {
                Apply(transientModifier, current, transientAndTraitScales, currentEquipmentSlots, currentItemTypes, currentPhysicsProperties, currentSkillTypes, currentTileTags);
            }
            foreach (var traitEffectProvider in TraitEffectProviders)
            {
                Apply(traitEffectProvider, current, transientAndTraitScales, currentEquipmentSlots, currentItemTypes, currentPhysicsProperties, currentSkillTypes, currentTileTags);
            }
            foreach (var scale in transientAndTraitScales)
            {
                if (current.ContainsKey(scale.Key))
                    current[scale.Key] = (int)(current[scale.Key] * scale.Value);
            }

            // Restore HP/MP - Right now this is check if the value is above the max, and if so, sets it to max
            foreach (var pair in storeStatistics)
            {
                // Saved store amounts overwrite any provider contribution, so they keep their live
                // value across the rebuild.
                current[pair.Key] = pair.Value;
            }

            foreach (var pair in BaseStatisticsProvider.StoreStatistics)
            {
                string maximum = ("max_" + pair.Key);

                // A store statistic with a max_ entry starts full when it has no saved amount, and
                // drops to the maximum when it is above it. Example: hp 120 with max_hp now 100
                // becomes 100.
                if ((!current.ContainsKey(pair.Key) || current.ContainsKey(maximum) && current[maximum] < current[pair.Key]) && current.ContainsKey(maximum))
                    current[pair.Key] = current[maximum];
            }

            // Every entry is clamped to its statistic Minimum and Maximum, with max_ entries
            // looked up by their stripped name. Names absent from AllStatistics stay unclamped.
            foreach (var currentKey in current.Keys)
            {
                var strippedCurrentKey = currentKey;
                if (currentKey.StartsWith("max_"))
                    strippedCurrentKey = currentKey["max_".Length..];

                var statistic = BaseStatisticsProvider.AllStatistics.GetValueOrDefault(strippedCurrentKey);
                if (statistic != null)
                    current[currentKey] = Math.Min(Math.Max(current[currentKey], statistic.Minimum), statistic.Maximum);
            }

            // Check for the equipment slot change first
            var presentKeys = new List<int>();

            // Only keys with a positive total count as present, so a +1 and a -1 that cancel leave
            // the slot absent.
            foreach (var slot in currentEquipmentSlots)
            {
                if (slot.Value > 0)
                    presentKeys.Add(slot.Key);
            }

            // The event fires only when SequenceEquals finds the present keys differ from the
            // previous list.
            if (!presentKeys.SequenceEquals(equipmentSlots))
            {
                equipmentSlots = new List<int>(presentKeys);
                EquipmentSlotsChanged?.Invoke(this, EventArgs.Empty);
            }

            // Check for the item types change
            presentKeys.Clear();
            foreach (var entry in currentItemTypes)
            {
                if (entry.Value > 0)
                    presentKeys.Add(entry.Key);
            }

            if (!presentKeys.SequenceEquals(itemTypes))
            {
                itemTypes = new List<int>(presentKeys);
                ItemTypesChanged?.Invoke(this, EventArgs.Empty);
            }

            // Check for the skill types change
            presentKeys.Clear();
            foreach (var entry in currentSkillTypes)
            {
                if (entry.Value > 0)
                    presentKeys.Add(entry.Key);
            }

            if (!presentKeys.SequenceEquals(skillTypes))
            {
                skillTypes = new List<int>(presentKeys);
                SkillTypesChanged?.Invoke(this, EventArgs.Empty);
            }

            // Check for the tile tags change
            presentKeys.Clear();
            foreach (var entry in currentTileTags)
            {
                if (entry.Value > 0)
                    presentKeys.Add(entry.Key);
            }

            if (!presentKeys.SequenceEquals(tileTags))
            {
                tileTags = new List<int>(presentKeys);
                TileTagsChanged?.Invoke(this, EventArgs.Empty);
            }

            // These two events are raised on every rebuild, whether or not anything changed.
            PhysicsPropertiesChanged?.Invoke(this, EventArgs.Empty);
            StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(IStatisticsProvider provider)
        {
            // Remove does not check that the provider was ever added. Each block only undoes what
            // applies to the provider's type; removing an absent item leaves a list unchanged,
            // though ClassesChanged still fires.
            if (provider is ClassStatisticsProvider classProvider)
            {
                var @class = RPGAgent.Database.Classes.GetValueAtIndexOrDefault(classProvider.Index);
                classes.Remove(@class);

                classModifiers.Remove(classProvider);
                classProvider.SkillsChanged -= ProviderSkillsChanged;
                classProvider.ValuesChanged -= ProviderValuesChanged;
                ClassesChanged?.Invoke(this, EventArgs.Empty);
            }

            if (provider is ITraitEffectOccurrenceProvider traitEffectProvider)
            {
                traitEffectProvider.TraitEffectOccurred -= ProviderTraitEffectsOccurred;
                traitEffectProvider.TraitsEffectEnded -= ProviderTraitsEffectEnded;
                traitEffectProviders.Remove(traitEffectProvider);
            }

            if (provider.IsTransient)
            {
                provider.ValuesChanged -= ProviderValuesChanged;
                provider.SkillsChanged -= ProviderSkillsChanged;
                transientModifiers.Remove(provider);
            }

            // The status effect's exit table runs here, before the closing Recalculate.
            if (provider is StatusEffectStatisticsProvider statusEffectProvider)
                HandleStatusEffectRemoval(statusEffectProvider);

            Recalculate();
        }

        public void SetValue(string formulaName, int value)
        {
            if (string.IsNullOrEmpty(formulaName))
                return;

            string maximum = ("max_" + formulaName);

            // The branch is chosen by whether the max_ name is a store statistic; this branch
            // writes the clamped amount straight into Current.
            if (BaseStatisticsProvider.StoreStatistics.ContainsKey(maximum))
            {
                current[formulaName] = Math.Max(BaseStatisticsProvider.StoreStatistics[formulaName].Minimum, Math.Min(value, current[maximum]));
                StatisticsRecalculated?.Invoke(this, EventArgs.Empty);
            }
            else if (BaseStatisticsProvider.AllStatistics.ContainsKey(formulaName))
            {
                var clampedValue = Math.Max(BaseStatisticsProvider.AllStatistics[formulaName].Minimum, Math.Min(value, BaseStatisticsProvider.AllStatistics[formulaName].Maximum));
                // Other statistics are turned into a delta for AddValue, so rank, growth and
                // permanent modifiers change as they would for an add. Example: attack at 40 set
                // to 55 becomes AddValue with 15.
                AddValue(formulaName, clampedValue - current[formulaName]);
            }
        }

        /// <summary>
        /// Updates any trait providers if they have a turn or step length type that corresponded to the one passed in.
        /// </summary>
        /// <param name="occurrenceType">The turn or step type.</param>
        /// <param name="value"></param>
        public void Update(TraitEffectOccurrence occurrenceType, float value)
        {
            // Count is re-read on each pass. When Update returns true, the index steps back one,
            // so the provider now at this index is not skipped if the current one was removed
            // during its update.
            for (int c = 0; c < TraitEffectProviders.Count; c++)
            {
                if (TraitEffectProviders[c].Update(occurrenceType, value))
                    c--;
            }
        }

        /// <summary>
        /// Merges one provider into the given tables: values through AddOrIncrement, scales through
        /// AddOrMultiply, and slot, item-type, skill-type and tile-tag counts summed per key.
        /// Physics properties go into the currentPhysicsProperties field itself, not into the
        /// physicsProperties argument.
        /// </summary>
        private void Apply(IStatisticsProvider provider, IDictionary<string, int> values, IDictionary<string, float> scales,
            Dictionary<int, int> equipmentSlots, Dictionary<int, int> itemTypes, Dictionary<string, float> physicsProperties, Dictionary<int, int> skillTypes, Dictionary<int, int> tileTags)
        {
            // Parse through the provider
            if (provider != null)
            {
                foreach (var pair in provider.ValueModifiers)
                    values.AddOrIncrement(pair.Key, pair.Value);

                foreach (var scale in provider.ScaleModifiers)
                    scales.AddOrMultiply(scale.Key, scale.Value, false);
                
                // Parse through the equipment slots
                if (provider.EquipmentSlots != null)
                {
                    foreach (var slot in provider.EquipmentSlots)
                    {
                        if (equipmentSlots.ContainsKey(slot.Key))
                            equipmentSlots[slot.Key] += slot.Value;
                        else
                            equipmentSlots.Add(slot.Key, slot.Value);
                    }
                }

                // Parse through the item types
                if (provider.ItemTypes != null)
                {
                    foreach (var itemType in provider.ItemTypes)
                    {
                        if (itemTypes.ContainsKey(itemType.Key))
                            itemTypes[itemType.Key] += itemType.Value;
                        else
                            itemTypes.Add(itemType.Key, itemType.Value);
                    }
                }

                // Parse through the physics properties
                if (provider.PhysicsPropertiesModifiers != null)
                {
                    foreach (var pair in provider.PhysicsPropertiesModifiers)
                    {
                        currentPhysicsProperties.AddOrMultiply(pair.Key, pair.Value, false);
                    }
                }

                // Parse through the skill types
                if (provider.SkillTypes != null)
                {
                    foreach (var skillType in provider.SkillTypes)
                        skillTypes.AddOrIncrement(skillType.Key, skillType.Value);
                }

                // Parse through the tile tags
                if (provider.TileTags != null)
                {
                    foreach (var tileTag in provider.TileTags)
                        tileTags.AddOrIncrement(tileTag.Key, tileTag.Value);
                }
            }
        }

        /// <summary>
        /// The trait rows are applied as one-off permanent changes through the public Add methods.
        /// Each row raises its own events. Switch and variable rows write the global data.
        /// </summary>
        private void Apply(TraitEffectTable table)
        {
            foreach (var row in table.Rows)
            {
                switch (row.TraitType)
                {
                    case TraitType.EquipmentSlot:
                        // Add rows grant one count; other rows take one back.
                        AddEquipmentSlot(row.TraitIndex, row.IsAdd ? 1 : -1);
                        break;
                    case TraitType.ItemType:
                        AddItemType(row.TraitIndex, row.IsAdd ? 1 : -1);
                        break;
                    case TraitType.PhysicalProperty:
                        AddPhysicsProperty(row.FormulaName, row.ScaleModifier);
                        break;
                    case TraitType.Skill:
                        // Skill rows change no value here and only raise SkillsChanged.
                        // ValueModifier goes into the second argument when IsFlagSet is true and
                        // into the third otherwise.
                        SkillsChanged?.Invoke(this, new(row.TraitIndex, row.IsFlagSet ? row.ValueModifier : 0, row.IsFlagSet ? 0 : row.ValueModifier));
                        break;
                    case TraitType.SkillType:
                        AddSkillType(row.TraitIndex, row.IsAdd ? 1 : -1);
                        break;
                    case TraitType.State:
                        RPGAgent.StatusEffectManager.HandleStateTraitRow(this, row, false);
                        break;
                    case TraitType.Statistic:
                        // Value modifier
                        if (row.IsValueModifier)
                            AddValue(row.FormulaName, row.ValueModifier);
                        else
                            AddScale(row.FormulaName, row.ScaleModifier);
                        break;
                    case TraitType.TileTag:
                        AddTileTag(row.TraitIndex, row.IsAdd ? 1 : -1);
                        break;
                    // Switch and variable rows whose index falls outside the global arrays match
                    // no case and are ignored.
                    case TraitType.GlobalSwitch when 0 <= row.TraitIndex && row.TraitIndex < GameAgent.GlobalData.Switches.Length:
                        GameAgent.GlobalData.Switches[row.TraitIndex] = row.IsFlagSet;
                        break;
                    case TraitType.GlobalVariable when 0 <= row.TraitIndex && row.TraitIndex < GameAgent.GlobalData.Variables.Length:
                        // The formula sees this container under the name Target.
                        GameAgent.GlobalData.Variables[row.TraitIndex].Set(row.Formula.EvaluateFormulaAsInteger(new Dictionary<string, StatisticsContainer> { { "Target", this } }));
                        break;
                }
            }
        }

        private bool HandleStatusEffectAddition(StatusEffectStatisticsProvider provider)
        {
            if (provider != null)
            {
                var mutuallyExclusiveEffects = provider.StatusEffect.MutuallyExclusiveEffects;
                var currentStatusEffects = new List<StatusEffectStatisticsProvider>();
                for (int c = 0, cend = TraitEffectProviders.Count; c < cend; c++)
                {
                    if (TraitEffectProviders[c] is StatusEffectStatisticsProvider statusEffectProvider)
                        currentStatusEffects.Add(statusEffectProvider);
                }

                foreach (var currentProvider in currentStatusEffects)
                {
                    // A held effect blocks the new one only if it lists the new index as mutually
                    // exclusive and has a strictly higher priority. Example: a held effect of
                    // priority 5 excluding index 7 blocks index 7 at priority 3, but not at
                    // priority 5.
                    if (currentProvider.StatusEffect != null && currentProvider.StatusEffect.MutuallyExclusiveEffects.Contains(provider.Index) && currentProvider.StatusEffect.Priority > provider.StatusEffect.Priority)
                        return false;
                }

                // Conflicting effects are collected first and removed afterwards, because Remove
                // changes traitEffectProviders.
                var providersToBeRemoved = new List<StatusEffectStatisticsProvider>();
                for (int c = 0, cend = currentStatusEffects.Count; c < cend; c++)
                {
                    var currentProvider = currentStatusEffects[c];
                    if (mutuallyExclusiveEffects.Contains(currentProvider.Index))
                        providersToBeRemoved.Add(currentProvider);
                }

                foreach (var removedProvider in providersToBeRemoved)
                {
                    Remove(removedProvider);
                }

                // Setup runs against this container before the provider is placed in any list,
                // because this method is reached from IsProviderValid at the start of Add.
                provider.Setup(provider.StatusEffect.OngoingEffectTable, this);
                statusEffects.Add(provider.StatusEffect);
                StatusEffectsChanged?.Invoke(this, EventArgs.Empty);

                return true;
            }

            return false;
        }

        private bool HandleStatusEffectRemoval(StatusEffectStatisticsProvider provider)
        {
            if (provider != null)
            {
                // The effect leaves StatusEffects before its exit table is applied.
                statusEffects.Remove(provider.StatusEffect);

                if (provider.StatusEffect?.ExitEffectTable?.Rows.Count > 0)
                {
                    Apply(provider.StatusEffect.ExitEffectTable);
                }

                StatusEffectsChanged?.Invoke(this, EventArgs.Empty);

                return true;
            }

            return false;
        }

        private void ProviderSkillsChanged(object sender, SkillChangedEventArgs args)
        {
            // Forwards with the original provider as sender, so listeners can tell which source
            // changed.
            SkillsChanged?.Invoke(sender, args);
        }

        private void ProviderValuesChanged(object sender, EventArgs args)
        {
            Recalculate();
        }

        private void ProviderTraitsEffectEnded(object sender, EventArgs e)
        {
            // An ended trait effect goes through the normal Remove path, which also runs
            // status-effect exit tables and recalculates.
            Remove(sender as IStatisticsProvider);
        }

        private void ProviderTraitEffectsOccurred(object sender, TraitEffectOccurrenceArgs args)
        {
            // The formula reads the occurrence's own values under an unnamed key and this
            // container's live Current under Target.
            var formulaData = new Dictionary<string, IReadOnlyDictionary<string, int>>() { { string.Empty, new Dictionary<string, int>(args.Values).IncludeMissingValues(0) }, { "Target", Current } };
            var value = args.Formula.EvaluateFormulaAsInteger(formulaData, 0);
            // The result is applied through AddValue, so store statistics change their live amount
            // and others go into the permanent modifiers. The published event carries the same
            // value, with the original provider as sender.
            AddValue(args.FormulaName, value);

            var newArgs = new TraitEffectPublishedArgs(args.FormulaName, value, args.IsPublished).IncludeStatusEffect(args.StatusEffect);

            TraitEffectPublished?.Invoke(sender, newArgs);
        }
    }
}
