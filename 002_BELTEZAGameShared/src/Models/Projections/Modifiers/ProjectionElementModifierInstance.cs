/*
 * Runtime base for modifiers. It copies Duration and Offset from the settings when it is
 * constructed and keeps the time elapsed since it was created. Subclasses call base.Update first
 * so that Elapsed already includes the current interval when they check their active window.
 */
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    public abstract class ProjectionElementModifierInstance : IDisposable
    {
        public TimeSpan? Duration { get; }

        public ProjectionElementInstance ProjectionElementInstance { get; }

        public TimeSpan Offset { get; }

        /// <summary>
        /// Stays false in the code shown here; ProjectionElementInstance owners read it to decide
        /// whether to keep updating.
        /// </summary>
        public virtual bool IsFinished { get; protected set; } = false;

        protected TimeSpan Elapsed { get; private set; } = TimeSpan.Zero;

        protected ProjectionElementModifierInstance(ProjectionElementInstance projectionElementInstance, ProjectionElementModifier projectionElementModifier)
        {
            ProjectionElementInstance = projectionElementInstance;
            Duration = projectionElementModifier.Duration;
            Offset = projectionElementModifier.Offset;
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Elapsed counts only intervals passed to this method, so it starts from the first update
        /// after construction.
        /// </summary>
        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
            Elapsed += interval;
        }
    }
}
