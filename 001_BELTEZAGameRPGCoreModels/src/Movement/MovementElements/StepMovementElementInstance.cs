/*
 * Runs one grid step for an actor and reports finished once the actor's movement tracker stops. On
 * an Update before the step has started, it chooses how to step from the copied flags in a fixed
 * priority. It asks the map actor controller to move the actor by a scaled vector and saves the
 * actor's resulting IntendedMovement. Later Updates wait for MovementTracker.IsMoving to turn
 * false, and restore the saved intent if it reads zero meanwhile. A refused move leaves the
 * element unstarted so the next Update retries, or, with IgnoreInvalidMovement, finishes it at
 * once.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(StepMovementElementInstance), typeof(MovementElementInstance))]
    public class StepMovementElementInstance : MovementElementInstance
    {
        /// <summary>
        /// Used only when none of the hero, backward, forward, random or vertical-only flags
        /// selects another way to step.
        /// </summary>
        public CardinalDirection Direction { get; }

        public bool IncludeAscentDescentInRandom { get; }

        public bool IsAscentStep { get; }

        public bool IsAwayFromHeroStep { get; }

        public bool IsBackwardStep { get; }

        public bool IsDescentStep { get; }

        public bool IsForwardStep { get; }

        public bool IsRandomStep { get; }

        public bool IsTowardHeroStep { get; }

        public bool IsVerticalMovementOnly { get; }

        /// <summary>
        /// Multiplies every step vector; a factor of 2 turns the north offset (0, 0, -1) into (0, 0,
        /// -2).
        /// </summary>
        public float StepFactor { get; }

        /// <summary>
        /// True once the tracker has reported the step as done, or after a refused move with
        /// IgnoreInvalidMovement set; Reset clears it.
        /// </summary>
        public override bool IsFinished => HasCompleted;

        /// <summary>
        /// Set when the controller accepts a move; while it is false, each Update attempts the step
        /// again.
        /// </summary>
        private bool HasStarted { get; set; }

        private bool HasCompleted { get; set; }

        /// <summary>
        /// Copy of the actor's intent taken right after the move attempt, written back if that
        /// intent is zeroed mid-step.
        /// </summary>
        private Vector3D IntendedMovement { get; set; }

        /// <summary>
        /// Copies the element's settings into this instance, so a step that is already generated
        /// keeps the values it was created with.
        /// </summary>
        public StepMovementElementInstance(StepMovementElement element, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            this.Direction = element.Direction;
            this.IsAscentStep = element.IsAscentStep;
            this.IsAwayFromHeroStep = element.IsAwayFromHeroStep;
            this.IsBackwardStep = element.IsBackwardStep;
            this.IsDescentStep = element.IsDescentStep;
            this.IsForwardStep = element.IsForwardStep;
            this.IsRandomStep = element.IsRandomStep;
            this.IsTowardHeroStep = element.IsTowardHeroStep;
            this.IsVerticalMovementOnly = element.IsVerticalMovementOnly;
            this.StepFactor = element.StepFactor;
        }

        /// <summary>
        /// Clears both flags so that the next Update attempts a fresh step.
        /// </summary>
        public override void Reset()
        {
            this.HasStarted = this.HasCompleted = false;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (!this.HasStarted)
            {
                // Priority is hero-relative, then backward, forward, random, vertical-only, then
                // the fixed Direction. Only the first matching flag applies, so IsForwardStep
                // together with IsRandomStep steps forward.
                if (this.IsAwayFromHeroStep || this.IsTowardHeroStep)
                    this.StepActorToHero();
                else if (this.IsBackwardStep)
                    this.StepActorBackwards();
                else if (this.IsForwardStep)
                    this.StepActorForwards();
                else if (this.IsRandomStep)
                    this.StepActorRandom();
                else if (this.IsVerticalMovementOnly)
                    this.StepActorVertically();
                else
                    this.StepActorDirection(this.Direction);

                // Read even when the move was refused, in which case it holds whatever intent the
                // actor already had.
                this.IntendedMovement = this.Actor.IntendedMovement;
            }
            else
            {
                // The step is done when the tracker stops moving. HasStarted is cleared along with
                // setting HasCompleted, so a further Update before Reset would begin a new step.
                if (!this.Actor.MovementTracker.IsMoving)
                {
                    this.HasStarted = false;
                    this.HasCompleted = true;
                }
                else if (this.Actor.IntendedMovement.Equals(Vector3D.Zero))
                {
                    // Writes the saved intent back while the actor is still moving, so a zeroed
                    // intent does not cut the step short.
                    this.Actor.IntendedMovement = this.IntendedMovement;
                }
            }
        }

        /// <summary>
        /// Steps opposite to the actor's facing, so facing Northeast moves Southwest. A facing
        /// outside these eight cases attempts nothing and leaves the element unstarted.
        /// </summary>
        private void StepActorBackwards()
        {
            switch (this.Actor.Direction)
            {
                case CardinalDirection.North:
                    this.StepActorDirection(CardinalDirection.South);
                    break;
                case CardinalDirection.Northeast:
                    this.StepActorDirection(CardinalDirection.Southwest);
                    break;
                case CardinalDirection.East:
                    this.StepActorDirection(CardinalDirection.West);
                    break;
                case CardinalDirection.Southeast:
                    this.StepActorDirection(CardinalDirection.Northwest);
                    break;
                case CardinalDirection.South:
                    this.StepActorDirection(CardinalDirection.North);
                    break;
                case CardinalDirection.Southwest:
                    this.StepActorDirection(CardinalDirection.Northeast);
                    break;
                case CardinalDirection.West:
                    this.StepActorDirection(CardinalDirection.East);
                    break;
                case CardinalDirection.Northwest:
                    this.StepActorDirection(CardinalDirection.Southeast);
                    break;
            }
        }

        /// <summary>
        /// Offsets in X and Z follow MathAgent.ConvertDirectionToVector3D: N is (0, -1), E is (1,
        /// 0), and NE, SE, SW and NW move along both axes.
        /// </summary>
        private void StepActorDirection(CardinalDirection direction)
        {
            // Each case builds X and Z from the direction, takes Y from GetVerticalComponent, then
            // scales the vector. For example, East with StepFactor 2 on a gravity-ignoring ascent
            // step gives (1, 1, 0), scaled to (2, 2, 0).
            switch (direction)
            {
                case CardinalDirection.North:
                    if (this.ActorController.MoveActor(this.Actor, new Vector3D(0, this.GetVerticalComponent(), -1).Scale(this.StepFactor)))
                        this.HasStarted = true;
                    break;
                case CardinalDirection.Northeast:
                    if (this.ActorController.MoveActor(this.Actor, new Vector3D(1, this.GetVerticalComponent(), -1).Scale(this.StepFactor)))
                        this.HasStarted = true;
                    break;
                case CardinalDirection.East:
                    if (this.ActorController.MoveActor(this.Actor, new Vector3D(1, this.GetVerticalComponent(), 0).Scale(this.StepFactor)))
                        this.HasStarted = true;
                    break;
                case CardinalDirection.Southeast:
                    if (this.ActorController.MoveActor(this.Actor, new Vector3D(1, this.GetVerticalComponent(), 1).Scale(this.StepFactor)))
                        this.HasStarted = true;
                    break;
                case CardinalDirection.South:
                    if (this.ActorController.MoveActor(this.Actor, new Vector3D(0, this.GetVerticalComponent(), 1).Scale(this.StepFactor)))
                        this.HasStarted = true;
                    break;
                case CardinalDirection.Southwest:
                    if (this.ActorController.MoveActor(this.Actor, new Vector3D(-1, this.GetVerticalComponent(), 1).Scale(this.StepFactor)))
                        this.HasStarted = true;
                    break;
                case CardinalDirection.West:
                    if (this.ActorController.MoveActor(this.Actor, new Vector3D(-1, this.GetVerticalComponent(), 0).Scale(this.StepFactor)))
                        this.HasStarted = true;
                    break;
                case CardinalDirection.Northwest:
                    if (this.ActorController.MoveActor(this.Actor, new Vector3D(-1, this.GetVerticalComponent(), -1).Scale(this.StepFactor)))
                        this.HasStarted = true;
                    break;
            }
            // Runs whether or not the move was accepted, so a refused move can end the element
            // when IgnoreInvalidMovement is set.
            this.UpdateElementState();
        }

        /// <summary>
        /// Uses the actor's current facing as the step direction.
        /// </summary>
        private void StepActorForwards() => this.StepActorDirection(this.Actor.Direction);

        /// <summary>
        /// Casts the result of MathAgent.RandomInteger(0, 7) straight to a CardinalDirection and
        /// steps that way.
        /// </summary>
        private void StepActorRandom() => this.StepActorDirection((CardinalDirection)MathAgent.RandomInteger(0, 7));

        private void StepActorToHero()
        {
            // Takes the first active party member as the hero. With none, no move is attempted and
            // UpdateElementState is not called, so the element stays unstarted even with
            // IgnoreInvalidMovement.
            Actors.IHero hero = RPGAgent.Party.ActiveMembers.OptimizedFirstOrDefault();
            if (hero is object)
            {
                // The difference is clamped to one tile per axis: a hero 3 tiles away in X gives x
                // = 1, scaled by StepFactor.
                int x = Math.Sign((int)(hero.Position.X - this.Actor.Position.X));
                // The cast truncates before the sign is taken, so a difference of 0.6 gives 0 and
                // no movement on that axis.
                int z = Math.Sign((int)(hero.Position.Z - this.Actor.Position.Z));
                if (this.IsAwayFromHeroStep)
                {
                    // Steps away from the hero flip both signs, so (1, -1) becomes (-1, 1).
                    x = x != 0 ? -x : 0;
                    z = z != 0 ? -z : 0;
                }
                // Hero-relative steps never have a vertical component.
                Vector3D vector = new Vector3D(x, 0, z).Scale(this.StepFactor);
                if (this.ActorController.MoveActor(this.Actor, vector))
                {
                    this.HasStarted = true;
                }
                else
                {
                    // For a refused move with X set, it first retries keeping only Z. If X is zero
                    // or that retry fails, and Z is set, it retries keeping only X. This lets the
                    // actor slide along the free axis.
                    if (vector.X != 0 && this.ActorController.MoveActor(this.Actor, vector.Scale(0, 1, 1)))
                        this.HasStarted = true;
                    else if (vector.Z != 0 && this.ActorController.MoveActor(this.Actor, vector.Scale(1, 1, 0)))
                        this.HasStarted = true;
                }
                // Only reached when a hero exists, so that a refused move can still end the
                // element.
                this.UpdateElementState();
            }
        }

        /// <summary>
        /// Moves along Y only; when GetVerticalComponent returns 0 the vector is zero.
        /// </summary>
        private void StepActorVertically()
        {
            if (this.ActorController.MoveActor(this.Actor, new Vector3D(0, this.GetVerticalComponent(), 0).Scale(this.StepFactor)))
                this.HasStarted = true;
            this.UpdateElementState();
        }

        /// <summary>
        /// Turns a refused move into completion when IgnoreInvalidMovement is set; otherwise the
        /// unstarted element retries on the next Update.
        /// </summary>
        private void UpdateElementState()
        {
            if (!this.HasStarted && this.IgnoreInvalidMovement)
                this.HasStarted = this.HasCompleted = true;
        }

        /// <summary>
        /// Gives the Y offset of a step, which is nonzero only for actors that ignore gravity. It
        /// returns a random value from MathAgent.RandomInteger(-1, 1) when
        /// IncludeAscentDescentInRandom is set, otherwise 1 for an ascent step and -1 for a descent
        /// step.
        /// </summary>
        private float GetVerticalComponent()
        {
            if (this.Actor.IgnoresGravity)
            {
                if (this.IncludeAscentDescentInRandom)
                    return MathAgent.RandomInteger(-1, 1);
                else if (this.IsAscentStep)
                    return 1;
                else if (this.IsDescentStep)
                    return -1;
            }
            return 0;
        }
    }
}
