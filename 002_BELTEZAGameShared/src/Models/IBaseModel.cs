namespace BELTEZA.Game.Shared.Models
{
    /// <summary>
    /// Untyped link to the model beneath this one in an inheritance chain; the setter allows the
    /// chain to be rewired after construction.
    /// </summary>
    public interface IBaseModel
    {
        #region Properties

        /// <summary>
        /// <para>Gets or sets generic reference to base model underneath inheritance chain.</para>
        /// </summary>
        IBaseModel Base { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Typed view of the same base model; SpecificBase is read-only, so changes go through the
    /// untyped Base setter.
    /// </summary>
    public interface IBaseModel<T> : IBaseModel
    {
        #region Properties

        /// <summary>
        /// <para>Gets specific reference to base model underneath inheritance chain.</para>
        /// </summary>
        T SpecificBase { get; }

        #endregion Properties
    }
}
