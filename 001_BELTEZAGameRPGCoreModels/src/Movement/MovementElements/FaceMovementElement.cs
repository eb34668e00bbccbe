/*
 * Defines a movement step that turns the actor to face a direction. The definition holds a fixed
 * direction and several mode flags, and every setter also passes Summary to UpdateProperty.
 * Generate copies those settings into an instance. Each Update on the instance sets
 * Actor.Direction once, using the first matching mode in this order: reverse the current facing,
 * pick at random, face toward or away from the first active party member, otherwise use the fixed
 * direction. The instance keeps the base IsFinished, which is always true, so a running collection
 * applies the turn in one call and moves on.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Movement.MovementElements;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Data.Common;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(FaceMovementElement), typeof(MovementElement))]
    public class FaceMovementElement : MovementElement
    {
        private CardinalDirection direction;
        private bool isAwayFromHeroFace = false;
        private bool isBackwardFace = false;
        private bool isDirectionFace = false;
        private bool isRandomFace = false;
        private bool isTowardHeroFace = false;

        public CardinalDirection Direction { get => direction; set => UpdateProperty(ref direction, value, nameof(Summary)); }
        public bool IsAwayFromHeroFace { get => isAwayFromHeroFace; set => UpdateProperty(ref isAwayFromHeroFace, value, nameof(Summary)); }
        public bool IsBackwardFace { get => isBackwardFace; set => UpdateProperty(ref isBackwardFace, value, nameof(Summary)); }
        public bool IsDirectionFace { get => isDirectionFace; set => UpdateProperty(ref isDirectionFace, value, nameof(Summary)); }
        public bool IsRandomFace { get => isRandomFace; set => UpdateProperty(ref isRandomFace, value, nameof(Summary)); }
        public bool IsTowardHeroFace { get => isTowardHeroFace; set => UpdateProperty(ref isTowardHeroFace, value, nameof(Summary)); }

        public override MovementElementInstance Generate(IActor actor, IMapActorController mapActorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement) => new FaceMovementElementInstance(this, actor, mapActorController, localDataSource, ignoreInvalidMovement);
    }

    [JsonTypeRegistry(typeof(FaceMovementElementInstance), typeof(MovementElementInstance))]
    public class FaceMovementElementInstance : MovementElementInstance
    {
        public CardinalDirection Direction { get; }
        public bool IsAwayFromHeroFace { get; }
        public bool IsBackwardFace { get; }
        public bool IsRandomFace { get; }
        public bool IsTowardHeroFace { get; }

        /// <summary>
        /// All settings are copied here, so the instance behaves the same even if the definition is
        /// edited while the sequence runs.
        /// </summary>
        public FaceMovementElementInstance(FaceMovementElement faceElement, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement) : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            Direction = faceElement.Direction;
            IsAwayFromHeroFace = faceElement.IsAwayFromHeroFace;
            IsBackwardFace = faceElement.IsBackwardFace;
            IsRandomFace = faceElement.IsRandomFace;
            IsTowardHeroFace = faceElement.IsTowardHeroFace;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // The checks are ordered, so when several flags are set the earlier one wins; backward
            // beats random, and random beats either hero mode.
            if (IsBackwardFace)
            {
                FaceActorBackwards();
            }
            else if (IsRandomFace)
            {
                // The random integer is cast straight to CardinalDirection, so this relies on the
                // enum's underlying values matching the range passed to RandomInteger.
                Actor.Direction = (CardinalDirection)MathAgent.RandomInteger(0, 7);
            }
            else if (IsAwayFromHeroFace || IsTowardHeroFace)
            {
                // Both hero modes share one method, which reads IsAwayFromHeroFace to decide
                // whether to flip the result.
                FaceActorToHero();
            }
            else
            {
                // Reached only when none of the other mode flags is set.
                Actor.Direction = Direction;
            }
        }

        /// <summary>
        /// Swaps each of the eight compass directions for its opposite, for example Northeast
        /// becomes Southwest; any other value leaves Direction unchanged.
        /// </summary>
        private void FaceActorBackwards()
        {
            switch (Actor.Direction)
            {
                case CardinalDirection.Northeast:
                    Actor.Direction = CardinalDirection.Southwest;
                    break;

                case CardinalDirection.Southeast:
                    Actor.Direction = CardinalDirection.Northwest;
                    break;

                case CardinalDirection.Southwest:
                    Actor.Direction = CardinalDirection.Northeast;
                    break;

                case CardinalDirection.Northwest:
                    Actor.Direction = CardinalDirection.Southeast;
                    break;

                case CardinalDirection.South:
                    Actor.Direction = CardinalDirection.North;
                    break;

                case CardinalDirection.North:
                    Actor.Direction = CardinalDirection.South;
                    break;

                case CardinalDirection.East:
                    Actor.Direction = CardinalDirection.West;
                    break;

                case CardinalDirection.West:
                    Actor.Direction = CardinalDirection.East;
                    break;
            }
        }

        private void FaceActorToHero()
        {
            // Uses the first active party member as the hero; when there is none, the method does
            // nothing and the facing stays as it was.
            IHero hero = RPGAgent.Party.ActiveMembers.OptimizedFirstOrDefault();

            if (hero != null)
            {
                var deltaX = Math.Abs(hero.Position.X - Actor.Position.X);
                var deltaZ = Math.Abs(hero.Position.Z - Actor.Position.Z);

                // Chooses a straight facing when the actor and hero are within 1 unit on one axis
                // and the gap on that axis is the smaller of the two. For example, actor X 5, Z 10
                // and hero X 5.5, Z 4 give deltaX 0.5 and deltaZ 6, so the actor faces South
                // toward the hero.
                if (deltaX < deltaZ && deltaX <= 1.0)
                {
                    if (Actor.Position.Z > hero.Position.Z)
                    {
                        // Facing toward a hero with a smaller Z gives South, so in this code South
                        // points along decreasing Z; the away mode picks the opposite.
                        Actor.Direction = IsAwayFromHeroFace ? CardinalDirection.North : CardinalDirection.South;
                    }
                    else
                    {
                        Actor.Direction = IsAwayFromHeroFace ? CardinalDirection.South : CardinalDirection.North;
                    }
                }
                else if (deltaZ < deltaX && deltaZ <= 1.0)
                {
                    if (Actor.Position.X > hero.Position.X)
                    {
                        Actor.Direction = IsAwayFromHeroFace ? CardinalDirection.East : CardinalDirection.West;
                    }
                    else
                    {
                        Actor.Direction = IsAwayFromHeroFace ? CardinalDirection.West : CardinalDirection.East;
                    }
                }
                else
                {
                    // The diagonal case, which also covers equal gaps. Actor X 0, Z 0 and hero X
                    // 3, Z 2 give deltaX 3 and deltaZ 2; neither gap is within 1, so the actor
                    // faces Northeast toward the hero. When both positions match, both comparisons
                    // fail and the toward mode gives Southwest.
                    if (Actor.Position.X < hero.Position.X)
                    {
                        if (Actor.Position.Z < hero.Position.Z)
                        {
                            Actor.Direction = IsAwayFromHeroFace ? CardinalDirection.Southwest : CardinalDirection.Northeast;
                        }
                        else
                        {
                            Actor.Direction = IsAwayFromHeroFace ? CardinalDirection.Northwest : CardinalDirection.Southeast;
                        }
                    }
                    else
                    {
                        if (Actor.Position.Z < hero.Position.Z)
                        {
                            Actor.Direction = IsAwayFromHeroFace ? CardinalDirection.Southeast : CardinalDirection.Northwest;
                        }
                        else
                        {
                            Actor.Direction = IsAwayFromHeroFace ? CardinalDirection.Northeast : CardinalDirection.Southwest;
                        }
                    }
                }
            }
        }
    }
}
