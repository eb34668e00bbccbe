using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines the persisted vehicle state
    /// </summary>
    public class PersistedVehicleState : IUniqueID
    {
        /// <summary>
        /// Gets or sets the character model
        /// </summary>
        public CharacterModel CharacterModel { get; set; }

        /// <summary>
        /// Gets or sets the idle character model
        /// </summary>
        public CharacterModel IdleCharacterModel { get; set; }

        /// <summary>
        /// Gets or sets whether the model ignores collision
        /// </summary>
        public bool IgnoresCollision { get; set; }

        /// <summary>
        /// Gets or sets whether the model ignores gravity
        /// </summary>
        public bool IgnoresGravity { get; set; }

        /// <summary>
        /// Gets or sets whether the model ignores obstacles
        /// </summary>
        public bool IgnoresObstacles { get; set; }

        /// <summary>
        /// Gets or sets whether or not this element is clipping
        /// </summary>
        public bool IsClipping { get; set; }

        /// <summary>
        /// Gets or sets whether or not this object is pushable
        /// </summary>
        public bool IsPushable { get; set; }

        /// <summary>
        /// Gets or sets whether this character ignores collision objects in the constructor
        /// </summary>
        public bool IsRegisteringIgnoredCollisions { get; set; }

        /// <summary>
        /// Gets or sets whether or not it is tile tag restrictive
        /// </summary>
        public bool IsTileTagRestrictive { get; set; }

        /// <summary>
        /// Gets or sets the map id
        /// </summary>
        public int MapID { get; set; }

        /// <summary>
        /// Gets or sets the tile position
        /// </summary>
        public Vector3D Position { get; set; }

        /// <summary>
        /// The reference index
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Gets or sets the current speed multiplier
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// Gets or sets the tile tags
        /// </summary>
        public HashSet<int> TileTags { get; set; } = new HashSet<int>();

        /// <summary>
        /// Gets or sets the unique identifier
        /// </summary>
        public Guid UniqueID { get; set; }

        /// <summary>
        /// Loads the persisted vehicle state
        /// </summary>
        public Models.Maps.PersistedVehicle Load() => new Models.Maps.PersistedVehicle()
        {
            CharacterModel = CharacterModel.Duplicate(),
            IdleCharacterModel = IdleCharacterModel.Duplicate(),
            IgnoresCollision = IgnoresCollision,
            IgnoresGravity = IgnoresGravity,
            IsClipping = IsClipping,
            IgnoresObstacles = IgnoresObstacles,
            IsPushable = IsPushable,
            IsRegisteringIgnoredCollisions = IsRegisteringIgnoredCollisions,
            IsTileTagRestrictive = IsTileTagRestrictive,
            MapID = MapID,
            Position = Position,
            ReferenceIndex = ReferenceIndex,
            Speed = Speed,
            TileTags = new HashSet<int>(TileTags),
            UniqueID = UniqueID
        };
    }
}
