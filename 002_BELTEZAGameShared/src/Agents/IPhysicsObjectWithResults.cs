using BELTEZA.Game.Shared.Models.Agents;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// A physics object with a provided results structure for <seealso cref="PhysicsAgent"/> simulations.
	/// </summary>
	public interface IPhysicsObjectWithResults : IPhysicsObject, IPhysicsProperties
	{
		/// <summary>
		/// Gets the evaluated physics results.
		/// </summary>
		PhysicsObjectResult PhysicsResults { get; }
	}
}
