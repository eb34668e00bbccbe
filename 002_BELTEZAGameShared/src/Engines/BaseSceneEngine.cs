using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scenes;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Engines
{
    /// <summary>
    /// Provides the base behaviors and properties of the scene engine.
    /// </summary>
    public abstract class BaseSceneEngine : BaseModel<BaseSceneEngine>
    {
        /// <summary>
        /// Defines whether a scene is actively changing.
        /// </summary>
        public bool IsSceneChanging { get; private set; }

        /// <summary>
        /// Defines whether the scene engine is running.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Gets the current scene.
        /// </summary>
        public IScene Current { get; private set; }

        /// <summary>
        /// Gets the immediately previous scene.
        /// </summary>
        public IScene Last { get; private set; }

        /// <summary>
        /// The collection of scenes the scene engine holds.
        /// </summary>
        protected Stack<IScene> Scenes { get; } = new Stack<IScene>();

        /// <summary>
        /// The engine starts in the running state; only Exit, reached through Pop on an empty
        /// stack, turns it off.
        /// </summary>
        protected BaseSceneEngine()
        {
            IsRunning = true;
        }

        /// <summary>
        /// Empties the collection of scenes.
        /// </summary>
        public void Clear()
        {
            // Each Pop removes exactly one scene, so this loop ends; every removal also runs a
            // resource cleanup.
            while (Scenes.Count > 0)
            {
                Pop();
            }
        }

        /// <summary>
        /// Defines that the scene engine is no longer running.
        /// </summary>
        public void Exit()
        {
            IsRunning = false;
        }

        /// <summary>
        /// Locates a scene by type.
        /// </summary>
        public TScene Find<TScene>() where TScene : IScene
        {
            // Stack enumeration runs from top to bottom, so the most recently pushed scene of the
            // matching type is returned.
            foreach (IScene scene in Scenes)
            {
                if (scene is TScene)
                {
                    return (TScene)scene;
                }
            }

            // Returns null for reference types and the zero value for value types when no scene
            // matches.
            return default;
        }

        /// <summary>
        /// Pops the current scene off the collection of scenes
        /// and shifts the control to the previous scene.
        /// </summary>
        public void Pop()
        {
            // Current is destroyed before the stack is popped so the outgoing scene releases its
            // state before the one below is re-entered through Change.
            if (Scenes.Count > 0)
            {
                Current?.Destroy();
                Current = null;
                Scenes.Pop();

                if (Scenes.Count > 0)
                {
                    // Change sets Last to null here because Current was cleared above, so the
                    // destroyed scene never receives Stop.
                    Change(Scenes.Peek());
                }

                // Runs after the new scene is initialized so resources the new scene holds are in
                // use when cleanup happens.
                GameAgent.Resources.CleanupResources();
            }
            else
            {
                // Popping an empty stack ends the engine instead of throwing.
                Current?.Destroy();
                Current = null;
                Exit();
            }
        }

        /// <remarks>
        /// This method was created to handle the common gameplay
        /// behavior of returning to the title scene from a dungeon.
        /// </remarks>
        public T PopOrResetToScene<T>() where T : class, IScene
        {
            // If the scene is already on the stack, scenes above it are popped and it is resumed
            // rather than recreated.
            T scene = Find<T>();

            if (scene != null)
            {
                // Terminates because Find located the scene on the stack and each Pop exposes the
                // next one down.
                while (Current != scene)
                {
                    Pop();
                }

                return scene;
            }
            else
            {
                // Otherwise the whole stack is torn down and audio is stopped so nothing from the
                // old scenes carries over into the freshly created scene.
                Clear();
                GameAgent.Audio.Stop();
                GameAgent.Audio.StopBackgroundEffects();
                Push(GameAgent.Composer.CreateNew<T>());

                return Current as T;
            }
        }

        /// <summary>
        /// Adds the scene to the collection of scenes
        /// and shifts the control to the new scene.
        /// </summary>
        public void Push(IScene scene)
        {
            Scenes.Push(scene);
            Change(scene);
        }

        /// <summary>
        /// Calls the update function of the engine and its current scene.
        /// </summary>
        public void Update(TimeSpan interval, TimeSpan total)
        {
            // Until the scene reports loaded, only its loading screen is updated, and that update
            // is not scaled by the time scalar.
            if (Current?.IsLoaded == true)
            {
                // Defer start behaviors until after one frame of loading
                if (IsSceneChanging)
                {
                    // The flag set by Change makes Start run once, on the first frame after
                    // loading finishes rather than in the same call that switched scenes.
                    IsSceneChanging = false;
                    Current.Start();
                }

                // Only scene updates are scaled; with a scalar of 2, a 16 ms frame advances the
                // scene by 32 ms.
                Current.Update(interval * GameAgent.UpdateTimeScalar, total);
            }
            else if (Current?.IsActive == true)
            {
                Current?.LoadingScreen?.Update(interval, total);
            }
        }

        /// <summary>
        /// Changes the current scene tracking with a new scene.
        /// </summary>
        /// <remarks>
        /// This is a protected method and should not be called/overridden
        /// outside of the Scene Engine.
        /// </remarks>
        /// <param name="scene">The scene to track as current.</param>
        protected void Change(IScene scene)
        {
            // Input blocks are cleared first so a block held by the outgoing scene does not carry
            // into the new one.
            GameAgent.Input.ResetInputBlocks();
            Last = Current;
            Current = scene;
            // The outgoing scene is stopped before the incoming one initializes, so the two never
            // run their setup and teardown interleaved.
            Last?.Stop();
            Current.Initialize();
            IsSceneChanging = true;
        }
    }
}
