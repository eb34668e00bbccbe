/*
 * Abstract scene base driven by Update and Render. Transitions run one at a time:
 * QueueTransitionEffect starts one at once when idle or queues it, and Update advances the active
 * one and pumps the queue when it finishes. The user interface and asynchronous commands are
 * paused while a transition runs. Start and Stop wrap the enter and exit transitions so that
 * rendering is turned on as entering begins and off once exiting completes.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Extensions;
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
using System.Linq;

namespace BELTEZA.Game.Shared.Models.Scenes
{
	public abstract class BaseScene : BaseModel, IScene
	{
		#region Fields

		/// <summary>
		/// Transitions waiting behind TransitionEffect; PumpTransitionQueue takes them out in FIFO
		/// order.
		/// </summary>
		private Queue<ITransition> queuedTransitionEffects = new Queue<ITransition>();

		#endregion

		#region Properties

		public abstract Camera Camera { get; }

		public List<AnimationInstance> Animations { get; } = new List<AnimationInstance>();

		public virtual ITransition EnterTransition => new InstantSceneTransition();

		public virtual ITransition ExitTransition => new InstantSceneTransition();

		public bool IsActive { get; private set; }

		public virtual bool IsBusy => false;

		public virtual bool IsHandlingTransitions => false;

		public virtual bool IsLoaded { get; protected set; } = false;

		public virtual bool IsSealed => false;

		/// <summary>
		/// True exactly while an effect is assigned; Update clears it when the effect reports
		/// finished.
		/// </summary>
		public virtual bool IsTransitioning => TransitionEffect != null;

		public bool IsRenderingScene { get; set; } = true;

		public bool IsRenderingUserInterface { get; set; } = true;
		
		public IUserInterface LoadingScreen { get; protected set; }

		public IMessageSpanBuilder MessageSpanBuilder { get; private set; }

		public virtual string Name { get; }

		public List<ProjectionInstance> Projections { get; } = new List<ProjectionInstance>();

		public IReadOnlyCollection<ITransition> QueuedTransitionEffects => queuedTransitionEffects;

		public virtual ScriptHandler ScriptHandler {get; protected set; }

		public Color? Tint { get; set; }

		public ITransition TransitionEffect { get; set; }

		public IUserInterfaceController UserInterfaceController { get; private set; }

		protected List<Command> AsynchronousCommands { get; } = new List<Command>();

		#endregion

		#region Constructors

		/// <summary>
		/// Each scene creates its own message span builder and user interface controller through
		/// the composer's CreateNew.
		/// </summary>
		protected BaseScene()
		{
			this.MessageSpanBuilder = GameAgent.Composer.CreateNew<IMessageSpanBuilder>();
			this.UserInterfaceController = GameAgent.Composer.CreateNew<IUserInterfaceController>();
		}

		#endregion

		#region Methods

		public void AddAsynchronousCommand(Command command)
		{
			AsynchronousCommands.Add(command);
		}

		///<summary>
		/// Clean up any external resources.
		///</summary>
		public virtual void Destroy()
		{
			AsynchronousCommands.Clear();
		}

		public virtual IUserInterface GenerateLoadingScreen() => null;

		public virtual ScriptHandler GenerateScriptHandlerForVirtualKey() => new SceneScriptHandler(this, this);

		public virtual IPhysicsObject GetPhysicsObject(Guid uniqueID) => null;

		///<summary>
		/// Performs any initialization code inside the derived Scene.
		///</summary>
		public virtual void Initialize()
		{
			// An existing loading screen is kept; a new one is generated only when none is set,
			// and Stop disposes and clears it.
			LoadingScreen ??= GenerateLoadingScreen();
			UserInterfaceController?.ScanForUserPictures();
		}

		public void PlayBackgroundMusic(Music music)
		{
			if (music != null && !string.IsNullOrEmpty(music.Name))
			{
				var backgroundMusic = GameAgent.Audio.Music;
				// Playback restarts only when the requested name differs from the current music's
				// source, so asking for the same track leaves it playing. Otherwise the current
				// music stops at once and its Source is cleared before the new track plays.
				if (backgroundMusic?.Source != music.Name)
				{
					GameAgent.Audio.Stop(TimeSpan.Zero);
					if (GameAgent.Audio.Music != null)
					{
						GameAgent.Audio.Music.Source = null;
					}
					GameAgent.Audio.Play(music);
				}
			}
		}

		public void PlaySoundEffect(Sound sound)
		{
			if (sound != null && !string.IsNullOrEmpty(sound.Name))
			{
				GameAgent.Audio.Play(new Resources.SoundEffectResource(sound));
			}
		}

		public BaseSceneTransition PostProcessEnterTransition(BaseSceneTransition transition)
		{
			// Wraps the existing initialization action so that scene and interface rendering are
			// turned back on before the original action runs. The original action may be null.
			Action initializationAction = transition.InitializationAction;
			transition.InitializationAction = () =>
			{
				this.IsRenderingScene = true;
				this.IsRenderingUserInterface = true;
				initializationAction?.Invoke();
			};

			return transition;
		}

		public BaseSceneTransition PostProcessExitTransition(BaseSceneTransition transition)
		{
			// For exit, rendering is switched off once the transition completes, and then the
			// original completion action runs.
			Action completionAction = transition.CompletionAction;
			transition.CompletionAction = () =>
			{
				this.IsRenderingScene = false;
				this.IsRenderingUserInterface = false;
				completionAction?.Invoke();
			};

			return transition;
		}

		public void PumpTransitionQueue()
		{
			if (!IsTransitioning && QueuedTransitionEffects.Count > 0)
			{
				TransitionEffect = queuedTransitionEffects.Dequeue();
				// A promoted effect gets a zero-interval Update at once, the same as an effect
				// started directly by QueueTransitionEffect.
				TransitionEffect.Update(TimeSpan.Zero, TimeSpan.Zero);
			}
		}

		public void QueueTransitionEffect(BaseSceneTransition transition)
		{
			// A transition starts directly only when nothing is active and nothing is waiting,
			// which keeps it in FIFO order behind queued effects.
			if (TransitionEffect == null && QueuedTransitionEffects.Count == 0)
			{
				TransitionEffect = transition;
				TransitionEffect.Update(TimeSpan.Zero, TimeSpan.Zero);
			}
			else
			{
				queuedTransitionEffects.Enqueue(transition);
			}
		}

		public virtual void Render()
		{

		}

		public virtual void RenderLoadingScreen()
		{
			// The loading screen is drawn into the user interface target first, and a second pass
			// copies that target to the screen.
			if (LoadingScreen != null)
			{
				GameAgent.Graphics.SetRenderTarget(RenderTarget.UserInterface);
				GameAgent.Graphics.Begin(samplerStateIsPointClamp: false);
				GameAgent.Graphics.Clear(Color.TransparentBlack);

				LoadingScreen.Render();

				GameAgent.Graphics.End();

				GameAgent.Graphics.SetRenderTarget(RenderTarget.Screen);
				GameAgent.Graphics.Begin(samplerStateIsPointClamp: false);
				GameAgent.Graphics.RenderTargetToScreen(RenderTarget.UserInterface);
				GameAgent.Graphics.End();
			}
		}

		public virtual void ResetCamera()
		{
		}

		public virtual void Start()
		{
			this.IsActive = true;
			// Scenes that handle their own transitions, or that already have queued ones, skip the
			// default enter transition. The wrapping is applied to a duplicate of EnterTransition.
			if (!this.IsHandlingTransitions && this.QueuedTransitionEffects.Count == 0)
			{
				QueueTransitionEffect(PostProcessEnterTransition(this.EnterTransition.Duplicate() as BaseSceneTransition));
			}
		}

		public virtual void Stop()
		{
			this.IsActive = false;
			if (!this.IsHandlingTransitions && this.QueuedTransitionEffects.Count == 0)
			{
				// The exit transition goes into the queue of the scene engine's current scene, not
				// necessarily this scene's queue.
				GameAgent.SceneEngine.Current.QueueTransitionEffect(PostProcessExitTransition(this.ExitTransition.Duplicate() as BaseSceneTransition));
			}

			LoadingScreen?.Dispose();
			LoadingScreen = null;
		}

		public virtual void Update(TimeSpan interval, TimeSpan total)
		{
			// While a transition runs, the user interface and asynchronous commands are not
			// updated at all.
			if (IsTransitioning)
			{
				TransitionEffect.Update(interval, total);
				if (TransitionEffect?.IsFinished ?? false)
				{
					// A finished effect is disposed and cleared, and the next queued effect starts
					// in the same frame.
					TransitionEffect?.Dispose();
					TransitionEffect = null;
					PumpTransitionQueue();
				}
			}
			else
			{
				UserInterfaceController.Update(interval, total);

				for (int commandIndex = 0; commandIndex < AsynchronousCommands.Count; commandIndex++)
				{
					AsynchronousCommands[commandIndex].Update(interval, total);
					// A command stays in the list while its Blocking flag is true and is removed
					// on the first update where it is false. Stepping the index back keeps the
					// command that shifts into this slot from being skipped.
					if (!AsynchronousCommands[commandIndex].Blocking)
					{
						AsynchronousCommands.RemoveAt(commandIndex);
						commandIndex--;
					}
				}
			}
		}

		/// <summary>
		/// Fills the screen with the latest screen animation's colour mask (a flash), else the tint,
		/// as the animation scene fills it; a fully transparent colour draws nothing.
		/// </summary>
		protected void RenderScreenColor()
		{
			// With masks [null, A, B] from oldest to newest, B is used. Tint applies only when
			// every mask is null.
			var screenColor = Animations.Select(animation => animation.ScreenColorMask).LastOrDefault(color => color != null) ?? Tint;
			if (screenColor?.Alpha > 0)
			{
				GameAgent.Graphics.Fill(GameAgent.Graphics.Resolution, screenColor.Value);
			}
		}

		protected virtual void UpdateAnimations(TimeSpan interval, TimeSpan total)
		{
			for (int index = 0; index < Animations.Count; index++)
			{
				Animations[index].Update(interval, total);

				// Finished animations are disposed and removed; stepping the index back keeps the
				// next animation from being skipped.
				if (Animations[index].IsFinished)
				{
					Animations[index].Dispose();
					Animations.RemoveAt(index);
					index -= 1;
				}
			}
		}

		#endregion
	}
}
