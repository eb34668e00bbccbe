/*
 * Defines the contract for a scene model. It exposes animations, projections, a camera, enter and
 * exit transitions, a loading screen and a user interface controller. Its lifecycle methods are
 * Initialize, Start, Stop and Destroy. Update takes the interval and total times, and Render draws
 * the scene. Transitions are queued through QueueTransitionEffect and pumped through
 * PumpTransitionQueue.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Transitions;
using BELTEZA.Game.Shared.Models.Transitions.Scene;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Scenes
{
    public interface IScene : IBaseModel
    {
        #region Instance Properties
        List<AnimationInstance> Animations { get; }
        Camera Camera { get; }
        ITransition EnterTransition { get; }
        ITransition ExitTransition { get; }
        bool IsActive { get; }
        bool IsBusy { get; }
        bool IsHandlingTransitions { get; }
        bool IsLoaded { get; }
        /// <summary>
        /// IsRenderingScene and IsRenderingUserInterface are the only settable bool flags here;
        /// every other state flag is read-only.
        /// </summary>
        bool IsRenderingScene { get; set; }
        bool IsRenderingUserInterface { get; set; }
        bool IsTransitioning { get; }
        IUserInterface LoadingScreen { get; }
        IMessageSpanBuilder MessageSpanBuilder { get; }
        List<ProjectionInstance> Projections { get; }
        /// <summary>
        /// The collection is exposed as IReadOnlyCollection, so callers cannot add or remove
        /// transitions through this property.
        /// </summary>
        IReadOnlyCollection<ITransition> QueuedTransitionEffects { get; }
        Color? Tint { get; set; }
        ITransition TransitionEffect { get; set; }
        IUserInterfaceController UserInterfaceController { get; }
        #endregion

        #region Instance Methods
        void AddAsynchronousCommand(Scripts.Command command);
        void Destroy();
        IUserInterface GenerateLoadingScreen();
        ScriptHandler GenerateScriptHandlerForVirtualKey();
        IPhysicsObject GetPhysicsObject(Guid uniqueID);
        void Initialize();
        /// <summary>
        /// Both post-process methods take and return a BaseSceneTransition, so an implementation
        /// may hand back the same instance or a different one.
        /// </summary>
        BaseSceneTransition PostProcessEnterTransition(BaseSceneTransition transition);
        BaseSceneTransition PostProcessExitTransition(BaseSceneTransition transition);
        void PumpTransitionQueue();
        void QueueTransitionEffect(BaseSceneTransition transition);
        void Render();
        void RenderLoadingScreen();
        void ResetCamera();
        void Start();
        void Stop();
        /// <summary>
        /// Receives the elapsed interval and the total time as TimeSpan values, the same pair used
        /// by the ITransition, IUserInterface and IMessageSpan updates.
        /// </summary>
        void Update(TimeSpan interval, TimeSpan total);
        #endregion
    }
}
