/*
 * Moves an actor instantly to a target built from fixed values or variables. A single Update
 * computes the target, sets the actor's virtual position, clears its motion state and passes the
 * new position to the physics engine.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(TeleportMovementElementInstance), typeof(MovementElementInstance))]
    public class TeleportMovementElementInstance : MovementElementInstance
    {
        public bool UseX { get; }

        public bool UseY { get; }

        public bool UseZ { get; }

        public VariableOrValue X { get; set; }

        public VariableOrValue Y { get; set; }

        public VariableOrValue Z { get; set; }

        public TeleportMovementElementInstance(TeleportMovementElement teleportElement, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            this.UseX = teleportElement.UseX;
            this.UseY = teleportElement.UseY;
            this.UseZ = teleportElement.UseZ;
            this.X = teleportElement.X;
            this.Y = teleportElement.Y;
            this.Z = teleportElement.Z;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // Each used axis is evaluated against the local variables, when local data exists, and
            // the global variables. Unused axes keep the actor's current VirtualPosition value.
            var teleportPosition = new Vector3D
            (
                this.UseX ? this.X.EvaluateFloatingPoint(this.LocalData?.Variables, GameAgent.GlobalData.Variables) : this.Actor.VirtualPosition.X,
                this.UseY ? this.Y.EvaluateFloatingPoint(this.LocalData?.Variables, GameAgent.GlobalData.Variables) : this.Actor.VirtualPosition.Y,
                this.UseZ ? this.Z.EvaluateFloatingPoint(this.LocalData?.Variables, GameAgent.GlobalData.Variables) : this.Actor.VirtualPosition.Z
            );
            // An applied Y target is raised by half the bounding-box height, so Y 4 with a height
            // of 2 becomes 5. A kept current Y is not shifted, so it does not climb on repeated
            // teleports.
            if (this.UseY)
            {
                teleportPosition = teleportPosition.Translate(0, this.Actor.BoundingBox.Height / 2, 0);
            }
            this.Actor.VirtualPosition = teleportPosition;
            // Resets the movement tracker and zeroes IntendedMovement, dropping the actor's
            // current motion state before physics receives the new position.
            this.Actor.MovementTracker?.Reset();
            this.Actor.IntendedMovement = Vector3D.Zero;
            GameAgent.Physics.UpdatePosition(this.Actor, teleportPosition);
        }
    }
}
