/*
 * Runtime copy of a Projection bound to one source. The constructor gives it a new id, records the
 * projection's position in the database list, and generates one element instance per definition
 * element. It then runs an initial zero-length Update. Update advances each element that is still
 * running and marks the whole instance finished once every element reports finished. Dispose
 * releases the elements and clears the element list and the source.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Projections
{
    public class ProjectionInstance : IUniqueID, IDisposable
    {
        public IReadOnlyList<ProjectionElementInstance> Elements
        {
            get => elements;
            // Copies the given items into the private list instead of keeping the caller's list. A
            // null or empty value simply leaves the list empty.
            private set
            {
                elements.Clear();
                if (value?.Count > 0)
                {
                    elements.AddRange(value);
                }
            }
        }

        public bool IsFinished { get; private set; }

        public Func<Vector3D> OriginCallback { get; private set; }

        public int ReferenceIndex { get; }

        public object Source { get;  private set; }

        public Guid UniqueID { get; set; }

        private readonly List<ProjectionElementInstance> elements = new List<ProjectionElementInstance>();

        public ProjectionInstance(Projection projection, object source)
        {
            UniqueID = Guid.NewGuid();
            // Captures the constructor's source argument, not the Source property. A physics
            // object gives its current position on each call, a boxed Vector3D gives that fixed
            // point, and anything else gives Vector3D.Null.
            OriginCallback = new Func<Vector3D>(() => source is IPhysicsObject physicsObject ? physicsObject.Position : source is Vector3D vector3D ? vector3D : Vector3D.Null);
            Source = source;
            ReferenceIndex = -1;
            // ReferenceIndex stays -1 when the database or its projection list is null.
            if (GameAgent.Database?.Projections?.Items != null)
            {
                ReferenceIndex = GameAgent.Database.Projections.Items.IndexOf(projection);
            }
            // This local list hides the field of the same name; assigning it to Elements below
            // copies its items into the field.
            List<ProjectionElementInstance> elements = new List<ProjectionElementInstance>();
            for (int i = 0; i < projection.Elements.Count; i++)
            {
                elements.Add(projection.Elements[i].Generate(this, projection.Elements[i]));
            }
            Elements = elements;
            // The zero-length update lets elements set up their first state. With no elements the
            // loop does nothing, so IsFinished becomes true at once.
            Update(TimeSpan.Zero, TimeSpan.Zero);
        }

        public void Dispose()
        {
            for (int i = 0; i < Elements.Count; i++)
            {
                Elements[i].Dispose();
            }
            // Through the setter this only clears the list, so later Update calls find no
            // elements.
            Elements = null;
            Source = null;
        }

        public void Update(TimeSpan interval, TimeSpan total)
        {
            // Once finished, the instance stops updating, even for elements that might later
            // change.
            if (IsFinished) return;
            bool isFinished = true;
            for (int i = 0; i < Elements.Count; i++)
            {
                if (!Elements[i].IsFinished)
                {
                    Elements[i].Update(interval, total);
                }
                // Checked after the update so an element that finishes during this call already
                // counts.
                if (isFinished && !Elements[i].IsFinished)
                {
                    isFinished = false;
                }
            }
            IsFinished = isFinished;
        }
    }
}
