namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    /// <summary>
    /// Interface kind whose instances are loaded with a context, the data their elements bind to.
    /// </summary>
    public abstract class ContextualUserInterfaceType : UserInterfaceType
    {
        private UserInterfaceContextProvider context;

        /// <summary>
        /// Gets or sets the provider whose objects are passed to the instance as its context when
        /// it is loaded; may be null.
        /// </summary>
        public UserInterfaceContextProvider Context
        {
            get => context;
            set => UpdateProperty(ref context, value);
        }
    }
}
