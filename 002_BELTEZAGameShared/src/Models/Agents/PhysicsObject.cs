/*
 * Base state for an object taking part in physics: position, size, collider, movement values and
 * the flags read by the physics agent. Setting IsDynamic, IsStatic, IsIgnored, Size or
 * UnitCollider to a new value calls UpdatePhysicsAgent. That method takes the object out of
 * GameAgent.Physics, rebuilds Collider from UnitCollider, shifts Position and VirtualPosition for
 * the collider's height, and registers the object again by type. Setting Position recomputes
 * BoundingBox from the current Collider. Subclasses receive results through OnPhysicsResolved and
 * can react to position changes through the two virtual hooks.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Agents
{
    public abstract class PhysicsObject : Observable, IPhysicsObject, IPhysicsProperties, IPosition, IUniqueID
    {
        private bool isDynamic = true;

        private bool isIgnored = false;

        private bool isStatic = false;

        private Vector3D position;

        private float slopeClimbCoefficient;

        private float slopeClimbDistance;

        private float slopeTracingDistance;

        private Vector3D size = Vector3D.One;

        private Vector3D virtualPosition;

        private Collider unitCollider = Collider.Empty;

        public Vector3D AppliedVelocity { get; set; }

        public BoundingBox BoundingBox { get; private set; } = BoundingBox.Empty;

        public CardinalDirection Direction { get; set; } = CardinalDirection.South;

        public HashSet<int> CollisionTypesIgnored { get; } = new HashSet<int>();

        public Collider Collider { get; private set; }

        public Vector3D Gravity { get; set; }

        public bool IgnoresCollision { get; set; } = false;

        public bool IgnoresGravity { get; set; } = false;

        public bool IgnoresObstacles { get; set; }

        public Vector3D IntendedMovement { get; set; } = Vector3D.Zero;

        /// <summary>
        /// Inverse view of IsGrounded; the two share one stored value.
        /// </summary>
        public bool IsAirborne
        {
            get => !IsGrounded;
            set => IsGrounded = !value;
        }

        public bool IsClipping { get; set; } = false;

        public bool IsCollidingWithWall { get; set; } = false;

        public bool IsDynamic
        {
            get => isDynamic;
            set
            {
                if (isDynamic == value)
                {
                    return;
                }

                isDynamic = value;

                UpdatePhysicsAgent();
            }
        }


        public bool IsFalling { get; set; } = false;

        public bool IsGrounded { get; set; } = true;

        /// <summary>
        /// True when the object is both dynamic and static, a case UpdatePhysicsAgent registers as
        /// both dynamic and kinematic geometry.
        /// </summary>
        public bool IsKinematic => IsDynamic && IsStatic;

        public bool IsIgnored
        {
            get => isIgnored;
            set
            {
                // The object is re-registered only when UpdateProperty reports that the value
                // changed.
                if (this.UpdateProperty(ref isIgnored, value))
                {
                    UpdatePhysicsAgent();
                }
            }
        }

        public bool IsProjectionCollidable { get; set; }

        public string Metadata { get; set; }

        /// <summary>
        /// Inverse view of IsStatic, so setting it also triggers UpdatePhysicsAgent when the value
        /// changes.
        /// </summary>
        public bool IsPushable
        {
            get => !IsStatic;
            set => IsStatic = !value;
        }

        public bool IsRegisteringIgnoredCollisions { get; set; }

        public bool IsStatic
        {
            get => isStatic;
            set
            {
                if (isStatic == value)
                {
                    return;
                }

                isStatic = value;

                UpdatePhysicsAgent();
            }
        }

        public virtual Vector3D Position
        {
            get => position;
            // Every assignment, even of the same value, recomputes BoundingBox and calls
            // OnPositionChanged.
            protected set
            {
                position = value;

                RecalculateBoundingBox();

                OnPositionChanged();
            }
        }

        public virtual bool PreventFalling => false;

        public Vector3D PriorVirtualPosition { get; set; }

        public Vector3D Size
        {
            get => size;
            set
            {
                // Equal sizes return early, so the object isn't removed from and re-added to
                // physics.
                if (size.Equals(value))
                {
                    return;
                }

                size = value;

                UpdatePhysicsAgent();
            }
        }

        public Vector3D Speed { get; set; } = new Vector3D(2f, 2f, 2f);

        public float SlopeClimbCoefficient
        {
            get => slopeClimbCoefficient;
            set
            {
                if (slopeClimbCoefficient == value)
                {
                    return;
                }

                slopeClimbCoefficient = value;

                // Only the slope distances are recomputed here; the physics registration isn't
                // touched.
                RecalculateSlopeDistances();
            }
        }


        public float SlopeClimbDistance => slopeClimbDistance;

        public float SlopeTracingDistance => slopeTracingDistance;

        /// <summary>
        /// Collider that is relative to the position when scale equals 1
        /// </summary>
        public Collider UnitCollider
        {
            get => unitCollider;
            set
            {
                if (unitCollider.Equals(value))
                {
                    return;
                }

                unitCollider = value;

                UpdatePhysicsAgent();
            }
        }

        public Guid UniqueID { get; set; } = Guid.NewGuid();

        public Vector3D Velocity { get; set; }


        public Vector3D VirtualPosition
        {
            get => virtualPosition;
            set
            {
                // An unchanged value returns without calling OnVirtualPositionChanged.
                if (virtualPosition.Equals(value))
                {
                    return;
                }

                virtualPosition = value;

                OnVirtualPositionChanged();
            }
        }

        public abstract void OnPhysicsResolved(Vector3D position, Vector3D velocity);

        protected virtual void OnPositionChanged()
        {

        }

        protected virtual void OnVirtualPositionChanged()
        {
        }

        protected void RecalculateBoundingBox()
        {
            // The collider's relative box is moved to Position, so BoundingBox follows Collider as
            // it stands at the time of the call.
            var relative = Collider.GetRelativeBoundingBox();

            BoundingBox = relative.Translate(Position.X, Position.Y, Position.Z);
        }

        protected void UpdatePhysicsAgent()
        {
            // The object is removed from all three geometry sets first, so it ends up only in the
            // sets chosen below, and in none when ignored.
            GameAgent.Physics.RemoveDynamicGeometry(this);
            GameAgent.Physics.RemoveKinematicGeometry(this);
            GameAgent.Physics.RemoveStaticGeometry(this);

            if (IsIgnored)
            {
                return;
            }

            // Undoes the half-height lift applied for the previous collider before the new one is
            // built.
            if (!Collider.Equals(Collider.Empty))
            {
                var relative = Collider.GetRelativeBoundingBox();
                Position = Position.Translate(0, -relative.Height / 2, 0);
                VirtualPosition = VirtualPosition.Translate(0, -relative.Height / 2, 0);
            }

            if (!UnitCollider.Equals(Collider.Empty))
            {
                // UnitCollider is translated to Position and then scaled by Size.
                Collider = UnitCollider.Translate(Position).Scale(Size);

                var relative = Collider.GetRelativeBoundingBox();
                // Together with the lowering above, the net move is half the change in height. An
                // old height of 2 and a new one of 4 lower by 1 and then raise by 2, a net rise of
                // 1. This Position set also recomputes BoundingBox with the new Collider, which
                // RecalculateSlopeDistances reads next.
                Position = Position.Translate(0, relative.Height / 2, 0);
                VirtualPosition = VirtualPosition.Translate(0, relative.Height / 2, 0);
            }
            else
            {
                Collider = Collider.Empty;
            }

            RecalculateSlopeDistances();

            // Dynamic objects go into dynamic geometry and, when also static, into kinematic
            // geometry as well; non-dynamic objects go into static geometry. An empty collider
            // registers nothing.
            if (!Collider.Equals(Collider.Empty))
            {
                if (IsDynamic)
                {
                    GameAgent.Physics.AddDynamicGeometry(this, Collider, 0.1f);

                    if (IsStatic)
                    {
                        GameAgent.Physics.AddKinematicGeometry(this, Collider, 0.1f);
                    }
                }
                else
                {
                    GameAgent.Physics.AddStaticGeometry(this, Collider, 0.1f);
                }
            }
        }

        private void RecalculateSlopeDistances()
        {
            // The coefficient is passed to Sin as an angle in radians, so 0.5236 (pi/6) gives 0.5.
            // A box of height 2, width 1 and depth 1 then gives a tracing distance of (2 + 1/2) *
            // 0.5 = 1.25.
            slopeClimbDistance = System.MathF.Sin(SlopeClimbCoefficient);

            if (BoundingBox.Height > 0)
            {
                slopeTracingDistance = (BoundingBox.Height + (System.MathF.Max(BoundingBox.Width, BoundingBox.Depth) / 2)) * slopeClimbDistance;
            }
            else
            {
                slopeTracingDistance = 0;
            }   
        }
    }
}
