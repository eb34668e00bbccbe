using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Core;
using BELTEZA.Game.RPGCore.Models.DataManagement;
using BELTEZA.Game.Shared.Engines;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Database;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Core;
using System;

namespace BELTEZA.Game.RPGCore
{
    /// <summary>
    /// The RPG core that the host loads and drives: it loads the database, sets up the agents and
    /// runs the scenes.
    /// </summary>
    public class RPGCore : ICore
    {
        #region Fields

        /// <summary>
        /// Runs the scripts of the database's virtual key mappings while their keys are held.
        /// </summary>
        private readonly SceneVirtualKeyHandler virtualKeyHandler = new SceneVirtualKeyHandler();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the core parameters, which are also the RPG agent's.
        /// </summary>
        public ICoreParameters Parameters
        {
            get => RPGAgent.CoreParameters;
            set => RPGAgent.CoreParameters = value as RPGCoreParameters;
        }

        /// <inheritdoc/>
        public Type ParametersType => typeof(RPGCoreParameters);

        #endregion

        #region Methods

        /// <summary>
        /// Loads the database and applies its system settings for scripts, saves and input.
        /// </summary>
        public void Initialize()
        {
            RPGAgent.CoreParameters ??= new RPGCoreParameters();

            GameAgent.Initialize();
            GameAgent.LoadDatabase<RPGDatabase>();
            GameAgent.LoadGameControls();

            var system = RPGAgent.Database.System;

            // The database gives the script time budget in microseconds.
            GameAgent.MaximumScriptHandlerTime = TimeSpan.FromMicroseconds(system.MaximumScriptHandlerTime);
            GameAgent.DataManagement.SaveSlotCount = system.UseSaveSlots ? system.SaveStateCount : null;
            GameAgent.DataManagement.EmptySaveSlotName = system.EmptySaveStateName;
            GameAgent.DataManagement.IsClearText = system.IsSaveDataClearText;
            GameAgent.DataManagement.Reset<RPGSaveState>();
            GameAgent.Input.DefaultCooldown = system.DefaultCooldown;
            GameAgent.Input.CooldownEndsOnRelease = system.CooldownEndsOnRelease;

            GameAgent.LoadSceneEngine(new SceneEngine());
        }

        /// <summary>
        /// Applies the resolution, screen mode and volumes of the parameters to the agents.
        /// </summary>
        public void Load()
        {
            var parameters = RPGAgent.CoreParameters;

            GameAgent.Graphics.SetInternalResolution(parameters.Width, parameters.Height);

            if (parameters.UseViewportResolution)
            {
                GameAgent.Graphics.SetViewportResolution(parameters.ViewportWidth, parameters.ViewportHeight);
            }

            GameAgent.Graphics.IsFullscreen = parameters.IsFullscreen;
            GameAgent.Audio.MasterMusicVolume = parameters.MasterMusicVolume;
            GameAgent.Audio.MasterSoundEffectVolume = parameters.MasterSoundEffectVolume;
        }

        /// <summary>
        /// Renders the current scene, or its loading screen while it loads or waits for the engine
        /// to start it (and queue its enter transition).
        /// </summary>
        public void Render(TimeSpan interval, TimeSpan total)
        {
            TimingAgent.UpdateRender(interval);

            var scene = GameAgent.SceneEngine.Current;

            if (GameAgent.IsWindowVisible && scene != null)
            {
                if (scene.IsLoaded && scene.IsActive)
                {
                    scene.Render();
                }
                else
                {
                    scene.RenderLoadingScreen();
                }

                GameAgent.Video.Render();
            }
        }

        /// <summary>
        /// Ends every scene.
        /// </summary>
        public void Reset()
        {
            GameAgent.SceneEngine?.Clear();
        }

        /// <summary>
        /// Starts a new game session at the title; the reset game command runs it again.
        /// </summary>
        public void Start()
        {
            virtualKeyHandler.Clear();
            RPGAgent.Reset();
            RPGAgent.SetupCameraDefaults();

            if (RPGAgent.Database.System.SceneTitle.SkipScene)
            {
                GameAgent.SceneEngine.PopOrResetToScene<ISceneNewGame>();
            }
            else
            {
                GameAgent.SceneEngine.PopOrResetToScene<ISceneTitle>();
            }
        }

        /// <summary>
        /// Advances the timing, the input and the scenes by one frame.
        /// </summary>
        public void Update(TimeSpan interval, TimeSpan total)
        {
            TimingAgent.UpdateLogic(interval);
            TimingAgent.UpdateTotal(total);
            RPGAgent.Party.PlayTime += interval;

            GameAgent.Input.Update();
            GameAgent.SceneEngine.Update(interval, total);

            if (GameAgent.SceneEngine.Current?.IsLoaded == true)
            {
                virtualKeyHandler.Update(interval, total);
            }
        }

        #endregion
    }
}
