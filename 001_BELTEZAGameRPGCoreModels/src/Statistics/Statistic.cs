using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    /// <summary>
    /// One entry of the statistics database. Statistics are looked up by their formula name, and
    /// every value held under that name is clamped between Minimum and Maximum.
    /// </summary>
    public class Statistic : Observable
    {
        #region Fields

        private StatisticCategoryType category;
        private int defaultValue;
        private string formulaName;
        /// <summary>
        /// Unbounded until a maximum is given, so a new statistic does not clamp every value to 0.
        /// </summary>
        private int maximum = int.MaxValue;
        private int minimum;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the category. A Store statistic also gets a "max_" entry, for example "hp"
        /// and "max_hp".
        /// </summary>
        public StatisticCategoryType Category
        {
            get => category;
            set => UpdateProperty(ref category, value);
        }

        /// <summary>
        /// Gets or sets the value a statistic starts with when no table row supplies one.
        /// </summary>
        public int DefaultValue
        {
            get => defaultValue;
            set => UpdateProperty(ref defaultValue, value);
        }

        /// <summary>
        /// Gets or sets the name the statistic is known by in statistic dictionaries and formulas.
        /// </summary>
        public string FormulaName
        {
            get => formulaName;
            set => UpdateProperty(ref formulaName, value);
        }

        /// <summary>
        /// Gets or sets the highest value the statistic can hold.
        /// </summary>
        public int Maximum
        {
            get => maximum;
            set => UpdateProperty(ref maximum, value);
        }

        /// <summary>
        /// Gets or sets the lowest value the statistic can hold.
        /// </summary>
        public int Minimum
        {
            get => minimum;
            set => UpdateProperty(ref minimum, value);
        }

        #endregion
    }
}
