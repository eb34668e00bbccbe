using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Agents.Maps
{
    /// <summary>
    /// Represents a pathfinder agent.
    /// </summary>
    public interface IPathFinder : ICoreInterface, IDisposable
    {
        /// <summary>
        /// Retrieve the final effective heuristic from the source to the destination.
        /// </summary>
        /// <param name="source">The source coordinate of the heuristic check.</param>
        /// <param name="destination">The destination coordinate of the heuristic check.</param>
        /// <returns>The maximum effective discrepancy between the two vectors.</returns>
        float Heuristic(Vector3D source, Vector3D destination);

        /// <summary>
        /// Resets the pathfinder.
        /// </summary>
        void Reset();

        /// <summary>
        /// Executes a route search from a starting coordinate, to a destination coordinate.
        /// </summary>
        /// <param name="physicsObject">The physics object reference for this search.</param>
        /// <param name="start">The starting coordinate.</param>
        /// <param name="destination">The destination coordinate.</param>
        /// <param name="ignoredCoordinates">All of the coordinates the route will purposefully avoid.</param>
        /// <returns>A collection of coordinates representing the fastest route using the A-Star pathfinding algorithm.</returns>
        List<Vector3D> Search(IPhysicsObject physicsObject, Vector3D start, Vector3D destination, List<Vector3D> ignoredCoordinates = null);

        /// <summary>
        /// Sets up the pathfinder to search through a map.
        /// </summary>
        /// <param name="map">The map to search through.</param>
        void Setup(Map map);
    }
}
