using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Interactions
{
    /// <summary>
    /// Defines the things that determine whether a <see cref="Script"/> is triggered.
    /// </summary>
    public abstract class Interaction : Observable
    {
        #region Properties
        
        /// <summary>
        /// Gets the name of the Interaction.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public abstract string Name { get; }

        /// <summary>
        /// Computed per subclass rather than stored, so changing a subclass's value affects every
        /// saved instance of that type.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public abstract int SortOrder { get; }

        /// <summary>
        /// False unless a subclass overrides it; AutomaticInteraction keeps this default.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual bool HasParameters { get { return false; } }
        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the conditions to trigger a <see cref="Script"/> have been met.
        /// </summary>
        /// <param name="isExecuting">Indicates whether a <see cref="Script"/> is currently executing.</param>
        public abstract bool Evaluate(bool isExecuting, params object[] parameters);
        #endregion
    }
}
