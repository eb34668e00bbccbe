using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A vehicle owned by the party: where it was left and the physics settings and models its
    /// actor is built with.
    /// </summary>
    public class PersistedVehicle : IUniqueID
    {
        /// <summary>
        /// Gets or sets the character model shown while the vehicle is ridden
        /// </summary>
        public CharacterModel CharacterModel { get; set; }

        /// <summary>
        /// Gets or sets the character model shown while the vehicle is empty
        /// </summary>
        public CharacterModel IdleCharacterModel { get; set; }

        /// <summary>
        /// Gets or sets whether the vehicle ignores collision
        /// </summary>
        public bool IgnoresCollision { get; set; }

        /// <summary>
        /// Gets or sets whether the vehicle ignores gravity
        /// </summary>
        public bool IgnoresGravity { get; set; }

        /// <summary>
        /// Gets or sets whether the vehicle ignores obstacles
        /// </summary>
        public bool IgnoresObstacles { get; set; }

        /// <summary>
        /// Gets or sets whether or not the vehicle is clipping
        /// </summary>
        public bool IsClipping { get; set; }

        /// <summary>
        /// Gets or sets whether or not the vehicle is pushable
        /// </summary>
        public bool IsPushable { get; set; }

        /// <summary>
        /// Gets or sets whether ignored collisions are recorded
        /// </summary>
        public bool IsRegisteringIgnoredCollisions { get; set; }

        /// <summary>
        /// Gets or sets whether only the tile tags in <see cref="TileTags"/> can be crossed
        /// </summary>
        public bool IsTileTagRestrictive { get; set; }

        /// <summary>
        /// Gets or sets the id of the map the vehicle is on
        /// </summary>
        public int MapID { get; set; }

        /// <summary>
        /// Gets or sets the position
        /// </summary>
        public Vector3D Position { get; set; }

        /// <summary>
        /// Gets or sets the index into the vehicle database
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Gets or sets the speed multiplier
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// Gets or sets the tile tags the vehicle may cross
        /// </summary>
        public HashSet<int> TileTags { get; set; } = new HashSet<int>();

        /// <summary>
        /// Gets or sets the unique identifier, shared with the vehicle's actor
        /// </summary>
        public Guid UniqueID { get; set; }
    }
}
