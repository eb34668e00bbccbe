using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    /// <summary>
    /// An effect row that can also repeat over time and end after some time. The occurrence
    /// settings are only meaningful when UsesOccurrences is set.
    /// </summary>
    public class TraitEffectRow : BaseTraitRow
    {
        bool isForced = false;
        public bool IsForced
        {
            get => isForced;
            set => this.UpdateProperty(ref this.isForced, value);
        }
        bool isOccurrenceUnending = false;
        public bool IsOccurrenceUnending
        {
            get => isOccurrenceUnending;
            set => this.UpdateProperty(ref this.isOccurrenceUnending, value);
        }
        string occurrenceEndFormula;
        /// <summary>
        /// A formula meant to result in a number representing the value to use
        /// when calculating when to end the occurrence of the parent trait.
        /// </summary>
        /// <value>
        /// Formula meant to be evaluated using an <see cref="int"/> result
        /// used in comparison operations for when to end the parent, in
        /// accordance along with <see cref="OccurrenceEndType"/>.
        /// </value>
        public string OccurrenceEndFormula
        {
            get => occurrenceEndFormula;
            set => this.UpdateProperty(ref this.occurrenceEndFormula, value);
        }
        /// <summary>
        /// This is paired with OccurrenceEndFormula, and both are ignored when IsOccurrenceUnending
        /// is true.
        /// </summary>
        TraitEffectOccurrence occurrenceEndType = TraitEffectOccurrence.SecondInMap;
        /// <summary>
        /// Determines the type or action required to end the occurrence when a
        /// skill has its <see cref="IsOccurrenceUnending"/> setting set to false.
        /// Can determine the number of seconds in a map the skill's result will
        /// last for, or the number of cycles a skill's results would last for.
        /// </summary>
        public TraitEffectOccurrence OccurrenceEndType
        {
            get => occurrenceEndType;
            set => this.UpdateProperty(ref this.occurrenceEndType, value);
        }
        string occurrenceFrequencyFormula;
        public string OccurrenceFrequencyFormula
        {
            get => occurrenceFrequencyFormula;
            set => this.UpdateProperty(ref this.occurrenceFrequencyFormula, value);
        }
        /// <summary>
        /// This is the unit in which OccurrenceFrequencyFormula is counted between repeated
        /// applications.
        /// </summary>
        TraitEffectOccurrence occurrenceFrequencyType = TraitEffectOccurrence.SecondInMap;
        /// <summary>
        /// Determines the type or action required to apply the occurrence
        /// formula's results, taken every so often during users active time.
        /// </summary>
        public TraitEffectOccurrence OccurrenceFrequencyType
        {
            get => occurrenceFrequencyType;
            set => this.UpdateProperty(ref this.occurrenceFrequencyType, value);
        }
        bool usesOccurrences = false;
        public bool UsesOccurrences
        {
            get => usesOccurrences;
            set => this.UpdateProperty(ref this.usesOccurrences, value);
        }
        public TraitEffectRow()
        {
        }
    }
}
