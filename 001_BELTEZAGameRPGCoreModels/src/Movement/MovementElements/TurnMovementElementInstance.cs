/*
 * Rotates the actor's facing by TurnFactor positions through the CardinalDirection values on each
 * Update call, wrapping around at the end of the range. Clockwise adds to the direction value and
 * counterclockwise subtracts from it.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(TurnMovementElementInstance), typeof(MovementElementInstance))]
    public class TurnMovementElementInstance : MovementElementInstance
    {
        public bool IsAbsolute { get; }

        public bool IsClockwise { get; }

        public bool IsCounterClockwise => !this.IsClockwise;

        /// <summary>
        /// The default of 1 is always overwritten by the element's TurnFactor in the constructor.
        /// </summary>
        public int TurnFactor { get; } = 1;

        public TurnMovementElementInstance(TurnMovementElement turnElement, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            this.IsClockwise = turnElement.IsClockwise;
            this.TurnFactor = turnElement.TurnFactor;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // Counts the directions, West being the last one.
            const int maxAngle = (int)CardinalDirection.West + 1;
            int newDirection = (int)this.Actor.Direction;
            if (this.IsClockwise)
            {
                // Adds the factor and wraps, so with m directions, direction m - 1 turned by 1
                // becomes 0.
                this.Actor.Direction = (CardinalDirection)((newDirection + this.TurnFactor) % maxAngle);
            }
            else if (this.IsCounterClockwise)
            {
                // Adding maxAngle before the second modulo keeps the result non-negative, because
                // C# % keeps the sign of a negative left operand. For direction 1 and factor 3,
                // (-2 % m + m) % m gives m - 2 for any m above 2.
                this.Actor.Direction = (CardinalDirection)(((newDirection - this.TurnFactor) % maxAngle + maxAngle) % maxAngle);
            }
        }
    }
}
