/*
 * Script command that adds an evaluated amount to the party's money and never lets the total fall
 * below zero. A negative amount subtracts.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory
{
    [JsonTypeRegistry(typeof(ChangeMoneyCommand), typeof(Command))]
    public class ChangeMoneyCommand : InventoryCommand, ISystemCommand
    {
        private VariableOrValue money = (VariableOrValue)0;

        public VariableOrValue Money
        {
            get => money;
            set => UpdateProperty(ref money, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Change Money";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Change Money";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ChangeMoneyOrder;

        public override void Execute(object parameter)
        {
            // The amount uses local variables when the parameter is an ILocalDataSource, otherwise
            // null, together with the global variables.
            RPGAgent.Party.Money += money.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
            // Example: with 30 money and an amount of -50, the sum is -20, which is reset to 0. No
            // upper limit is applied here.
            if (RPGAgent.Party.Money < 0)
            {
                RPGAgent.Party.Money = 0;
            }
        }
    }
}
