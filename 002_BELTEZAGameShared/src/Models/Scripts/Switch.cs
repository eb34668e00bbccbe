using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// Defines a switch that can be used, with the value it starts with.
    /// </summary>
    /// <remarks>
    /// This is used for purposes such as game data.
    /// </remarks>
    public class Switch : Observable
    {
        #region Fields

        private int index;

        private string name;

        private bool value;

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

        /// <summary>
        /// Gets or sets the value the switch starts with.
        /// </summary>
        public bool Value
        {
            get { return value; }
            set { this.UpdateProperty(ref this.value, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the runtime value of the switch, which starts as <see cref="Value"/>.
        /// </summary>
        public bool CreateInstance()
        {
            return Value;
        }

        #endregion
    }
}
