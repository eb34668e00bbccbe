namespace BELTEZA.Game.Shared.Core
{
    /// <summary>
    /// The game core node.
    /// </summary>
    public class CoreNode
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets whether the node is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the parameters of the node.
        /// </summary>
        public string Parameters { get; set; }

        #endregion
    }
}
