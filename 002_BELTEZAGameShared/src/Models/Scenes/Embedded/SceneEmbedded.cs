/*
 * Scene base whose members are mostly fixed. It has no enter or exit transitions, no loading
 * screen and no script handler; it is always loaded, never transitioning, and reports
 * IsHandlingTransitions as true. It counts as active only while it is the scene engine's current
 * scene. Derived classes supply the camera, message builder and interface controller, and may set
 * a resolution, window title and RenderCallback. Audio calls are serialized on SyncObject.
 */
using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Database;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Transitions;
using BELTEZA.Game.Shared.Models.Transitions.Scene;
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.Shared.Models.Scenes.Embedded
{
	public abstract class SceneEmbedded : ISceneEmbedded
	{
		/// <summary>
		/// A single lock shared by PlayMusic, PlaySound and StopMusic, so that this scene's audio
		/// calls do not interleave.
		/// </summary>
		protected readonly Object SyncObject = new Object();

		private Queue<ITransition> queuedTransitionEffects = new Queue<ITransition>();

		public List<AnimationInstance> Animations { get; } = new List<AnimationInstance>();

		public abstract Camera Camera { get; }

		public IBaseModel Base { get; set; }

		public ITransition EnterTransition => null;

		public ITransition ExitTransition => null;

		/// <summary>
		/// Computed from the scene engine rather than stored, so it turns false as soon as another
		/// scene becomes current.
		/// </summary>
		public bool IsActive => GameAgent.SceneEngine.Current == this;

		public bool IsBusy => false;

		public bool IsHandlingTransitions => true;

		public bool IsLoaded => true;

		public bool IsRenderingScene { get; set; } = true;

		public bool IsRenderingUserInterface { get; set; } = true;

		public bool IsTransitioning => false;

		public IUserInterface LoadingScreen => null;

		public abstract IMessageSpanBuilder MessageSpanBuilder { get; }

		public virtual string Name { get; } = string.Empty;

		public List<ProjectionInstance> Projections { get; } = new List<ProjectionInstance>();

		public IReadOnlyCollection<ITransition> QueuedTransitionEffects => queuedTransitionEffects;

		/// <summary>
		/// Receives the rendered output; SceneUserInterface skips rendering while this is null.
		/// </summary>
		public Action<Byte[], Int32, Int32> RenderCallback { get; set; }

		public virtual Rectangle2D? Resolution => null;

		public ScriptHandler ScriptHandler => null;

		public virtual Boolean ShowWindow => false;

		public Color? Tint { get; set; }

		public ITransition TransitionEffect { get; set; } = null;

		public virtual String WindowTitle => null;

		public abstract IUserInterfaceController UserInterfaceController { get; }

		public void AddAsynchronousCommand(Command command) { }

		public virtual void Destroy() { }

		public IUserInterface GenerateLoadingScreen() => null;

		public ScriptHandler GenerateScriptHandlerForVirtualKey() => null;

		public IPhysicsObject GetPhysicsObject(Guid uniqueID) => null;

		public virtual void Initialize() { }

		public IAudibleInstance PlayMusic(Music music)
		{
			lock (SyncObject)
			{
				return GameAgent.Audio.Play(music);
			}
		}

		public IAudibleInstance PlaySound(Sound sound)
		{
			lock (SyncObject)
			{
				// Volume, pitch and pan are taken from the Sound, and the playing instance is
				// returned to the caller.
				return GameAgent.Audio.Play(new SoundEffectResource(sound), sound.Volume, sound.Pitch, sound.Pan);
			}
		}

		public BaseSceneTransition PostProcessEnterTransition(BaseSceneTransition transition) => transition;

		public BaseSceneTransition PostProcessExitTransition(BaseSceneTransition transition) => transition;

		/// <summary>
		/// IsTransitioning is always false here, so each call moves the next waiting effect into
		/// TransitionEffect and replaces any current one. No Update is applied to it.
		/// </summary>
		public void PumpTransitionQueue()
		{
			if (!IsTransitioning && QueuedTransitionEffects.Count > 0)
			{
				TransitionEffect = queuedTransitionEffects.Dequeue();
			}
		}

		public void QueueTransitionEffect(BaseSceneTransition transition)
		{
			// The first transition is held directly when none is set and none is waiting; later
			// ones queue in FIFO order.
			if (TransitionEffect == null && QueuedTransitionEffects.Count == 0)
			{
				TransitionEffect = transition;
			}
			else
			{
				queuedTransitionEffects.Enqueue(transition);
			}
		}

		public virtual void RenderLoadingScreen() { }

		public virtual void Render() { }

		public virtual void ResetCamera() { }

		public void SetDatabase(GameDatabase database)
		{
			GameAgent.SetDatabase(database);
		}

		public virtual void Start() { }

		public virtual void Stop() { }

		public void StopMusic()
		{
			lock (SyncObject)
			{
				GameAgent.Audio.Stop(TimeSpan.Zero);
			}
		}

		public virtual void Update(TimeSpan interval, TimeSpan total) { }
	}
}
