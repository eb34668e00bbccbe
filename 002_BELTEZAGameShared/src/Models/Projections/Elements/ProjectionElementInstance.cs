/*
 * Base runtime element. The constructor copies the definition's settings and generates one
 * modifier instance per definition modifier. Each Update resets Rotation to the source's facing
 * yaw, Scale to one and Translation to zero. It then runs the modifiers in list order so they can
 * adjust those values, reads the origin, and advances Elapsed until it reaches Duration.
 * Subclasses call base.Update first and then build their shape from the resulting transforms.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Modifiers;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Projections.Elements
{
    public abstract class ProjectionElementInstance : IDisposable
    {
        private readonly List<ProjectionElementModifierInstance> modifiers = [];

        public TimeSpan Duration { get; }

        public TimeSpan Elapsed { get; protected set; } = TimeSpan.Zero;

        public bool IgnoreSource { get; }

        public virtual bool IsFinished { get; protected set; } = false;

        public virtual bool IsPlayerCollidable { get; }

        public IReadOnlyList<ProjectionElementModifierInstance> Modifiers
        {
            get => modifiers;
            private set
            {
                modifiers.Clear();

                // A null or empty value leaves the list empty.
                if (value?.Count > 0)
                {
                    modifiers.AddRange(value);
                }
            }
        }

        public ProjectionInstance ProjectionInstance { get; }

        public Vector3D Rotation { get; set; } = Vector3D.Zero;

        public Vector3D Scale { get; set; } = Vector3D.One;

        /// <summary>
        /// Null when there is no ProjectionInstance.
        /// </summary>
        public object? Source => ProjectionInstance?.Source;

        public Vector3D Translation { get; set; } = Vector3D.Zero;

        protected Vector3D CachedPosition { get; private set; }

        protected IPhysicsObject? CachedPhysicsObject { get; private set; }

        protected ProjectionElementInstance(ProjectionInstance projectionInstance, ProjectionElement element)
        {
            ProjectionInstance = projectionInstance;
            Duration = element.Duration;
            IgnoreSource = element.IgnoreSource;
            IsPlayerCollidable = element.IsPlayerCollidable;

            List<ProjectionElementModifierInstance> modifiers = [];

            for (int i = 0; i < element.Modifiers.Count; i++)
            {
                modifiers.Add(element.Modifiers[i].Generate(this));
            }

            // Null when the source is not a physics object; Update then falls back to a North
            // facing.
            CachedPhysicsObject = Source as IPhysicsObject;
            Modifiers = modifiers;
        }

        public abstract bool TryHandle(IPhysicsObject physicsObject);

        public virtual void Dispose()
        {
        }

        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
            // Once finished, the transforms and cached position keep their last values.
            if (IsFinished)
                return;

            Rotation = new Vector3D(0, MathAgent.ConvertDirectionToRadians(CachedPhysicsObject?.Direction ?? CardinalDirection.North), 0);
            Scale = Vector3D.One;
            Translation = Vector3D.Zero;

            // Modifiers run in list order, and each one sees the changes made by the modifiers
            // before it.
            for (int i = 0; i < modifiers.Count; i++)
            {
                modifiers[i].Update(interval, total);
            }

            // The origin is read after the modifiers, so during their Update CachedPosition still
            // holds the previous frame's value.
            CachedPosition = ProjectionInstance.OriginCallback();
            Elapsed += interval;

            // For example, Duration 1 s, Elapsed 0.9 s and an interval of 0.2 s give 1.1 s, which
            // is clamped to 1.0 s and marks the element finished.
            if (Elapsed > Duration)
            {
                Elapsed = Duration;
            }

            IsFinished = Elapsed >= Duration;
        }
    }
}
