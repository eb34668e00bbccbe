using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A weather running on a map. Its switches and variables are the weather's inputs and the
    /// local data of its scripts.
    /// </summary>
    public class WeatherInstance : ILocalDataSource
    {
        private Weather weatherReference;

        /// <summary>
        /// Gets or sets the animation instance drawn for the weather; null while none is playing.
        /// </summary>
        public AnimationInstance AnimationInstance { get; set; }

        /// <summary>
        /// Gets or sets the local switches, one for each of the weather's input switches.
        /// </summary>
        public bool[] Switches { get; set; } = new bool[0];

        /// <summary>
        /// Gets the identifier scripts use to find this instance again.
        /// </summary>
        public Guid UniqueID { get; } = Guid.NewGuid();

        /// <summary>
        /// Gets or sets the local variables, one for each of the weather's input variables.
        /// </summary>
        public Variable[] Variables { get; set; } = new Variable[0];

        /// <summary>
        /// Gets or sets the weather this instance runs. Setting it gives the instance new switches
        /// and variables sized to the weather's input counts (none for a null weather).
        /// </summary>
        public Weather WeatherReference
        {
            get => weatherReference;
            set
            {
                weatherReference = value;

                Switches = new bool[value?.InputSwitchCount ?? 0];
                Variables = new Variable[value?.InputVariableCount ?? 0];

                // The commands write into the variables right away, so each slot holds a live
                // variable.
                for (int i = 0; i < Variables.Length; i++)
                {
                    Variables[i] = new Variable();
                }
            }
        }
    }
}
