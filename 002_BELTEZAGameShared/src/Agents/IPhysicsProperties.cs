namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// A physics object's behavior property declaration
	/// </summary>
	public interface IPhysicsProperties
	{
		/// <summary>
		/// Gets or sets whether the object completely ignores collision or its recollection decisions.
		/// </summary>
		bool IgnoresCollision { get; set; }

		/// <summary>
		/// Gets or sets whether the object ignores gravity.
		/// </summary>
		bool IgnoresGravity { get; set; }

		/// <summary>
		/// Gets or sets whether the object ignores obstacles.
		/// </summary>
		bool IgnoresObstacles { get; set; }

		/// <summary>
		/// Gets or sets whether the object is clipping; in other words, <seealso cref="IPhysicsObject.IntendedMovement"/> is completely overriden and the object moves with physics.
		/// </summary>
		bool IsClipping { get; set; }

		/// <summary>
		/// Gets or sets whether external entities are able to push this object around.
		/// </summary>
		bool IsPushable { get; set; }

		/// <summary>
		/// Gets or sets whether any ignored collisions are recorded in <see cref="IPhysicsObject.CollisionTypesIgnored"/>.
		/// </summary>
		bool IsRegisteringIgnoredCollisions { get; set; }
	}
}
