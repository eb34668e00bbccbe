/*
 * Represents a vehicle on the map that carries party members: it is configured from persisted map
 * data or restored from a saved VehicleState, and written back with ToState. Boarding and
 * deboarding are gated here by the vehicle's enter and exit interactions, the passenger count and
 * the party's vehicle list, then handed to the VehicleActorScriptHandler that either Setup
 * overload creates. After each physics step the vehicle moves its passengers to its own position
 * and, while it is the party's first vehicle, moves the party's map position too.
 */
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;

namespace BELTEZA.Game.RPGCore.Models.Actors
{
    public class VehicleActor : Actor, IVehicleActor
    {
        //
        // Fields: Private
        //
        private List<IActor> passengers = new List<IActor>();
        /// <summary>
        /// When true, TileTags is the full list of passable tags; otherwise it only unlocks
        /// special-collision tags.
        /// </summary>
        private bool IsTileTagRestrictive;
        HashSet<int> TileTags = new HashSet<int>();
        //
        // Properties: Public
        //
        public bool IsCharacterVisible { get; set; }
        public IReadOnlyList<IActor> Passengers
        {
            get => passengers;
            set
            {
                // Clearing first means assigning null leaves the vehicle empty.
                passengers.Clear();

                if (value != null)
                {
                    passengers.AddRange(value);
                }
            }
        }
        public ScriptHandler ScriptHandler
        {
            get => VehicleScriptHandler;
        }
        string IActor.Metadata { get => base.Metadata; set => base.Metadata = value; }
        public Vehicle Vehicle { get; private set; }
        public VehicleActorScriptHandler VehicleScriptHandler { get; private set; }
        //
        // Methods: Public
        //
        public bool AreBoardingConditionsMet()
        {
            // Boarding also needs an empty vehicle and a party that is not already in any vehicle.
            return AreConditionsMet(Vehicle?.EnterInteraction) && Passengers.Count == 0 && RPGAgent.Party.Vehicles.Count == 0;
        }
        public bool AreDeboardingConditionsMet()
        {
            return AreConditionsMet(Vehicle?.ExitInteraction) && Passengers.Count > 0;
        }
        public void Board(IEnumerable<IActor> actors)
        {
            VehicleScriptHandler.Board(actors);
        }
        public void Deboard()
        {
            VehicleScriptHandler.Deboard();
        }
        /// <summary>
        /// Example: restrictive with tags {3} passes 3 and blocks 5; non-restrictive with no tags
        /// blocks a special-collision tag and passes all others, including indices with no database
        /// entry.
        /// </summary>
        public override bool CanPassTileTag(int tag)
        {
            if (IsTileTagRestrictive)
                return TileTags.Contains(tag);

            var tileTag = RPGAgent.Database.TileTags.GetValueAtIndexOrDefault(tag);

            if (tileTag != null && tileTag.IsSpecialCollisionType)
            {
                if (!TileTags.Contains(tag))
                    return false;
            }

            return true;
        }
        public override void OnPhysicsResolved(Vector3D position, Vector3D velocity)
        {
            base.OnPhysicsResolved(position, velocity);

            for (int i = 0; i < Passengers.Count; i++)
            {
                Passengers[i].VirtualPosition = VirtualPosition;
            }

            if (RPGAgent.Party.Vehicles.Count > 0)
            {
                // Only the party's first vehicle moves the party, offset by minus half the
                // bounding box height on the second axis, e.g. -16 for a height of 32.
                if (RPGAgent.Party.Vehicles[0] == this)
                {
                    RPGAgent.Party.MapPosition = VirtualPosition.Translate(0, -BoundingBox.Height / 2, 0);
                }
            }
        }
        public void Setup(PersistedVehicle persistedVehicle, Map map)
        {
            // Builds the vehicle from its map placement: the definition is looked up by reference
            // index, the flags and position come from the persisted record, and the speed and
            // visibility come from the definition.
            var colliderBuilder = GameAgent.Composer.GetSingleton<IColliderBuilder>();

            Vehicle = RPGAgent.Database.Vehicles.GetValueAtIndexOrDefault(persistedVehicle.ReferenceIndex);

            CharacterModel = persistedVehicle.IdleCharacterModel;

            IgnoresCollision = persistedVehicle.IgnoresCollision;
            IgnoresGravity = persistedVehicle.IgnoresGravity;
            IgnoresObstacles = persistedVehicle.IgnoresObstacles;
            IsAnimating = true;
            IsCharacterVisible = Vehicle.IsCharacterVisible;
            IsClipping = persistedVehicle.IsClipping;
            IsPushable = persistedVehicle.IsPushable;
            IsRegisteringIgnoredCollisions = persistedVehicle.IsRegisteringIgnoredCollisions;
            IsTileTagRestrictive = persistedVehicle.IsTileTagRestrictive;

            Map = map;

            // The single speed applies to all three axes, e.g. 4 becomes (4, 4, 4).
            Speed = new Vector3D(Vehicle.Speed, Vehicle.Speed, Vehicle.Speed);

            // A new set is copied from the record, so duplicate tags collapse and later edits to
            // the record do not reach the actor.
            TileTags = new HashSet<int>(persistedVehicle.TileTags);

            VirtualPosition = persistedVehicle.Position;
            UniqueID = persistedVehicle.UniqueID;

            VehicleScriptHandler = new VehicleActorScriptHandler(this, Vehicle);
            UnitCollider = colliderBuilder.Generate(this);
        }
        /// <summary>
        /// Restores only visibility, the definition, a new script handler and the passengers,
        /// matched by unique ID among the party's active members.
        /// </summary>
        public void Setup(VehicleState state)
        {
            IsCharacterVisible = state.IsCharacterVisible;

            Vehicle = RPGAgent.Database.Vehicles.GetValueAtIndexOrDefault(state.ReferenceIndex);
            VehicleScriptHandler = new VehicleActorScriptHandler(this, Vehicle);

            for (int i = 0; i < state.Passengers.Count; i++)
            {
                var id = state.Passengers[i];

                for (int j = 0; j < RPGAgent.Party.ActiveMembers.Count; j++)
                {
                    // An ID with no active member is dropped; the first match wins.
                    if (RPGAgent.Party.ActiveMembers[j].UniqueID == id)
                    {
                        passengers.Add(RPGAgent.Party.ActiveMembers[j]);
                        break;
                    }
                }
            }
        }
        public VehicleState ToState()
        {
            // An empty vehicle yields no state at all.
            if (Passengers?.Count <= 0)
                return null;

            var ids = new List<System.Guid>();

            for (int i = 0; i < Passengers.Count; i++)
            {
                ids.Add(Passengers[i].UniqueID);
            }

            int referenceIndex = -1;

            // Found by reference equality in the database list; stays -1 when the definition is
            // absent.
            for (int i = 0; i < RPGAgent.Database.Vehicles.Items.Count; i++)
            {
                if (RPGAgent.Database.Vehicles.Items[i] == Vehicle)
                {
                    referenceIndex = i;
                    break;
                }
            }

            var state = new VehicleState()
            {
                IsCharacterVisible = IsCharacterVisible,
                Passengers = ids,
                ReferenceIndex = referenceIndex
            };

            state.SetData(this);

            return state;
        }
        //
        // Methods: Private
        //
        bool AreConditionsMet(Interaction interaction)
        {
            // A script waiting on a cancel deboarding command lets the exit be asked for, so
            // that the handler cancels it.
            return interaction != null
                && interaction.Evaluate(false, this)
                && ((!VehicleScriptHandler.IsRunning && !VehicleScriptHandler.IsBoarding) || VehicleScriptHandler.IsCancellingDeboarding)
                && !VehicleScriptHandler.IsDeboarding;
        }
    }
}
