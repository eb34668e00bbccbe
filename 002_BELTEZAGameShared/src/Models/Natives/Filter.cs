using BELTEZA.Game.Shared.Extensions;
using System.Reflection;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Defines a condition to be checked against an object's property using a specified operand.
    /// It's used to filter objects based on property values.
    /// </summary>
    public class Filter : Observable
    {
        /// <summary>
        /// Determines how the property value is compared against the specified value.
        /// </summary>
        private Operand operand;

        /// <summary>
        /// The name of the property on the object to evaluate.
        /// </summary>
        private string property;
        
        /// <summary>
        /// The value to compare the property against.
        /// </summary>
        private string value;

        /// <summary>
        /// Gets or sets the operand used for comparison.
        /// </summary>
        /// <value>The operand to use.</value>
        /// <remarks>Invokes the <see cref="Observable.PropertyChanged"/> event when the value is updated.</remarks>
        public Operand Operand
        {
            // Setting Operand also raises a change for Summary, because Summary is computed from
            // Operand, Property and Value and has no backing field of its own.
            get => operand;
            set => this.UpdateProperty(ref operand, value, nameof(Operand), nameof(Summary));
        }

        /// <summary>
        /// Gets or sets the name of the property to evaluate.
        /// </summary>
        /// <value>The name of the property.</value>
        /// <remarks>Invokes the <see cref="Observable.PropertyChanged"/> event when the value is updated.</remarks>
        public string Property
        {
            get => property;
            set => this.UpdateProperty(ref property, value, nameof(Property), nameof(Summary));
        }

        /// <summary>
        /// Gets a human-readable summary of the filter condition.
        /// </summary>
        /// <value>The summary of the filter condition.</value>
        /// <remarks>This property dynamically generates a summary based on the current <see cref="Property"/>, <see cref="Operand"/>, and <see cref="Value"/>.</remarks>
        public string Summary => $"'{Property}' {Operand.GetDescription()} '{Value}'";

        /// <summary>
        /// Gets or sets the value against which the property is evaluated.
        /// </summary>
        /// <value>The value to compare with.</value>
        /// <remarks>Invokes the <see cref="Observable.PropertyChanged"/> event when the value is updated.</remarks>
        public string Value
        {
            get => value;
            set => this.UpdateProperty(ref this.value, value, nameof(Value), nameof(Summary));
        }

        /// <summary>
        /// Determines whether the specified source object meets the condition defined by the filter.
        /// </summary>
        /// <param name="source">The object to evaluate.</param>
        /// <returns><see langword="true"/> if the condition is met; otherwise, <see langword="false"/>.</returns>
        /// <remarks>If the property name is not found or the property name is empty, this method will return <see langword="true"/>.</remarks>
        public bool AreConditionsMet(object source)
        {
            // An empty or null property name means the filter has no condition, so every source
            // passes.
            if (string.IsNullOrEmpty(Property))
            {
                return true;
            }

            // Properties are matched by exact, case-sensitive name; the first public property with
            // that name decides the result.
            foreach (PropertyInfo propertyInfo in source.GetType().GetProperties())
                if (propertyInfo.Name == Property)
                {
                    // The property value is assumed to be non-null here; the trailing true is
                    // passed through to Evaluate unchanged.
                    return propertyInfo.GetValue(source)!.Evaluate(Operand, Value, true);
                }

            // A property name that the source type does not have is treated as a pass, not a
            // failure.
            return true;
        }
    }
}
