/*
 * Stores the sound a sound-effect step plays and creates a
 * SoundEffectActionSequenceElementInstance for each action. The sound may be left null, in which
 * case the instance plays nothing.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Natives;

    [JsonTypeRegistry(typeof(SoundEffectActionSequenceElement), typeof(ActionSequenceElement))]
    public class SoundEffectActionSequenceElement : ActionSequenceElement
    {
        private Sound sound;

        public Sound Sound
        {
            get
            {
                return this.sound;
            }
            set
            {
                this.UpdateProperty(ref this.sound, value, nameof(this.Sound));
            }
        }

        public SoundEffectActionSequenceElement()
        {
            this.Name = "Sound Effect";
        }

        /// <summary>
        /// Each action gets its own instance, so the sound plays once per generated instance.
        /// </summary>
        public override ActionSequenceElementInstance Generate(IBattleAction action)
        {
            return new SoundEffectActionSequenceElementInstance(this, action);
        }
    }
}
