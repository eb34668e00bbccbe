using BELTEZA.Game.Shared.Core;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// Responsible for the onscreen representation of a Scene
    /// </summary>
    public interface ISceneMapController : ICoreInterface
    {
        /// <summary>
        /// Gets or sets the scene.
        /// </summary>
        /// <value>
        /// The scene this controller is responding to.
        /// </value>
        ISceneMap Scene { get; set; }
        /// <summary>
        /// Updates the provided interval.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="total">The total.</param>
        void Update(TimeSpan interval, TimeSpan total);
    }
}
