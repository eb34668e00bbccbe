using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Database.System.Scenes;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Scripts.Interactions;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Transitions;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// The main gameplay scene: it loads a map with its entities and vehicles, places the party on
    /// it and runs the frame loop of movement, physics, scripts, weather, projections, encounters
    /// and the main menu.
    /// </summary>
    public class SceneMap : BaseScene, ISceneMap
    {
        #region Constants

        // The map data holds no encounter rate, so the steps to the next encounter are drawn from
        // this range.
        private const float EncounterStepsMinimum = 20f;
        private const float EncounterStepsMaximum = 40f;

        // How far the camera game commands turn (degrees), widen (degrees) and extend (units) the
        // camera per second held.
        private const float CameraRotationSpeed = 90f;
        private const float CameraFieldOfViewSpeed = 30f;
        private const float CameraRenderDistanceSpeed = 20f;

        #endregion

        #region Fields

        private float encounterThreshold;
        private bool isExitingForBattle;
        private List<Collider> mapColliders = new List<Collider>();
        // Scripts that go on to their end without an owner on the map (entity scripts of a map left
        // behind, weather exit scripts), each with what to do once it ends.
        private readonly List<(ScriptHandler Handler, Action Completed)> leftoverScripts = new List<(ScriptHandler, Action)>();
        private readonly Dictionary<WeatherInstance, WeatherScriptHandler> weatherHandlers = new Dictionary<WeatherInstance, WeatherScriptHandler>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the scene with its render agent, actor controller and script handler.
        /// </summary>
        public SceneMap()
        {
            MapRenderAgent = GameAgent.Composer.CreateNew<IMapRenderAgent>();
            ActorController = GameAgent.Composer.GetSingleton<IMapActorController>();
            MenuID = RPGAgent.Database.System.MenuID;
            ScriptHandler = GenerateScriptHandlerForVirtualKey();
            encounterThreshold = MathAgent.RandomFloat(EncounterStepsMinimum, EncounterStepsMaximum);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the live actors: heroes, entities and vehicles.
        /// </summary>
        public List<IActor> Actors { get; } = new List<IActor>();

        /// <summary>
        /// Gets the party's camera.
        /// </summary>
        public override Camera Camera => RPGAgent.Party.Camera;

        /// <summary>
        /// Puts the party's camera back to the core parameters' defaults.
        /// </summary>
        public override void ResetCamera() => RPGAgent.SetupCameraDefaults();

        /// <summary>
        /// Gets the doodads placed on the map.
        /// </summary>
        public List<IDoodadInstance> Doodads { get; } = new List<IDoodadInstance>();

        /// <summary>
        /// Gets the entity actors on the map.
        /// </summary>
        public List<IEntityActor> Entities { get; } = new List<IEntityActor>();

        /// <inheritdoc/>
        public override ITransition EnterTransition => Settings.EnterTransition;

        /// <inheritdoc/>
        public override ITransition ExitTransition => isExitingForBattle ? Settings.ExitForBattleTransition : Settings.ExitTransition;

        /// <summary>
        /// Gets whether encounters can happen: the map has encounter regions.
        /// </summary>
        public bool IsEncounterEnabled => Map != null && Map.Encounters.Count > 0;

        /// <summary>
        /// Gets or sets whether the menu command opens the main menu.
        /// </summary>
        public bool IsMenuEnabled { get; set; } = true;

        /// <summary>
        /// Gets whether a map is being loaded.
        /// </summary>
        public bool IsTransferring { get; private set; }

        /// <summary>
        /// Gets the loaded map.
        /// </summary>
        public Map Map { get; private set; }

        /// <summary>
        /// Gets the render agent of the map.
        /// </summary>
        public IMapRenderAgent MapRenderAgent { get; }

        /// <summary>
        /// Gets or sets the user interface the menu command opens.
        /// </summary>
        public Guid MenuID { get; set; }

        /// <summary>
        /// Gets the vehicle actors on the map.
        /// </summary>
        public List<IVehicleActor> Vehicles { get; } = new List<IVehicleActor>();

        /// <summary>
        /// Gets the weather on the map.
        /// </summary>
        public List<WeatherInstance> WeatherEffects { get; } = new List<WeatherInstance>();

        private IMapActorController ActorController { get; }

        private static SceneMapDatabase Settings => RPGAgent.Database.System.SceneMap;

        #endregion

        #region Methods

        /// <summary>
        /// Adds an actor to the map, registering it with physics and, outside a transfer, with the
        /// render agent.
        /// </summary>
        public void AddActor(IActor actor)
        {
            Actors.Add(actor);
            if (actor is IEntityActor entity)
            {
                Entities.Add(entity);
            }
            else if (actor is IVehicleActor vehicle)
            {
                Vehicles.Add(vehicle);
            }

            actor.Map = Map;
            Register(actor);
            // During a transfer the render agent is set up afterwards with every actor.
            if (!IsTransferring)
            {
                MapRenderAgent.AddActor(actor);
            }
        }

        /// <summary>
        /// Adds a weather and starts it, with its enter script unless skipped.
        /// </summary>
        public void AddWeather(WeatherInstance weather, bool skipEnterScript = false)
        {
            var handler = new WeatherScriptHandler(weather, weather.WeatherReference);
            WeatherEffects.Add(weather);
            weatherHandlers[weather] = handler;
            handler.Start(skipEnterScript);
        }

        /// <inheritdoc/>
        public override void Destroy()
        {
            base.Destroy();
            UnloadMap();
            foreach (var handler in weatherHandlers.Values.ToList())
            {
                handler.Cancel();
            }

            weatherHandlers.Clear();
            MapRenderAgent.Dispose();
            Map = null;
        }

        /// <summary>
        /// Creates an entity actor for the entity on the map.
        /// </summary>
        public IEntityActor GenerateEntityActor(RPGEntity entity, Map map)
        {
            var actor = GameAgent.Composer.CreateNew<IEntityActor>();
            actor.Setup(entity, map);
            return actor;
        }

        /// <inheritdoc/>
        public override IUserInterface GenerateLoadingScreen() => GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(Settings.LoadingScreenID).GenerateInstance();

        /// <summary>
        /// Creates a vehicle actor for the persisted vehicle on the map.
        /// </summary>
        public IVehicleActor GenerateVehicleActor(PersistedVehicle vehicle, Map map)
        {
            var actor = GameAgent.Composer.CreateNew<IVehicleActor>();
            actor.Setup(vehicle, map);
            return actor;
        }

        /// <inheritdoc/>
        public override IPhysicsObject GetPhysicsObject(Guid uniqueID) =>
            (IPhysicsObject)Actors.FirstOrDefault(actor => actor.UniqueID == uniqueID) ?? Doodads.FirstOrDefault(doodad => doodad.UniqueID == uniqueID);

        /// <summary>
        /// Resolves a reference: itself, a party member by index or unique ID, or an actor by
        /// entity ID or unique ID.
        /// </summary>
        public IPhysicsObject GetPhysicsObjectFromReference(ILocalDataSource localDataSource, IPhysicsObject self, ActorReference reference) =>
            ResolveReference(localDataSource, self, reference, Actors, hero => hero);

        /// <summary>
        /// Resolves a reference among the actors shown: itself, what stands for a party member (by
        /// index or unique ID), or an actor by entity ID or unique ID.
        /// </summary>
        internal static IPhysicsObject ResolveReference(ILocalDataSource localDataSource, IPhysicsObject self, ActorReference reference, IEnumerable<IActor> actors, Func<IHero, IPhysicsObject> partyMember)
        {
            var uniqueID = Guid.Empty;
            if (reference.IsSelf)
            {
                return self;
            }
            else if (reference.IsIdentifiedByUniqueID && !Guid.TryParse(reference.Identifier.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables), out uniqueID))
            {
                return null;
            }
            else if (reference.IsPartyMember)
            {
                var index = reference.IsIdentifiedByUniqueID ? -1 : reference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
                var hero = reference.IsIdentifiedByUniqueID ? RPGAgent.Party.Members.FirstOrDefault(member => member.UniqueID == uniqueID)
                    : index >= 0 && index < RPGAgent.Party.ActiveMembers.Count ? RPGAgent.Party.ActiveMembers[index] : null;
                return hero == null ? null : partyMember(hero);
            }
            else if (reference.IsEntity)
            {
                return reference.IsIdentifiedByUniqueID ? actors.FirstOrDefault(actor => actor.UniqueID == uniqueID)
                    : actors.OfType<IEntityActor>().FirstOrDefault(entity => entity.ID == reference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables));
            }

            return null;
        }

        /// <summary>
        /// Advances the projections and drops the finished ones.
        /// </summary>
        public void HandleProjections(TimeSpan interval, TimeSpan total)
        {
            for (int i = 0; i < Projections.Count; i++)
            {
                Projections[i].Update(interval, total);
                if (Projections[i].IsFinished)
                {
                    Projections[i].Dispose();
                    Projections.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Advances the scene's script (starting the database's ongoing map script whenever nothing
        /// runs), the weather scripts and the scripts left over.
        /// </summary>
        public void HandleScripts(TimeSpan interval, TimeSpan total)
        {
            ScriptHandler.Update(interval, total);
            var ongoingScript = Settings.OngoingMapScript;
            if (!ScriptHandler.IsRunning && ongoingScript?.Commands.Count > 0 && ongoingScript.AreConditionsMet(this))
            {
                ScriptHandler.Execute(ongoingScript);
            }

            foreach (var weather in WeatherEffects.ToList())
            {
                weatherHandlers.GetValueOrDefault(weather)?.Update(interval, total);
            }

            for (int i = 0; i < leftoverScripts.Count; i++)
            {
                var (handler, completed) = leftoverScripts[i];
                handler.Update(interval, total);
                if (!handler.IsRunning)
                {
                    leftoverScripts.RemoveAt(i--);
                    completed?.Invoke();
                }
            }
        }

        /// <inheritdoc/>
        public override void Initialize()
        {
            base.Initialize();
            IsLoaded = true;
        }

        /// <summary>
        /// Runs the database's enter map script.
        /// </summary>
        public void OnMapEnter() => ScriptHandler.Execute(Settings.EnterMapScript);

        /// <summary>
        /// Runs the database's exit map script.
        /// </summary>
        public void OnMapExit() => ScriptHandler.Execute(Settings.ExitMapScript);

        /// <summary>
        /// Removes an actor from the map, physics and the render agent, disposing it if asked.
        /// </summary>
        public void RemoveActor(IActor actor, bool dispose = true)
        {
            Actors.Remove(actor);
            if (actor is IEntityActor entity)
            {
                Entities.Remove(entity);
            }
            else if (actor is IVehicleActor vehicle)
            {
                Vehicles.Remove(vehicle);
            }

            GameAgent.Physics.RemoveDynamicGeometry(actor);
            GameAgent.Physics.RemoveKinematicGeometry(actor);
            GameAgent.Physics.RemoveStaticGeometry(actor);
            if (!IsTransferring)
            {
                MapRenderAgent.RemoveActor(actor);
            }

            // IActor declares no Dispose; the actors' base class holds it.
            if (dispose)
            {
                (actor as Actor)?.Dispose();
            }
        }

        /// <summary>
        /// Removes a weather. Its exit script, unless skipped, runs on its own handler (the
        /// weather's repeats the ongoing script); the weather stays until that script ends unless
        /// the removal is immediate.
        /// </summary>
        public void RemoveWeather(WeatherInstance weather, bool isImmediate = false, bool skipExitScript = false)
        {
            if (!weatherHandlers.Remove(weather, out var handler))
            {
                return;
            }

            var exit = new ScriptHandler<WeatherInstance>(weather, weather.WeatherReference);
            if (!skipExitScript && weather.WeatherReference?.ExitScript?.Commands.Count > 0)
            {
                exit.Execute(weather.WeatherReference.ExitScript);
            }

            if (exit.IsRunning)
            {
                leftoverScripts.Add((exit, isImmediate ? null : handler.Cancel));
            }

            if (isImmediate || !exit.IsRunning)
            {
                handler.Cancel();
            }
        }

        /// <summary>
        /// Renders the map through the render agent, then the screen animations, the flash or
        /// tint, the user interface and the transition.
        /// </summary>
        public override void Render() => Render(false);

        /// <summary>
        /// Renders the map and everything on it; <paramref name="force"/> renders the map and the
        /// user interface even when the scene or a menu asks not to.
        /// </summary>
        public void Render(bool force)
        {
            bool isRenderingMap = Map != null && (force || (IsRenderingScene && !UserInterfaceController.IsSceneRenderingIgnored));
            if (isRenderingMap)
            {
                MapRenderAgent.Render();
            }

            GameAgent.Graphics.SetRenderTarget(RenderTarget.Screen);
            GameAgent.Graphics.Begin();
            GameAgent.Graphics.Clear(Color.Black);
            if (isRenderingMap)
            {
                GameAgent.Graphics.RenderTargetToScreen(RPGAgent.CoreParameters.UseDynamicLighting && Map.IsLightingEnabled ? RenderTarget.PostDeferredScene : RenderTarget.Scene);
            }

            // Weather and the other scene animations use screen coordinates, centred on the screen.
            var center = new Vector3D(GameAgent.Graphics.Resolution.Width / 2, GameAgent.Graphics.Resolution.Height / 2, 0);
            foreach (var animation in Animations)
            {
                animation.Render(center);
            }

            // A flash or the tint fills the screen under the user interface.
            RenderScreenColor();

            if (IsRenderingUserInterface || force)
            {
                UserInterfaceController.Render();
            }

            TransitionEffect?.Render();
            GameAgent.Graphics.End();
        }

        /// <summary>
        /// Sets the encounter steps back to zero and draws the steps to the next encounter.
        /// </summary>
        public void ResetEncounters()
        {
            RPGAgent.Party.EncounterSteps = 0;
            encounterThreshold = MathAgent.RandomFloat(EncounterStepsMinimum, EncounterStepsMaximum);
        }

        /// <inheritdoc/>
        public override void Start()
        {
            base.Start();
            isExitingForBattle = false;
            // Another scene (a battle) may have reset physics while this one waited on the stack.
            if (Map != null)
            {
                GameAgent.Physics.Reset(Settings.Gravity, mapColliders);
                Actors.ForEach(Register);
                MapRenderAgent.SetupCamera();
            }
        }

        /// <summary>
        /// Starts a battle from the map with the party's active members.
        /// </summary>
        public void StartBattle(EnemyFormation enemyFormation, BattleBackdrop battleBackdrop, Script victoryScript, Script defeatScript, Script escapeScript)
        {
            StopPartyMovement();
            PlaySoundEffect(RPGAgent.Database.System.SceneBattle.EncounterSoundEffect);
            isExitingForBattle = true;
            ISceneBattle.Start(RPGAgent.Party.ActiveMembers, enemyFormation, battleBackdrop, victoryScript, defeatScript, escapeScript);
        }

        /// <inheritdoc/>
        public override void Stop()
        {
            base.Stop();
            StopPartyMovement();
        }

        /// <summary>
        /// Stops the party's heroes and vehicles where they stand.
        /// </summary>
        public void StopPartyMovement()
        {
            foreach (var actor in Actors.OfType<IHero>().Cast<IActor>().Concat(RPGAgent.Party.Vehicles))
            {
                actor.IntendedMovement = Vector3D.Zero;
                actor.MovementTracker.Reset();
            }
        }

        /// <summary>
        /// Moves the party to a position on a map. Another map, or the same one with
        /// <paramref name="resetMap"/>, is loaded (<c>Content/Maps/&lt;mapID&gt;.json</c>): its tiles
        /// become the physics geometry, its doodads, entities and vehicles are spawned, and the
        /// render agent and the actor controller are set up.
        /// </summary>
        public void Transfer(int mapID, Vector3D mapPosition, bool resetMap = false)
        {
            if (Map != null && Map.ID == mapID && !resetMap)
            {
                StopPartyMovement();
                PlaceParty(mapPosition);
                MapRenderAgent.SetupCamera(true);
                return;
            }

            IsTransferring = true;
            if (Map != null)
            {
                OnMapExit();
                UnloadMap();
            }

            Map = GameAgent.Resources.GetData<Map>($"Maps/{mapID}");
            RPGAgent.Party.MapID = mapID;
            mapColliders = GenerateMapColliders(Map);
            GameAgent.Physics.Interval = Settings.PhysicsInterval;
            GameAgent.Physics.Reset(Settings.Gravity, mapColliders);

            Doodads.AddRange(Map.Doodads.Select(reference => MapRenderAgent.GenerateDoodad(reference, Map)).Where(doodad => doodad != null));
            SpawnEntities();
            foreach (var record in RPGAgent.Party.PersistentVehicles.Where(record => record.MapID == mapID))
            {
                // The vehicles the party rides come with the party.
                if (!RPGAgent.Party.Vehicles.Any(vehicle => vehicle.UniqueID == record.UniqueID))
                {
                    AddActor(GenerateVehicleActor(record, Map));
                }
            }

            PlaceParty(mapPosition);

            // The render agent gets its own copy of the lists; later changes reach it through
            // AddActor and RemoveActor.
            MapRenderAgent.Setup(Map, new List<IActor>(Actors), new List<IDoodadInstance>(Doodads));
            MapRenderAgent.SetupCamera(true);
            ActorController.Setup(Map, Actors);
            IsTransferring = false;
            OnMapEnter();
        }

        /// <summary>
        /// Runs one frame: camera commands, the party's and the entities' movement, physics, the
        /// active members' per-second trait effects, the entities' pages and interactions, scripts,
        /// weather, projections, animations, encounters and the main menu. Nothing runs while a
        /// transition plays or a menu pauses the game.
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);
            if (Map == null || IsTransitioning || UserInterfaceController.IsGameplayPaused)
            {
                return;
            }

            var map = Map;
            bool isPlayerFree = !GameAgent.IsInputBlocked && !UserInterfaceController.IsBlockingInput;
            if (isPlayerFree)
            {
                UpdateCamera(interval);
            }

            PlayerKeyCollisionInteraction.Reset();
            UpdatePartyMovement(interval, isPlayerFree);
            foreach (var entity in Entities.ToList())
            {
                ActorController.ResolveMovementForEntity(entity, interval, total);
            }

            ActorController.Update(interval, total);
            GameAgent.Physics.Update(interval, total);
            foreach (var hero in RPGAgent.Party.ActiveMembers)
            {
                hero.Statistics.Update(TraitEffectOccurrence.SecondInMap, (float)interval.TotalSeconds);
            }

            UpdateEntities(interval, total, isPlayerFree);
            foreach (var vehicle in Vehicles.ToList())
            {
                vehicle.VehicleScriptHandler.Update(interval, total);
            }

            HandleScripts(interval, total);
            HandleProjections(interval, total);
            foreach (var actor in Actors.ToList())
            {
                actor.UpdateAnimations(interval, total);
            }

            UpdateAnimations(interval, total);
            MapRenderAgent.Update(interval, total);

            // A script may have moved the party to another map or started a battle.
            if (Map == map && IsActive)
            {
                UpdateEncounters();
            }

            if (Map == map && IsActive && isPlayerFree && IsMenuEnabled && GameAgent.Input.IsInputtingMenu)
            {
                var userInterface = GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(MenuID);
                if (userInterface != null)
                {
                    StopPartyMovement();
                    GameAgent.Audio.PlayMenu();
                    GameAgent.Input.RegisterInputCooldown(IInputAgent.MenuGameCommand);
                    UserInterfaceController.Register(userInterface.GenerateInstance());
                }
            }
        }

        /// <summary>
        /// Rebuilds the hero actors after the party's membership changed.
        /// </summary>
        public void UpdateParty()
        {
            // While the party rides a vehicle its heroes are passengers, not actors on the map.
            if (Map == null || RPGAgent.Party.Vehicles.Count > 0)
            {
                return;
            }

            foreach (var hero in Actors.OfType<IHero>().ToList())
            {
                hero.IsIgnored = true;
                RemoveActor(hero, false);
            }

            PlaceParty(RPGAgent.Party.MapPosition);
        }

        /// <summary>
        /// Builds one box per tile of each layer, from a unit under the layer (or under the tile,
        /// when lower) up to the tile's height, with the tile's collision type: the highest of its
        /// corners' in the tileset, none when no corner has one. Positions are tile origins, so a
        /// tile spans half a unit either side of its coordinates.
        /// </summary>
        private static List<Collider> GenerateMapColliders(Map map)
        {
            var colliders = new List<Collider>();
            var tileset = RPGAgent.Database.Tilesets.GetValueAtIndexOrDefault(map.TilesetIndex);
            foreach (var layer in map.Layers.Where(layer => !layer.IsParallax))
            {
                for (int z = 0; z < layer.Height; z++)
                {
                    for (int x = 0; x < layer.Width; x++)
                    {
                        var tile = layer.Get(x, z);
                        if (tile == null || tile.IsEmpty)
                        {
                            continue;
                        }

                        float top = tile.CalculateHeight(null, layer.BaseHeight);
                        float bottom = MathF.Min(layer.BaseHeight, top) - 1f;
                        var corners = Enumerable.Range(0, 8).Select(corner => new Vector3D((corner & 1) == 0 ? -0.5f : 0.5f, (corner & 2) == 0 ? bottom : top, (corner & 4) == 0 ? -0.5f : 0.5f));
                        var types = new[] { (tile.NorthwestSource, tile.Northwest), (tile.NortheastSource, tile.Northeast), (tile.SouthwestSource, tile.Southwest), (tile.SoutheastSource, tile.Southeast) }
                            .Where(corner => corner.Item1 >= 0 && corner.Item1 < tileset?.AllSlots.Count && tileset.AllSlots[corner.Item1].CollisionTypes.ContainsKey(corner.Item2));
                        colliders.Add(Collider.ConvexHull(corners.ToArray()).Translate(new Vector3D(x, 0, z)) with { CollisionType = types.Max(corner => (int?)tileset.AllSlots[corner.Item1].CollisionTypes[corner.Item2]) });
                    }
                }
            }

            return colliders;
        }

        /// <summary>
        /// Registers an actor with physics again by setting its collider anew.
        /// </summary>
        private static void Register(IActor actor)
        {
            var collider = actor.UnitCollider;
            if (!collider.Equals(Collider.Empty))
            {
                actor.UnitCollider = Collider.Empty;
                actor.UnitCollider = collider;
            }
        }

        /// <summary>
        /// Places the party at the position and records it: the vehicles it rides, or else its
        /// leader and, with the caterpillar system, the members shown, each following the one
        /// before.
        /// </summary>
        private void PlaceParty(Vector3D position)
        {
            RPGAgent.Party.MapPosition = position;
            if (RPGAgent.Party.Vehicles.Count > 0)
            {
                foreach (var vehicle in RPGAgent.Party.Vehicles)
                {
                    if (!Actors.Contains(vehicle))
                    {
                        AddActor(vehicle);
                    }

                    vehicle.Teleport(position);
                    foreach (var passenger in vehicle.Passengers)
                    {
                        passenger.Map = Map;
                        passenger.VirtualPosition = vehicle.VirtualPosition;
                    }
                }

                return;
            }

            var members = RPGAgent.Party.ActiveMembers;
            var heroes = members.Take(Settings.UseCaterpillarSystem ? Settings.CaterpillarMembersShown ?? members.Count : 1).ToList();
            for (int i = 0; i < heroes.Count; i++)
            {
                heroes[i].Following = i > 0 ? heroes[i - 1] : null;
                heroes[i].IsIgnored = false;
                if (!Actors.Contains(heroes[i]))
                {
                    AddActor(heroes[i]);
                }

                heroes[i].Teleport(position);
            }
        }

        /// <summary>
        /// Spawns the map's entities, its entity references and the persisted entities recorded on
        /// the map (those removed with their persistence have no record left). A persisted entity
        /// keeps its unique ID and shares its locals with its record.
        /// </summary>
        private void SpawnEntities()
        {
            foreach (var entity in Map.Entities)
            {
                AddActor(GenerateEntityActor(entity, Map));
            }

            foreach (var reference in Map.EntityReferences)
            {
                var source = RPGAgent.Database.Entities.GetValueAtIndexOrDefault(reference.Entity);
                if (source != null)
                {
                    AddActor(GenerateEntityActor(new RPGEntity { ID = reference.ID, Locals = source.Locals, Position = reference.Position, Scripts = source.Scripts }, Map));
                }
            }

            foreach (var record in RPGAgent.Party.PersistentEntities.Where(record => record?.MapID == Map.ID))
            {
                var source = RPGAgent.Database.Entities.GetValueAtIndexOrDefault(record.ReferenceIndex);
                if (source != null)
                {
                    var actor = GenerateEntityActor(source, Map);
                    actor.UniqueID = record.UniqueID;
                    actor.Switches = record.Switches ?? actor.Switches;
                    actor.Variables = record.Variables ?? actor.Variables;
                    // As the spawn command does: the generated height plus the recorded position.
                    actor.VirtualPosition = actor.VirtualPosition.Scale(0, 1, 0).Translate(record.Position);
                    AddActor(actor);
                }
            }
        }

        /// <summary>
        /// Takes the map's actors, doodads and projections off. Heroes and ridden vehicles go on
        /// with the party; entity scripts still running go on to their end; persisted entities
        /// record where they stand.
        /// </summary>
        private void UnloadMap()
        {
            foreach (var entity in Entities)
            {
                if (entity.EntityScriptHandler?.IsRunning == true)
                {
                    leftoverScripts.Add((entity.EntityScriptHandler, null));
                }

                var record = RPGAgent.Party.PersistentEntities.FirstOrDefault(item => item?.UniqueID == entity.UniqueID);
                if (record != null)
                {
                    record.Position = entity.VirtualPosition.Translate(0, -entity.BoundingBox.Height / 2, 0);
                }
            }

            foreach (var actor in Actors.ToList())
            {
                RemoveActor(actor, !(actor is IHero) && !(actor is IVehicleActor vehicle && RPGAgent.Party.Vehicles.Contains(vehicle)));
            }

            Doodads.ForEach(doodad => doodad.Dispose());
            Doodads.Clear();
            Projections.ForEach(projection => projection.Dispose());
            Projections.Clear();
        }

        /// <summary>
        /// Turns, widens and extends the party's camera while the camera game commands are held,
        /// within the core parameters' limits (in degrees).
        /// </summary>
        private void UpdateCamera(TimeSpan interval)
        {
            var commands = GameAgent.Input.InputGameCommands;
            var parameters = RPGAgent.CoreParameters;
            float seconds = (float)interval.TotalSeconds;
            float Radians(float degrees) => MathAgent.ConvertDegreesToRadians(degrees, false);
            float Step(float value, int increment, int decrement, float speed, float minimum, float maximum)
            {
                int direction = (commands.Contains(increment) ? 1 : 0) - (commands.Contains(decrement) ? 1 : 0);
                return direction == 0 ? value : MathAgent.Clamp(value + direction * speed * seconds, minimum, maximum);
            }

            var rotation = Camera.CurrentRotation;
            var turned = new Vector3D(
                Step(rotation.X, RPGGameCommandAgent.CameraIncrementPitch, RPGGameCommandAgent.CameraDecrementPitch, Radians(CameraRotationSpeed), Radians(parameters.PitchMinimum), Radians(parameters.PitchMaximum)),
                Step(rotation.Y, RPGGameCommandAgent.CameraIncrementYaw, RPGGameCommandAgent.CameraDecrementYaw, Radians(CameraRotationSpeed), Radians(parameters.YawMinimum), Radians(parameters.YawMaximum)),
                Step(rotation.Z, RPGGameCommandAgent.CameraIncrementRoll, RPGGameCommandAgent.CameraDecrementRoll, Radians(CameraRotationSpeed), Radians(parameters.RollMinimum), Radians(parameters.RollMaximum)));
            if (!turned.Equals(rotation))
            {
                Camera.CurrentRotation = turned;
            }

            Camera.FieldOfView = Step(Camera.FieldOfView, RPGGameCommandAgent.CameraIncrementFieldOfView, RPGGameCommandAgent.CameraDecrementFieldOfView, Radians(CameraFieldOfViewSpeed), Radians(parameters.FieldOfViewMinimum), Radians(parameters.FieldOfViewMaximum));
            Camera.RenderDistance = Step(Camera.RenderDistance, RPGGameCommandAgent.CameraIncrementRenderDistance, RPGGameCommandAgent.CameraDecrementRenderDistance, CameraRenderDistanceSpeed, parameters.RenderDistanceMinimum, parameters.RenderDistanceMaximum);
        }

        /// <summary>
        /// Starts a battle once the encounter steps reach the drawn number inside an encounter
        /// region: against the formation the region's ID names, on the first backdrop, with the
        /// battle settings' scripts.
        /// </summary>
        private void UpdateEncounters()
        {
            if (!IsEncounterEnabled || RPGAgent.Party.EncounterSteps < encounterThreshold)
            {
                return;
            }

            var point = new Point2D((int)RPGAgent.Party.MapPosition.X, (int)RPGAgent.Party.MapPosition.Z);
            var region = Map.Encounters.FirstOrDefault(encounter => encounter.Region.IsInside(point));
            if (region != null)
            {
                var formation = RPGAgent.Database.EnemyFormations.GetValueAtIndexOrDefault(region.ID);
                var backdrop = RPGAgent.Database.BattleBackdrops.Items.OptimizedFirstOrDefault();
                var battle = RPGAgent.Database.System.SceneBattle;
                ResetEncounters();
                if (formation != null && backdrop != null)
                {
                    StartBattle(formation, backdrop, battle.VictoryScript, battle.DefeatScript, battle.EscapeScript);
                }
            }
        }

        /// <summary>
        /// Updates each entity's scripts: its handler takes the page whose conditions hold, and the
        /// page runs when one of its interactions is met, unless the player is busy with a menu or
        /// a message.
        /// </summary>
        private void UpdateEntities(TimeSpan interval, TimeSpan total, bool isPlayerFree)
        {
            var map = Map;
            foreach (var entity in Entities.ToList())
            {
                // A script may move the party to another map or remove entities on the way.
                if (Map != map)
                {
                    return;
                }
                else if (!Entities.Contains(entity))
                {
                    continue;
                }

                var handler = entity.EntityScriptHandler;
                handler.Update(interval, total);
                if (isPlayerFree && !handler.IsRunning && handler.CurrentScript?.Commands.Count > 0 && handler.CurrentScript.AreInteractionsMet(entity, true))
                {
                    handler.Execute();
                }
            }
        }

        /// <summary>
        /// Moves the party through the actor controller: the actor the player drives (the leader,
        /// or the party's vehicle) from input or its route, the others following; and boards or
        /// leaves a vehicle on its interactions. While the player is busy, the driven actor only
        /// finishes a step or a route it has.
        /// </summary>
        private void UpdatePartyMovement(TimeSpan interval, bool isPlayerFree)
        {
            var party = RPGAgent.Party.Vehicles.Count > 0 ? RPGAgent.Party.Vehicles.Cast<IActor>() : Actors.OfType<IHero>();
            foreach (var actor in party.Where(Actors.Contains).ToList())
            {
                if (actor.Following == null && !isPlayerFree && actor.MovementCollection == null)
                {
                    if (!actor.MovementTracker.IsMoving)
                    {
                        actor.IntendedMovement = Vector3D.Zero;
                    }
                }
                else
                {
                    ActorController.ResolveMovementForHero(actor, interval);
                }
            }

            foreach (var vehicle in isPlayerFree ? Vehicles.ToList() : new List<IVehicleActor>())
            {
                bool isBoarding = vehicle.AreBoardingConditionsMet();
                if (isBoarding || (RPGAgent.Party.Vehicles.Contains(vehicle) && vehicle.AreDeboardingConditionsMet()))
                {
                    if (isBoarding)
                    {
                        vehicle.Board(Actors.OfType<IHero>().ToList());
                    }
                    else
                    {
                        vehicle.Deboard();
                    }

                    GameAgent.Input.RegisterInputCooldown(IInputAgent.ConfirmGameCommand);
                    break;
                }
            }
        }

        #endregion
    }
}
