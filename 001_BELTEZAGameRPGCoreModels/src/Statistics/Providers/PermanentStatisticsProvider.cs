/*
 * Holds modifiers that the provider owns directly rather than resolving them from a database
 * entry. Equipment slot, item, skill and tile tallies, physics properties, scales and flat values
 * each live in a private dictionary. The setters that take a whole dictionary copy the incoming
 * data. The per-key methods edit single entries, drop entries that become neutral, and redirect
 * Store statistics to their max_ key. Every change ends in RaiseValuesChanged; because IsActive is
 * always true here, it fires whenever IsValid allows. Growth, Index, Rank and Order read 0, and
 * Slot reads null.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public class PermanentStatisticsProvider : BaseStatisticsProvider
    {
        /// <summary>
        /// Each field starts empty and is never null, because setters either clear it or replace it
        /// with a copy.
        /// </summary>
        private Dictionary<int, int> equipmentSlots = [];
        private Dictionary<int, int> itemTypes = [];
        private Dictionary<int, int> skillTypes = [];
        private Dictionary<string, float> physicalProperties = [];
        private Dictionary<string, float> scaleModifiers = [];
        private Dictionary<int, int> tileTags = [];
        private Dictionary<string, int> valueModifiers = [];
        public override IReadOnlyDictionary<int, int> EquipmentSlots
        {
            get => equipmentSlots;
            set
            {
                // Assigning the same reference does nothing and raises no event. A null value
                // clears the existing dictionary in place, so a reference taken earlier from the
                // getter is emptied as well. Any other value is copied, so later edits to the
                // caller's dictionary have no effect here. Every collection setter below follows
                // this pattern.
                if (equipmentSlots == value)
                    return;
                if (value == null)
                {
                    equipmentSlots.Clear();
                }
                else
                {
                    equipmentSlots = new Dictionary<int, int>(value);
                }
                RaiseValuesChanged();
            }
        }
        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public override int Growth
        {
            // Always 0, and any value set is ignored. JsonIgnore keeps these fixed values out of
            // serialized data.
            get => 0;
            set
            { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public override int Index
        {
            get => 0;
            set
            { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public override bool IsActive
        {
            get => true;
            set
            { }
        }

        public override IReadOnlyDictionary<int, int> ItemTypes
        {
            get => itemTypes;
            set
            {
                if (itemTypes == value)
                    return;
                if (value == null)
                {
                    itemTypes.Clear();
                }
                else
                {
                    itemTypes = new Dictionary<int, int>(value);
                }
                RaiseValuesChanged();
            }
        }

        public override IReadOnlyDictionary<int, int> SkillTypes
        {
            get => skillTypes;
            set
            {
                if (skillTypes == value)
                    return;
                if (value == null)
                {
                    skillTypes.Clear();
                }
                else
                {
                    skillTypes = new Dictionary<int, int>(value);
                }
                RaiseValuesChanged();
            }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public override int Order => 0;

        public override IReadOnlyDictionary<string, float> PhysicsPropertiesModifiers
        {
            get => physicalProperties;
            set
            {
                if (physicalProperties == value)
                    return;
                if (value == null)
                {
                    physicalProperties.Clear();
                }
                else
                {
                    physicalProperties = new Dictionary<string, float>(value);
                }
                RaiseValuesChanged();
            }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public override int Rank
        {
            get => 0;
            set
            { }
        }

        public override IReadOnlyDictionary<string, float> ScaleModifiers
        {
            get => scaleModifiers;
            set
            {
                if (scaleModifiers == value)
                    return;
                if (value == null)
                {
                    scaleModifiers.Clear();
                }
                else
                {
                    scaleModifiers = new Dictionary<string, float>(value);
                }
                RaiseValuesChanged();
            }
        }

        public override IReadOnlyDictionary<int, int> TileTags
        {
            get => tileTags;
            set
            {
                if (tileTags == value)
                    return;
                if (value == null)
                {
                    tileTags.Clear();
                }
                else
                {
                    tileTags = new Dictionary<int, int>(value);
                }
                RaiseValuesChanged();
            }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public override string Slot => null;

        public override IReadOnlyDictionary<string, int> ValueModifiers
        {
            get => valueModifiers;
            set
            {
                if (valueModifiers == value)
                    return;
                if (value == null)
                {
                    valueModifiers.Clear();
                }
                else
                {
                    valueModifiers = new Dictionary<string, int>(value);
                }
                RaiseValuesChanged();
            }
        }

        /// <summary>
        /// A Store statistic's formula name is rewritten to its max_ form, which matches the alias
        /// that AllStatistics adds. The modifier is therefore recorded under the max_ key.
        /// </summary>
        public override void AddToValueModifier(string formulaName, int value)
        {
            if (StoreStatistics.ContainsKey(formulaName))
                formulaName = "max_" + formulaName;
            // The entry is read back after AddOrIncrement, and a total of 0 is removed, so the
            // dictionary only holds non-zero modifiers.
            this.valueModifiers.AddOrIncrement(formulaName, value);
            // Clean up null entries
            if (this.valueModifiers[formulaName] == 0)
                this.valueModifiers.Remove(formulaName);
            RaiseValuesChanged();
        }

        public override void SetScalarModifier(string formulaName, float value)
        {
            if (StoreStatistics.ContainsKey(formulaName))
                formulaName = "max_" + formulaName;
            // Despite the Set in its name, this method adds value to an existing scale instead of
            // replacing it. An entry that ends within 0.0001 of 1.0 is removed. For example, a new
            // key given 1.0 is added and then removed at once, and an entry of 0.5 plus 0.5
            // reaches 1.0 and is removed.
            if (!this.scaleModifiers.ContainsKey(formulaName))
                this.scaleModifiers.Add(formulaName, value);
            else
                this.scaleModifiers[formulaName] += value;
            // Clean up null entries
            if (MathAgent.IsBasicallyZero(1.0f - this.scaleModifiers[formulaName], 0.0001f))
                this.scaleModifiers.Remove(formulaName);
            RaiseValuesChanged();
        }
        public override void SetValueModifier(string formulaName, int value)
        {
            if (StoreStatistics.ContainsKey(formulaName))
                formulaName = "max_" + formulaName;
            // Unlike AddToValueModifier, this replaces the stored amount. For example, setting atk
            // to 5 stores 5, and setting it to 0 afterwards removes the key. Setting an absent key
            // to 0 adds it and then removes it at once, but still raises ValuesChanged.
            if (!this.valueModifiers.ContainsKey(formulaName))
                this.valueModifiers.Add(formulaName, value);
            else
                this.valueModifiers[formulaName] = value;
            // Clean up null entries
            if (this.valueModifiers[formulaName] == 0)
                this.valueModifiers.Remove(formulaName);
            RaiseValuesChanged();
        }
    }
}
