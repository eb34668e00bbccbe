using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// Defines a <see cref="Variable"/> that can be used.
    /// </summary>
    /// <remarks>
    /// This is used for purposes such as game data.
    /// </remarks>
    public class VariableDefinition : Variable
    {
        #region Fields

        private int index;

        private string name;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the index of the definition in the object collection.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int Index
        {
            get { return index; }
            // Index is excluded from both serializers, so a deserialized definition holds 0 until
            // its position in the collection is assigned again.
            set { this.UpdateProperty(ref index, value); }
        }

        /// <summary>
        /// Gets or sets the name of the definition.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { this.UpdateProperty(ref name, value); }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Creates an instance of a <see cref="Variable"/>.
        /// </summary>
        public Variable CreateInstance()
        {
            // Only Value is carried over; the new Variable has no Name or Index.
            return new Variable { Value = Value };
        }
        #endregion
    }
}
