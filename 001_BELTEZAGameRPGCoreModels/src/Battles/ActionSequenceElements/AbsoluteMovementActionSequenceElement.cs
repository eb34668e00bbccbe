/*
 * An action-sequence step that moves the action's user from where it stands to a destination over
 * a set time, optionally bowing the path into a sine-shaped arc. The element class holds the
 * editable, change-notifying settings, and Generate copies them into a separate instance for each
 * action. On its first Update the instance reads the start and end positions and replaces Movement
 * with the real displacement. Every Update after that advances Elapsed, turns it into a 0–1
 * fraction and writes the blended position to the target's VirtualPosition. IsFinished turns true
 * once Elapsed reaches Duration.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    [JsonTypeRegistry(typeof(AbsoluteMovementActionSequenceElement), typeof(ActionSequenceElement))]
    public class AbsoluteMovementActionSequenceElement : ActionSequenceElement, IContiguousActionSequenceElement
    {
        private float distance = 0.1f;
        private TimeSpan duration = TimeSpan.FromSeconds(0.5f);
        private bool includeCenter = false;
        private bool isParabolic = false;
        private float movementX = 0;
        private float movementY = 0;
        private float movementZ = 0;
        private float parabolicFactorX = 0.1f;
        private float parabolicFactorY = 0.1f;
        private float parabolicFactorZ = 0.1f;
        private bool returnToStartingPosition = false;

        public TimeSpan Duration { get => duration; set => UpdateProperty(ref duration, value); }
        public bool IsParabolic { get => isParabolic; set => UpdateProperty(ref isParabolic, value); }
        public float MovementX { get => movementX; set => UpdateProperty(ref movementX, value); }
        public float MovementY { get => movementY; set => UpdateProperty(ref movementY, value); }
        public float MovementZ { get => movementZ; set => UpdateProperty(ref movementZ, value); }
        public float ParabolicFactorX { get => parabolicFactorX; set => UpdateProperty(ref parabolicFactorX, value); }
        public float ParabolicFactorY { get => parabolicFactorY; set => UpdateProperty(ref parabolicFactorY, value); }
        public float ParabolicFactorZ { get => parabolicFactorZ; set => UpdateProperty(ref parabolicFactorZ, value); }
        public bool ReturnToStartingPosition { get => returnToStartingPosition; set => UpdateProperty(ref returnToStartingPosition, value); }

        public AbsoluteMovementActionSequenceElement() : base()
        {
            this.Name = "Absolute Movement";
        }

        /// <summary>
        /// Each action gets its own instance, so Elapsed and the captured positions never leak
        /// between actions sharing one element.
        /// </summary>
        public override ActionSequenceElementInstance Generate(IBattleAction action) => new AbsoluteMovementActionSequenceElementInstance(this, action);
    }

    [JsonTypeRegistry(typeof(AbsoluteMovementActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class AbsoluteMovementActionSequenceElementInstance : ActionSequenceElementInstance
    {
        public AbsoluteMovementActionSequenceElementInstance(AbsoluteMovementActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            this.Duration = element.Duration;
            this.IsParabolic = element.IsParabolic;
            // Movement starts as the configured offset, but Update overwrites it with EndPosition
            // minus StartPosition before any frame is drawn.
            this.Movement = new Vector3D(element.MovementX, element.MovementY, element.MovementZ);
            this.ParabolicFactor = new Vector3D(element.ParabolicFactorX, element.ParabolicFactorY, element.ParabolicFactorZ);
            this.ReturnToStartingPosition = element.ReturnToStartingPosition;
            this.Target = action.User;
            this.Elapsed = TimeSpan.FromSeconds(0);
        }

        public override bool IsFinished => Elapsed >= Duration;

        private TimeSpan Duration { get; }
        private TimeSpan Elapsed { get; set; }
        private Vector3D EndPosition { get; set; }
        private bool IsParabolic { get; }
        private Vector3D Movement { get; set; }
        private Vector3D ParabolicFactor { get; }
        private bool ReturnToStartingPosition { get; }
        private Vector3D StartPosition { get; set; }
        private IBattler Target { get; }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // Setup runs while Elapsed is still zero, so a first call with a zero interval
            // re-reads the positions on the next call.
            if (Elapsed == TimeSpan.Zero)
            {
                StartPosition = Target?.Position ?? Vector3D.Null;
                if (ReturnToStartingPosition)
                {
                    EndPosition = Target?.StartingPosition ?? Vector3D.Null;
                }
                else
                {
                    // The offset is applied to the target's StartingPosition, not its current
                    // Position: with StartingPosition (0,0,0) and Movement (1,0,0) the end is
                    // (1,0,0) even if the battler now stands at (2,0,0).
                    EndPosition = (Target?.StartingPosition ?? Vector3D.Zero).Translate(Movement);
                }
                // Continuing that example, a start at (2,0,0) gives Movement (-1,0,0). A null
                // target gives zero, which makes the write on the last line skip, so a missing
                // target is never dereferenced.
                Movement = Target == null ? Vector3D.Zero : EndPosition.Subtract(StartPosition);
            }
            // A zero Duration is already finished here, so the division below never runs with a
            // zero divisor.
            if (IsFinished) return;
            Elapsed += interval;
            // Elapsed is clamped so the last frame reaches delta 1 and no further.
            if (Elapsed > Duration)
            {
                Elapsed = Duration;
            }
            // Fraction of the run completed, for example Elapsed 0.2 s of the default 0.5 s gives
            // 0.4.
            var delta = (float)(Elapsed / Duration);
            var parabolicMovement = Vector3D.Zero;
            if (IsParabolic)
            {
                // sin(π·delta) is 0 at delta 0 and 1 and peaks at 1 when delta is 0.5, so the arc
                // adds nothing at either end and most at the midpoint, scaled by ParabolicFactor
                // and then by Movement.
                parabolicMovement = ParabolicFactor.Scale(MathF.Sin(MathF.PI * delta)).Scale(Movement);
            }
            if (!Movement.Equals(Vector3D.Zero))
            {
                // Only VirtualPosition is written; Position and StartingPosition are left as they
                // are.
                Target.VirtualPosition = StartPosition.Interpolate(EndPosition, delta).Translate(parabolicMovement);
            }
        }
    }
}
