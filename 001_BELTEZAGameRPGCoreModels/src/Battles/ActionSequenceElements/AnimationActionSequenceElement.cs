/*
 * An action-sequence step that plays a database animation on the action's targets, on its user, or
 * on the whole scene. Setting any one of the element's three targeting flags to true clears the
 * other two. The instance picks the animation ID and the targets when it is built. On its first
 * Update it looks the animation up once, creates one animation instance for the scene or one per
 * non-null target, and registers each with its owner. After that it counts as finished when every
 * animation it created has finished, ignoring those whose actor target has been disposed.
 * GetActionResultFrames reports the effect frames due within the coming interval.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scenes.Embedded;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Animations.Elements;
using BELTEZA.Game.Shared.Models.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    [JsonTypeRegistry(typeof(AnimationActionSequenceElement), typeof(ActionSequenceElement))]
    public class AnimationActionSequenceElement : ActionSequenceElement
    {
        private int animationID;
        private bool isFromAction = true;
        private bool isTargetingScreen;
        private bool isTargetingTarget = true;
        private bool isTargetingUser;

        public int AnimationID { get => animationID; set => UpdateProperty(ref animationID, value); }
        public bool IsFromAction { get => isFromAction; set => UpdateProperty(ref isFromAction, value); }
        /// <summary>
        /// Setting a flag to false turns on none of the others, so all three can be false; the
        /// instance then falls through to the action's targets.
        /// </summary>
        public bool IsTargetingScreen { get => isTargetingScreen; set { if (UpdateProperty(ref isTargetingScreen, value) && value) IsTargetingTarget = isTargetingUser = false; } }
        public bool IsTargetingTarget { get => isTargetingTarget; set { if (UpdateProperty(ref isTargetingTarget, value) && value) IsTargetingScreen = IsTargetingUser = false; } }
        public bool IsTargetingUser { get => isTargetingUser; set { if (UpdateProperty(ref isTargetingUser, value) && value) IsTargetingScreen = IsTargetingTarget = false; } }

        public AnimationActionSequenceElement() : base()
        {
            this.Name = "Animation";
        }

        public override ActionSequenceElementInstance Generate(IBattleAction action) => new AnimationActionSequenceElementInstance(this, action);
    }

    [JsonTypeRegistry(typeof(AnimationActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class AnimationActionSequenceElementInstance : ActionSequenceElementInstance
    {
        bool isFinished = false;
        public AnimationActionSequenceElementInstance(AnimationActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            // With IsFromAction the element's own AnimationID is ignored in favour of the
            // action's.
            this.AnimationID = element.IsFromAction ? action.AnimationID : element.AnimationID;
            if (IsInDesignMode && element.IsFromAction)
                isFinished = true; // Action animations aren't initialized in design mode and should be skipped

            // Screen targeting leaves Targets null, so the animation goes to the scene.
            if (element.IsTargetingScreen)
                Targets = null!;
            else if (element.IsTargetingUser)
            {
                this.Targets = new[] { action.User };
            }
            else
                Targets = action.Targets;
        }

        /// <summary>
        /// Null for screen targeting; for target lists, null entries are skipped when animations
        /// are created.
        /// </summary>
        public IBattler[] Targets { get; }
        public override bool IsFinished => isFinished;
        private int AnimationID { get; set; }
        /// <summary>
        /// Stays null when the ID is not found in the database, and the first Update then marks the
        /// element finished.
        /// </summary>
        private AnimationInstance[]? Animations { get; set; }
        private bool IsAnimationAssigned { get; set; } = false;

        /// <summary>
        /// Collects frames whose time falls in the half-open window [Elapsed, Elapsed + interval):
        /// with Elapsed 1.0 s and interval 0.1 s, a frame at 1.0 s is included and one at 1.1 s is
        /// not. Before the first Update it returns an empty list.
        /// </summary>
        public IReadOnlyList<EffectFrameAnimationElementInstance> GetActionResultFrames(TimeSpan interval)
        {
            var frames = new List<EffectFrameAnimationElementInstance>();
            if (Animations is not null && Animations.Length > 0)
            {
                foreach (var animation in Animations)
                {
                    if (animation.EffectFrames.Count > 0)
                    {
                        for (var i = 0; i < animation.EffectFrames.Count; i++)
                        {
                            var effectFrame = animation.EffectFrames[i];
                            if (effectFrame.Item1 >= animation.Elapsed && effectFrame.Item1 < animation.Elapsed + interval)
                            {
                                frames.Add(effectFrame.Item2);
                            }
                        }
                    }
                }
            }
            return frames;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (!IsAnimationAssigned)
            {
                // IsAnimationAssigned is set even when this lookup fails, so a missing animation
                // is not searched for again.
                var animation = GameAgent.Database.Animations.GetValueAtIndexOrDefault(AnimationID);
                if (animation is not null)
                {
                    // The user-interface flag is read from the battle settings only in a battle or
                    // battle-preview scene and is false everywhere else.
                    var isUserInterfaceBased = GameAgent.SceneEngine.Current is ISceneBattle || GameAgent.SceneEngine.Current is ISceneBattlePreview ? RPGAgent.Database.System.SceneBattle.IsUserInterfaceBased : false;

                    if (Targets is null)
                    {
                        // The camera is passed as a delegate, so it is read from the current scene
                        // whenever the animation asks for it.
                        Animations = new[] { animation.GetInstance(() => GameAgent.SceneEngine.Current.Camera, null, isUserInterfaceBased) };
                        GameAgent.SceneEngine.Current.Animations.Add(Animations[0]);
                    }
                    else
                    {
                        var animations = new List<AnimationInstance>();
                        foreach (var target in Targets)
                        {
                            if (target is not null)
                            {
                                var targetAnimation = animation.GetInstance(() => GameAgent.SceneEngine.Current.Camera, target, isUserInterfaceBased);
                                // Per-target animations go into each battler's own list, while the
                                // screen version above goes into the scene's list.
                                target.Animations.Add(targetAnimation);
                                animations.Add(targetAnimation);
                            }
                        }
                        Animations = animations.ToArray();
                    }
                }
                IsAnimationAssigned = true;
            }

            // Once finished the state never reverts, because this return skips the recheck.
            if (IsFinished) return;
            // Assume finished, then clear the flag at the first animation still running.
            isFinished = true;
            if (Animations is not null)
            {
                for (var i = 0; i < Animations.Length; i++)
                {
                    // An animation on a disposed actor is skipped, so a removed battler cannot
                    // hold the sequence open.
                    if (Animations[i].Target is IActor target && target.IsDisposed)
                        continue;
                    if (!Animations[i].IsFinished)
                    {
                        isFinished = false;
                        break;
                    }
                }
            }
        }
    }
}
