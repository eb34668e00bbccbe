/*
 * Checks whether one global switch, chosen by index, equals an expected boolean. Evaluate reads
 * GameAgent's switch array each time it is called and ignores its parameters.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions
{
    [JsonTypeRegistry(typeof(GlobalSwitchBattleCondition), typeof(BattleCondition))]
    public class GlobalSwitchBattleCondition : BattleCondition
    {
        /// <summary>
        /// Starts at -1, so Evaluate returns false until an index is assigned.
        /// </summary>
        private int index = -1;
        private bool value;

        public int Index
        {
            get => index;
            set => UpdateProperty(ref index, value);
        }
        public bool Value
        {
            get => value;
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => "Global Switch";

        /// <summary>
        /// The bounds check comes first, so index 5 with three switches yields false rather than an
        /// exception.
        /// </summary>
        public override bool Evaluate(params object[] parameters) => Index >= 0 && Index < GameAgent.GlobalData.Switches.Length && GameAgent.GlobalData.Switches[Index] == this.Value;
    }
}
