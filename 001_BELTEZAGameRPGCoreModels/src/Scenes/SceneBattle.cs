using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Database.System.Scenes;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Natives;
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
    /// The battle scene: it shows the battle the battle manager runs over its backdrop and, as the
    /// battle settings say, the backdrop's own map or the map the battle was started on (with its
    /// entities and doodads), with the battle overlay and the battle commands menu the manager
    /// opens. The map scene under it continues once the battle scene is popped.
    /// </summary>
    public class SceneBattle : BaseScene, ISceneBattle
    {
        #region Fields

        private readonly bool isMapLoaded;
        private IUserInterface overlay;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the scene for the battle the battle manager has started: its map, the render
        /// agents and the camera the backdrop sets.
        /// </summary>
        public SceneBattle()
        {
            BattleRenderAgent = GameAgent.Composer.CreateNew<IBattleRenderAgent>();
            MapRenderAgent = GameAgent.Composer.CreateNew<IMapRenderAgent>();
            ScriptHandler = RPGAgent.BattleManager.ScriptHandler;

            var backdrop = RPGAgent.BattleManager.BattleBackdrop;
            var mapScene = GameAgent.SceneEngine.Find<ISceneMap>();
            if (Settings.IsExternalMapBased && backdrop?.MapID > 0)
            {
                Map = GameAgent.Resources.GetData<Map>($"Maps/{backdrop.MapID}");
                isMapLoaded = true;
                if (Settings.AreDoodadsVisible)
                {
                    Doodads.AddRange(Map.Doodads.Select(reference => MapRenderAgent.GenerateDoodad(reference, Map)).Where(doodad => doodad != null));
                }

                RPGAgent.BattleManager.FocalPoint = new Vector3D(Map.Width / 2, 0, Map.Height / 2);
            }
            else if (Settings.IsCurrentMapBased && mapScene?.Map != null)
            {
                Map = mapScene.Map;
                if (Settings.AreEntitiesVisible)
                {
                    Actors.AddRange(mapScene.Entities);
                }

                if (Settings.AreDoodadsVisible)
                {
                    Doodads.AddRange(mapScene.Doodads);
                }

                RPGAgent.BattleManager.FocalPoint = RPGAgent.Party.MapPosition;
            }

            if (Map != null)
            {
                MapRenderAgent.Setup(Map, new List<IActor>(Actors), new List<IDoodadInstance>(Doodads));
            }

            BattleRenderAgent.Initialize(backdrop, RPGAgent.BattleManager.EnemyFormation, MapRenderAgent, Map, Actors, Doodads);
            SetupCamera(backdrop);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the map's actors shown behind the battle.
        /// </summary>
        public List<IActor> Actors { get; } = new List<IActor>();

        /// <summary>
        /// Gets the render agent of the battle.
        /// </summary>
        public IBattleRenderAgent BattleRenderAgent { get; }

        /// <summary>
        /// Gets the battle's own camera.
        /// </summary>
        public override Camera Camera { get; } = new Camera();

        /// <summary>
        /// Gets the doodads shown behind the battle.
        /// </summary>
        public List<IDoodadInstance> Doodads { get; } = new List<IDoodadInstance>();

        /// <inheritdoc/>
        public override ITransition EnterTransition => Settings.EnterTransition;

        /// <inheritdoc/>
        public override ITransition ExitTransition => Settings.ExitTransition;

        /// <summary>
        /// Gets the map behind the battle, if any.
        /// </summary>
        public Map Map { get; }

        /// <summary>
        /// Gets the render agent of the map behind the battle.
        /// </summary>
        public IMapRenderAgent MapRenderAgent { get; }

        /// <summary>
        /// Gets the weather shown in the battle.
        /// </summary>
        public List<WeatherInstance> WeatherEffects { get; } = new List<WeatherInstance>();

        private static SceneBattleDatabase Settings => RPGAgent.Database.System.SceneBattle;

        #endregion

        #region Methods

        /// <summary>
        /// Adds an actor to those shown behind the battle.
        /// </summary>
        public void AddActor(IActor actor)
        {
            Actors.Add(actor);
            actor.Map = Map;
            BattleRenderAgent.AddActor(actor);
        }

        /// <summary>
        /// Adds an enemy battler to the battle and shows it.
        /// </summary>
        public IBattler AddEnemyBattler(int enemyIndex, int rank, int? slot = null) => Show(RPGAgent.BattleManager.AddEnemyBattler(enemyIndex, rank, slot));

        /// <summary>
        /// Adds a hero battler to the battle and shows it.
        /// </summary>
        public IBattler AddHeroBattler(IHero hero, int? slot = null) => Show(RPGAgent.BattleManager.AddHeroBattler(hero, slot));

        /// <summary>
        /// Adds a weather to the battle.
        /// </summary>
        public void AddWeather(WeatherInstance weather, bool skipEnterScript = false) => WeatherEffects.Add(weather);

        /// <inheritdoc/>
        public override void Destroy()
        {
            base.Destroy();

            // A closing script that changes the scene (defeat to game over) leaves the battle with its
            // battlers, and its end waiting on that script: it ends here.
            if (RPGAgent.BattleManager.Battlers.Count > 0)
            {
                RPGAgent.BattleManager.EndBattleScene(false);
            }

            if (isMapLoaded)
            {
                Doodads.ForEach(doodad => doodad.Dispose());
            }

            BattleRenderAgent.Dispose();
            MapRenderAgent.Dispose();
        }

        /// <inheritdoc/>
        public override IPhysicsObject GetPhysicsObject(Guid uniqueID) =>
            (IPhysicsObject)RPGAgent.BattleManager.Battlers.FirstOrDefault(battler => battler.UniqueID == uniqueID) ?? (IPhysicsObject)Actors.FirstOrDefault(actor => actor.UniqueID == uniqueID) ?? Doodads.FirstOrDefault(doodad => doodad.UniqueID == uniqueID);

        /// <summary>
        /// Resolves a reference: itself, the battler of a party member (by index or unique ID), or
        /// an actor shown by unique ID or entity ID.
        /// </summary>
        public IPhysicsObject GetPhysicsObjectFromReference(ILocalDataSource localDataSource, IPhysicsObject self, ActorReference reference) =>
            SceneMap.ResolveReference(localDataSource, self, reference, Actors, hero => RPGAgent.BattleManager.Heroes.FirstOrDefault(battler => battler.Hero == hero));

        /// <inheritdoc/>
        public override void Initialize()
        {
            base.Initialize();
            IsLoaded = true;
        }

        /// <summary>
        /// Refreshes the battle commands menu.
        /// </summary>
        public void RefreshBattleCommandsMenu() => RPGAgent.BattleManager.RefreshBattleCommandsMenu();

        /// <summary>
        /// Refreshes the battle overlay.
        /// </summary>
        public void RefreshOverlay() => overlay?.Refresh();

        /// <summary>
        /// Removes an actor from those shown, disposing it if asked.
        /// </summary>
        public void RemoveActor(IActor actor, bool dispose = true)
        {
            Actors.Remove(actor);
            BattleRenderAgent.RemoveActor(actor);
            if (dispose)
            {
                (actor as Actor)?.Dispose();
            }
        }

        /// <summary>
        /// Takes a battler out of the battle and off the screen.
        /// </summary>
        public void RemoveBattler(IBattler battler)
        {
            BattleRenderAgent.RemoveActor(battler);
            RPGAgent.BattleManager.RemoveBattler(battler);
        }

        /// <summary>
        /// Removes a weather from the battle.
        /// </summary>
        public void RemoveWeather(WeatherInstance weather, bool isImmediate = false, bool skipExitScript = false) => WeatherEffects.Remove(weather);

        /// <summary>
        /// Renders the battle through its render agent (unless the battle is shown by its user
        /// interfaces only), then the scene animations, the flash or tint, the user interfaces
        /// and the transition.
        /// </summary>
        public override void Render()
        {
            bool isRenderingBattle = IsRenderingScene && !Settings.IsUserInterfaceBased && !UserInterfaceController.IsSceneRenderingIgnored;
            if (isRenderingBattle)
            {
                BattleRenderAgent.Render();
            }

            GameAgent.Graphics.SetRenderTarget(RenderTarget.Screen);
            GameAgent.Graphics.Begin();
            GameAgent.Graphics.Clear(Color.Black);
            if (isRenderingBattle)
            {
                GameAgent.Graphics.RenderTargetToScreen(RPGAgent.CoreParameters.UseDynamicLighting && Map?.IsLightingEnabled == true ? RenderTarget.PostDeferredScene : RenderTarget.Scene);
            }

            var center = new Vector3D(GameAgent.Graphics.Resolution.Width / 2, GameAgent.Graphics.Resolution.Height / 2, 0);
            foreach (var animation in Animations)
            {
                animation.Render(center);
            }

            // A flash or the tint fills the screen under the user interface.
            RenderScreenColor();

            if (IsRenderingUserInterface)
            {
                UserInterfaceController.Render();
            }

            TransitionEffect?.Render();
            GameAgent.Graphics.End();
        }

        /// <summary>
        /// Opens the battle overlay the settings name, the first time the scene starts.
        /// </summary>
        public override void Start()
        {
            base.Start();
            if (overlay == null)
            {
                overlay = GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(Settings.BattleOverlayUserInterfaceID).GenerateInstance();
                if (overlay != null)
                {
                    UserInterfaceController.Register(overlay);
                }
            }
        }

        /// <summary>
        /// Runs one frame: the battle (which may close the scene), then the battlers' and actors'
        /// animations at the battle's speed, the scene animations and the render agent. Nothing
        /// runs while a transition plays.
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);
            if (IsTransitioning)
            {
                return;
            }

            RPGAgent.BattleManager.Update(interval, total);
            if (GameAgent.SceneEngine.Current != this)
            {
                return;
            }

            // The acting battler goes last, so that what its sequence puts on the others this frame
            // (a one-frame flash) is drawn before their next update.
            var battleInterval = interval * RPGAgent.BattleManager.UpdateTimeScalar;
            foreach (var battler in RPGAgent.BattleManager.Battlers.OrderBy(battler => battler == RPGAgent.BattleManager.ActingBattler).ToList())
            {
                battler.UpdateAnimations(battleInterval, total);
            }

            foreach (var actor in Actors.ToList())
            {
                actor.UpdateAnimations(interval, total);
            }

            UpdateAnimations(interval, total);
            BattleRenderAgent.Update(interval, total);
        }

        /// <summary>
        /// Applies the backdrop's camera settings (angles in degrees) that it has.
        /// </summary>
        private void SetupCamera(BattleBackdrop backdrop)
        {
            Camera.CurrentRotation = RPGAgent.Party.Camera.CurrentRotation;
            Camera.Distance = backdrop?.CameraRelativeDistance ?? RPGAgent.Party.Camera.Distance;
            Camera.FieldOfView = backdrop?.CameraFieldOfView is float fieldOfView ? MathAgent.ConvertDegreesToRadians(fieldOfView) : RPGAgent.Party.Camera.FieldOfView;
            Camera.RenderDistance = backdrop?.CameraRenderDistance ?? RPGAgent.Party.Camera.RenderDistance;
            Camera.Scale = backdrop?.CameraScale ?? RPGAgent.Party.Camera.Scale;
            Camera.UnitScale = RPGAgent.Party.Camera.UnitScale == 0 ? 1f : RPGAgent.Party.Camera.UnitScale;
            var rotation = Camera.CurrentRotation;
            float Angle(float? degrees, float current) => degrees.HasValue ? MathAgent.ConvertDegreesToRadians(degrees.Value) : current;
            Camera.CurrentRotation = new Vector3D(Angle(backdrop?.CameraPitch, rotation.X), Angle(backdrop?.CameraYaw, rotation.Y), Angle(backdrop?.CameraRoll, rotation.Z));
        }

        /// <summary>
        /// Hands a new battler to the render agent.
        /// </summary>
        private IBattler Show(IBattler battler)
        {
            if (battler != null)
            {
                BattleRenderAgent.AddBattler(battler);
            }

            return battler;
        }

        #endregion
    }
}
