/*
 * Supplies the "Local Switch" condition. When SwitchCondition asks for a switch value, it is read
 * at Index from the data passed in as the parameter. The same condition can therefore give
 * different results for each object it is evaluated against.
 */
using BELTEZA.Game.Shared.Agents;
using Newtonsoft.Json;

using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Scripts.Conditions
{
    [JsonTypeRegistry(typeof(LocalSwitchCondition), typeof(Condition), typeof(SwitchCondition))]
    public class LocalSwitchCondition : SwitchCondition, ILocalDataCondition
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
        public override string Name { get { return "Local Switch"; } }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder { get { return 1; } }

        #endregion
        #region Methods

        protected override bool? GetSwitchValue(object parameter)
        {
            // Unlike the global form, the parameter is passed on, so its local data decides the
            // result.
            return GetLocalSwitchValue(parameter, Index);
        }
        #endregion
    }
}
