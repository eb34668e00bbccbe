/*
 * Declares a Clear method and a per-frame Update taking the elapsed interval and total time.
 */
using BELTEZA.Game.Shared.Core;
using System;

namespace BELTEZA.Game.Shared.Models.Scenes
{
    public interface ISceneVirtualKeyHandler : ICoreInterface
    {
        #region Instance Methods
        void Clear();
        void Update(TimeSpan interval, TimeSpan total);
        #endregion
    }
}
