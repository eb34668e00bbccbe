/*
 * Moves the action's user by writing its VirtualPosition over Duration. On the first update, while
 * Elapsed is still zero, it fixes StartPosition from the user's current position and picks
 * EndPosition: either the user's StartingPosition, or a point part of the way toward the average
 * of the targets' approach points. The difference is stored as ActualDistance. Later updates
 * advance Elapsed, turn it into a factor, interpolate between the two positions and add an
 * optional parabolic offset. CalculateEndPosition and GetPositionOfBattler read StartPosition, so
 * they must run after it is set.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents;
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.RPGCore.Models.Actors;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;

    [JsonTypeRegistry(typeof(RelativeMovementActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class RelativeMovementActionSequenceElementInstance : ActionSequenceElementInstance
    {
        public override bool IsFinished
        {
            get
            {
                return this.Elapsed >= this.Duration;
            }
        }

        /// <summary>
        /// EndPosition minus StartPosition, or zero when there is no target; a zero value skips
        /// every position write.
        /// </summary>
        private Vector3D ActualDistance { get; set; }

        private float Distance { get; }

        private TimeSpan Duration { get; }

        private TimeSpan Elapsed { get; set; }

        private Vector3D EndPosition { get; set; }

        private bool IncludeCenter { get; }

        private bool IsParabolic { get; }

        private Vector3D ParabolicFactor { get; }

        private bool ReturnToStartingPosition { get; }

        private Vector3D StartPosition { get; set; }

        private IBattler Target { get; }

        public RelativeMovementActionSequenceElementInstance(RelativeMovementActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            this.Duration = element.Duration;
            this.IsParabolic = element.IsParabolic;
            this.ParabolicFactor = new Vector3D(element.ParabolicFactorX, element.ParabolicFactorY, element.ParabolicFactorZ);
            this.Distance = element.Distance;
            this.IncludeCenter = element.IncludeCenter;
            this.ReturnToStartingPosition = element.ReturnToStartingPosition;
            this.Target = action.User;
            // A zero Elapsed is how Update recognizes its first call.
            this.Elapsed = TimeSpan.FromSeconds(0);
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // First-call setup. It runs again on any call made while Elapsed is still zero.
            if (this.Elapsed == TimeSpan.Zero)
            {
                this.StartPosition = this.Target?.Position ?? Vector3D.Null;
                if (this.ReturnToStartingPosition)
                {
                    this.EndPosition = this.Target?.StartingPosition ?? Vector3D.Null;
                }
                else
                {
                    // Must follow the StartPosition assignment, because the end point is
                    // interpolated from it.
                    this.EndPosition = this.CalculateEndPosition(this.Action.User, this.Action.Targets, this.IncludeCenter, this.Distance);
                }

                this.ActualDistance = this.Target == null ? Vector3D.Zero : this.EndPosition.Subtract(this.StartPosition);
            }

            if (this.IsFinished)
            {
                return;
            }

            this.Elapsed = this.Elapsed.Add(interval);

            // Dividing two TimeSpans gives a double; for example, 0.2 s elapsed of 0.5 s gives
            // 0.4.
            var transitionFactor = (float)(this.Elapsed / this.Duration);

            var parabolicOffset = Vector3D.Zero;
            if (this.IsParabolic)
            {
                var parabolicFactor = this.ParabolicFactor;
                // sin(π·t) is 0 at the start and end and 1 halfway, so the arc offset vanishes at
                // both ends of the move and peaks in the middle.
                parabolicFactor = parabolicFactor.Scale(MathF.Sin(MathF.PI * transitionFactor));
                parabolicOffset = parabolicFactor.Scale(this.ActualDistance);
            }

            // Skipped when there is no target or nothing to cover, which also keeps a null Target
            // from being written to.
            if (!this.ActualDistance.Equals(Vector3D.Zero))
            {
                this.Target.VirtualPosition = this.StartPosition.Interpolate(this.EndPosition, transitionFactor).Translate(parabolicOffset);
            }

            // Clamped so that IsFinished holds and later calls return early.
            if (this.Elapsed > this.Duration)
            {
                this.Elapsed = this.Duration;
            }
        }

        /// <summary>
        /// Returns Vector3D.Null when there is no user, and the user's own position when there are
        /// no targets. Otherwise it averages each target's approach point and returns a point
        /// Distance of the way there from StartPosition. Example: approach points at X 4 and X 8
        /// average to X 6; from X 0 with Distance 0.5, the end is X 3.
        /// </summary>
        private Vector3D CalculateEndPosition(IBattler user, IBattler[] targets, bool includeCenter, float distance)
        {
            if (user == null)
            {
                return Vector3D.Null;
            }
            else
            {
                if (targets != null && targets.Length > 0)
                {
                    var endTotal = Vector3D.Zero;

                    for (var i = 0; i < targets.Length; i++)
                    {
                        // Every entry counts toward the divisor below, including null ones.
                        endTotal = endTotal.Translate(this.GetPositionOfBattler(user, targets[i], includeCenter));
                    }

                    endTotal = endTotal.Scale(1.0f / targets.Length);
                    
                    return this.StartPosition.Interpolate(endTotal, distance);
                } else
                {
                    return user.Position;
                }
            }
        }

        /// <summary>
        /// Picks the spot the user heads for near one target. A user-interface-based scene works in
        /// X and Y with sprite sizes; otherwise it works in X and Z with bounding boxes, and Y is
        /// chosen so the user stands at the target's floor level.
        /// </summary>
        private Vector3D GetPositionOfBattler(IBattler user, IBattler target, bool includeCenter)
        {
            if (target == null)
            {
                return Vector3D.Null;
            } else if (RPGAgent.Database.System.SceneBattle.IsUserInterfaceBased)
            {
                if (includeCenter)
                {
                    return target.Position;

                }
                else
                {
                    // Approaches along whichever axis separates the two more, stopping half the
                    // scaled sprite size short, on the side facing the start. Example: a target 10
                    // right and 2 up, with frame width 64 at scale 1, gives dX 32, flipped to −32
                    // because the target lies to the right, and dY 0.
                    var isWidth = Math.Abs(target.Position.X - this.StartPosition.X) > Math.Abs(target.Position.Y - this.StartPosition.Y);
                    var dX = isWidth ? (target.CharacterModel.SpriteFrameWidth * target.CharacterModel.Scale.X / 2) : 0;
                    if (target.Position.X > this.StartPosition.X) dX *= -1;
                    var dY = isWidth ? 0 : (target.CharacterModel.SpriteFrameHeight * target.CharacterModel.Scale.Y / 2);
                    if (target.Position.Y > this.StartPosition.Y) dY *= -1;
                    return target.Position.Translate(dX, dY, 0);
                }
            }
            else
            {
                // Sets the user's center half its own height above the target's lowest point.
                var standingY = target.BoundingBox.MinimumY + (user.BoundingBox.Height / 2);
                if (includeCenter)
                {
                    return new Vector3D(target.Position.X, standingY, target.Position.Z);
                } else
                {
                    // Same edge rule as above, on X and Z, using half the bounding box's width or
                    // depth.
                    var isWidth = Math.Abs(target.Position.X - this.StartPosition.X) > Math.Abs(target.Position.Z - this.StartPosition.Z);
                    var dX = isWidth ? (target.BoundingBox.Width / 2) : 0;
                    if (target.Position.X > this.StartPosition.X) dX *= -1;
                    var dZ = isWidth ? 0 : (target.BoundingBox.Depth / 2);
                    if (target.Position.Z > this.StartPosition.Z) dZ *= -1;
                    return new Vector3D(target.Position.X + dX, standingY, target.Position.Z + dZ);
                }
            }
        }
    }
}
