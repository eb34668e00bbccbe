/*
 * Plays the configured sound once, on the first update, through the shared audio agent, then
 * reports finished, so it never holds up the sequence past that update.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.Resources;

    [JsonTypeRegistry(typeof(SoundEffectActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class SoundEffectActionSequenceElementInstance : ActionSequenceElementInstance
    {
        public override bool IsFinished
        {
            get
            {
                return this.isFinished;
            }
        }

        public Sound Sound { get; }

        private bool isFinished = false;

        public SoundEffectActionSequenceElementInstance(SoundEffectActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            this.Sound = element.Sound;
        }

        public override void Update(System.TimeSpan interval, System.TimeSpan total)
        {
            if (this.IsFinished)
            {
                return;
            }

            // Nothing plays when there is no sound or in design mode, but the step still finishes,
            // so a design-mode run moves on without audio.
            if (this.Sound != null && !this.IsInDesignMode)
            {
                // A new resource is wrapped around the sound each time it plays.
                GameAgent.Audio.Play(new SoundEffectResource(this.Sound));
            }

            this.isFinished = true;
        }
    }
}
