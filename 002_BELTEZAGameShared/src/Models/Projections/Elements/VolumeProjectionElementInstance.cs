/*
 * Runtime box hitbox. The constructor stores half of each dimension. Each unfinished Update builds
 * the eight corners of the scaled box around the origin and rotates them by the modifier rotation.
 * It then takes the bounding box of their convex hull and moves that box to the cached origin plus
 * the translation. TryHandle checks whether an object's position is inside that box.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Numerics;

namespace BELTEZA.Game.Shared.Models.Projections.Elements
{
    [JsonTypeRegistry(typeof(VolumeProjectionElementInstance), typeof(ProjectionElementInstance))]
    public class VolumeProjectionElementInstance : ProjectionElementInstance
    {
        private BoundingBox VolumeBoundingBox;

        public float Depth { get; }

        public float Height { get; }

        public float Width { get; }

        /// <summary>
        /// Reused across updates; every corner is overwritten on each Update.
        /// </summary>
        private Vector3D[] Points = new Vector3D[8];

        public VolumeProjectionElementInstance(ProjectionInstance projectionInstance, VolumeProjectionElement element)
            : base(projectionInstance, element)
        {
            // Half extents. For example, a width of 4 puts the corners at x = ±2 before scale.
            Depth = element.Depth / 2;
            Height = element.Height / 2;
            Width = element.Width / 2;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override bool TryHandle(IPhysicsObject physicsObject)
        {
            if (IsFinished || (IgnoreSource && physicsObject == Source))
                return false;

            return VolumeBoundingBox.IsInside(physicsObject.Position);
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            if (IsFinished)
                return;

            // Calculate all the possible collision points to generate the collider.
            float width = Width * Scale.X;
            float height = Height * Scale.Y;
            float depth = Depth * Scale.Z;

            Points[0] = new(-width, -height, -depth);
            Points[1] = new( width, -height, -depth);
            Points[2] = new( width,  height, -depth);
            Points[3] = new(-width,  height, -depth);
            Points[4] = new(-width,  height,  depth);
            Points[5] = new(-width, -height,  depth);
            Points[6] = new( width, -height,  depth);
            Points[7] = new( width,  height,  depth);

            // Holds only the rotation; the position is added after the hull is built.
            Matrix4x4 translationMatrix = Matrix4x4.CreateFromYawPitchRoll(Rotation.Y, Rotation.X, Rotation.Z);

            for (int vertexIndex = 0; vertexIndex < Points.Length; vertexIndex++)
            {
                Points[vertexIndex] = Points[vertexIndex].Transform(translationMatrix);
            }

            // Calculate the collider itself, then the bounding box from that collider.
            VolumeBoundingBox = Collider.ConvexHull(Points).GetRelativeBoundingBox().Translate(CachedPosition.Translate(Translation));
        }
    }
}
