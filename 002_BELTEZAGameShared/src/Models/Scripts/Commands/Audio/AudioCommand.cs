/*
 * Base for audio script commands: every subclass reports the "Audio" category, group position 10
 * and a fixed editor color, none of which either JSON serializer writes, and takes its own sort
 * position from the constants declared here.
 */
#nullable enable

using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Audio
{
    public abstract class AudioCommand : Command
    {
        #region Constants

        protected const string AudioGroup = "Audio";
        protected const int AudioGroupOrder = 10;

        /// <summary>
        /// Positions of the individual audio commands within the group; the jump from 4 to 10
        /// leaves unused values in between.
        /// </summary>
        protected const int SoundEffectOrder = 0;
        protected const int PlayMusicOrder = 1;
        protected const int PlayBackgroundEffectOrder = 2;
        protected const int StopMusicOrder = 3;
        protected const int StopBackgroundEffectOrder = 4;
        protected const int SetMasterVolumeCommandOrder = 10;

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Category => AudioGroup;

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => AudioGroupOrder;

        #endregion

        #region Protected structors

        protected AudioCommand() : base()
        {
        }

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override Color EditorColor { get; } = new Color(234, 128, 252);

        #endregion
    }
}
