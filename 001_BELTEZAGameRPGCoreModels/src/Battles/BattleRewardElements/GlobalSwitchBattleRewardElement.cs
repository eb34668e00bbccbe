using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements
{
    /// <summary>
    ///     Defines a battle reward element for defining a global switch (or switches) at the conclusion of battle.
    /// </summary>
    [JsonTypeRegistry(typeof(GlobalSwitchBattleRewardElement), typeof(BattleRewardElement))]
    public class GlobalSwitchBattleRewardElement : BattleRewardElement
    {
        #region Public Properties

        /// <summary>
        ///     Gets/sets the index of the global switch to change.
        /// </summary>
        public int Index
        {
            get => index;
            set => UpdateProperty(ref index, value);
        }

        /// <summary>
        ///     Gets/sets whether or not to use a random value for the global switch.
        /// </summary>
        public bool Random
        {
            get => random;
            set => UpdateProperty(ref random, value);
        }

        /// <summary>
        ///     Gets/sets the value for the global switch.
        /// </summary>
        public bool Value
        {
            get => value;
            set => UpdateProperty(ref this.value, value);
        }

        /// <summary>
        ///     Gets the name of this battle reward element.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name
        {
            // A fixed display name for this element type; it is not serialized.
            get => "Global Switch";
        }

        #endregion

        #region Private Fields

        private int index;
        private bool random;
        private bool value;

        #endregion

        #region Public Functions

        /// <summary>
        ///     Executes this battle reward at the end of battle.
        /// </summary>
        public override void Execute()
        {
            // Is the index a valid index?
            if (Index >= 0 && Index < GameAgent.GlobalData.Switches.Length)
            {
                // Determine whether to use a random value or the provided value
                if (Random)
                {
                    // Set the switch to a random boolean
                    GameAgent.GlobalData.Switches[Index] = MathAgent.RandomBool();
                }
                else
                {
                    // Set the switch to the provided value
                    GameAgent.GlobalData.Switches[Index] = Value;
                }
            }
        }

        #endregion
    }
}
