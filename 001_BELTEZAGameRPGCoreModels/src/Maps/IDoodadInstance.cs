using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A Doodad placed within a map with customizations
    /// </summary>
    /// <seealso cref="IRenderedPhysicsObject"/>
    public interface IDoodadInstance : IRenderedPhysicsObject, IPhysicsObject, IPhysicsProperties, IPosition, IUniqueID, IDisposable, ICoreInterface
    {
        /// <summary>
        /// Gets the actual doodad
        /// </summary>
        Doodad Doodad { get; set; }
        /// <summary>
        /// Gets the reference to the doodad data
        /// </summary>
        DoodadReference DoodadReference { get; set; }
        /// <summary>
        /// Gets if the doodad instance is valid and referencing actual doodad data, otherwise it will be skipped
        /// </summary>
        bool IsValid { get; }
        /// <summary>
        /// Gets the map this doodad is a part of
        /// </summary>
        Map Map { get; set; }
        /// <summary>
        /// Gets or sets the doodad's custom scale
        /// </summary>
        Vector3D Scale { get; set; }
        /// <summary>
        /// Gets or sets the translation
        /// </summary>
        Vector3D Translation { get; set; }
        /// <summary>
        /// Sets up
        /// </summary>
        /// <param name="doodadReference">The doodad reference</param>
        /// <param name="map">The map</param>
        void Setup(DoodadReference doodadReference, Map map);
    }
}
