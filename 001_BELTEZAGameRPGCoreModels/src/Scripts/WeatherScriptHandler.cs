using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Scripts
{
    /// <summary>
    /// A script handler that handles weather instance updates similar to
    /// how event instances are updated.
    /// </summary>
    public class WeatherScriptHandler : ScriptHandler<WeatherInstance>
    {
        #region Properties

        /// <summary>
        /// The weather that this instance represents.
        /// </summary>
        public Weather Weather => Source as Weather;

        /// <summary>
        /// Weathers are only time constrained if an on-going script
        /// is defined.
        /// </summary>
        protected override bool IsTimeConstrained => isTimeConstrained;
        /// <summary>
        /// Stays false here, so weather is never time constrained by this handler.
        /// </summary>
        private bool isTimeConstrained = false;

        #endregion

        #region Constructors

        public WeatherScriptHandler(WeatherInstance weatherInstance, Weather weather) : base(weatherInstance, weather) { }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the weather instance.
        /// </summary>
        public void Start(bool skipEnterScript = false)
        {
            // The animation is only added when the current scene renders a map; scripts still run
            // otherwise.
            var sceneMap = GameAgent.SceneEngine.Current as ISceneMapRendering;

            // Add animation instance if necessary..
            if (sceneMap != null)
            {
                // A missing reference becomes index -1, which falls back to no animation.
                var animation = RPGAgent.Database.Animations.GetValueAtIndexOrDefault(Instance.WeatherReference?.Animation ?? -1);
                if (animation != null)
                {
                    // The camera is fetched lazily so the animation follows whatever scene is
                    // current later.
                    var animationInstance = animation.GetInstance(() => GameAgent.SceneEngine.Current.Camera, null, true);
                    sceneMap.Animations?.Add(animationInstance);
                    Instance.AnimationInstance = animationInstance;
                }
            }

            // Execute the enter script if required..
            if (!skipEnterScript && Weather?.EnterScript?.Commands?.OptimizedAny() == true)
            {
                // The enter script runs first; the on-going script starts once it ends
                // (OnScriptCompleted).
                Execute(Weather.EnterScript);
            }

            // Start the on-going script if required and nothing runs..
            if (!IsRunning && Weather?.OngoingScript?.Commands?.OptimizedAny() == true)
            {
                Execute(Weather.OngoingScript);
            }
        }

        /// <summary>
        /// Executes logic once a script has completed execution.
        /// </summary>
        protected override void OnScriptCompleted()
        {
            base.OnScriptCompleted();

            // Continue to execute on ongoing script only if there is one defined..
            if (Weather?.OngoingScript?.Commands?.OptimizedAny() == true)
            {
                // Continue to play the on-going script alone; the enter script ran once before it..
                CurrentScript = Weather.OngoingScript;
                CurrentCommand = CurrentScript.Commands[0];
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Cancels the weather instance.
        /// </summary>
        public void Cancel()
        {
            // Cleanup happens against whichever scene is current when this is called, not the one
            // the weather started in.
            var currentScene = GameAgent.SceneEngine.Current;

            // Remove animation..
            if (Instance.AnimationInstance != null)
            {
                currentScene.Animations?.Remove(Instance.AnimationInstance);
                // Cleared so a repeated cancel does not try to remove the animation again.
                Instance.AnimationInstance = null;
            }

            // Remove instance..
            (currentScene as ISceneMapRendering)?.WeatherEffects.Remove(Instance);
        }

        #endregion
    }
}
