namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    /// <summary>
    /// Interface kind whose instances are loaded with a context, the data their elements bind to.
    /// </summary>
    public abstract class ContextualUserInterfaceType : UserInterfaceType
    {
        private object context;

        /// <summary>
        /// Gets or sets the context passed to the instance when it is loaded; may be null.
        /// </summary>
        public object Context
        {
            get => context;
            set => UpdateProperty(ref context, value);
        }
    }
}
