using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation
{
    /// <summary>
    /// Represents a variable manipulator in the event system, which can be used to modify a variable.
    /// </summary>
    public abstract class VariableManipulator : Observable
    {
        #region Public properties
        /// <summary>
        /// The name of this <see cref="VariableManipulator"/>.
        /// </summary>
        public abstract string Name { get; }
        #endregion

        #region Public methods
        /// <summary>
        /// Manipulates the specified <see cref="Variable"/>.
        /// </summary>
        /// <param name="variable">The <see cref="Variable"/> being manipulated.</param>
        /// <param name="localDataSource">The local data source for the <see cref="Variable"/> being manipulated, null if the global data source should be used instead.</param>
        public abstract void ManipulateVariable(Variable variable, ILocalDataSource localDataSource);
        #endregion
    }
}
