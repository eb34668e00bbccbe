/*
 * Supplies the "Global Switch" condition. When SwitchCondition asks for a switch value, it is read
 * from the global switch store at Index. The caller's parameter plays no part in which switch is
 * read.
 */
using BELTEZA.Game.Shared.Agents;
using Newtonsoft.Json;

using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Scripts.Conditions
{
    [JsonTypeRegistry(typeof(GlobalSwitchCondition), typeof(Condition), typeof(SwitchCondition))]
    public class GlobalSwitchCondition : SwitchCondition
    {
        #region Properties

        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <value>
        /// The condition name.
        /// </value>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name { get { return "Global Switch"; } }
        
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder { get { return 0; } }

        #endregion
        #region Methods

        protected override bool? GetSwitchValue(object parameter)
        {
            // The parameter is ignored, and whatever the lookup returns, null included, goes
            // straight back to the caller.
            return GetGlobalSwitchValue(Index);
        }
        #endregion
    }
}
