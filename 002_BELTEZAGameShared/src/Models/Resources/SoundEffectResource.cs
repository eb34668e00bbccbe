/*
 * Sound effect resource whose Source, pan, pitch and volume are taken from a Sound. The three
 * playback settings are nullable.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class SoundEffectResource : BaseResource
    {
        public float? Pan { get; set; }

        public float? Pitch { get; set; }

        public float? Volume { get; set; }

        public SoundEffectResource() { }

        public SoundEffectResource(Sound sound)
        {
            LoadFrom(sound);
        }

        public void LoadFrom(Sound sound)
        {
            // An existing source is cleared and the value reloaded first, so the earlier sound's
            // value is not kept once the source changes.
            if (Source != null)
            {
                Source = null;
                ReloadValue();
            }

            // With a null sound only Source is cleared; Pan, Pitch and Volume keep their previous
            // values.
            if (sound == null)
            {
                Source = null;
            }
            else
            {
                Source = sound.Name;
                Pan = sound.Pan;
                Pitch = sound.Pitch;
                Volume = sound.Volume;
            }
        }

        protected override object LoadValue()
        {
            return GameAgent.Resources.GetAudio(Source);
        }
    }
}
