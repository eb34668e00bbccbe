using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Annotations;
using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    /// <summary>
    ///     Defines an individual action sequence result being played out for a specific battle action's results.
    /// </summary>
    public class ActionSequenceResultInstance : IDisposable
    {
        #region Private Properties

        /// <summary>
        ///     Gets the action sequence showing the visual for this instance's battle action result.
        /// </summary>
        private ActionSequenceResult ActionSequenceResult { get; }

        /// <summary>
        ///     Gets the battle action being visualized.
        /// </summary>
        private IBattleAction BattleAction { get; }

        /// <summary>
        ///     Gets the battle action result being visualized.
        /// </summary>
        private BattleActionResult BattleActionResult { get; }

        /// <summary>
        ///     Gets/sets the annotation generated to realize the results of this instance's action sequence.
        /// </summary>
        private AnnotationInstance ResultAnnotation;

        /// <summary>
        ///     Gets/sets the total amount of time this instance should take to play out.
        /// </summary>
        private TimeSpan Total;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the total elapsed time of the playing of this action sequence.
        /// </summary>
        public TimeSpan Elapsed { get; private set; }

        /// <summary>
        ///     Gets whether this action sequence result has concluded playing things out.
        /// </summary>
        public bool IsFinished
        {
            // Finished once Elapsed reaches Total; with no effects Total stays zero, so a new
            // instance already reports finished and Update never adds an annotation.
            get => Elapsed >= Total;
        }

        /// <summary>
        ///     Gets whether this action sequence result instance is the target for this result.
        /// </summary>
        public bool IsTarget
        {
            // True only when the result's target is one of the action's own targets; a result
            // landing on another battler gives false.
            get => BattleAction.Targets.ContainsItem(BattleActionResult.Target);
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Creates a new action sequence result instance.
        /// </summary>
        /// <param name="actionSequenceResult">The action sequence result to visualize.</param>
        /// <param name="battleAction">The battle action being visualized.</param>
        /// <param name="battleActionResult">The battle action result being visualized.</param>
        public ActionSequenceResultInstance(ActionSequenceResult actionSequenceResult, IBattleAction battleAction, BattleActionResult battleActionResult)
        {
            ActionSequenceResult = actionSequenceResult;
            BattleAction = battleAction;
            BattleActionResult = battleActionResult;
            // Total is the latest end time over all effects, not the sum of durations; effects
            // starting at 0s for 2s and at 1s for 3s give a Total of 4s.
            Total = TimeSpan.Zero;
            // A null or empty Effects list leaves Total at zero.
            if (ActionSequenceResult.Effects?.Count > 0)
            {
                for (int i = 0; i < ActionSequenceResult.Effects.Count; i++)
                {
                    // Get the effect and figure out its total duration; if it's longer than Total thus far, update Total
                    AnnotationEffect effect = ActionSequenceResult.Effects[i];
                    TimeSpan duration = effect.Duration + effect.Start;
                    if (duration > Total)
                    {
                        Total = duration;
                    }
                }
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        ///     Disposes of the action sequence result that this instance is visualizing.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        ///     Updates the action sequence result; at the end of an update, <see cref="IsFinished"/> will know if this action sequence result instance has concluded all visiualizations.
        /// </summary>
        /// <param name="interval">The time interval that has elapsed.</param>
        /// <param name="total">The total elapsed time.</param>
        public void Update(TimeSpan interval, TimeSpan total)
        {
            // Is this instance finished already?
            if (IsFinished)
            {
                return;
            }
            
            // Generate the annotation needed to represent the results
            if (ResultAnnotation is null)
            {
                // The annotation is created lazily on the first unfinished update and attached to
                // the result's target, so nothing shows on the target before play begins.
                ResultAnnotation = ActionSequenceResult.GenerateAnnotation(BattleActionResult.Result);
                BattleActionResult.Target.Annotations.Add(ResultAnnotation);
            }

            // First, log how much interval that has elapsed (the target updates the annotation)
            Elapsed += interval;

            // Ensure that elapsed is the maximum value of total
            if (Elapsed > Total)
            {
                // Clamping keeps Elapsed from overshooting, so Elapsed equals Total exactly when
                // finished; a 0.5s step with 0.2s left stops at Total.
                Elapsed = Total;
            }

            // Is elapsed now the required amount to be marked finished?
            if (IsFinished)
            {
                // Remove the result annotation now
                BattleActionResult.Target.Annotations.Remove(ResultAnnotation);
                // Clearing the field after removal keeps the finished check at the top returning
                // early, so the annotation is never regenerated or re-added to the target.
                ResultAnnotation = null;
            }
        }

        #endregion
    }
}
