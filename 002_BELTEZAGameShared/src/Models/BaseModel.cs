namespace BELTEZA.Game.Shared.Models
{
    /// <summary>
    /// Observable model that links to the model beneath it in an inheritance chain.
    /// </summary>
    public abstract class BaseModel : Observable, IBaseModel
    {
        #region Fields

        private IBaseModel baseModel;

        #endregion Fields

        #region Properties

        /// <inheritdoc/>
        public IBaseModel Base { get => baseModel; set => UpdateProperty(ref baseModel, value); }

        #endregion Properties
    }

    /// <summary>
    /// Model with a typed view of its base model.
    /// </summary>
    public abstract class BaseModel<T> : BaseModel, IBaseModel<T>
    {
        #region Properties

        /// <inheritdoc/>
        public T SpecificBase => Base is T specificBase ? specificBase : default;

        #endregion Properties
    }
}
