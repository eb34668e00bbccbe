/*
 * Combines a list of Filter conditions into one pass/fail result for a source object. The filters
 * are joined by AND or OR, and the result can be inverted. Only IsAndOperation is stored;
 * IsOrOperation is an unserialized mirror of it. GroupID is a fresh GUID for each instance, so a
 * group loaded from JSON gets a new ID.
 */
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.Natives
{
    public class FilterGroup : Observable
    {
        private ObservableCollection<Filter> filters;

        /// <summary>
        /// False by default, so a new group runs in OR mode.
        /// </summary>
        private bool isAndOperation;

        private bool isNotOperation;

        public ObservableCollection<Filter> Filters
        {
            get => filters;
            set => this.UpdateProperty(ref filters, value);
        }

        public bool IsAndOperation
        {
            get => isAndOperation;
            // Also raises a change notice for IsOrOperation, because that property reads this same
            // field.
            set => this.UpdateProperty(ref isAndOperation, value, nameof(IsAndOperation), nameof(IsOrOperation));
        }

        public bool IsNotOperation
        {
            get => isNotOperation;
            set => this.UpdateProperty(ref isNotOperation, value);
        }
        
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsOrOperation
        {
            get => !isAndOperation;
            // Setting IsOrOperation to true stores false in IsAndOperation, and the reverse.
            set => IsAndOperation = !value;
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string GroupID { get; } = Guid.NewGuid().ToString();

        public FilterGroup()
        {
            Filters = new ObservableCollection<Filter>();
        }

        public bool AreConditionsMet(object source)
        {
            // A null or empty Filters list passes even when IsNotOperation is set, so an empty NOT
            // group still returns true.
            if (!(Filters?.Count > 0))
            {
                return true;
            }

            // In AND mode the first failing filter ends the check; in OR mode the first passing
            // filter does. IsNotOperation inverts the group's result.
            if (IsAndOperation)
            {
                foreach (Filter filter in Filters)
                {
                    if (!filter.AreConditionsMet(source))
                    {
                        return IsNotOperation;
                    }
                }

                return !IsNotOperation;
            }

            foreach (Filter filter in Filters)
            {
                if (filter.AreConditionsMet(source))
                {
                    return !IsNotOperation;
                }
            }

            return IsNotOperation;
        }
    }
}
