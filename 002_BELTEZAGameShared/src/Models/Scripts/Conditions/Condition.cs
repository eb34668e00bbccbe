using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Conditions
{
    /// <summary>
    /// Represents a precondition that must be met before a <see cref="Script"/> is triggered.
    /// </summary>
    public abstract class Condition : Observable
    {
        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <value>
        /// The condition name.
        /// </value>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public abstract string Name { get; }

        /// <summary>
        /// Constant per subclass: switch conditions use 0 and 1, and variable conditions use 10 to
        /// 12.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public abstract int SortOrder { get; }

        /// <summary>
        /// Evaluates whether a condition is met.
        /// </summary>
        /// <remarks>
        /// <para>If the <paramref name="parameter"/> is null, the evaluation process will resort to using the
        /// global store rather than locality.</para>
        /// </remarks>
        /// <param name="parameter">Some additional data from outside sources.</param>
        /// <returns><c>true</c> if the condition is met; otherwise <c>false</c>.</returns>
        public abstract bool Evaluate(object parameter);

        /// <summary>
        /// Newtonsoft.Json calls ShouldSerializeTag by naming convention and leaves Tag out of
        /// every condition it writes. System.Text.Json does not follow this convention.
        /// </summary>
        public override bool ShouldSerializeTag()
        {
            return false;
        }
    }
}
