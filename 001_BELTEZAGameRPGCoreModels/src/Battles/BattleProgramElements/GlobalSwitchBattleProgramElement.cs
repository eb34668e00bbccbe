/*
 * Battle program element whose action, when run, writes a fixed boolean into one slot of the
 * shared global switch array; the slot and value are editable properties that raise change
 * notifications.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements
{
    [JsonTypeRegistry(typeof(GlobalSwitchBattleProgramElement), typeof(BattleProgramElement))]
    public class GlobalSwitchBattleProgramElement : BattleProgramElement
    {
        /// <summary>
        /// -1 means no switch is chosen, so GetBattleAction returns an action with no CodedAction.
        /// </summary>
        private int index = -1;
        private bool value;

        public override IBattleAction GetBattleAction(IBattler battler)
        {
            IBattleAction action = GameAgent.Composer.CreateNew<IBattleAction>();
            action.User = battler;

            // The bounds check happens when the action is built, but the lambda reads Index and
            // Value again when it runs, so later edits to them apply.
            if (Index >= 0 && Index < GameAgent.GlobalData.Switches.Length)
            {
                action.CodedAction = () =>
                {
                    GameAgent.GlobalData.Switches[Index] = Value;
                };
            }

            return action;
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name
        {
            get => "Global Switch";
        }

        public int Index
        {
            get => index;
            set => UpdateProperty(ref index, value);
        }
        public bool Value { get => value; set {
                if (this.value == value) return;
                this.value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }
    }
}
