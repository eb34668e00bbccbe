/*
 * Adds to IScene a render callback that takes a byte array and two integers, an optional
 * resolution, window display settings, music and sound playback that return audible instances, and
 * a database setter.
 */
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Database;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Scenes.Embedded
{
    public interface ISceneEmbedded : IScene
    {
        #region Instance Properties
        Action<byte[], int, int> RenderCallback { get; set; }
        Rectangle2D? Resolution { get; }
        bool ShowWindow { get; }
        string WindowTitle { get; }
        #endregion

        #region Instance Methods
        IAudibleInstance PlayMusic(Music music);
        IAudibleInstance PlaySound(Sound sound);
        void SetDatabase(GameDatabase database);
        void StopMusic();
        #endregion
    }
}
