/*
 * Applies a number formatter effect to one annotation instance. On the first Update it reads the
 * text annotation's value and instantiates the matching effect list once. From then on it forwards
 * every Update to those child instances.
 */
using BELTEZA.Game.Shared.Attributes;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
	[JsonTypeRegistry(typeof(NumberFormatterAnnotationEffectInstance), new[] { typeof(AnnotationEffectInstance) })]
	public class NumberFormatterAnnotationEffectInstance : AnnotationEffectInstance
	{
		#region Properties

		// Null until the first Update; once built it is never rebuilt, so later text changes do
		// not switch to a different list.
		private List<AnnotationEffectInstance> SelectedAnnotationEffects;

		public List<AnnotationEffect> NegativeEffects { get; }

		public List<AnnotationEffect> NullEffects { get; }

		public List<AnnotationEffect> PositiveEffects { get; }

		public List<AnnotationEffect> ZeroEffects { get; }

		#endregion

		#region Constructors

		public NumberFormatterAnnotationEffectInstance(AnnotationInstance annotationInstance, NumberFormatterAnnotationEffect effect) : base(annotationInstance, effect)
		{
			// Copies of the definition's collections, so later edits to the definition do not
			// change which effects can be chosen.
			NegativeEffects = new List<AnnotationEffect>(effect.NegativeEffects);
			NullEffects = new List<AnnotationEffect>(effect.NullEffects);
			PositiveEffects = new List<AnnotationEffect>(effect.PositiveEffects);
			ZeroEffects = new List<AnnotationEffect>(effect.ZeroEffects);
		}

		#endregion

		#region Methods

		public override void Update(TimeSpan interval, TimeSpan total)
		{
			if (SelectedAnnotationEffects == null)
			{
				SelectedAnnotationEffects = new List<AnnotationEffectInstance>();

				// float.TryParse uses the current culture; "-3.5" selects NegativeEffects, "0"
				// selects ZeroEffects, and "abc" or a non-text annotation falls to NullEffects.
				if (AnnotationInstance is TextAnnotationInstance textAnnotation && float.TryParse(textAnnotation.Text, out var result))
				{
					if (result > 0)
					{
						foreach (var effect in PositiveEffects)
						{
							SelectedAnnotationEffects.Add(effect.GetInstance(AnnotationInstance));
						}
					}
					else if (result < 0)
					{
						foreach (var effect in NegativeEffects)
						{
							SelectedAnnotationEffects.Add(effect.GetInstance(AnnotationInstance));
						}
					}
					else
					{
						foreach (var effect in ZeroEffects)
						{
							SelectedAnnotationEffects.Add(effect.GetInstance(AnnotationInstance));
						}
					}
				}
				else
				{
					foreach (var effect in NullEffects)
					{
						SelectedAnnotationEffects.Add(effect.GetInstance(AnnotationInstance));
					}
				}
			}

			if (SelectedAnnotationEffects != null)
			{
				for (var i = 0; i < SelectedAnnotationEffects.Count; i++)
				{
					SelectedAnnotationEffects[i].Update(interval, total);
				}
			}
		}

		#endregion
	}
}
