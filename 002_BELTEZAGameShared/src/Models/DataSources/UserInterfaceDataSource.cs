/*
 * Reads user interface state from the current scene's UserInterfaceController into script
 * variables. It offers no switch: IsSwitchSupported is false, and GetProperty returns null when
 * asked for a flag. The last entry in the list of registered interfaces is treated as the active
 * one. SetVariable works out that entry and the evaluated ParameterIndex first, and the chosen
 * UserInterfaceProperty then decides which ID or count is written.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Represents a user interface data source that can be used as a source for either a <see cref="FlagManipulator"/> or a <see cref="VariableManipulator"/>.
    /// </summary>
    [JsonTypeRegistry(typeof(UserInterfaceDataSource), typeof(DataSource))]
    public class UserInterfaceDataSource : DataSource
    {
        #region Private fields
        /// <summary>
        /// Evaluated as an integer at call time. Only the UserInterfaceUniqueID property uses it,
        /// which is what IsIndexRequired reports.
        /// </summary>
        private VariableOrValue parameterIndex = new();
        private UserInterfaceProperty userInterfaceProperty;
        #endregion

        #region Public properties
        /// <summary>
        /// The index in user interface parameters to check for the user interface unique ID.
        /// </summary>
        public VariableOrValue ParameterIndex
        {
            get => parameterIndex;
            set => UpdateProperty(ref parameterIndex, value);
        }
        /// <summary>
        /// The <see cref="VariableManipulator"/> associated with this <see cref="UserInterfaceDataSource"/>.
        /// </summary>
        public UserInterfaceProperty UserInterfaceProperty
        {
            get => userInterfaceProperty;
            // Passes IsIndexRequired's name with the update because that value is derived from
            // this property.
            set => UpdateProperty(ref userInterfaceProperty, value, nameof(IsIndexRequired));
        }
        /// <inheritdoc/>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsIndexRequired => UserInterfaceProperty == UserInterfaceProperty.UserInterfaceUniqueID;
        /// <inheritdoc/>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override bool IsSwitchSupported => false;
        /// <inheritdoc/>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "User Interface";
        #endregion

        #region Public constructors
        /// <inheritdoc/>
        public UserInterfaceDataSource() : base() { }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override object? GetByUniqueID(Guid uniqueID)
        {
            // A linear scan that returns the first registered interface with a matching ID, or
            // null when none matches.
            foreach (IUserInterface registeredUserInterface in GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces)
            {
                if (registeredUserInterface.UniqueID == uniqueID)
                {
                    return registeredUserInterface;
                }
            }

            return null;
        }
         /// <inheritdoc/>
        /// <param name="isVariable">A value indicating whether the property/flag returned represents a variable or flag value.</param>
        /// <returns>The name of the property/flag represented by this <see cref="UserInterfaceDataSource"/> instance.</returns>
        public override string? GetProperty(bool isVariable = true) => isVariable ? UserInterfaceProperty.GetDescription() : null;
        /// <inheritdoc/>
        public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null)
        {
            // The last registered interface counts as active; with three registered, it is the one
            // at index 2. With no current scene, the null count compares as false and the result
            // is null.
            IUserInterface? activeUserInterface = GameAgent.SceneEngine.Current?.UserInterfaceController.RegisteredUserInterfaces.Count > 0 ?
                GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces[GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count - 1] : null;
            // Evaluated for every property, though only the UserInterfaceUniqueID case reads it.
            int parameterIndex = ParameterIndex.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

            switch (UserInterfaceProperty)
            {
                case UserInterfaceProperty.ActiveUserInterfaceUniqueID:
                    // No active interface yields an empty string rather than leaving the variable
                    // unchanged.
                    variable.Set(activeUserInterface?.UniqueID.ToString() ?? string.Empty);
                    break;
                case UserInterfaceProperty.UserInterfaceUniqueID:
                    // An index out of range skips the Set; for example, index 2 is skipped when
                    // only two interfaces are registered. This is the only case in which the
                    // variable keeps its earlier value.
                    if (GameAgent.SceneEngine.Current?.UserInterfaceController.RegisteredUserInterfaces.Count > 0 
                        && parameterIndex >= 0 
                        && parameterIndex < GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count)
                    {
                        variable.Set(GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces[parameterIndex].UniqueID.ToString());
                    }
                    break;
                case UserInterfaceProperty.UserInterfaceCount:
                    // Falls back to 0 when there is no current scene.
                    variable.Set(GameAgent.SceneEngine.Current?.UserInterfaceController.RegisteredUserInterfaces.Count ?? 0);
                    break;
                case UserInterfaceProperty.ActiveUserInterfaceElementUniqudID:
                    // Only a focusable active interface yields an element ID; in every other case
                    // the variable is set to an empty string.
                    if (activeUserInterface is IFocusable focusable)
                    {
                        variable.Set(focusable.FocusedControl.UniqueID.ToString());
                    }
                    else
                    {
                        variable.Set(string.Empty);
                    }
                    break;
            }
        }
        #endregion
    }
}
