/*
 * Applies or clears a battle pose on battlers in a single update, then reports finished. The
 * constructor picks the battlers: just the action's user when the element's IsUser is set,
 * otherwise the action's targets. Unless reset is requested, it also looks up the pose by index in
 * the database. Update writes CharacterModelAnimation on each non-null battler, and IsFinished
 * turns true after that first call, whatever was done.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents;
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.RPGCore.Models.Actors;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;

    [JsonTypeRegistry(typeof(BattlePoseActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class BattlePoseActionSequenceElementInstance : ActionSequenceElementInstance
    {
        public override bool IsFinished
        {
            get
            {
                return this.isFinished;
            }
        }

        /// <summary>
        /// Null when IsReset is set or when the lookup yields nothing; in either case Update
        /// assigns no pose.
        /// </summary>
        private CharacterModelAnimation BattlePose { get; }

        private bool IsReset { get; }

        private IBattler[] Targets { get; }

        private bool isFinished = false;

        public BattlePoseActionSequenceElementInstance(BattlePoseActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            if (element.IsUser)
            {
                this.Targets = new IBattler[] { action.User };
            } else
            {
                this.Targets = action.Targets;
            }

            this.IsReset = element.IsReset;
            if (!this.IsReset)
            {
                // The lookup happens once, here, so changing the element's ID later does not
                // affect an instance already built.
                this.BattlePose = RPGAgent.Database.BattlePoses.GetValueAtIndexOrDefault(element.BattlePoseID);
            }
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (!this.IsFinished)
            {
                if (this.Targets != null)
                {
                    // Reset clears each animation to null. BattlePose is never loaded in reset
                    // mode, so the block that follows does nothing.
                    if (this.IsReset)
                    {
                        foreach (var target in this.Targets)
                        {
                            if (target != null)
                            {
                                target.CharacterModelAnimation = null;
                            }
                        }
                    }
                    if (this.BattlePose != null)
                    {
                        foreach (var target in this.Targets)
                        {
                            if (target != null)
                            {
                                target.CharacterModelAnimation = this.BattlePose;
                                // Battlers without a sprite pattern still get the pose; only the
                                // automatic switch is skipped.
                                if (target.SpritePattern != null)
                                {
                                    target.SpritePattern.IsAutomatic = true;
                                }
                            }
                        }
                    }
                }

                // Set even when Targets is null, so this step never lasts more than one update.
                this.isFinished = true;
            }
        }
    }
}
