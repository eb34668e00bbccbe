/*
 * Carries a collision type number and a set of integer tags.
 */
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Agents
{
    public class PhysicsObjectResult
    {
        public int CollisionType { get; set; }

        public HashSet<int> Tags { get; } = new HashSet<int>();
    }
}
