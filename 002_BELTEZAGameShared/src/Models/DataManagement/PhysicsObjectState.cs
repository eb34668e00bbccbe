using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.DataManagement;

/// <summary>
/// Snapshot of a physics object's settings. LoadData copies it onto a live object and SetData
/// captures it back, so both methods must list the same properties.
/// </summary>
public abstract class PhysicsObjectState : IUniqueID
{
	#region Properties

	/// <summary>
	/// Gets or sets a collection of <see cref="Sprite.SpawnType"/> values that are ignored in collision detection.
	/// </summary>
	public HashSet<int> CollisionTypesIgnored { get; set; } = [];

	/// <summary>
	/// Gets or sets the canonical direction of the object when using a top-down perspective.
	/// </summary>
	public CardinalDirection Direction { get; set; }

	/// <summary>
	/// Gets or sets whether the object ignores collision, meaning it won't respond to other objects. Does not affect other objects.
	/// </summary>
	public bool IgnoresCollision { get; set; }

	/// <summary>
	/// Gets or sets whether the object ignores the effect of gravity when acceleration is applied.
	/// </summary>
	public bool IgnoresGravity { get; set; }

	/// <summary>
	/// Gets or sets whether the object ignores obstacle objects during collision resolution.
	/// </summary>
	public bool IgnoresObstacles { get; set; }

	/// <summary>
	/// Gets or sets whether the object ignores collision with static geometry in the environment geometry layer.
	/// </summary>
	public bool IsClipping { get; set; }

	/// <summary>
	/// Gets or sets the value indicating whether this object is dynamic, meaning it should be collision-checked against other dynamic objects.
	/// </summary>
	public bool IsDynamicGeometry { get; set; }

	/// <summary>
	/// Gets or sets whether the object is ignored by game engine logic (including physics).
	/// </summary>
	public bool IsIgnored { get; set; }

	/// <summary>
	/// Gets or sets whether the object's virtual projection object can be treated as an actual dynamic geometry object.
	/// </summary>
	public bool IsProjectionCollidable { get; set; }

	/// <summary>
	/// Gets or sets whether the object is incapable of moving but can have other dynamic objects move it if they collide with it.
	/// Does not influence the game's physics agent.
	/// </summary>
	public bool IsPushable { get; set; }

	/// <summary>
	/// Gets or sets whether the object can register collisions that are being ignored.
	/// </summary>
	public bool IsRegisteringIgnoredCollisions { get; set; }

	/// <summary>
	/// Gets or sets whether the object is static, meaning it should not be collision checked against other dynamic objects and is primarily meant to be geometry optimized for performance.
	/// </summary>
	public bool IsStatic { get; set; }

	/// <summary>
	/// Gets or sets the object's size in space.
	/// </summary>
	public Vector3D Size { get; set; }

	/// <summary>
	/// Gets or sets the object's movement speed.
	/// </summary>
	public Vector3D Speed { get; set; }

	/// <summary>
	/// Gets or sets the multiplier to use when climbing slopes.
	/// </summary>
	public float SlopeClimbCoefficient { get; set; }

	/// <summary>
	/// Gets or sets the unique identifier of the object.
	/// </summary>
	public Guid UniqueID { get; set; }

	/// <summary>
	/// Gets or sets the actual collider of the object, adjusted for physics calculations.
	/// </summary>
	public Collider UnitCollider { get; set; }

	/// <summary>
	/// Gets or sets the object's virtual physics position.
	/// </summary>
	public Vector3D VirtualPosition { get; set; }

	#endregion

	#region Methods

	/// <summary>
	/// Loads the data content to the specified <paramref name="physicsObject"/>.
	/// </summary>
	/// <param name="physicsObject"></param>
	public void LoadData(IPhysicsObject physicsObject)
	{
		// The set is cleared and refilled in place, so the object keeps its own set instance and
		// drops any ignored types the snapshot lacks.
		physicsObject.CollisionTypesIgnored.Clear();

		foreach (var collisionType in CollisionTypesIgnored)
		{
			physicsObject.CollisionTypesIgnored.Add(collisionType);
		}

		physicsObject.Direction = Direction;
		physicsObject.IgnoresCollision = IgnoresCollision;
		physicsObject.IgnoresGravity = IgnoresGravity;
		physicsObject.IgnoresObstacles = IgnoresObstacles;
		physicsObject.IsClipping = IsClipping;
		// The snapshot's IsDynamicGeometry maps onto IsDynamic; keep this pair in step with the
		// matching line in SetData.
		physicsObject.IsDynamic = IsDynamicGeometry;
		physicsObject.IsIgnored = IsIgnored;
		physicsObject.IsProjectionCollidable = IsProjectionCollidable;
		physicsObject.IsPushable = IsPushable;
		physicsObject.IsRegisteringIgnoredCollisions = IsRegisteringIgnoredCollisions;
		physicsObject.IsStatic = IsStatic;
		physicsObject.Size = Size;
		physicsObject.SlopeClimbCoefficient = SlopeClimbCoefficient;
		physicsObject.Speed = Speed;
		// The identity is copied as well, so loading this snapshot onto a different object gives
		// that object the snapshot's UniqueID.
		physicsObject.UniqueID = UniqueID;
		physicsObject.UnitCollider = UnitCollider;
		physicsObject.VirtualPosition = VirtualPosition;
	}

	/// <summary>
	/// Captures the current state of physicsObject. A property left out here but set in LoadData
	/// would be lost on save and restore.
	/// </summary>
	public void SetData(IPhysicsObject physicsObject)
	{
		// A fresh set keeps the snapshot from sharing its set with the live object, so later
		// changes to the object do not leak into it.
		CollisionTypesIgnored = [];

		foreach (var collisionType in physicsObject.CollisionTypesIgnored)
		{
			CollisionTypesIgnored.Add(collisionType);
		}

		Direction = physicsObject.Direction;
		IgnoresCollision = physicsObject.IgnoresCollision;
		IgnoresGravity = physicsObject.IgnoresGravity;
		IgnoresObstacles = physicsObject.IgnoresObstacles;
		IsClipping = physicsObject.IsClipping;
		IsDynamicGeometry = physicsObject.IsDynamic;
		IsIgnored = physicsObject.IsIgnored;
		IsProjectionCollidable = physicsObject.IsProjectionCollidable;
		IsPushable = physicsObject.IsPushable;
		IsRegisteringIgnoredCollisions = physicsObject.IsRegisteringIgnoredCollisions;
		IsStatic = physicsObject.IsStatic;
		Size = physicsObject.Size;
		SlopeClimbCoefficient = physicsObject.SlopeClimbCoefficient;
		Speed = physicsObject.Speed;
		UniqueID = physicsObject.UniqueID;
		UnitCollider = physicsObject.UnitCollider;
		VirtualPosition = physicsObject.VirtualPosition;
	}

	#endregion
}
