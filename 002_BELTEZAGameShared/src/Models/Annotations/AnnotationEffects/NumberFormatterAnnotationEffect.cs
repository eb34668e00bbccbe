/*
 * Defines an annotation effect that chooses one of four effect lists by the numeric value of a
 * text annotation: positive, negative, zero, or null. These lists are held here as observable
 * collections. GetInstance snapshots them into a NumberFormatterAnnotationEffectInstance, which
 * makes the choice on its first update.
 */
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
	[JsonTypeRegistry(typeof(NumberFormatterAnnotationEffect), new[] { typeof(AnnotationEffect) })]
	public class NumberFormatterAnnotationEffect : AnnotationEffect
	{
		#region Fields

		private BulkObservableCollection<AnnotationEffect> negativeEffects = new BulkObservableCollection<AnnotationEffect>();
		private BulkObservableCollection<AnnotationEffect> nullEffects = new BulkObservableCollection<AnnotationEffect>();
		private BulkObservableCollection<AnnotationEffect> positiveEffects = new BulkObservableCollection<AnnotationEffect>();
		private BulkObservableCollection<AnnotationEffect> zeroEffects = new BulkObservableCollection<AnnotationEffect>();

		#endregion

		#region Properties

		public BulkObservableCollection<AnnotationEffect> NegativeEffects
		{
			get => negativeEffects;
			set => UpdateProperty(ref negativeEffects, value);
		}

		// Used when the annotation is not a TextAnnotationInstance or its text does not parse as a
		// float, not only when the text is null.
		public BulkObservableCollection<AnnotationEffect> NullEffects
		{
			get => nullEffects;
			set => UpdateProperty(ref nullEffects, value);
		}

		public BulkObservableCollection<AnnotationEffect> PositiveEffects
		{
			get => positiveEffects;
			set => UpdateProperty(ref positiveEffects, value);
		}

		public BulkObservableCollection<AnnotationEffect> ZeroEffects
		{
			get => zeroEffects;
			set => UpdateProperty(ref zeroEffects, value);
		}

		#endregion

		#region Constructors

		public NumberFormatterAnnotationEffect()
		{
			Name = "Number Formatter";
		}

		#endregion

		#region Methods

		public override AnnotationEffectInstance GetInstance(AnnotationInstance annotationInstance)
		{
			return new NumberFormatterAnnotationEffectInstance(annotationInstance, this);
		}

		#endregion
	}
}
