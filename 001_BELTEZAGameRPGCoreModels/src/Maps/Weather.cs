using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A weather of the weather database: an animation drawn over the map and the scripts run when
    /// it starts, while it lasts and when it ends. Each weather on a map is a
    /// <see cref="WeatherInstance"/> of it.
    /// </summary>
    public class Weather : Observable
    {
        /// <summary>
        /// -1 means no animation.
        /// </summary>
        private int animation = -1;
        private Script enterScript = new Script();
        private Script exitScript = new Script();
        private int inputSwitchCount;
        private int inputVariableCount;
        private Script ongoingScript = new Script();

        /// <summary>
        /// Gets or sets the index into the animation database of the animation played while the
        /// weather lasts.
        /// </summary>
        public int Animation
        {
            get => animation;
            set => UpdateProperty(ref animation, value);
        }

        /// <summary>
        /// Gets or sets the script run once when the weather starts, unless the start skips it.
        /// </summary>
        public Script EnterScript
        {
            get => enterScript;
            set => UpdateProperty(ref enterScript, value);
        }

        /// <summary>
        /// Gets or sets the script run when the weather is removed, unless the removal skips it.
        /// </summary>
        public Script ExitScript
        {
            get => exitScript;
            set => UpdateProperty(ref exitScript, value);
        }

        /// <summary>
        /// Gets or sets how many input switches each instance holds.
        /// </summary>
        public int InputSwitchCount
        {
            get => inputSwitchCount;
            set => UpdateProperty(ref inputSwitchCount, value);
        }

        /// <summary>
        /// Gets or sets how many input variables each instance holds.
        /// </summary>
        public int InputVariableCount
        {
            get => inputVariableCount;
            set => UpdateProperty(ref inputVariableCount, value);
        }

        /// <summary>
        /// Gets or sets the script that runs after the enter script and starts again from its
        /// first command each time it completes.
        /// </summary>
        public Script OngoingScript
        {
            get => ongoingScript;
            set => UpdateProperty(ref ongoingScript, value);
        }
    }
}
