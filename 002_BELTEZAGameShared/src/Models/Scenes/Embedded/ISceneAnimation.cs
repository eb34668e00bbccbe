/*
 * Extends an embedded scene so it can play one Animation against a CharacterModel target, with
 * read-only running and screen-animation flags and a settable zoom.
 */
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Scenes.Embedded
{
    public interface ISceneAnimation : ISceneEmbedded, IScene, ICoreInterface
    {
        #region Instance Properties
        bool IsAnimationRunning { get; }
        bool IsScreenAnimation { get; }
        float Zoom { get; set; }
        #endregion

        #region Instance Methods
        /// <summary>
        /// The optional arguments default to not forced 2D, not a screen animation and no start
        /// position.
        /// </summary>
        void SetAnimation(Animation animation, CharacterModel target, bool is2DForced = false, bool isScreenAnimation = false, 
            TimeSpan? position = null);
        #endregion
    }
}
