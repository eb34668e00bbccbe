/*
 * Exposes the state of music playback from GameAgent.Audio to scripts, either as a boolean switch
 * chosen by MusicFlag or as a variable value chosen by MusicProperty. Both reads happen at call
 * time, and nothing is cached here. GetByUniqueID always returns null because no entity lookup is
 * involved, and GetProperty returns the description of whichever selection is asked for. A
 * selection with no matching case leaves the switch or variable holding its earlier value.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Represents a music data source that can be used as a source for either a <see cref="FlagManipulator"/> or a <see cref="VariableManipulator"/>.
    /// </summary>
    [JsonTypeRegistry(typeof(MusicDataSource), typeof(DataSource))]
    public class MusicDataSource : DataSource
    {
        #region Private fields
        /// <summary>
        /// Selects the boolean that SetSwitch copies. It is kept apart from the variable selection,
        /// so one instance can hold both.
        /// </summary>
        private MusicFlag musicFlag;
        /// <summary>
        /// Selects the single playback value that SetVariable copies.
        /// </summary>
        private MusicProperty musicProperty;
        #endregion

        #region Public properties

        /// <summary>
        /// The <see cref="FlagManipulator"/> associated with this <see cref="MusicDataSource"/>.
        /// </summary>
        public MusicFlag MusicFlag
        {
            get => musicFlag;
            set => UpdateProperty(ref musicFlag, value);
        }
        /// <summary>
        /// The <see cref="VariableManipulator"/> associated with this <see cref="MusicDataSource"/>.
        /// </summary>
        public MusicProperty MusicProperty
        {
            get => musicProperty;
            set => UpdateProperty(ref musicProperty, value);
        }
        /// <inheritdoc/>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Music";
        #endregion

        #region Public constructors
        /// <inheritdoc/>
        public MusicDataSource() : base() { }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override object? GetByUniqueID(Guid uniqueID) => null;
        /// <inheritdoc/>
        /// <param name="isVariable">A value indicating whether the property/flag returned represents a variable or flag value.</param>
        /// <returns>The name of the property/flag represented by this <see cref="MusicDataSource"/> instance.</returns>
        public override string? GetProperty(bool isVariable = true) => isVariable ? MusicProperty.GetDescription() : MusicFlag.GetDescription();
        /// <inheritdoc/>
        public override void SetSwitch(ref bool @switch, ILocalDataSource? localDataSource = null)
        {
            // Reads the live audio state each time it is called. An unmatched flag leaves the
            // caller's switch value in place, so that value acts as the default.
            switch (MusicFlag)
            {
                case MusicFlag.IsFading:
                    @switch = GameAgent.Audio.IsMusicFading;
                    break;
                case MusicFlag.IsLooping:
                    @switch = GameAgent.Audio.IsMusicLooping;
                    break;
                case MusicFlag.IsPaused:
                    @switch = GameAgent.Audio.IsMusicPaused;
                    break;
                case MusicFlag.IsPlaying:
                    @switch = GameAgent.Audio.IsMusicPlaying;
                    break;
                case MusicFlag.IsStopped:
                    @switch = GameAgent.Audio.IsMusicStopped;
                    break;
            }
        }
        /// <inheritdoc/>
        public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null)
        {
            switch (MusicProperty)
            {
                case MusicProperty.Name:
                    // The null-forgiving operator only silences the nullable warning; whatever
                    // MusicName holds is passed to Set.
                    variable.Set(GameAgent.Audio.MusicName!);
                    break;
                case MusicProperty.Pan:
                    variable.Set(GameAgent.Audio.MusicPan);
                    break;
                case MusicProperty.Pitch:
                    variable.Set(GameAgent.Audio.MusicPitch);
                    break;
                case MusicProperty.Position:
                    // The TimeSpan is stored as float milliseconds, so 1.5 seconds becomes 1500. A
                    // float holds whole milliseconds exactly only up to 2^24, which is about 4.66
                    // hours.
                    variable.Set((float)GameAgent.Audio.MusicPosition.TotalMilliseconds);
                    break;
                case MusicProperty.Length:
                    // Length uses the same millisecond unit as Position, so scripts can compare
                    // the two directly.
                    variable.Set((float)GameAgent.Audio.MusicLength.TotalMilliseconds);
                    break;
                case MusicProperty.Volume:
                    variable.Set(GameAgent.Audio.MusicVolume);
                    break;
            }
        }
        #endregion
    }
}
