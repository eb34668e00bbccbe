using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// A boolean that is either a literal or a lookup into the local or global switch array, chosen
    /// by the Is flags.
    /// </summary>
    public class SwitchOrValue : Observable
    {
        /// <summary>
        /// Indicates that the value represents a global switch.
        /// </summary>
        private bool isGlobalSwitch;

        /// <summary>
        /// Indicates that the value represents a local switch.
        /// </summary>
        private bool isLocalSwitch;

        /// <summary>
        /// Indicates that the value represents a bool.
        /// </summary>
        private bool isValue = true;

        private bool value;

        /// <summary>
        /// The index of the switch from the global or local switches.
        /// </summary>
        private int variableIndex;

        /// <summary>
        /// Gets or sets a value indicating whether this value represents a global switch.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if this instance represents a global switch; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsGlobalSwitch
        {
            get => isGlobalSwitch;
            set => this.UpdateProperty(ref isGlobalSwitch, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this value represents a local switch.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if this instance represents a local switch; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsLocalSwitch
        {
            get => isLocalSwitch;
            set => this.UpdateProperty(ref isLocalSwitch, value);
        }

        public bool IsValue
        {
            get => isValue;
            set => this.UpdateProperty(ref isValue, value);
        }

        /// <summary>
        /// Gets or sets the value when <see cref="IsValue" /> is <see langword="true" />.
        /// </summary>
        public bool Value
        {
            get => value;
            set => this.UpdateProperty(ref this.value, value);
        }

        /// <summary>
        /// Gets or sets the index of the switch from the <see cref="Game.GlobalSwitches" /> or <see cref="Environment.LocalSwitches" />.
        /// </summary>
        /// <value>The index of the switch.</value>
        /// <remarks>Invokes the <see cref="Observable.PropertyChanged" /> event when the value is updated.</remarks>
        public int SwitchIndex
        {
            get => variableIndex;
            set => this.UpdateProperty(ref variableIndex, value);
        }

        /// <summary>
        /// Gets the value of the switch based on the <see cref="IsValue"/>, <see cref="IsLocalSwitch"/>, <see cref="IsGlobalSwitch"/> and <see cref="SwitchIndex"/>.
        /// </summary>
        /// <param name="localSwitches">The local switches from the <see cref="Script"/>.</param>
        /// <param name="globalSwitches">The global switches.</param>
        public bool Evaluate(bool[] localSwitches, bool[] globalSwitches)
        {
            // IsValue takes priority over the switch flags, and it defaults to true, so a new
            // instance returns Value until IsValue is cleared.
            if (IsValue)
            {
                return Value;
            }

            // Global is checked before local, so if both flags are set the global switch wins. A
            // null array or an out-of-range index skips to the next case.
            if (IsGlobalSwitch && globalSwitches != null && SwitchIndex >= 0 && SwitchIndex < globalSwitches.Length)
            {
                return globalSwitches[SwitchIndex];
            }

            if (IsLocalSwitch && localSwitches != null && SwitchIndex >= 0 && SwitchIndex < localSwitches.Length)
            {
                return localSwitches[SwitchIndex];
            }

            // Any lookup that cannot be resolved yields false rather than throwing an exception.
            return false;
        }
        
        /// <summary>
        /// Implicitly convert the <see cref="bool"/> value to an instance of <see cref="SwitchOrValue"/>.
        /// </summary>
        public static implicit operator SwitchOrValue(bool value)
        {
            // IsValue is already true by default, so only Value needs to be set.
            return new SwitchOrValue { Value = value };
        }
    }
}
