/*
 * Stores the visibility that a visibility step gives to the action's user, defaulting to hidden,
 * and creates the instance that applies it.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;

    [JsonTypeRegistry(typeof(VisibilityActionSequenceElement), typeof(ActionSequenceElement))]
    public class VisibilityActionSequenceElement : ActionSequenceElement
    {
        /// <summary>
        /// False by default, so a new step hides the user until IsVisible is set.
        /// </summary>
        private bool isVisible;

        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
            set
            {
                this.UpdateProperty(ref this.isVisible, value, nameof(this.IsVisible));
            }
        }

        public VisibilityActionSequenceElement()
        {
            this.Name = "Visibility";
        }

        public override ActionSequenceElementInstance Generate(IBattleAction action)
        {
            return new VisibilityActionSequenceElementInstance(this, action);
        }
    }
}
