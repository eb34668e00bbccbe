/*
 * A physics object that ignores gravity and collision, clips and does nothing with resolved
 * physics. Every new VirtualPosition is copied into Position, which also recomputes its bounding
 * box.
 */
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Agents
{
    public class VirtualPhysicsObject : PhysicsObject
    {
        public VirtualPhysicsObject()
        {
            IgnoresGravity = true;
            IgnoresCollision = true;
            IsClipping = true;
        }

        public override void OnPhysicsResolved(Vector3D position, Vector3D velocity)
        {
            
        }

        protected override void OnVirtualPositionChanged()
        {
            base.OnVirtualPositionChanged();

            Position = VirtualPosition;
        }
    }
}
