namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// Runs a function's script with the function as the parameter of every command, so the
    /// script's local switches and variables are the function's own.
    /// </summary>
    public class FunctionScriptHandler : ScriptHandler<Function>
    {
        #region Properties

        /// <summary>
        /// A function runs to its end within the call, because its caller reads the outputs as
        /// soon as Execute returns and does not update the handler afterwards.
        /// </summary>
        protected override bool IsTimeConstrained => false;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a handler that runs scripts from the source for the function.
        /// </summary>
        public FunctionScriptHandler(Function instance, object source) : base(instance, source)
        {
        }

        #endregion
    }
}
