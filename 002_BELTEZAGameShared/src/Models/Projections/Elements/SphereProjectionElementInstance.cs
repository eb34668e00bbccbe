/*
 * Runtime ellipsoid hitbox. Update turns the diameter and the per-axis scale into squared
 * semi-axis lengths. TryHandle tests whether a physics object's position lies inside the ellipsoid
 * centred on the cached origin plus the translation. Rotation is not applied.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Agents;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Elements
{
    [JsonTypeRegistry(typeof(SphereProjectionElementInstance), typeof(ProjectionElementInstance))]
    public class SphereProjectionElementInstance : ProjectionElementInstance
    {
        public float Diameter { get; }

        /// <summary>
        /// Squared semi-axes; they stay at 1 until the first unfinished Update.
        /// </summary>
        private float XAxisLength = 1;
        private float YAxisLength = 1;
        private float ZAxisLength = 1;

        public SphereProjectionElementInstance(ProjectionInstance projectionInstance, SphereProjectionElement element)
            : base(projectionInstance, element)
        {
            Diameter = element.Diameter;
        }

        public override bool TryHandle(IPhysicsObject physicsObject)
        {
            if (IsFinished || (IgnoreSource && physicsObject == Source))
                return false;

            // Apply all translations.
            float xVariance = physicsObject.Position.X - (CachedPosition.X + Translation.X);
            float yVariance = physicsObject.Position.Y - (CachedPosition.Y + Translation.Y);
            float zVariance = physicsObject.Position.Z - (CachedPosition.Z + Translation.Z);
            // For example, with diameter 2 and scale 1 each axis is 1, so an offset of (0.6, 0,
            // 0.8) gives 0.36 + 0.64 = 1, which counts as inside because the test is inclusive.
            return (xVariance * xVariance / XAxisLength) + (yVariance * yVariance / YAxisLength) + (zVariance * zVariance / ZAxisLength) <= 1;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            // A finished element keeps its last axes.
            if (IsFinished)
                return;

            // Update the axes lengths, which are all the square of half the diameter times the respective scale.
            XAxisLength = MathF.Max(0.0001f, MathF.Pow(Scale.X * Diameter / 2, 2));
            YAxisLength = MathF.Max(0.0001f, MathF.Pow(Scale.Y * Diameter / 2, 2));
            ZAxisLength = MathF.Max(0.0001f, MathF.Pow(Scale.Z * Diameter / 2, 2));
        }
    }
}
