using System.Globalization;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    /// <summary>
    /// One row of a trait table. TraitType says what the row points at: a statistic or physical
    /// property by FormulaName, or an entry by TraitIndex (skill, status effect, equipment slot,
    /// item type, skill type, tile tag, global switch or variable).
    /// </summary>
    public abstract class BaseTraitRow : Observable
    {
        #region Fields

        private string formula;
        private string formulaName;
        /// <summary>
        /// The one flag of the row; IsAdd, IsStateAdd, IsRank and IsGrowth read it under the name
        /// that fits the TraitType. Set by default, so a new row adds rather than removes.
        /// </summary>
        private bool isFlagSet = true;
        private bool isPublished;
        /// <summary>
        /// IsValueModifier is its inverse, so a row either adds ValueModifier or multiplies by
        /// ScaleModifier.
        /// </summary>
        private bool isScaleModifier;
        /// <summary>
        /// 1 leaves the scaled value unchanged.
        /// </summary>
        private float scaleModifier = 1f;
        private int traitIndex;
        private TraitType traitType;
        private int valueModifier;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the formula of a Formula row, or the value written to a global variable.
        /// </summary>
        public string Formula
        {
            get => formula;
            set => UpdateProperty(ref formula, value);
        }

        /// <summary>
        /// Gets or sets the name of the statistic or physical property the row changes.
        /// </summary>
        public string FormulaName
        {
            get => formulaName;
            set => UpdateProperty(ref formulaName, value);
        }

        /// <summary>
        /// Gets or sets whether a slot, item type, skill type or tile tag row adds one (otherwise
        /// it removes one). Same flag as IsFlagSet.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsAdd
        {
            get => IsFlagSet;
            set => IsFlagSet = value;
        }

        /// <summary>
        /// Gets whether the row points at an equipment slot.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsEquipmentSlot => traitType == TraitType.EquipmentSlot;

        /// <summary>
        /// Gets or sets the flag of the row: the value a global switch is set to, whether a skill
        /// row gives rank (otherwise growth), and whether a row adds (otherwise removes).
        /// </summary>
        public bool IsFlagSet
        {
            get => isFlagSet;
            set => UpdateProperty(ref isFlagSet, value, nameof(IsFlagSet), nameof(IsAdd), nameof(IsStateAdd), nameof(IsRank), nameof(IsGrowth));
        }

        /// <summary>
        /// Gets whether the row evaluates a formula.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsFormula => traitType == TraitType.Formula;

        /// <summary>
        /// Gets whether the row points at a global switch.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsGlobalSwitch => traitType == TraitType.GlobalSwitch;

        /// <summary>
        /// Gets whether the row points at a global variable.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsGlobalVariable => traitType == TraitType.GlobalVariable;

        /// <summary>
        /// Gets or sets whether a skill row gives growth. Inverse of IsRank.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsGrowth
        {
            get => !IsFlagSet;
            set => IsFlagSet = !value;
        }

        /// <summary>
        /// Gets whether the row points at an item type.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsItemType => traitType == TraitType.ItemType;

        /// <summary>
        /// Gets whether the row changes a physical property.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsPhysicalProperty => traitType == TraitType.PhysicalProperty;

        /// <summary>
        /// Gets or sets whether the row's results are published to listeners when it occurs.
        /// </summary>
        public bool IsPublished
        {
            get => isPublished;
            set => UpdateProperty(ref isPublished, value);
        }

        /// <summary>
        /// Gets or sets whether a skill row gives rank. Same flag as IsFlagSet.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsRank
        {
            get => IsFlagSet;
            set => IsFlagSet = value;
        }

        /// <summary>
        /// Gets or sets whether the row multiplies by ScaleModifier instead of adding
        /// ValueModifier.
        /// </summary>
        public bool IsScaleModifier
        {
            get => isScaleModifier;
            set => UpdateProperty(ref isScaleModifier, value, nameof(IsScaleModifier), nameof(IsValueModifier));
        }

        /// <summary>
        /// Gets whether the row points at a skill.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsSkill => traitType == TraitType.Skill;

        /// <summary>
        /// Gets whether the row points at a skill type.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsSkillType => traitType == TraitType.SkillType;

        /// <summary>
        /// Gets whether the row points at a status effect.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsState => traitType == TraitType.State;

        /// <summary>
        /// Gets or sets whether a state row adds the status effect (otherwise it removes it). Same
        /// flag as IsFlagSet.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsStateAdd
        {
            get => IsFlagSet;
            set => IsFlagSet = value;
        }

        /// <summary>
        /// Gets whether the row changes a statistic.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsStatistic => traitType == TraitType.Statistic;

        /// <summary>
        /// Gets whether the row points at a tile tag.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsTileTag => traitType == TraitType.TileTag;

        /// <summary>
        /// Gets or sets whether the row adds ValueModifier. Inverse of IsScaleModifier.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsValueModifier
        {
            get => !IsScaleModifier;
            set => IsScaleModifier = !value;
        }

        /// <summary>
        /// Gets or sets the factor a scale row multiplies by.
        /// </summary>
        public float ScaleModifier
        {
            get => scaleModifier;
            set => UpdateProperty(ref scaleModifier, value);
        }

        /// <summary>
        /// Gets or sets the index, in the database TraitType names, of the entry the row points
        /// at.
        /// </summary>
        public int TraitIndex
        {
            get => traitIndex;
            set => UpdateProperty(ref traitIndex, value);
        }

        /// <summary>
        /// Gets or sets what the row points at; the Is... type flags follow it.
        /// </summary>
        public TraitType TraitType
        {
            get => traitType;
            set => UpdateProperty(ref traitType, value, nameof(TraitType), nameof(IsStatistic), nameof(IsSkill), nameof(IsState), nameof(IsFormula), nameof(IsEquipmentSlot), nameof(IsItemType), nameof(IsSkillType), nameof(IsPhysicalProperty), nameof(IsTileTag), nameof(IsGlobalSwitch), nameof(IsGlobalVariable));
        }

        /// <summary>
        /// Gets or sets the amount a value row adds, or the rank or growth a skill row gives.
        /// </summary>
        public int ValueModifier
        {
            get => valueModifier;
            set => UpdateProperty(ref valueModifier, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the row as one CSV line: trait type (by name, so the line never starts with a
        /// number a derived row's rank could be taken for), trait index, formula name, value
        /// modifier, scale modifier, is scale modifier, is flag set, is published, and last the
        /// formula, which may itself hold commas.
        /// </summary>
        public virtual string ExportToCSV()
            => string.Join(',',
                traitType.ToString(),
                traitIndex.ToString(CultureInfo.InvariantCulture),
                formulaName,
                valueModifier.ToString(CultureInfo.InvariantCulture),
                scaleModifier.ToString(CultureInfo.InvariantCulture),
                isScaleModifier.ToString(),
                isFlagSet.ToString(),
                isPublished.ToString(),
                formula);

        /// <summary>
        /// Reads a line written by ExportToCSV. Missing cells, and cells that do not parse, leave
        /// their property unchanged; every cell after the eighth belongs to the formula.
        /// </summary>
        public virtual void ImportFromCSV(string line)
        {
            string[] cells = line.Split(',');

            if (cells.Length > 0 && Enum.TryParse(cells[0], true, out TraitType type))
                TraitType = type;
            if (cells.Length > 1 && int.TryParse(cells[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int index))
                TraitIndex = index;
            if (cells.Length > 2)
                FormulaName = cells[2];
            if (cells.Length > 3 && int.TryParse(cells[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                ValueModifier = value;
            if (cells.Length > 4 && float.TryParse(cells[4], NumberStyles.Float, CultureInfo.InvariantCulture, out float scale))
                ScaleModifier = scale;
            if (cells.Length > 5 && bool.TryParse(cells[5], out bool scaled))
                IsScaleModifier = scaled;
            if (cells.Length > 6 && bool.TryParse(cells[6], out bool flag))
                IsFlagSet = flag;
            if (cells.Length > 7 && bool.TryParse(cells[7], out bool published))
                IsPublished = published;
            if (cells.Length > 8)
                Formula = string.Join(',', cells, 8, cells.Length - 8);
        }

        #endregion
    }
}
