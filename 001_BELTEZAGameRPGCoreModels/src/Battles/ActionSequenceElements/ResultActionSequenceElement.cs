/*
 * Configures a result step, which only chooses whether the result belongs to the action's user or
 * to its targets. The two properties are views of one stored flag. Generate creates the matching
 * instance.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;

    [JsonTypeRegistry(typeof(ResultActionSequenceElement), typeof(ActionSequenceElement))]
    public class ResultActionSequenceElement : ActionSequenceElement
    {
        /// <summary>
        /// False by default, so results belong to the user. IsUserResult is its negation, so
        /// setting either one updates the other.
        /// </summary>
        private bool isTargetResult = false;

        public bool IsTargetResult
        {
            get
            {
                return this.isTargetResult;
            }
            set
            {
                this.UpdateProperty(ref this.isTargetResult, value, nameof(this.IsTargetResult));
            }
        }

        public bool IsUserResult
        {
            get
            {
                return !this.isTargetResult;
            }
            set
            {
                this.IsTargetResult = !value;
            }
        }

        public ResultActionSequenceElement()
        {
            this.Name = "Result";
        }

        /// <summary>
        /// Called per action; the instance copies both flags.
        /// </summary>
        public override ActionSequenceElementInstance Generate(IBattleAction action)
        {
            return new ResultActionSequenceElementInstance(this, action);
        }
    }
}
