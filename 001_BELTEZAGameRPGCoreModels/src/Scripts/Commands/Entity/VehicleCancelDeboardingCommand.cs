/*
 * Defines a script command listed under Vehicles that reports itself as blocking, but whose
 * Execute body is empty, so running it changes no state here.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts.Commands;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity
{
    [JsonTypeRegistry(typeof(VehicleCancelDeboardingCommand), typeof(Shared.Models.Scripts.Command))]
    public class VehicleCancelDeboardingCommand : EntityCommand, ISystemCommand
    {
        #region Properties

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Cancel Vehicle Exit";

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Cancel Vehicle Exit";

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => VehicleCancelDeboardingCommandOrder;

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Vehicles";

        /// <summary>
        /// A fixed flag that, like the other metadata, is kept out of both JSON serializers.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override bool Blocking => true;

        #endregion

        #region Methods

        /// <summary>
        /// Returns at once without reading the parameter.
        /// </summary>
        public override void Execute(object parameter)
        {
        }

        #endregion
    }
}
