/*
 * Holds the editable settings of a battle-pose step: which pose to apply, whether to clear the
 * pose instead, and whether it acts on the action's user or on its targets. Generate turns these
 * settings into a runtime BattlePoseActionSequenceElementInstance. Every setter goes through
 * UpdateProperty, and IsTarget and IsUser switch each other off whenever either one is turned on.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents;
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.RPGCore.Models.Actors;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Animations;
    using BELTEZA.Game.Shared.Models.Natives;

    [JsonTypeRegistry(typeof(BattlePoseActionSequenceElement), typeof(ActionSequenceElement))]
    public class BattlePoseActionSequenceElement : ActionSequenceElement
    {
        /// <summary>
        /// Index into the database's battle-pose list; the instance looks it up in its constructor.
        /// </summary>
        private int battlePoseID = 0;
        /// <summary>
        /// When true, the instance clears the pose instead of loading one, so BattlePoseID is not
        /// used.
        /// </summary>
        private bool isReset = false;
        private bool isTarget = false;
        /// <summary>
        /// The user is the default side; the instance acts on the action's targets whenever this is
        /// false.
        /// </summary>
        private bool isUser = true;

        public int BattlePoseID
        {
            get
            {
                return this.battlePoseID;
            }
            set
            {
                this.UpdateProperty(ref this.battlePoseID, value, nameof(this.BattlePoseID));
            }
        }

        public bool IsReset
        {
            get
            {
                return this.isReset;
            }
            set
            {
                this.UpdateProperty(ref this.isReset, value, nameof(this.IsReset));
            }
        }

        public bool IsTarget
        {
            get
            {
                return this.isTarget;
            }
            set
            {
                // Only a real change turns IsUser off. IsUser's setter then sees false and leaves
                // IsTarget alone, so the pair never recurses. Setting false leaves IsUser as it
                // is, so both flags can end up false.
                if (this.UpdateProperty(ref this.isTarget, value, nameof(this.IsTarget)))
                {
                    if (value) 
                    {
                        this.IsUser = false;
                    }
                }
            }
        }

        public bool IsUser
        {
            get
            {
                return this.isUser;
            }
            set
            {
                if (this.UpdateProperty(ref this.isUser, value, nameof(this.IsUser)))
                {
                    if (value)
                    {
                        this.IsTarget = false;
                    }
                }
            }
        }

        public BattlePoseActionSequenceElement()
        {
            this.Name = "Battle Pose";
        }

        /// <summary>
        /// Called per action; the instance constructor reads this element's settings.
        /// </summary>
        public override ActionSequenceElementInstance Generate(IBattleAction action)
        {
            return new BattlePoseActionSequenceElementInstance(this, action);
        }
    }
}
