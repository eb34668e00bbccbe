/*
 * Script command that evaluates ItemType to an integer and hands it to the inventory manager's
 * Clear. It uses local variables from the parameter when available, plus the global variables.
 * Which entries that type number removes is decided inside Clear, not here.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory
{
    [JsonTypeRegistry(typeof(ClearInventoryCommand), typeof(Command))]
    public class ClearInventoryCommand : InventoryCommand, ISystemCommand
    {
        /// <summary>
        /// Created with the parameterless constructor rather than a cast number, so its starting
        /// value is whatever that constructor yields.
        /// </summary>
        private VariableOrValue itemType = new();

        public VariableOrValue ItemType
        {
            get => itemType;
            set => UpdateProperty(ref itemType, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Clear Inventory";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Clear Inventory";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ClearInventoryOrder;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Inventory Management";

        public override void Execute(object parameter)
        {
            var localData = parameter as ILocalDataSource;
            // Evaluated on each execution, so a variable-backed type uses that variable's current
            // value at run time.
            var type = ItemType.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables);
            RPGAgent.InventoryManager.Clear(type);
        }
    }
}
