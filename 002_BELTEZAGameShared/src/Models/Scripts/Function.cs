using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// A script that is called with input switches and variables and hands back output ones. It is
    /// the local data source of its own script: inputs and the function's own locals use slots 0
    /// to 99, and output i uses slot i + 100.
    /// </summary>
    public class Function : Observable, ILocalDataSource
    {
        #region Constants

        /// <summary>
        /// The slot of the first output; the slots below it hold inputs and locals.
        /// </summary>
        private const int OutputSlotOffset = 100;

        #endregion

        #region Fields

        private int inputSwitchCount;
        private int inputVariableCount;
        private int outputSwitchCount;
        private int outputVariableCount;
        private Script script = new Script();
        private bool[] switches;
        private Variable[] variables;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the number of input switches.
        /// </summary>
        public int InputSwitchCount
        {
            get => inputSwitchCount;
            set => UpdateProperty(ref inputSwitchCount, value);
        }

        /// <summary>
        /// Gets or sets the number of input variables.
        /// </summary>
        public int InputVariableCount
        {
            get => inputVariableCount;
            set => UpdateProperty(ref inputVariableCount, value);
        }

        /// <summary>
        /// Gets or sets the number of output switches.
        /// </summary>
        public int OutputSwitchCount
        {
            get => outputSwitchCount;
            set => UpdateProperty(ref outputSwitchCount, value);
        }

        /// <summary>
        /// Gets or sets the number of output variables.
        /// </summary>
        public int OutputVariableCount
        {
            get => outputVariableCount;
            set => UpdateProperty(ref outputVariableCount, value);
        }

        /// <summary>
        /// Gets or sets the script the function runs.
        /// </summary>
        public Script Script
        {
            get => script;
            set => UpdateProperty(ref script, value);
        }

        /// <summary>
        /// Gets or sets the function's switches, created on first use with room for the outputs.
        /// They are runtime state and are not saved with the function.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool[] Switches
        {
            get => switches ??= new bool[OutputSlotOffset + OutputSwitchCount];
            set => switches = value;
        }

        /// <summary>
        /// Gets or sets the function's variables, created empty on first use with room for the
        /// outputs. They are runtime state and are not saved with the function.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Variable[] Variables
        {
            get
            {
                if (variables == null)
                {
                    variables = new Variable[OutputSlotOffset + OutputVariableCount];

                    for (var i = 0; i < variables.Length; i++)
                    {
                        variables[i] = new Variable();
                    }
                }

                return variables;
            }
            set => variables = value;
        }

        #endregion
    }
}
