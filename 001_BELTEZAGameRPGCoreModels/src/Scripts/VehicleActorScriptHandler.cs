using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Maps;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Scripts
{
    /// <summary>
    /// A script handler that handles vehicle actor updates similar to
    /// how event instances are updated.
    /// </summary>
    public class VehicleActorScriptHandler : ScriptHandler<IVehicleActor>
    {
        #region Properties

        /// <summary>
        /// The vehicle that this actor embodies.
        /// </summary>
        public Vehicle Vehicle => Source as Vehicle;

        /// <summary>
        /// Gets whether or not the character is currently mounting this vehicle.
        /// </summary>
        public bool IsBoarding { get; private set; }

        /// <summary>
        /// Gets whether the running script waits on a cancel deboarding command, directly or inside
        /// a container command; an exit asked for then is cancelled.
        /// </summary>
        public bool IsCancellingDeboarding => CurrentCommand is Commands.Entity.VehicleCancelDeboardingCommand || (CurrentCommand is Shared.Models.Scripts.Commands.IContainerCommand c && c.CurrentCommand is Commands.Entity.VehicleCancelDeboardingCommand);

        /// <summary>
        /// Gets whether or not the character is currently exiting this vehicle.
        /// </summary>
        public bool IsDeboarding { get; private set; }

        /// <summary>
        /// Gets the music that was playing before the vehicle's music started. (If available.)
        /// </summary>
        protected Music PriorMusic { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The handler's source is expected to be the same Vehicle that the Vehicle property casts
        /// back from Source.
        /// </summary>
        public VehicleActorScriptHandler(IVehicleActor vehicleActor, Vehicle vehicle) : base(vehicleActor, vehicle) { }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new list so the existing command list is never mutated in place; the appended
        /// commands run after every command already queued.
        /// </summary>
        public override void Append(Script script)
        {
            List<Command> commands = new List<Command>(CurrentScript.Commands);
            commands.AddRange(script.Commands);

            CurrentScript.Commands = commands;
        }

        /// <summary>
        /// Takes the actors on board: they leave the map, the vehicle joins the party with its
        /// ridden model, and the after-enter script runs; boarding lasts until that script ends.
        /// </summary>
        public void Board(IEnumerable<IActor> actors)
        {
            IsBoarding = true;
            IsDeboarding = false;

            // The music playing now is given back by FinishDeboarding.
            if (Vehicle.UseCustomMusic)
            {
                PriorMusic = GameAgent.Audio.MusicSnapshot;
            }

            var passengers = new List<IActor>(actors);
            var sceneMap = GameAgent.SceneEngine.Current as ISceneMapRendering;

            for (int i = 0; i < passengers.Count; i++)
            {
                // ExitVehicle unignores the riders and adds them back to the map.
                passengers[i].IsIgnored = true;
                passengers[i].IntendedMovement = Vector3D.Zero;
                sceneMap?.RemoveActor(passengers[i], false);
            }

            Instance.Passengers = passengers;
            Instance.CharacterModel = Vehicle.CharacterModel;
            RPGAgent.Party.Vehicles.Add(Instance);

            CurrentCommand = null;
            CurrentScript = new Script();
            Append(Vehicle.AfterEnterScript);
            Execute();
        }

        /// <summary>
        /// Lets the passengers leave: the queued script is dropped, the riders return to the map,
        /// the vehicle leaves the party where it stands and the prior music comes back. While the
        /// script waits on a cancel deboarding command, <see cref="Update"/> cancels the exit instead.
        /// </summary>
        public void Deboard()
        {
            IsBoarding = false;
            IsDeboarding = true;
            if (IsCancellingDeboarding)
            {
                return;
            }

            CurrentCommand = null;
            NextCommand = null;
            CurrentScript = new Script();

            ExitVehicle();
            FinishDeboarding();
        }

        /// <summary>
        /// Execute the current instance.
        /// </summary>
        public virtual void Execute()
        {
            if (IsRunning) return;

            // Execution always restarts from the first command; with an empty script both are null
            // and nothing runs.
            CurrentCommand = CurrentScript.Commands.Count > 0 ? CurrentScript.Commands[0] : null;
            NextCommand = CurrentScript.Commands.Count > 1 ? CurrentScript.Commands[1] : null;

            // Reset the last command if necessary..
            if (CurrentCommand?.IsBreakCommand == true || CurrentCommand?.IsExitScriptCommand == true)
            {
                (CurrentCommand as Shared.Models.Scripts.Commands.IContainerCommand)?.Reset();
                // A leftover break or exit-script command at the head would end the script at
                // once, so it is reset and dropped instead of being executed.
                CurrentCommand = null;
                NextCommand = null;
            }

            // Continue on..
            CurrentCommand?.Execute(Instance);

            // Update the handler..
            Update(TimeSpan.Zero, TimeSpan.Zero);
        }

        /// <summary>
        /// Update the instance.
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // The base update runs first so CurrentCommand reflects this frame before the
            // deboarding checks below read it.
            base.Update(interval, total);

            if (IsDeboarding == true && CurrentCommand?.Blocking == true)
            {
                // The cancel command can sit directly in the script or inside a container command;
                // either way it ends the deboarding.
                if (IsCancellingDeboarding)
                {
                    // Reset
                    IsDeboarding = false;
                    // Clearing the command before replacing the script keeps the new script from
                    // inheriting the cancel command's state.
                    CurrentCommand = null;

                    // Create a fresh script therefore clearing previous movement commands..
                    CurrentScript = new Script();
                    // The after-enter script is replayed so the vehicle returns to its ridden
                    // behaviour as if the exit had never started.
                    Append(Vehicle.AfterEnterScript);
                    Execute();
                }
            }

            // Reset the mount/exit states of the actor..
            else if (CurrentCommand == null)
            {
                // With no command running, any boarding or deboarding sequence has ended, so both
                // flags drop together.
                IsBoarding = IsDeboarding = false;
            }
        }

        /// <summary>
        /// Determines if a command can be executed or not.
        /// </summary>
        protected override bool CanExecute(Command command)
        {
            // The cancel command only acts as a marker spotted by Update while it blocks; it is
            // never executed itself.
            return !(command is Commands.Entity.VehicleCancelDeboardingCommand);
        }

        private void ResetPassengerPosition(IActor passenger, IActor vehicle)
        {
            // The passenger first takes the vehicle's position so X and Z match; only Y is
            // corrected afterwards.
            passenger.Teleport(vehicle.VirtualPosition, true);

            // Recalculate where to put the passenger in relation to the mount point..
            var minimumY = vehicle.BoundingBox.MinimumY;

            // This will put the passenger at the right Y position on the vehicle..
            passenger.VirtualPosition = new Vector3D(passenger.VirtualPosition.X, minimumY + passenger.BoundingBox.Height / 2f, passenger.VirtualPosition.Z);
        }

        /// <summary>
        /// Releases riders back onto the map and takes the vehicle out of the party; only the first
        /// branch walks the chain of following vehicles.
        /// </summary>
        private void ExitVehicle()
        {
            ISceneMapRendering sceneMap = GameAgent.SceneEngine.Current as ISceneMapRendering;
            if (sceneMap != null)
            {
                // Release the passengers..
                if (Vehicle.UseCaterpillarSystem && RPGAgent.Database.System.SceneMap.UseCaterpillarSystem)
                {
                    // This system has all the riders follow the vehicle instance..
                    for (int i = 0; i < Instance.Passengers.Count; i++)
                    {
                        // Ignored riders were hidden from the map while mounted; they are
                        // unignored before being added back.
                        Instance.Passengers[i].IsIgnored = false;
                        sceneMap.AddActor(Instance.Passengers[i]);
                        ResetPassengerPosition(Instance.Passengers[i], Instance);

                        // Clear the riding animation..
                        if (Vehicle.IsCharacterVisible)
                        {
                            Instance.Passengers[i].CharacterModelAnimation = null;
                        }
                    }

                    // Remove this vehicle from the party collection..
                    RPGAgent.Party.Vehicles.Remove(Instance);

                    // Walks the caterpillar chain one link at a time: each pass finds the vehicle
                    // following the last one released, so a chain A, B, C is released in that
                    // order.
                    var currentVehicle = Instance;
                    IVehicleActor followingVehicle = null;

                    // Iterate over all vehicles to see which one is following this current instance..
                    do
                    {
                        // Reset every pass so the loop ends once no vehicle follows the current
                        // one.
                        followingVehicle = null;
                        for (int i = 0; i < RPGAgent.Party.Vehicles.Count; i++)
                        {
                            if (RPGAgent.Party.Vehicles[i].Following == currentVehicle)
                            {
                                followingVehicle = RPGAgent.Party.Vehicles[i];

                                // Release passengers from this vehicle..
                                for (int p = 0; p < followingVehicle.Passengers.Count; p++)
                                {
                                    followingVehicle.Passengers[p].IsIgnored = false;
                                    // Riders of following vehicles are placed at this vehicle, not
                                    // at the one they were riding, so the whole party lands
                                    // together.
                                    ResetPassengerPosition(followingVehicle.Passengers[p], Instance);
                                    sceneMap.AddActor(followingVehicle.Passengers[p]);

                                    // Clear the riding animation..
                                    if (Vehicle.IsCharacterVisible)
                                    {
                                        followingVehicle.Passengers[p].CharacterModelAnimation = null;
                                    }
                                }

                                // Remove this vehicle from the party collection..
                                RPGAgent.Party.Vehicles.Remove(followingVehicle);
                                // Following vehicles are removed from the map here, while this
                                // instance stays, since it is left parked where it stopped.
                                sceneMap.RemoveActor(followingVehicle, true);

                                // Continue with the vehicle following this one..
                                currentVehicle = followingVehicle;
                                // The list was just changed, so the inner scan stops and starts
                                // over for the next link.
                                break;
                            }
                        }
                    }
                    while (followingVehicle != null);
                }
                else
                {
                    // This system doesn't have the vehicle as a voodoo doll..
                    for (int i = 0; i < Instance.Passengers.Count; i++)
                    {
                        Instance.Passengers[i].IsIgnored = false;

                        // Release the passengers..
                        if (RPGAgent.Database.System.SceneMap.UseCaterpillarSystem)
                        {
                            sceneMap.AddActor(Instance.Passengers[i]);
                            ResetPassengerPosition(Instance.Passengers[i], Instance);
                        }
                    }

                    // Readd the party leader..
                    if (!RPGAgent.Database.System.SceneMap.UseCaterpillarSystem)
                    {
                        // Without the caterpillar system only the leader is shown on the map; this
                        // assumes at least one active member.
                        sceneMap.AddActor(RPGAgent.Party.ActiveMembers[0]);
                        ResetPassengerPosition(RPGAgent.Party.ActiveMembers[0], Instance);
                    }

                    // Remove this vehicle from the party collection..
                    RPGAgent.Party.Vehicles.Remove(Instance);
                }

                // A fresh list stops later code from releasing the same riders twice.
                Instance.Passengers = new List<IActor>();
                Instance.CharacterModel = Vehicle.IdleCharacterModel;
            }

            // Reset..
            if (!Instance.IsDisposed)
            {
                // Runs even without a map scene, so the idle model is set in both cases.
                Instance.CharacterModel = Vehicle.IdleCharacterModel;

                // Update the persisted vehicle..
                for (int i = 0; i < RPGAgent.Party.PersistentVehicles.Count; i++)
                {
                    // Only the first stored entry with a matching ID is updated, so the vehicle
                    // reappears where it was left on this map.
                    if (RPGAgent.Party.PersistentVehicles[i].UniqueID == Instance.UniqueID)
                    {
                        RPGAgent.Party.PersistentVehicles[i].MapID = Instance.Map.ID;
                        RPGAgent.Party.PersistentVehicles[i].Position = Instance.Position;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ends deboarding and gives back the music that was playing when the vehicle's own music
        /// took over.
        /// </summary>
        private void FinishDeboarding()
        {
            IsDeboarding = false;

            // Change the music back..
            if (Vehicle.UseCustomMusic)
            {
                // Cleared before playing so a second call cannot replay the same track.
                var priorMusic = PriorMusic;
                PriorMusic = null;

                if (priorMusic != null)
                {
                    GameAgent.Audio.Play(priorMusic);
                }
            }

            // Don't move..
            Instance.IntendedMovement = Vector3D.Zero;
        }

        #endregion
    }
}
