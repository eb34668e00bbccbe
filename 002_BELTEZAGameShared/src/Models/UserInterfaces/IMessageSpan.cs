/*
 * Describes one run of message text: its font, position, line layout, per-character delay and
 * sound, shake and wave factors, and display state flags. It is driven by per-frame Update and
 * Render calls. Clone returns another IMessageSpan.
 */
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    public interface IMessageSpan : ICoreInterface
    {
        #region Constants
        /// <summary>
        /// nameof(Continue) resolves to the string Continue, so each constant's text equals its own
        /// name, except DisplayAllCancel, which is DisplayAll's text with a slash in front.
        /// </summary>
        public const string Continue = nameof(Continue);
        public const string DisplayAll = "DisplayAll";
        public const string DisplayAllCancel = "/DisplayAll";
        public const string Pause = "Pause";
        public const string Wait = "Wait";
        #endregion

        #region Instance Properties
        TimeSpan CharacterDelay { get; set; }
        SoundEffectResource CharacterSound { get; set; }
        /// <summary>
        /// The pitch bounds are nullable, so either one can be left unset independently of the
        /// other.
        /// </summary>
        float? CharacterSoundPitchMaximum { get; set; }
        float? CharacterSoundPitchMinimum { get; set; }
        /// <summary>
        /// Maps an integer key to a list of string key-value pairs.
        /// </summary>
        Dictionary<int, List<KeyValuePair<string, string>>> Controls { get; set; }
        float Counter { get; set; }
        Font Font { get; set; }
        FontResource FontResource { get; set; }
        int? Icon { get; set; }
        int IconDimension { get; set; }
        bool IsFinishedDisplaying { get; }
        bool IsContinuing { get; }
        bool IsDisplayingAll { get; set; }
        bool IsPaused { get; }
        bool IsWaiting { get; }
        int LineHeight { get; set; }
        int LineNumber { get; set; }
        int LineWidth { get; set; }
        Point2D Position { get; set; }
        int ShakeFactorX { get; set; }
        int ShakeFactorY { get; set; }
        string Text { get; set; }
        int WaveFactor { get; set; }
        float WaveSpeed { get; set; }
        #endregion

        #region Instance Methods
        IMessageSpan Clone();
        /// <summary>
        /// The effect argument defaults to null, so Render can be called with no effect.
        /// </summary>
        void Render(IControlEffect effect = null);
        void Update(TimeSpan interval, TimeSpan total);
        #endregion
    }
}
