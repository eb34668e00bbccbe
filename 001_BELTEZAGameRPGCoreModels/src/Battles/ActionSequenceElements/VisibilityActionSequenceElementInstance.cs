/*
 * Sets the action user's IsVisible to the configured value on each Update call. The class defines
 * no IsFinished of its own, so when the step ends is left to the base class.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.RPGCore.Models.Actors;
    using BELTEZA.Game.Shared.Attributes;
    using System;

    [JsonTypeRegistry(typeof(VisibilityActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class VisibilityActionSequenceElementInstance : ActionSequenceElementInstance
    {
        private bool IsVisible { get; }

        private IBattler Target { get; }

        public VisibilityActionSequenceElementInstance(VisibilityActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            this.IsVisible = element.IsVisible;
            // Always the action's user, fixed at construction.
            this.Target = action.User;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            this.Target.IsVisible = this.IsVisible;
        }
    }
}
