/*
 * Moves one annotation on each Update: acceleration, scaled by the step's seconds, advances the
 * velocity, and the velocity then shifts the annotation's Offset.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
	[JsonTypeRegistry(typeof(MovementAnnotationEffectInstance), new[] { typeof(AnnotationEffectInstance) })]
	public class MovementAnnotationEffectInstance : AnnotationEffectInstance
	{
		#region Properties

		public Vector3D Acceleration { get; protected set; }

		public Vector3D Velocity { get; protected set; }

		#endregion

		#region Constructors

		public MovementAnnotationEffectInstance(AnnotationInstance annotationInstance, MovementAnnotationEffect effect) : base(annotationInstance, effect)
		{
			Acceleration = effect.Acceleration;
			Velocity = effect.Velocity;
		}

		#endregion

		#region Methods

		public override void Update(TimeSpan interval, TimeSpan total)
		{
			var intervalSeconds = (float)interval.TotalSeconds;

			// Velocity is advanced before the offset, so each step moves the annotation with the
			// already updated velocity.
			Velocity = Velocity.Translate(Acceleration.Scale(intervalSeconds));
			AnnotationInstance.Offset = AnnotationInstance.Offset.Translate(Velocity.Scale(intervalSeconds));
		}

		#endregion
	}
}
