/*
 * Holds an animation definition: an ordered set of key frames spaced evenly by KeyFrameInterval,
 * plus flags that each instance copies. It listens to its key frame collection and to every frame
 * added to it. A change to the interval, or to any property of a contained frame, rewrites every
 * frame's Interval from its position. GetInstance turns the definition into a separate playable
 * AnimationInstance.
 */
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations.Elements;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.Animations
{
	public class Animation : Observable
	{
		#region Fields

		private bool isRecycling = false;
		private bool isTargetless = false;
		private TimeSpan keyFrameInterval = TimeSpan.FromMilliseconds(100);
		private BulkObservableCollection<KeyFrame> keyFrames;
		private string name;
		private bool targetLocation = false;

		#endregion

		#region Properties

		public bool IsRecycling
		{
			get => isRecycling;
			set => UpdateProperty(ref isRecycling, value);
		}

		public bool IsTargetless
		{
			get => isTargetless;
			set => UpdateProperty(ref isTargetless, value);
		}

		public TimeSpan KeyFrameInterval
		{
			get => keyFrameInterval;
			set
			{
				// Intervals are recomputed only when UpdateProperty reports that the value
				// actually changed.
				if (UpdateProperty(ref keyFrameInterval, value))
				{
					EnsureIntervals();
				}
			}
		}

		public BulkObservableCollection<KeyFrame> KeyFrames
		{
			get => keyFrames;
			set
			{
				if (keyFrames == value) return;

				// The collection handler moves from the old collection to the new one, so edits to
				// a replaced collection no longer reach this animation.
				if (keyFrames != null)
				{
					keyFrames.CollectionChanged -= OnKeyFramesChanged;
				}

				keyFrames = value;

				if (keyFrames != null)
				{
					keyFrames.CollectionChanged += OnKeyFramesChanged;
				}
			}
		}

		public string Name
		{
			get => name;
			set => UpdateProperty(ref name, value);
		}

		public bool TargetLocation
		{
			get => targetLocation;
			set => UpdateProperty(ref targetLocation, value);
		}

		#endregion

		#region Constructors

		public Animation()
		{
			KeyFrames = new BulkObservableCollection<KeyFrame>();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each frame's Interval becomes KeyFrameInterval times its index, so 100 ms and four
		/// frames give starts of 0, 100, 200 and 300 ms; a null collection is skipped.
		/// </summary>
		public void EnsureIntervals()
		{
			if (KeyFrames != null)
			{
				for (int i = 0; i < KeyFrames.Count; i++)
				{
					KeyFrames[i].Interval = KeyFrameInterval * i;
				}
			}
		}

		public AnimationInstance GetInstance(Func<Camera> cameraCallback, object target = null, bool useScreenCoordinates = false)
		{
			return new AnimationInstance(this, cameraCallback, target, useScreenCoordinates);
		}

		/// <summary>
		/// Frames are subscribed as they are added and unsubscribed as they are removed, so only
		/// frames in the collection can trigger a recompute.
		/// </summary>
		private void OnKeyFramesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (KeyFrame keyFrame in e.NewItems)
				{
					keyFrame.PropertyChanged += OnKeyFramePropertyChanged;
				}
			}

			if (e.OldItems != null)
			{
				foreach (KeyFrame keyFrame in e.OldItems)
				{
					keyFrame.PropertyChanged -= OnKeyFramePropertyChanged;
				}
			}
		}

		private void OnKeyFramePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			EnsureIntervals();
		}

		#endregion
	}
}
