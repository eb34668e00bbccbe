using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Scripts.Interactions
{
    /// <summary>
    /// Represents when a script runs automatically.
    /// </summary>
    [JsonTypeRegistry(typeof(AutomaticInteraction), typeof(Interaction))]
    public class AutomaticInteraction : Interaction
    {
        #region Properties

        /// <summary>
        /// Gets the name of the script.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name
        {
            get { return "Automatic"; }
        }
        
        /// <summary>
        /// Fixed per type and never serialized, so saved instances cannot carry a different sort
        /// value.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder
        {
            get { return 100; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Evaluates to determine if this interaction has occured.
        /// </summary>
        public override bool Evaluate(bool isExecuting, params object[] parameters)
        {
            // isExecuting and parameters are ignored, so this trigger reports as met on every
            // evaluation, even while a script is already executing.
            return true;
        }
        #endregion
    }
}
