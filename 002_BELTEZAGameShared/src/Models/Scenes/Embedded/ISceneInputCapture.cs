/*
 * Extends an embedded scene with a nullable captured key, a settable device string, a result
 * callback and a reset method.
 */
using BELTEZA.Game.Shared.Core;
using System;

namespace BELTEZA.Game.Shared.Models.Scenes.Embedded
{
    public interface ISceneInputCapture : ISceneEmbedded, ICoreInterface
    {
        #region Instance Properties
        int? CapturedKey { get; }
        string Device { get; set; }
        Action InputResult { get; set; }
        #endregion

        #region Instance Methods
        void ResetInputCapture();
        #endregion
    }
}
