using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// A physics object.
	/// </summary>
	public interface IPhysicsObject : IPhysicsProperties, IPosition, IUniqueID
	{
		/// <summary>
		/// Gets or sets the applied velocity, for whatever reason.
		/// </summary>
		public Vector3D AppliedVelocity { get; set; }

		/// <summary>
		/// Gets the bounding box.
		/// </summary>
		BoundingBox BoundingBox { get; }

		/// <summary>
		/// Gets the collider.
		/// </summary>
		Collider Collider { get; }

		/// <summary>
		/// Gets the collision types ignored.
		/// </summary>
		HashSet<int> CollisionTypesIgnored { get; }

		/// <summary>
		/// Gets or sets the direction.
		/// </summary>
		CardinalDirection Direction { get; set; }

		/// <summary>
		/// Gets or sets the gravity.
		/// </summary>
		Vector3D Gravity { get; set; }

		/// <summary>
		/// Gets or sets the intended movement; e.g. if the object <i>typically</i> moves in the X and Z axes but could be thrown or experience some other movement exertion, it remains recorded here as it's used for calculating forces.
		/// </summary>
		public Vector3D IntendedMovement { get; set; }

		/// <summary>
		/// Gets or sets whether this object is treated as a flying object.
		/// </summary>
		bool IsAirborne { get; set; }

		/// <summary>
		/// Gets or sets whether wall (side) collisions cause the velocity to be reflected, and if that reflection is shared within each calculation or coordinate.
		/// </summary>
		bool IsCollidingWithWall { get; set; }

		/// <summary>
		/// Gets or sets the dynamic flag.
		/// </summary>
		public bool IsDynamic { get; set; }

		/// <summary>
		/// Gets the indicator of whether the element is kinematic, or in other words treated as rigid body or perfectly stiff wall physics object.
		/// </summary>
		public bool IsKinematic { get; }

		/// <summary>
		/// Gets or sets whether this object is treated as ignored to most collision and physics.
		/// </summary>
		public bool IsIgnored { get; set; }

		/// <summary>
		/// Gets or sets whether this object is falling.
		/// </summary>
		bool IsFalling { get; set; }

		/// <summary>
		/// Gets or sets whether this object is grounded.
		/// </summary>
		bool IsGrounded { get; set; }

		/// <summary>
		/// Gets or sets whether this object is collidable by <seealso cref="Ray"/>.
		/// </summary>
		bool IsProjectionCollidable { get; set; }

		/// <summary>
		/// Gets or sets the static flag.
		/// </summary>
		public bool IsStatic { get; set; }

		/// <summary>
		/// Gets whether this object can fall from height.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		bool PreventFalling { get; }

		/// <summary>
		/// Gets or sets the prior <see cref="VirtualPosition"/>.
		/// </summary>
		public Vector3D PriorVirtualPosition { get; set; }

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		Vector3D Size { get; set; }

		/// <summary>
		/// Gets or sets the slope climb coefficient.
		/// </summary>
		float SlopeClimbCoefficient { get; set; }

		/// <summary>
		/// Gets the slope climb distance.
		/// </summary>
		float SlopeClimbDistance { get; }

		/// <summary>
		/// Gets the slope tracing distance.
		/// </summary>
		float SlopeTracingDistance { get; }

		/// <summary>
		/// Gets or sets the speed.
		/// </summary>
		Vector3D Speed { get; set; }

		/// <summary>
		/// Gets or sets the unit collider.
		/// </summary>
		Collider UnitCollider { get; set; }

		/// <summary>
		/// Gets or sets the velocity.
		/// </summary>
		Vector3D Velocity { get; set; }

		/// <summary>
		/// Gets or sets the virtual position.
		/// </summary>
		Vector3D VirtualPosition { get; set; }

		/// <summary>
		/// Resolves physical changes with external parties.
		/// </summary>
		/// <param name="position">The new position, if changed.</param>
		/// <param name="velocity">The new velocity, if changed.</param>
		void OnPhysicsResolved(Vector3D position, Vector3D velocity);
	}
}
