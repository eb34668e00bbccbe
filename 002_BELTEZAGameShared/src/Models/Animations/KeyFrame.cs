/*
 * One frame of an Animation: the elements it plays and its start offset, Interval, which the
 * owning Animation rewrites from the frame's index whenever any property here changes through
 * UpdateProperty.
 */
using BELTEZA.Game.Shared.Models.Animations.Elements;
using System;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.Animations
{
    public class KeyFrame : Observable
	{
		#region Fields

		private ObservableCollection<AnimationElement> elements = new ObservableCollection<AnimationElement>();
		private TimeSpan interval;

		#endregion

		#region Properties

		public ObservableCollection<AnimationElement> Elements
		{
			get => elements;
			set => UpdateProperty(ref elements, value);
		}

		public TimeSpan Interval
		{
			get => interval;
			set => UpdateProperty(ref interval, value);
		}

        #endregion
    }
}
