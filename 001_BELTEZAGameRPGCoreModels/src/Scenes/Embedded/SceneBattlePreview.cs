using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Database.Maps;
using BELTEZA.Game.RPGCore.Models.Database.System.Scenes;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes.Embedded;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded
{
    /// <summary>
    /// Represents the embedded battle scene of the core RPG module.
    /// </summary>
    public class SceneBattlePreview : SceneEmbedded, ISceneBattlePreview
    {
        /// <summary>
        /// Gets a value whether or not the action sequence displayed is currently running.
        /// </summary>
        public bool IsActionSequenceRunning { get { return this.ActionSequenceInstance?.IsFinished != true; } }

        /// <summary>
        /// Gets a value whether or not this scene is sealed.
        /// </summary>
        public bool IsSealed { get { return true; } }

        /// <summary>
        /// Gets the camera used to render the scene.
        /// </summary>
        public override Camera Camera { get; } = new Camera();

        /// <summary>
        /// Gets the message span builder.
        /// </summary>
        public override IMessageSpanBuilder MessageSpanBuilder { get; }

        /// <summary>
        /// Gets a reference to the user interface controller.
        /// </summary>
        public override IUserInterfaceController UserInterfaceController { get; }

        /// <summary>
        /// Gets or sets the action sequence instance that serves as the focus of this scene.
        /// </summary>
        private ActionSequenceInstance ActionSequenceInstance { get; set; }

        /// <summary>
        /// Gets or sets the battle backdrop that serves as the background of the battle.
        /// </summary>
        private BattleBackdrop BattleBackdrop { get; set; }

        /// <summary>
        /// Gets the battle-specific render agent.
        /// </summary>
        private IBattleRenderAgent BattleRenderAgent { get; }

        /// <summary>
        /// Gets or sets the composite control that is the user interface.
        /// </summary>
        private ICompositeControl CompositeControl { get; set; }

        /// <summary>
        /// Gets or sets the enemy formation that serves as the focus of this scene.
        /// </summary>
        private EnemyFormation EnemyFormation { get; set; }

        /// <summary>
        /// Gets the enemy actors in the battle.
        /// </summary>
        private List<IBattler> EnemyActors { get; } = new List<IBattler>();

        /// <summary>
        /// Gets the heroes in the battle.
        /// </summary>
        private List<IHero> Heroes { get; } = new List<IHero>();

        /// <summary>
        /// Gets the hero actors in the battle.
        /// </summary>
        private List<IBattler> HeroActors { get; } = new List<IBattler>();

        /// <summary>
        /// Gets or sets the map on which the battle is taking place.
        /// </summary>
        private Map Map { get; set; }

        /// <summary>
        /// Gets or sets the point to focus on for setting up the map and its actors.
        /// </summary>
        private Vector3D MapFocalPoint { get; set; }

        /// <summary>
        /// Gets the map render agent for the scene.
        /// </summary>
        private IMapRenderAgent MapRenderAgent { get; set; }

        /// <summary>
        /// Gets a reference to the tile mesh builder.
        /// </summary>
        private ITileMeshBuilder TileMeshBuilder { get; }

        /// <summary>
        /// Gets a reference to the battle database.
        /// </summary>
        private SceneBattleDatabase BattleDatabase { get { return (GameAgent.Database as Database.RPGDatabase).System.SceneBattle; } }

        /// <summary>
        /// Gets the rotation of the camera. (Mimics the rotation of the overworld camera.)
        /// </summary>
        private Vector3D CameraRotation { get; } = new Vector3D((float)Math.PI / 4f, -(float)Math.PI / 2f, 0);

        /// <summary>
        /// Gets a reference to the tileset database.
        /// </summary>
        private TilesetDatabase TilesetDatabase { get { return (GameAgent.Database as Database.RPGDatabase).Tilesets; } }

        /// <summary>
        /// Intializes a new instance of the SceneBattlePreview class.
        /// </summary>
        public SceneBattlePreview() 
        {
            this.BattleRenderAgent = GameAgent.Composer.CreateNew<IBattleRenderAgent>();
            this.MapRenderAgent = GameAgent.Composer.CreateNew<IMapRenderAgent>();
            this.MessageSpanBuilder = GameAgent.Composer.GetSingleton<IMessageSpanBuilder>();
            this.TileMeshBuilder = GameAgent.Composer.GetSingleton<ITileMeshBuilder>();
            this.UserInterfaceController = GameAgent.Composer.GetSingleton<IUserInterfaceController>();
        }

        /// <summary>
        /// Destroys the electronic grey matter of the instance.
        /// </summary>
        public override void Destroy()
        {
            // The base scene is destroyed before the render agents it uses are disposed.
            base.Destroy();
            this.BattleRenderAgent?.Dispose();
            this.MapRenderAgent?.Dispose();
            this.Map = null;
        }

        /// <summary>
        /// Performs interface-specific rendering. It is up to the implementing module to handle specifics.
        /// </summary>
        public override void Render()
        {
            // simply exit
            if (this.RenderCallback == null || this.BattleBackdrop == null) return;

            // render the battle around it
            this.BattleRenderAgent.Render();

            // generate control to render panels to
            if (this.CompositeControl != null)
            {
                // The overlay controls are drawn into their own user interface target, which is
                // later composed over the scene.
                GameAgent.Graphics.SetRenderTarget(RenderTarget.UserInterface);
                try
                {
                    // A control that throws while rendering ends the overlay pass early, and the
                    // later controls are not drawn that frame; End always runs so Begin and End
                    // stay paired.
                    GameAgent.Graphics.Begin(false);
                    if (this.CompositeControl != null && this.CompositeControl.Controls != null)
                    {
                        for (int i = 0; i < this.CompositeControl.Controls.Count; i++)
                        {
                            this.CompositeControl.Controls[i].Render();
                        }
                    }
                }
                catch (Exception) { }
                finally
                {
                    GameAgent.Graphics.End();
                }
            }

            // send the composited render target to the callback
            GameAgent.Graphics.SetRenderTarget(RenderTarget.Temporary);
            GameAgent.Graphics.Begin(false);
            // An interface-based battle shows only the user interface target, leaving out the map
            // and battle colour output.
            if (RPGAgent.Database.System.SceneBattle.IsUserInterfaceBased)
            {
                GameAgent.Graphics.RenderTargetToScreen(RenderTarget.UserInterface);
            }
            else
            {
                // The reduced lighting target is used only when dynamic lighting is on and the map
                // enables lighting; a null map uses the plain colour target.
                if (RPGAgent.CoreParameters.UseDynamicLighting && this.Map != null && this.Map.IsLightingEnabled)
                {
                    GameAgent.Graphics.RenderTargetToScreen(RenderTarget.PostDeferredScene);
                }
                else
                {
                    GameAgent.Graphics.RenderTargetToScreen(RenderTarget.Scene);
                }
                // The user interface is composed last so it stays in front of the scene colour.
                GameAgent.Graphics.RenderTargetToScreen(RenderTarget.UserInterface);
            }
            GameAgent.Graphics.End();
            // The final image is handed to the host only after End, so the callback receives a
            // finished frame.
            GameAgent.Graphics.SendRenderTargetStreamToCallback(RenderTarget.Temporary, this.RenderCallback);
        }

        /// <summary>
        /// Sets up the battle with a combatant that is in the act.
        /// </summary>
        /// <param name="battleBackdrop">The background of the battle.</param>
        /// <param name="heroes">The heroes involved in the fight.</param>
        /// <param name="enemyFormation">The enemies involved in the fight.</param>
        /// <param name="enemies">The enemy collection.</param>
        /// <param name="actionSequence">The sequence of actions involved in the act.</param>
        /// <param name="userIndex">The index of the user performing the act.</param>
        /// <param name="targetIndeces">The indeces of the targets of the act.</param>
        /// <param name="map">The map to place in the background.</param>
        /// <param name="focalPoint">The point on the map to focus on.</param>
        /// <param name="overlay">The overlay to render in front of the background.</param>
        /// <param name="position">The position to cue the sequence up to.</param>
        public void SetupActionSequence(BattleBackdrop battleBackdrop, Dictionary<int, Character> heroes, EnemyFormation enemyFormation, Dictionary<int, Enemy> enemies, ActionSequence actionSequence,
            int userIndex, List<int> targetIndeces, Map map, Vector3D focalPoint, UserInterface overlay, TimeSpan? position = null)
        {
            // Every setup starts from a reset so a sequence, backdrop, formation or focal point
            // from the previous setup cannot leak into this one.
            this.Reset();
            this.SetupBattleBackground(battleBackdrop, map, focalPoint);
            this.SetupEnemies(enemyFormation, enemies);
            this.SetupHeroes(heroes);
            this.SetupCamera();
            this.SetupOverlay(overlay);
            // The battle is started here, after heroes and enemies exist, and the action sequence
            // below reads its battlers from the battle manager, so this call must come before the
            // instance is created.
            this.FinalizeSetup(); 
            // Does nothing when the user index is out of range or no target index is valid, which
            // leaves the instance null and skips cueing.
            this.SetupActionSequenceInstance(actionSequence, userIndex, targetIndeces);

            // cue the sequence up
            if (this.ActionSequenceInstance != null && position.HasValue && position.Value > TimeSpan.Zero)
            {
                // Design mode is switched on before the first cue update so that every cueing step
                // runs in that mode.
                this.ActionSequenceInstance.SetDesignMode();
                // Cues forward in fixed 10 ms steps so every intermediate state is applied, as in
                // live play; for example a position of 25 ms gives updates of 10, 10 and 5 ms. A
                // zero or negative position skips cueing altogether.
                for (TimeSpan i = TimeSpan.Zero; i < position.Value; i += TimeSpan.FromMilliseconds(10))
                {
                    TimeSpan time = TimeSpan.FromMilliseconds(10);
                    // Trims the last step so the total never passes the requested position;
                    // without this a 25 ms position would be advanced to 30 ms.
                    if (time + i > position.Value) { time = position.Value - i; }
                    this.ActionSequenceInstance.Update(time, TimeSpan.Zero);
                }
            }
        }

        /// <summary>
        /// Sets the backdrop of the battle.
        /// </summary>
        /// <param name="battleBackdrop">The battle backdrop to set.</param>
        /// <param name="map">The map to include as the background of the battle.</param>
        /// <param name="overlay">The overlay to show in the foreground.</param>
        public void SetupBattleBackdrop(BattleBackdrop battleBackdrop, Map map, Vector3D focalPoint, UserInterface overlay)
        {
            this.Reset();
            this.SetupBattleBackground(battleBackdrop, map, focalPoint);
            this.SetupCamera();
            this.SetupOverlay(overlay);
            this.FinalizeSetup();
        }

        /// <summary>
        /// Sets up an active battle.
        /// </summary>
        /// <param name="battleBackdrop">The battle backdrop.</param>
        /// <param name="enemyFormation">The enemy formation.</param>
        /// <param name="enemies">The enemy collection.</param>
        /// <param name="map">The map to include as the background of the battle.</param>
        /// <param name="focalPoint">The point on the map to focus on.</param>
        /// <param name="overlay">The UI overlay.</param>
        public void SetupEnemyFormation(BattleBackdrop battleBackdrop, EnemyFormation enemyFormation, Dictionary<int, Enemy> enemies, Map map, Vector3D focalPoint, UserInterface overlay)
        {
            this.Reset();
            this.SetupBattleBackground(battleBackdrop, map, focalPoint);
            this.SetupEnemies(enemyFormation, enemies);
            this.SetupCamera();
            this.SetupOverlay(overlay);
            this.FinalizeSetup(); 
        }

        /// <summary>
        /// Performs an update on a running action sequence.
        /// </summary>
        /// <param name="interval">The time to vacuum off of the sequence's integrity.</param>
        /// <param name="total">The total virtual “action” that has occured this sequence.</param>
        public void UpdateActionSequence(TimeSpan interval, TimeSpan total)
        {
            // With no instance the property reads as running, since a null IsFinished is not true,
            // so animations still update in the plain backdrop and formation previews.
            if (!this.IsActionSequenceRunning) { return; }
            for (int i = 0; i < RPGAgent.BattleManager.Battlers.Count; i++)
            {
                RPGAgent.BattleManager.Battlers[i].UpdateAnimations(interval, total);
            }
        }

        /// <summary>
        /// Handles the finalization of a battle's setup.
        /// </summary>
        private void FinalizeSetup()
        {
            // Battler labels are drawn only when there is no enemy formation.
            this.BattleRenderAgent.IsBattlerLabelRenderingEnabled = this.EnemyFormation == null;
            // Any battle still held by the shared battle manager is ended before a new one starts,
            // so repeated setups do not stack battles.
            RPGAgent.BattleManager.End();
            // The enemy actors built in SetupEnemies are not passed here; only the formation is.
            RPGAgent.BattleManager.Start(this.Heroes, this.EnemyFormation, this.BattleBackdrop, null, null, null);
            this.BattleRenderAgent.Initialize(this.BattleBackdrop, this.EnemyFormation, this.MapRenderAgent, this.Map, new List<IActor>(), new List<IDoodadInstance>());
        }

        /// <summary>
        /// Resets the scene.
        /// </summary>
        private void Reset()
        { 
            this.ActionSequenceInstance?.Dispose();
            this.ActionSequenceInstance = null;
            this.BattleBackdrop = null;
            this.EnemyFormation = null;
            this.MapFocalPoint = default(Vector3D);
        }

        /// <summary>
        /// Sets up the action sequence instance.
        /// </summary>
        /// <param name="actionSequence">The action sequence to use as a template.</param>
        /// <param name="userIndex">The index of the battler in the action sequence's current battle.</param>
        /// <param name="targetIndeces">The indeces of the battlers being targeted.</param>
        private void SetupActionSequenceInstance(ActionSequence actionSequence, int userIndex, List<int> targetIndeces)
        {
            // retrieve the battlers involved
            var battlers = RPGAgent.BattleManager.Battlers;
            // An out-of-range user index leaves no sequence at all rather than throwing.
            if (userIndex < 0 || userIndex >= battlers.Count) { return; }
            IBattler user = battlers[userIndex];
            var targets = new List<IBattler>();
            for (int i = 0; i < targetIndeces.Count; i++)
            {
                // Invalid target indices are dropped one by one; only when none remain is the
                // sequence skipped.
                if (targetIndeces[i] >= 0 && targetIndeces[i] < battlers.Count)
                {
                    targets.Add(battlers[targetIndeces[i]]);
                }
            }
            if (targets.Count == 0) { return; }

            // generate the instance
            this.ActionSequenceInstance = actionSequence.GetInstance(new BattleAction() { User = user, Targets = targets.ToArray() });
            // The user battler holds the instance as its acting sequence, so the instance is
            // shared with that battler rather than owned only by this scene.
            user.ActingSequence = this.ActionSequenceInstance;
        }

        /// <summary>
        /// Sets up the battle agents.
        /// </summary>
        /// <param name="battleBackdrop">The battle backdrop to use to generate the agents.</param>
        /// <param name="map">The map to use to generate the agents.</param>
        /// <param name="focalPoint">The point on the map to focus on.</param>
        private void SetupBattleBackground(BattleBackdrop battleBackdrop, Map map, Vector3D focalPoint)
        {            
            // The previous map is kept so the tileset and map meshes are rebuilt only when the map
            // identity changes, not on every setup.
            var previousMap = this.Map;
            this.BattleBackdrop = battleBackdrop;
            this.Map = map;
            this.MapFocalPoint = focalPoint;
            // A null map leaves the last built map meshes in the map render agent, and the same ID
            // reuses them even if the map instance is new.
            if (this.Map != null && previousMap?.ID != this.Map.ID)
            {
                // A tileset index past the end of the tileset list falls back to the first
                // tileset, which still assumes the list is not empty.
                this.TileMeshBuilder.Setup(this.TilesetDatabase.Items[this.Map.TilesetIndex < this.TilesetDatabase.Items.Count ? this.Map.TilesetIndex : 0]);
                this.MapRenderAgent.Setup(this.Map, new List<IActor>(), new List<IDoodadInstance>());
            }
        }

        /// <summary>
        /// Sets up the enemies.
        /// </summary>
        /// <param name="enemyFormation">The enemy formation form which to set up the enemies.</param>
        /// <param name="enemies">The collection representing all the enemies in the current game project.</param>
        private void SetupEnemies(EnemyFormation enemyFormation, Dictionary<int, Enemy> enemies)
        {
            // retrieve the formation
            this.EnemyFormation = enemyFormation;
            this.EnemyActors.Clear();
            if (this.EnemyFormation != null)
            {
                var indices = new List<int>();
                for (int i = 0; i < this.EnemyFormation.Enemies.Count; i++)
                {
                    indices.Add(this.EnemyFormation.Enemies[i].EnemyIndex);
                }
                // Enemy indices come from the formation entries and are looked up through
                // GetSafeValues, so the number of actors can differ from the number of formation
                // entries.
                IEnumerable<Enemy> formationEnemies = enemies.GetSafeValues(indices);
                foreach (Enemy enemyDefinition in formationEnemies)
                {
                    var battler = GameAgent.Composer.CreateNew<IBattler>();
                    // When the battle scene is interface based, battlers are flagged as ignored.
                    battler.IsIgnored = this.BattleDatabase.IsUserInterfaceBased;
                    // Enemies start at the starting rank of their own statistics table.
                    battler.Initialize(enemyDefinition, enemyDefinition.StatisticsTable.StartingRank);
                    this.EnemyActors.Add(battler);
                }
            }
        }

        /// <summary>
        /// Sets up the heroes.
        /// </summary>
        /// <param name="characters">The characters collection representing all the characters in the current game project.</param>
        private void SetupHeroes(Dictionary<int, Character> characters)
        {
            // The shared party's active members are replaced by the preview heroes, so the global
            // party state changes with each preview that includes heroes.
            RPGAgent.Party.ActiveMembers.Clear();
            this.Heroes.Clear();
            this.HeroActors.Clear();
            foreach (var kvp in characters)
            {
                var hero = GameAgent.Composer.CreateNew<IHero>();
                // Heroes are built from the characters in dictionary enumeration order.
                hero.Initialize(kvp.Value, false);
                this.Heroes.Add(hero); 
                RPGAgent.Party.ActiveMembers.Add(hero);
            }
            // Battler wrappers are made after all heroes exist, one per hero, in the same order.
            foreach (var hero in this.Heroes)
            {
                var battler = GameAgent.Composer.CreateNew<IBattler>();
                battler.IsIgnored = this.BattleDatabase.IsUserInterfaceBased;
                battler.Initialize(hero);
                this.HeroActors.Add(battler);
            }
        }

        /// <summary>
        /// Sets up the overlay.
        /// </summary>
        /// <param name="overlay">The overlay UI to set up.</param>
        private void SetupOverlay(UserInterface overlay)
        {
            if (overlay != null)
            {
                // The designer palette is reset before the overlay is generated from it.
                Control.ResetDesignerPalette();
                // A new overlay replaces the previous composite control without disposing it; only
                // a null overlay disposes the current one.
                this.CompositeControl = overlay.Generate();
            }
            else
            {
                this.CompositeControl?.Dispose();
                this.CompositeControl = null;
            }
        }

        /// <summary>
        /// Starts the scene.
        /// </summary>
        public override void Start()
        {
            base.Start();
            // Starting the scene resets the shared RPG agent state before the camera is set up.
            RPGAgent.Reset();
            // The starting rotation copies the overworld camera: a pitch of pi/4 and a yaw of
            // minus pi/2. Backdrop settings applied later in SetupCamera can override each axis.
            this.Camera.CurrentRotation = this.CameraRotation;
            this.SetupCamera();
        }

        /// <summary>
        /// Stops the scene.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            RPGAgent.BattleManager.End();
        }

        /// <summary>
        /// Sets up the camera.
        /// </summary>
        private void SetupCamera()
        {
            // set up camera to point at a default position
            if (this.Map != null)
            {
                // A null focal point means centre on the map; integer halves of width and height
                // give, for a 15 by 10 map, the tile at 7, 0, 5.
                if (this.MapFocalPoint.Equals(Vector3D.Null))
                {
                    // get the center-most tile of the map
                    RPGAgent.Party.MapPosition = new Vector3D((float)(this.Map.Width / 2), 0, (float)(this.Map.Height / 2));
                }
                else
                {
                    // The party position steers the map camera, so it must be set before the map
                    // render agent sets up its camera.
                    RPGAgent.Party.MapPosition = this.MapFocalPoint;
                }
                // Backdrop camera values are applied after the map camera setup so they override
                // it; each is applied only when present.
                this.MapRenderAgent.SetupCamera();
                if (this.BattleBackdrop != null)
                {
                    // Angles in the backdrop are stored in degrees and converted to radians;
                    // distances and scales are used as they are.
                    if (this.BattleBackdrop.CameraFieldOfView.HasValue)            { this.Camera.FieldOfView = MathAgent.ConvertDegreesToRadians(this.BattleBackdrop.CameraFieldOfView.Value); }
                    if (this.BattleBackdrop.CameraPitch.HasValue)                  { this.Camera.CurrentRotation = new Vector3D(MathAgent.ConvertDegreesToRadians(this.BattleBackdrop.CameraPitch.Value), this.Camera.CurrentRotation.Y, this.Camera.CurrentRotation.Z); }
                    if (this.BattleBackdrop.CameraRelativeDistance.HasValue)       { this.Camera.Distance = this.BattleBackdrop.CameraRelativeDistance.Value; }
                    if (this.BattleBackdrop.CameraRenderDistance.HasValue)         { this.Camera.RenderDistance = this.BattleBackdrop.CameraRenderDistance.Value; }
                    if (this.BattleBackdrop.CameraScale.HasValue)                  { this.Camera.Scale = this.BattleBackdrop.CameraScale.Value; }
                    if (this.BattleBackdrop.CameraRoll.HasValue)                   { this.Camera.CurrentRotation = new Vector3D(this.Camera.CurrentRotation.X, this.Camera.CurrentRotation.Y, MathAgent.ConvertDegreesToRadians(this.BattleBackdrop.CameraRoll.Value)); }
                    if (this.BattleBackdrop.CameraYaw.HasValue)                    { this.Camera.CurrentRotation = new Vector3D(this.Camera.CurrentRotation.X, MathAgent.ConvertDegreesToRadians(this.BattleBackdrop.CameraYaw.Value), this.Camera.CurrentRotation.Z); }
                }
            }
            // A unit scale of zero is replaced by one; this check runs even when there is no map.
            if (this.Camera.UnitScale == 0)     
            { 
                this.Camera.UnitScale = 1f; 
            }
        }
    }
}
