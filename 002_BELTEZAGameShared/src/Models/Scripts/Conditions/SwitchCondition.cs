using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Shared.Models.Scripts.Conditions
{
    /// <summary>
    /// Met when the switch chosen by GetSwitchValue is on. A switch that cannot be found counts as
    /// off.
    /// </summary>
    public abstract class SwitchCondition : Condition
    {
        #region Fields

        private int index = -1;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the index of the switch.
        /// </summary>
        public int Index
        {
            get => index;
            set => UpdateProperty(ref index, value);
        }

        #endregion

        #region Methods

        public override bool Evaluate(object parameter)
        {
            return GetSwitchValue(parameter) ?? false;
        }

        /// <summary>
        /// Returns null when GlobalData is absent or index is out of range, including the default
        /// Index of -1.
        /// </summary>
        protected virtual bool? GetGlobalSwitchValue(int index)
        {
            if (GameAgent.GlobalData != null && index >= 0 && index < GameAgent.GlobalData.Switches.Length)
            {
                return GameAgent.GlobalData.Switches[index];
            }

            return null;
        }

        /// <summary>
        /// Returns null unless parameter is an ILocalDataSource with a switch at index.
        /// </summary>
        protected virtual bool? GetLocalSwitchValue(object parameter, int index)
        {
            var parameterSource = parameter as ILocalDataSource;

            if (parameterSource != null && index >= 0 && index < parameterSource.Switches.Length)
            {
                return parameterSource.Switches[index];
            }

            return null;
        }

        protected abstract bool? GetSwitchValue(object parameter);

        #endregion
    }
}
