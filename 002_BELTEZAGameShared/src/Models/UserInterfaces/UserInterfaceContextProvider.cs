using System.Collections;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// Supplies the objects a user interface is shown for, such as the members of a list.
    /// </summary>
    public abstract class UserInterfaceContextProvider : Observable
    {
        #region Properties

        /// <summary>
        /// Gets the name shown for the provider.
        /// </summary>
        public abstract string Name { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets every object of the context, before any filter.
        /// </summary>
        public abstract IEnumerable GetUnfilteredContext();

        #endregion Methods
    }
}
