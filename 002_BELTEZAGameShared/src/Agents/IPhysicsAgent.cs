using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BELTEZA.Game.Shared.Agents
{
    #region Metadata

    /// <summary>
    /// The results of a static collision raycast.
    /// </summary>
    public struct StaticCollisionRaycastResults
    {
        /// <summary>
        /// Gets the collisions in order of closest to origin.
        /// </summary>
        public IReadOnlyList<Vector3D> Collisions { get; }

        /// <summary>
        /// Gets the metadata for the collided static bodies.
        /// </summary>
        public IReadOnlyList<StaticBodyMetadata> Metadata { get; }

        /// <summary>
        /// Gets the normals of the collided statics.
        /// </summary>
        public IReadOnlyList<Vector3D> Normals { get; }

        /// <summary>
        /// Constructs the static collision raycast results.
        /// </summary>
        /// <param name="collisions">The collisions.</param>
        /// <param name="metadata">The metadata for the static bodies.</param>
        /// <param name="normals">The normals for the static bodies.</param>
        public StaticCollisionRaycastResults(
            IList<Vector3D> collisions = null,
            IList<StaticBodyMetadata> metadata = null,
            IList<Vector3D> normals = null)
        {
            // Lists are copied, so later changes to the caller's lists do not alter the results,
            // and a null argument yields an empty list.
            Collisions = new List<Vector3D>(collisions ?? Array.Empty<Vector3D>());
            Metadata = new List<StaticBodyMetadata>(metadata ?? Array.Empty<StaticBodyMetadata>());
            Normals = new List<Vector3D>(normals ?? Array.Empty<Vector3D>());
        }
    }

    /// <summary>
    /// The base metadata for a static body.
    /// </summary>
    public struct StaticBodyMetadata
    {
        /// <summary>
        /// Gets the collision type of the body.
        /// </summary>
        public int? CollisionType { get; }

        /// <summary>
        /// Gets whether the body was defined as a boundary.
        /// </summary>
        public bool? IsBoundary { get; }

        /// <summary>
        /// Constructs static body request metadata.
        /// </summary>
        /// <param name="collisionType">The collision type.</param>
        /// <param name="isBoundary">Wheher it is a boundary.</param>
        public StaticBodyMetadata(int? collisionType = null, bool? isBoundary = null)
        {
            CollisionType = collisionType;
            IsBoundary = isBoundary;
        }
    }

    /// <summary>
    /// Sorts 2D spaces based on Z (Y/North/South), and then X (West/East).
    /// </summary>
    public class Sorted2DPositionComparison : IComparer<IPosition>
    {
        #region Singleton

        /// <summary>
        /// Gets the instance of the comparison.
        /// </summary>
        public static Sorted2DPositionComparison Instance { get; } = new Sorted2DPositionComparison();

        #endregion

        #region Methods

        /// <summary>
        /// Compares the position of two <see cref="IPosition"/> reference.
        /// </summary>
        /// <param name="x">The left <see cref="IPosition"/> of the comparison.</param>
        /// <param name="y">The right <see cref="IPosition"/> of the comparison.</param>
        /// <returns>A negative value if the <paramref name="x"/> precedes <paramref name="y"/>, a positive value if <paramref name="y"/> precended <paramref name="x"/>, zero if equal.</returns>
        public int Compare(IPosition x, IPosition y)
        {
            // Exact float equality is used, so values that differ by rounding error are ordered by
            // Z and never fall through to X.
            if (x.Position.Z != y.Position.Z)
            {
                return x.Position.Z.CompareTo(y.Position.Z);
            }

            if (x.Position.X != y.Position.X)
            {
                return x.Position.X.CompareTo(y.Position.X);
            }

            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Defines a comparison between two 3D vectors based on their Y values as a vector array.
    /// </summary>
    public class DepthSortedVector3DComparison : IComparer<Vector3D>
    {
        #region Singleton

        /// <summary>
        /// Gets the singleton instance of the comparison object.
        /// </summary>
        public static DepthSortedVector3DComparison Instance { get; } = new DepthSortedVector3DComparison();

        #endregion

        #region Methods

        /// <summary>
        /// Compares the <paramref name="x"/> and <paramref name="y"/> vectors based on depth.
        /// </summary>
        /// <param name="x">The vector 1 to compare.</param>
        /// <param name="y">The vector 2 to compare.</param>
        public int Compare(Vector3D x, Vector3D y)
        {
            // Orders by Y ascending only; X and Z do not affect the result.
            return x.Y.CompareTo(y.Y);
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// The base physics agent for games.
    /// </summary>
    public interface IPhysicsAgent : IDisposable
    {
        #region Constants

        /// <summary>
        /// The default collision type of a physics object.
        /// </summary>
        public const int DefaultCollisionType = -1;

        /// <summary>
        /// The default speculative margin.
        /// </summary>
        public const float DefaultSpeculativeMargin = 0.1f;

        /// <summary>
        /// The default initialization margin.
        /// </summary>
        public const float DefaultInitializationMargin = 5f;

        /// <summary>
        /// The default interval that the physics gets updated.
        /// </summary>
        public static TimeSpan DefaultInterval = TimeSpan.FromMilliseconds(10);

        /// <summary>
        /// The default number of subdivided steps to take within an interval.
        /// </summary>
        public const int DefaultSubstepCount = 1;

        /// <summary>
        /// The default number of velocity iterations to check for with physics.
        /// </summary>
        public const int DefaultVelocityIterationCount = 8;

        #endregion

        /// <summary>
        /// Gets the collisions found between kinematic objects and surrounding objects/geoemtry.
        /// </summary>
        IReadOnlyDictionary<IPhysicsObject, List<IPhysicsObject>> Collisions { get; }
        /// <summary>
        /// Implementations expose the unit directions of their gravity axis so callers need not
        /// assume Y is vertical.
        /// </summary>
        Vector3D Down { get; }
        /// <summary>
        /// Fixed step for the simulation, defaulting to DefaultInterval of 10 ms.
        /// </summary>
        TimeSpan Interval { get; set; }
        Vector3D Up { get; }

        /// <summary>
        /// Adds a collision between <paramref name="key"/> and <paramref name="target"/>.
        /// </summary>
        void AddCollision(IPhysicsObject key, IPhysicsObject target);

        /// <summary>
        /// Adds dynamic geometry to the agent's references.
        /// </summary>
        /// <param name="key">The reference to entity the geometry belongs to.</param>
        /// <param name="geometry">The collider to add.</param>
        /// <param name="speculativeMargin">The speculative margin of the body.</param>
        void AddDynamicGeometry(IPhysicsObject key, Collider geometry, float speculativeMargin = DefaultSpeculativeMargin);

        /// <summary>
        /// Adds a kinematic geoemtry to the physical body.
        /// </summary>
        /// <param name="key">The reference to entity the geometry belongs to.</param>
        /// <param name="geometry">The collider to add.</param>
        /// <param name="speculativeMargin">The speculative margin of the body.</param>
        void AddKinematicGeometry(IPhysicsObject key, Collider geometry, float speculativeMargin = DefaultSpeculativeMargin);
        
        /// <summary>
        /// Adds a static geometry to the map in the game instance.
        /// </summary>
        void AddStaticGeometry(Collider geometry, float speculativeMargin = DefaultSpeculativeMargin);

        /// <summary>
        /// Adds a static geometry with the key to the map in the game instance.
        /// </summary>
        void AddStaticGeometry(IPhysicsObject key, Collider geometry, float speculativeMargin = DefaultSpeculativeMargin);

        /// <summary>
        /// Ray casts static bodies to find collision results.
        /// </summary>
        /// <param name="origin">The absolute origin of the ray test.</param>
        /// <param name="direction">The direction of the test based on a unit vector.</param>
        /// <param name="self">The instance of the object resolving the test.</param>
        /// <returns>The results of the ray test.</returns>
        StaticCollisionRaycastResults GetStaticCollisionResults(Vector3D origin, Vector3D direction, IPhysicsObject self = null);

        /// <summary>
        /// Gets the physical objects within the bounding box.
        /// </summary>
        /// <param name="boundingBox">The absolute bounding box of area that searches for physics objects.</param>
        /// <remarks>
        /// Highly recommended to optimize this method call to get only static and kinematic objects whose geometry lie inside
        /// a test area surrounding the state of the entity.
        /// </remarks>
        IReadOnlyList<IPhysicsObject> GetAreaObjects(BoundingBox boundingBox);

        /// <summary>
        /// Ray casts surrounding physical objects to find collision results.
        /// </summary>
        /// <param name="origin">The absolute origin of the ray test.</param>
        /// <param name="direction">The direction of the test based on a unit vector.</param>
        /// <param name="self">The instance of the collider resolving the test.</param>
        IReadOnlyList<IPhysicsObject> GetPathObjectCollisions(Vector3D origin, Vector3D direction, IPhysicsObject self = null);

        /// <summary>
        /// Determines whether the path is clear based on provided collision types to detect.
        /// </summary>
        /// <param name="origin">The absolute origin of the ray test.</param>
        /// <param name="direction">The direction of the test based on a unit vector.</param>
        /// <param name="self">The instance of the object resolving the test.</param>
        bool IsPathClear(Vector3D origin, Vector3D direction, IPhysicsObject self);

        /// <summary>
        /// Removes the dynamic geometry from the agent's references.
        /// </summary>
        void RemoveDynamicGeometry(IPhysicsObject key);

        /// <summary>
        /// Removes a kinematic body from the physical body.
        /// </summary>
        void RemoveKinematicGeometry(IPhysicsObject key);

        /// <summary>
        /// Removes the static geometry to the map in the game instance.
        /// </summary>
        void RemoveStaticGeometry(IPhysicsObject key);

        /// <summary>
        /// Resets the physics engine with the provided properties.
        /// </summary>
        /// <param name="gravity">The absolute gravity of the game instance.</param>
        /// <param name="staticGeometry">The general static geometry being added to the game instance.</param>
        void Reset(Vector3D gravity, IList<Collider> staticGeometry = default);

        /// <summary>
        /// Resets the collision history to only its current collisions.
        /// </summary>
        void ResetCollisions();

        /// <summary>
        /// Updates the engine with the passed time <paramref name="interval"/> and the <paramref name="total"/> elapsed time.
        /// </summary>
        /// <returns>Returns true if an interval acted on the physics engine.</returns>
        bool Update(TimeSpan interval, TimeSpan total);

        /// <summary>
        /// Updates the physical object's position with passed <paramref name="position"/>.
        /// </summary>
        void UpdatePosition(IPhysicsObject physicsObject, Vector3D position);
    }
}
