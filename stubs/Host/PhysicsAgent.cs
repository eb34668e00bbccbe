// Stand-in for the host program's physics engine. Headless and simple: bodies are the boxes
// around their geometry (IPhysicsObject.BoundingBox, read live from each object; a collider given
// without an object is boxed once). Each fixed step moves every dynamic object by its intended
// movement times its speed plus its applied velocity, axis by axis, cancelling the part of a move
// that would push it into a solid body (static geometry, a static object or a kinematic object);
// it then hands the result to the object (OnPhysicsResolved) and records what the object touches
// in Collisions. Gravity, pushing and slopes are not simulated. Rays and area queries test the same
// boxes. Map geometry keeps its collider's collision type; an object that keeps physics results
// (IPhysicsObjectWithResults) gets, as its tags, the collision types of the map geometry under it
// whenever it is stepped or placed. Collision types block nothing here, so its collision type
// stays as it is.
using System;
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A physics agent that moves objects and finds collisions by bounding-box overlap.
	/// </summary>
	public class PhysicsAgent : IPhysicsAgent
	{
		#region Fields

		private readonly Dictionary<IPhysicsObject, List<IPhysicsObject>> collisions = new Dictionary<IPhysicsObject, List<IPhysicsObject>>();

		private readonly List<IPhysicsObject> dynamicObjects = new List<IPhysicsObject>();

		private readonly List<IPhysicsObject> kinematicObjects = new List<IPhysicsObject>();

		private readonly List<(BoundingBox Box, int? CollisionType)> staticGeometry = new List<(BoundingBox, int?)>();

		private readonly List<IPhysicsObject> staticObjects = new List<IPhysicsObject>();

		private TimeSpan unsteppedTime;

		#endregion

		#region Properties

		/// <summary>
		/// Gets, for each object, the objects it touched in the last update: those its box overlaps
		/// and those that blocked its movement.
		/// </summary>
		public IReadOnlyDictionary<IPhysicsObject, List<IPhysicsObject>> Collisions => collisions;

		/// <summary>
		/// Gets the downward direction: negative Y.
		/// </summary>
		public Vector3D Down => new Vector3D(0f, -1f, 0f);

		/// <summary>
		/// Gets or sets the length of one simulation step.
		/// </summary>
		public TimeSpan Interval { get; set; } = IPhysicsAgent.DefaultInterval;

		/// <summary>
		/// Gets the upward direction: positive Y.
		/// </summary>
		public Vector3D Up => new Vector3D(0f, 1f, 0f);

		/// <summary>
		/// Gets every registered object once.
		/// </summary>
		private IEnumerable<IPhysicsObject> Objects => dynamicObjects.Union(kinematicObjects).Union(staticObjects);

		#endregion

		#region Methods

		/// <summary>
		/// Records that <paramref name="key"/> touches <paramref name="target"/>.
		/// </summary>
		public void AddCollision(IPhysicsObject key, IPhysicsObject target)
		{
			if (!collisions.TryGetValue(key, out List<IPhysicsObject> targets))
			{
				collisions[key] = targets = new List<IPhysicsObject>();
			}

			if (!targets.Contains(target))
			{
				targets.Add(target);
			}
		}

		/// <summary>
		/// Registers an object that moves.
		/// </summary>
		public void AddDynamicGeometry(IPhysicsObject key, Collider geometry, float speculativeMargin = IPhysicsAgent.DefaultSpeculativeMargin)
		{
			Add(dynamicObjects, key);
		}

		/// <summary>
		/// Registers an object that blocks others as a solid body while it moves.
		/// </summary>
		public void AddKinematicGeometry(IPhysicsObject key, Collider geometry, float speculativeMargin = IPhysicsAgent.DefaultSpeculativeMargin)
		{
			Add(kinematicObjects, key);
		}

		/// <summary>
		/// Adds static geometry that belongs to no object, such as a map's.
		/// </summary>
		public void AddStaticGeometry(Collider geometry, float speculativeMargin = IPhysicsAgent.DefaultSpeculativeMargin)
		{
			staticGeometry.Add((geometry.GetRelativeBoundingBox().Translate(geometry.Position), geometry.CollisionType));
		}

		/// <summary>
		/// Registers an object that does not move.
		/// </summary>
		public void AddStaticGeometry(IPhysicsObject key, Collider geometry, float speculativeMargin = IPhysicsAgent.DefaultSpeculativeMargin)
		{
			Add(staticObjects, key);
		}

		/// <summary>
		/// Clears everything registered.
		/// </summary>
		public void Dispose()
		{
			Reset(Vector3D.Zero);
		}

		/// <summary>
		/// Gets the objects whose boxes overlap <paramref name="boundingBox"/>.
		/// </summary>
		public IReadOnlyList<IPhysicsObject> GetAreaObjects(BoundingBox boundingBox)
		{
			return Objects.Where(physicsObject => Overlaps(physicsObject.BoundingBox, boundingBox)).ToList();
		}

		/// <summary>
		/// Gets the objects that rays collide with (<see cref="IPhysicsObject.IsProjectionCollidable"/>)
		/// on the path from <paramref name="origin"/> to <paramref name="origin"/> + <paramref name="direction"/>,
		/// nearest first.
		/// </summary>
		public IReadOnlyList<IPhysicsObject> GetPathObjectCollisions(Vector3D origin, Vector3D direction, IPhysicsObject self = null)
		{
			return Objects
				.Where(physicsObject => physicsObject != self && physicsObject.IsProjectionCollidable)
				.Select(physicsObject => (Object: physicsObject, IsHit: Intersect(physicsObject.BoundingBox, origin, direction, out float distance, out _), Distance: distance))
				.Where(hit => hit.IsHit)
				.OrderBy(hit => hit.Distance)
				.Select(hit => hit.Object)
				.ToList();
		}

		/// <summary>
		/// Casts the path from <paramref name="origin"/> to <paramref name="origin"/> + <paramref name="direction"/>
		/// against the static bodies, giving the points where it enters them, nearest first. A static
		/// object's collision type is <see cref="IPhysicsAgent.DefaultCollisionType"/>; geometry that
		/// belongs to no object has its collider's.
		/// </summary>
		public StaticCollisionRaycastResults GetStaticCollisionResults(Vector3D origin, Vector3D direction, IPhysicsObject self = null)
		{
			var bodies = staticGeometry
				.Concat(staticObjects.Where(physicsObject => physicsObject != self).Select(physicsObject => (Box: physicsObject.BoundingBox, CollisionType: (int?)IPhysicsAgent.DefaultCollisionType)));

			List<Vector3D> points = new List<Vector3D>();
			List<StaticBodyMetadata> metadata = new List<StaticBodyMetadata>();
			List<Vector3D> normals = new List<Vector3D>();
			foreach (var hit in bodies
				.Select(body => (body.CollisionType, IsHit: Intersect(body.Box, origin, direction, out float distance, out Vector3D normal), Distance: distance, Normal: normal))
				.Where(hit => hit.IsHit)
				.OrderBy(hit => hit.Distance))
			{
				points.Add(origin.Translate(direction.Scale(hit.Distance)));
				metadata.Add(new StaticBodyMetadata(hit.CollisionType));
				normals.Add(hit.Normal);
			}

			return new StaticCollisionRaycastResults(points, metadata, normals);
		}

		/// <inheritdoc/>
		public bool IsPathClear(Vector3D origin, Vector3D direction, IPhysicsObject self) => false;

		/// <summary>
		/// Removes a moving object.
		/// </summary>
		public void RemoveDynamicGeometry(IPhysicsObject key)
		{
			dynamicObjects.Remove(key);
		}

		/// <summary>
		/// Removes a kinematic object.
		/// </summary>
		public void RemoveKinematicGeometry(IPhysicsObject key)
		{
			kinematicObjects.Remove(key);
		}

		/// <summary>
		/// Removes a static object.
		/// </summary>
		public void RemoveStaticGeometry(IPhysicsObject key)
		{
			staticObjects.Remove(key);
		}

		/// <summary>
		/// Clears every object, all geometry and the collisions, then adds
		/// <paramref name="staticGeometry"/>. Gravity is not simulated.
		/// </summary>
		public void Reset(Vector3D gravity, IList<Collider> staticGeometry = default)
		{
			dynamicObjects.Clear();
			kinematicObjects.Clear();
			staticObjects.Clear();
			this.staticGeometry.Clear();
			collisions.Clear();
			unsteppedTime = TimeSpan.Zero;

			foreach (Collider geometry in staticGeometry ?? Array.Empty<Collider>())
			{
				AddStaticGeometry(geometry);
			}
		}

		/// <summary>
		/// Replaces the collisions with the overlaps as the objects stand now.
		/// </summary>
		public void ResetCollisions()
		{
			collisions.Clear();
			foreach (IPhysicsObject physicsObject in Objects.ToList())
			{
				RecordOverlaps(physicsObject);
			}
		}

		/// <summary>
		/// Runs as many steps of <see cref="Interval"/> as the time passed allows (the remainder is
		/// kept for the next update); the collisions are those found in these steps.
		/// </summary>
		/// <returns><c>true</c> if at least one step ran.</returns>
		public bool Update(TimeSpan interval, TimeSpan total)
		{
			unsteppedTime += interval;
			if (unsteppedTime < Interval || Interval <= TimeSpan.Zero)
			{
				return false;
			}

			collisions.Clear();
			while (unsteppedTime >= Interval)
			{
				unsteppedTime -= Interval;
				Step((float)Interval.TotalSeconds);
			}

			return true;
		}

		/// <summary>
		/// Takes note that an object was placed at <paramref name="position"/>: the collisions it
		/// had where it was are replaced with those where it is.
		/// </summary>
		public void UpdatePosition(IPhysicsObject physicsObject, Vector3D position)
		{
			collisions.Remove(physicsObject);
			foreach (List<IPhysicsObject> targets in collisions.Values)
			{
				targets.Remove(physicsObject);
			}

			RecordOverlaps(physicsObject);
			UpdateResults(physicsObject, physicsObject.BoundingBox);
		}

		/// <summary>
		/// Adds <paramref name="key"/> to <paramref name="objects"/> once.
		/// </summary>
		private static void Add(List<IPhysicsObject> objects, IPhysicsObject key)
		{
			if (!objects.Contains(key))
			{
				objects.Add(key);
			}
		}

		/// <summary>
		/// Finds where the path from <paramref name="origin"/> to <paramref name="origin"/> + <paramref name="direction"/>
		/// enters <paramref name="box"/>: the fraction of the path (zero when it starts inside) and
		/// the normal of the face entered.
		/// </summary>
		private static bool Intersect(BoundingBox box, Vector3D origin, Vector3D direction, out float distance, out Vector3D normal)
		{
			float[] start = { origin.X, origin.Y, origin.Z };
			float[] path = { direction.X, direction.Y, direction.Z };
			float[] minimum = { box.MinimumX, box.MinimumY, box.MinimumZ };
			float[] maximum = { box.MaximumX, box.MaximumY, box.MaximumZ };
			float enter = 0f;
			float exit = 1f;
			normal = Vector3D.Zero;

			for (int axis = 0; axis < 3; axis++)
			{
				if (path[axis] == 0f)
				{
					if (start[axis] < minimum[axis] || start[axis] > maximum[axis])
					{
						distance = 0f;
						return false;
					}

					continue;
				}

				float near = ((path[axis] > 0f ? minimum[axis] : maximum[axis]) - start[axis]) / path[axis];
				float far = ((path[axis] > 0f ? maximum[axis] : minimum[axis]) - start[axis]) / path[axis];
				if (near > enter)
				{
					enter = near;
					float side = path[axis] > 0f ? -1f : 1f;
					normal = new Vector3D(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
				}

				exit = MathF.Min(exit, far);
			}

			distance = enter;
			return enter <= exit;
		}

		/// <summary>
		/// Whether two boxes overlap; boxes that only touch do not.
		/// </summary>
		private static bool Overlaps(BoundingBox a, BoundingBox b)
		{
			return a.MinimumX < b.MaximumX && a.MaximumX > b.MinimumX
				&& a.MinimumY < b.MaximumY && a.MaximumY > b.MinimumY
				&& a.MinimumZ < b.MaximumZ && a.MaximumZ > b.MinimumZ;
		}

		/// <summary>
		/// Moves <paramref name="box"/> by <paramref name="offset"/> unless that pushes it into a
		/// solid body it was not already in; the bodies that stop it are added to
		/// <paramref name="blockers"/>.
		/// </summary>
		/// <returns>Whether the move was made.</returns>
		private bool TryMove(IPhysicsObject physicsObject, ref BoundingBox box, Vector3D offset, List<IPhysicsObject> blockers)
		{
			if (offset.Equals(Vector3D.Zero))
			{
				return true;
			}

			BoundingBox moved = box.Translate(offset);
			bool isBlocked = false;
			foreach ((BoundingBox geometry, _) in staticGeometry)
			{
				isBlocked |= Overlaps(moved, geometry) && !Overlaps(box, geometry);
			}

			foreach (IPhysicsObject solid in staticObjects.Union(kinematicObjects))
			{
				if (solid != physicsObject && !solid.IgnoresCollision && Overlaps(moved, solid.BoundingBox) && !Overlaps(box, solid.BoundingBox))
				{
					isBlocked = true;
					blockers.Add(solid);
				}
			}

			if (!isBlocked)
			{
				box = moved;
			}

			return !isBlocked;
		}

		/// <summary>
		/// Records the objects whose boxes overlap <paramref name="physicsObject"/>'s, both ways.
		/// </summary>
		private void RecordOverlaps(IPhysicsObject physicsObject)
		{
			if (physicsObject.IgnoresCollision)
			{
				return;
			}

			foreach (IPhysicsObject other in Objects)
			{
				if (other != physicsObject && !other.IgnoresCollision && Overlaps(physicsObject.BoundingBox, other.BoundingBox))
				{
					AddCollision(physicsObject, other);
					AddCollision(other, physicsObject);
				}
			}
		}

		/// <summary>
		/// Gives an object that keeps physics results, as its tags, the collision types of the map
		/// geometry within a unit under the centre of the bottom of <paramref name="box"/>.
		/// </summary>
		private void UpdateResults(IPhysicsObject physicsObject, BoundingBox box)
		{
			if (physicsObject is IPhysicsObjectWithResults withResults)
			{
				Vector3D bottom = new Vector3D((box.MinimumX + box.MaximumX) / 2f, box.MinimumY, (box.MinimumZ + box.MaximumZ) / 2f);
				withResults.PhysicsResults.Tags.Clear();
				withResults.PhysicsResults.Tags.UnionWith(staticGeometry.Where(body => body.CollisionType != null && Intersect(body.Box, bottom, Down, out _, out _)).Select(body => body.CollisionType.Value));
			}
		}

		/// <summary>
		/// Moves every dynamic object for <paramref name="seconds"/>, X then Z then Y, each part of the
		/// move cancelled if it is blocked, and records what each touches.
		/// </summary>
		private void Step(float seconds)
		{
			foreach (IPhysicsObject physicsObject in dynamicObjects.ToList())
			{
				Vector3D velocity = physicsObject.IntendedMovement.Scale(physicsObject.Speed).Translate(physicsObject.AppliedVelocity);
				Vector3D move = velocity.Scale(seconds);
				List<IPhysicsObject> blockers = new List<IPhysicsObject>();

				if (!physicsObject.IgnoresCollision)
				{
					BoundingBox box = physicsObject.BoundingBox;
					float x = TryMove(physicsObject, ref box, new Vector3D(move.X, 0f, 0f), blockers) ? move.X : 0f;
					float z = TryMove(physicsObject, ref box, new Vector3D(0f, 0f, move.Z), blockers) ? move.Z : 0f;
					float y = TryMove(physicsObject, ref box, new Vector3D(0f, move.Y, 0f), blockers) ? move.Y : 0f;
					move = new Vector3D(x, y, z);
					velocity = move.Scale(1f / seconds);
				}

				UpdateResults(physicsObject, physicsObject.BoundingBox.Translate(move));
				physicsObject.OnPhysicsResolved(physicsObject.Position.Translate(move), velocity);

				foreach (IPhysicsObject blocker in blockers)
				{
					AddCollision(physicsObject, blocker);
					AddCollision(blocker, physicsObject);
				}

				RecordOverlaps(physicsObject);
			}
		}

		#endregion
	}
}
