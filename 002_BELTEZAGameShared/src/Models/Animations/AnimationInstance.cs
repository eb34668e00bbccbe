/*
 * Plays one Animation for one target. The constructor has each element definition Generate an
 * instance and stores those instances per frame with the frame's start time. Update advances
 * Elapsed, moves the frame index forward and hands unfinished elements of frames it leaves to
 * ExecutingElements so they keep running. Playback ends or restarts once Elapsed passes Total.
 * Render, Flash and the colour masks all work from the current frame or the executing elements.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations.Elements;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.Animations
{
	public class AnimationInstance : IDisposable
	{
		#region Properties

		/// <summary>
		/// Each entry pairs a frame's start time with the element instances generated for that
		/// frame; it is filled only through the KeyFrames setter and emptied by Dispose.
		/// </summary>
		private List<Tuple<TimeSpan, List<AnimationElementInstance>>> keyFrames = new List<Tuple<TimeSpan, List<AnimationElementInstance>>>();

		public Func<BoundingBox> BoundingBoxCallback { get; private set; }

		public Func<Camera> CameraCallback { get; private set; }

		public IEnumerable<AnimationElementInstance> CurrentAnimationElements
		{
			get
			{
				// Inside a frame the current frame's elements count; once the index runs past the
				// last frame or Elapsed reaches Total, only elements still executing are used.
				if (KeyFrameIndex >= 0 && KeyFrameIndex < KeyFrames.Count && Elapsed < Total)
				{
					return KeyFrames[KeyFrameIndex].Item2;
				}

				return ExecutingElements;
			}
		}

		public List<Tuple<TimeSpan, EffectFrameAnimationElementInstance>> EffectFrames { get; private set; }

		public TimeSpan Elapsed { get; private set; }

		public Color? Flash => GetFlash();

		public bool IsCullingFrames { get; set; } = true;

		public bool IsFinished { get; private set; }

		public bool IsRecycling { get; set; }

		public IReadOnlyList<Tuple<TimeSpan, List<AnimationElementInstance>>> KeyFrames
		{
			get => keyFrames;
			private set
			{
				keyFrames.Clear();

				// A null or empty list leaves no frames; EffectFrames is rebuilt either way so it
				// matches the new contents.
				if (value?.Count > 0)
				{
					keyFrames.AddRange(value);
				}

				EffectFrames = GetEffectFrames();
			}
		}

		/// <summary>
		/// Unfinished elements of frames already left; Update keeps advancing them and Render keeps
		/// drawing them until each reports IsFinished.
		/// </summary>
		private List<AnimationElementInstance> ExecutingElements { get; } = new List<AnimationElementInstance>();

		private bool HasRenderedFrame { get; set; } = false;

		private int KeyFrameIndex { get; set; } = 0;

		public Color? ScreenColorMask => GetScreenColorMask();

		public string Tag { get; set; }

		public object Target { get; private set; }

		public Color? TargetColorMask => GetTargetColorMask();

		public AnimationTargetLocation TargetLocation { get; }

		public TimeSpan Total { get; set; }

		#endregion

		#region Methods

		public AnimationInstance(Animation animation, Func<Camera> cameraCallback, object target, bool useScreenCoordinates)
		{
			this.CameraCallback = cameraCallback;
			// The target is read at call time; a null target or one that is not an IPhysicsObject
			// yields BoundingBox.Empty.
			this.BoundingBoxCallback = () => (target as IPhysicsObject)?.BoundingBox ?? BoundingBox.Empty;
			this.Target = target;
			this.IsRecycling = animation.IsRecycling;
			this.TargetLocation = (AnimationTargetLocation)(animation.TargetLocation ? 1 : 0);

			var newKeyFrames = new List<Tuple<TimeSpan, List<AnimationElementInstance>>>();

			foreach (var keyFrame in animation.KeyFrames)
			{
				var newElements = new List<AnimationElementInstance>();

				foreach (var element in keyFrame.Elements)
				{
					newElements.Add(element.Generate(this, useScreenCoordinates));
				}

				newKeyFrames.Add(new Tuple<TimeSpan, List<AnimationElementInstance>>(keyFrame.Interval, newElements));
			}

			KeyFrames = newKeyFrames;
			// Frame starts come from each frame's Interval but Total from KeyFrameInterval; with
			// 100 ms and four frames, Total is 400 ms and the last frame spans 300 to 400 ms.
			Total = animation.KeyFrameInterval * animation.KeyFrames.Count;
		}

		public virtual void Dispose()
		{
			keyFrames.ForEach((Tuple<TimeSpan, List<AnimationElementInstance>> i) => i.Item2.ForEach((AnimationElementInstance j) => j.Dispose()));
			keyFrames.Clear();
			BoundingBoxCallback = null;
			CameraCallback = null;
			Target = null;
		}

		public void ChangeScreenCoordinates(bool useScreenCoordinates)
		{
			for (int i = 0; i < keyFrames.Count; i++)
			{
				for (int j = 0; j < keyFrames[i].Item2.Count; j++)
				{
					keyFrames[i].Item2[j].UseScreenCoordinates = useScreenCoordinates;
				}
			}
		}

		public void Render(Vector3D position)
		{
			if (IsFinished || KeyFrames.Count == 0) return;

			// The index check is needed because the frame index moves one past the last frame near
			// the end.
			for (var i = 0; KeyFrameIndex < KeyFrames.Count && i < KeyFrames[KeyFrameIndex].Item2.Count; i++)
			{
				KeyFrames[KeyFrameIndex].Item2[i].Render(position);
			}

			foreach (var item in ExecutingElements)
			{
				item.Render(position);
			}

			HasRenderedFrame = true;
		}

		public void Reset()
		{
			// Only finished elements are reset and ExecutingElements is not cleared, so elements
			// still running carry on from their current state.
			KeyFrameIndex = 0;
			Elapsed = TimeSpan.Zero;
			HasRenderedFrame = false;

			foreach (var frame in KeyFrames)
			{
				foreach (var item in frame.Item2)
				{
					if (item.IsFinished)
					{
						item.Reset();
					}
				}
			}
		}

		public void SetDesignMode()
		{
			for (var i = 0; i < KeyFrames?.Count; i++)
			{
				foreach (var item in KeyFrames[i].Item2)
				{
					item.IsInDesignMode = true;
				}
			}
		}

		public void Update(TimeSpan interval, TimeSpan total)
		{
			if (KeyFrames.Count == 0)
			{
				IsFinished = true;
			}

			if (IsFinished) return;

			Elapsed += interval;

			if (KeyFrameIndex < KeyFrames.Count)
			{
				foreach (var item in KeyFrames[KeyFrameIndex].Item2)
				{
					item.Update(interval, total);
				}
			}

			if (ExecutingElements.Count > 0)
			{
				for (var j = 0; j < ExecutingElements.Count; j++)
				{
					ExecutingElements[j].Update(interval, total);

					if (ExecutingElements[j].IsFinished)
					{
						if (IsRecycling)
						{
							ExecutingElements[j].Reset();
						}

						// Removing at j shifts the next element into slot j, so j steps back to
						// avoid skipping it; a recycled element is reset but still dropped.
						ExecutingElements.RemoveAt(j);
						j--;
					}
				}
			}

			// With frames at 0, 100, 200 and 300 ms and Total 400 ms, starting at index 0 with
			// Elapsed 250 ms the loop stops at index 2.
			int newKeyFrameIndex = KeyFrameIndex;

			// Moves to the frame whose window holds Elapsed (past the last frame once Elapsed reaches
			// Total); a long interval can skip several frames at once.
			for (; newKeyFrameIndex < KeyFrames.Count && (newKeyFrameIndex + 1 < KeyFrames.Count ? KeyFrames[newKeyFrameIndex + 1].Item1 : Total) <= Elapsed; newKeyFrameIndex++)
			{

			}

			if (newKeyFrameIndex != KeyFrameIndex)
			{
				foreach (var item in KeyFrames[KeyFrameIndex].Item2)
				{
					// The frame being left passes on its unfinished elements; Contains keeps an
					// element that is already queued from being added twice.
					if (!item.IsFinished && !ExecutingElements.Contains(item))
					{
						ExecutingElements.Add(item);
					}
				}

				// Without culling the index moves exactly one frame and Elapsed snaps to its
				// start, so the example above lands on index 1 with Elapsed 100 ms.
				if (!IsCullingFrames)
				{
					newKeyFrameIndex = KeyFrameIndex + 1;

					if (newKeyFrameIndex < KeyFrames.Count)
					{
						Elapsed = KeyFrames[newKeyFrameIndex].Item1;
					}
				}

				// Sound effect elements in the frame being left and in any frames passed over get
				// one more Update, so a skipped frame's sounds still advance.
				for (var i = Math.Max(0, KeyFrameIndex); i <= newKeyFrameIndex - 1; i++)
				{
					foreach (var item in KeyFrames[i].Item2)
					{
						if (item is SoundEffectAnimationElementInstance soundEffectInstance)
						{
							soundEffectInstance.Update(interval, total);
						}
					}
				}

				// Past the last frame, its unfinished elements run only as executing elements.
				KeyFrameIndex = newKeyFrameIndex;
				HasRenderedFrame = false;
			}

			// The test is strictly greater than, so Elapsed equal to Total does not end playback;
			// without recycling, the instance finishes only once no executing elements remain.
			if (Elapsed > Total)
			{
				if (IsRecycling)
				{
					Reset();
				}
				else if (ExecutingElements.Count == 0)
				{
					IsFinished = true;
				}
			}
		}

		private List<Tuple<TimeSpan, EffectFrameAnimationElementInstance>> GetEffectFrames()
		{
			var frames = new List<Tuple<TimeSpan, EffectFrameAnimationElementInstance>>();

			foreach (var frame in KeyFrames)
			{
				foreach (var item in frame.Item2)
				{
					if (item is EffectFrameAnimationElementInstance effectFrame)
					{
						frames.Add(new Tuple<TimeSpan, EffectFrameAnimationElementInstance>(frame.Item1, effectFrame));
					}
				}
			}

			return frames;
		}

		/// <summary>
		/// Combines the Flash colours of non-screen target effects with Multiply; with no such
		/// effect the result is null, not a neutral colour.
		/// </summary>
		private Color? GetFlash()
		{
			Color? value = null;

			foreach (var item in CurrentAnimationElements)
			{
				if (item is TargetEffectAnimationElementInstance effect && !effect.IsScreen)
				{
					if (!value.HasValue)
					{
						value = effect.Flash;
					}
					else
					{
						value = value.Value.Multiply(effect.Flash);
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Uses the effects with IsScreen set, while GetFlash and GetTargetColorMask use the rest.
		/// </summary>
		private Color? GetScreenColorMask()
		{
			Color? value = null;

			foreach (var item in CurrentAnimationElements)
			{
				if (item is TargetEffectAnimationElementInstance effect && effect.IsScreen)
				{
					if (!value.HasValue)
					{
						value = effect.ColorMask;
					}
					else
					{
						value = value.Value.Multiply(effect.ColorMask);
					}
				}
			}

			return value;
		}

		private Color? GetTargetColorMask()
		{
			Color? value = null;

			foreach (var item in CurrentAnimationElements)
			{
				if (item is TargetEffectAnimationElementInstance effect && !effect.IsScreen)
				{
					if (!value.HasValue)
					{
						value = effect.ColorMask;
					}
					else
					{
						value = value.Value.Multiply(effect.ColorMask);
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Builds a one-frame, 1 ms animation with a single target effect carrying the flash
		/// colour. The effect is marked as a screen effect when target is null, and the instance
		/// gets no camera callback.
		/// </summary>
		public static AnimationInstance FlashAnimationInstance(Color color, object target)
		{
			return new Animation()
			{
				KeyFrames = new BulkObservableCollection<KeyFrame>()
				{
					new KeyFrame()
					{
						Elements = new System.Collections.ObjectModel.ObservableCollection<AnimationElement>()
						{
							new TargetEffectAnimationElement()
							{
								Flash = color,
								IsScreen = target == null
							}
						}
					}
				},
				KeyFrameInterval = TimeSpan.FromMilliseconds(1),
			}.GetInstance(null, target);
		}

		#endregion
	}
}
