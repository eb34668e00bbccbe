using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Represents an input data source that can be used as a source for either a <see cref="FlagManipulator"/> or a <see cref="VariableManipulator"/>.
    /// </summary>
    [JsonTypeRegistry(typeof(InputDataSource), typeof(DataSource))]
    public class InputDataSource : DataSource
    {
        #region Private fields
        private InputFlag inputFlag;
        private InputProperty inputProperty;
        #endregion

        #region Public properties
        /// <summary>
        /// The <see cref="FlagManipulator"/> associated with this <see cref="InputDataSource"/>.
        /// </summary>
        public InputFlag InputFlag
        {
            get => inputFlag;
            set => UpdateProperty(ref inputFlag, value);
        }
        /// <summary>
        /// The <see cref="VariableManipulator"/> associated with this <see cref="InputDataSource"/>.
        /// </summary>
        public InputProperty InputProperty
        {
            get => inputProperty;
            set => UpdateProperty(ref inputProperty, value);
        }
        /// <inheritdoc/>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Input";
        #endregion

        #region Public constructors
        /// <inheritdoc/>
        public InputDataSource() : base() { }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override object? GetByUniqueID(Guid uniqueID) => null;
        /// <inheritdoc/>
        /// <param name="isVariable">A value indicating whether the property/flag returned represents a variable or flag value.</param>
        /// <returns>The name of the property/flag represented by this <see cref="InputDataSource"/> instance.</returns>
        public override string? GetProperty(bool isVariable = true) => isVariable ? InputProperty.GetDescription() : InputFlag.GetDescription();
        /// <inheritdoc/>
        public override void SetSwitch(ref bool @switch, ILocalDataSource? localDataSource = null)
        {
            // Only IsMovement is handled; any other flag value leaves the switch holding
            // whatever value the caller passed in.
            switch (InputFlag)
            {
                case InputFlag.IsMovement:
                    // True when any one of the four directions is held, so a single direction is
                    // enough to count as input.
                    @switch = GameAgent.Input.IsInputtingDown ||
                        GameAgent.Input.IsInputtingLeft ||
                        GameAgent.Input.IsInputtingRight ||
                        GameAgent.Input.IsInputtingUp;
                    break;
            }
        }
        /// <inheritdoc/>
        public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null)
        {
            // Property values without a case leave the variable unchanged instead of clearing it.
            switch (InputProperty)
            {
                case InputProperty.MouseX:
                    variable.Set(GameAgent.Input.MouseLocation.X);
                    break;
                case InputProperty.MouseY:
                    variable.Set(GameAgent.Input.MouseLocation.Y);
                    break;
                // The prior location lets a script compute mouse movement as a difference, for
                // example MouseX 120 and PriorMouseX 100 give a movement of 20.
                case InputProperty.PriorMouseX:
                    variable.Set(GameAgent.Input.PriorMouseLocation.X);
                    break;
                case InputProperty.PriorMouseY:
                    variable.Set(GameAgent.Input.PriorMouseLocation.Y);
                    break;
            }
        }
        #endregion
    }
}
