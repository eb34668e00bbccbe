/*
 * Applies a configured VariableManipulator to one variable chosen by Target, which defaults to a
 * global variable. Target is resolved against the parameter's local variables and the global ones.
 * A Target set to a plain value, a missing manipulator or an unresolved variable leaves everything
 * unchanged.
 */
#nullable enable

using System;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.DataManipulation;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Data
{
    [JsonTypeRegistry(typeof(VariableManipulationCommand), typeof(Command))]
    public class VariableManipulationCommand : DataCommand, ISystemCommand
    {
        #region Fields

        VariableManipulator? manipulator;

        /// <summary>
        /// Defaults to a global variable so a new command points at a variable rather than a
        /// literal.
        /// </summary>
        VariableOrValue target = new () { IsGlobalVariable = true };

        #endregion

        #region Public properties

        public VariableManipulator? Manipulator { get => manipulator; set => UpdateProperty(ref manipulator, value); }

        public VariableOrValue Target { get => target; set => UpdateProperty(ref target, value); }

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Variable Manipulation";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Variable Manipulation";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => VariableManipulationOrder;

        #endregion

        #region Overriden methods

        public override void Execute(object? parameter)
        {
            if (Target != null && !Target.IsValue && Manipulator != null)
            {
                // Any exception from resolving or manipulating is caught and dropped, so Execute
                // returns normally even when the manipulation fails.
                try
                {
                    Variable? variable = Target.GetVariable((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

                    if (variable != null)
                    {
                        // The manipulator also receives the local data source, which is null when
                        // the parameter is not one.
                        Manipulator.ManipulateVariable(variable, parameter as ILocalDataSource);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
    }
}
