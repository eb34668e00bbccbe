using BELTEZA.Game.Shared.Core;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// Game Over
    /// </summary>
    public interface ISceneGameOverController : ICoreInterface
    {
        /// <summary>
        /// The update method responds to the keyboard and ultimately tells the scene when it's done
        /// </summary>
        /// <param name="interval">The time elapsed since previous update</param>
        /// <param name="total">The total time elapsed</param>
        void Update(TimeSpan interval, TimeSpan total);
    }
}
