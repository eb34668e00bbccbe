using System;

namespace BELTEZA.Game.Shared.Core
{
    /// <summary>
    /// Provides functions to facilitate enumeration of core library instantiation.
    /// </summary>
    public interface ICore
    {
        #region Properties

        /// <summary>
        /// Gets parameter object if instanced.
        /// </summary>
        ICoreParameters Parameters { get; set; }

        /// <summary>
        /// Gets parameter object type if instanced.
        /// </summary>
        Type ParametersType { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes core instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Loads core instance.
        /// </summary>
        void Load();

        /// <summary>
        /// Renders core instance.
        /// </summary>
        /// <param name="interval">Elapsed time since last render.</param>
        /// <param name="total">Total elapsed time as duration.</param>
        void Render(TimeSpan interval, TimeSpan total);

        /// <summary>
        /// Resets core instance.
        /// </summary>
        void Reset();

        /// <summary>
        /// Starts core instance.
        /// </summary>
        void Start();

        /// <summary>
        /// Updates core instance.
        /// </summary>
        /// <param name="interval">Elapsed time since last update.</param>
        /// <param name="total">Total elapsed time as duration.</param>
        void Update(TimeSpan interval, TimeSpan total);

        #endregion Methods
    }
}
