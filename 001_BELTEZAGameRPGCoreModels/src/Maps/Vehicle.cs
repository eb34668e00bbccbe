using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A vehicle of the vehicle database: how it is boarded and left, how it moves and what it
    /// shows. Each vehicle the party owns is a <see cref="PersistedVehicle"/> built from it.
    /// </summary>
    public class Vehicle : Observable, IPhysicsProperties
    {
        private Script afterEnterScript = new Script();
        private CharacterModel characterModel = new CharacterModel();
        private Interaction enterInteraction;
        private Interaction exitInteraction;
        private CharacterModel idleCharacterModel = new CharacterModel();
        private bool ignoresCollision;
        private bool ignoresGravity;
        private bool ignoresObstacles;
        private bool isCharacterVisible;
        private bool isClipping;
        private bool isPushable;
        private bool isRegisteringIgnoredCollisions;
        private bool isTileTagRestrictive;
        private float speed = 1;
        private HashSet<int> tileTags = new HashSet<int>();
        private bool useCaterpillarSystem;
        private bool useCustomMusic;

        /// <summary>
        /// Gets or sets the script run after the passengers have boarded; it is replayed when a
        /// deboarding is cancelled.
        /// </summary>
        public Script AfterEnterScript
        {
            get => afterEnterScript;
            set => UpdateProperty(ref afterEnterScript, value);
        }

        /// <summary>
        /// Gets or sets the character model shown while the vehicle is ridden.
        /// </summary>
        public CharacterModel CharacterModel
        {
            get => characterModel;
            set => UpdateProperty(ref characterModel, value);
        }

        /// <summary>
        /// Gets or sets the interaction that must hold for the party to board; null means the
        /// vehicle cannot be boarded.
        /// </summary>
        public Interaction EnterInteraction
        {
            get => enterInteraction;
            set => UpdateProperty(ref enterInteraction, value);
        }

        /// <summary>
        /// Gets or sets the interaction that must hold for the passengers to leave; null means they
        /// cannot leave.
        /// </summary>
        public Interaction ExitInteraction
        {
            get => exitInteraction;
            set => UpdateProperty(ref exitInteraction, value);
        }

        /// <summary>
        /// Gets or sets the character model shown while the vehicle is empty.
        /// </summary>
        public CharacterModel IdleCharacterModel
        {
            get => idleCharacterModel;
            set => UpdateProperty(ref idleCharacterModel, value);
        }

        /// <summary>
        /// Gets or sets whether the vehicle ignores collision.
        /// </summary>
        public bool IgnoresCollision
        {
            get => ignoresCollision;
            set => UpdateProperty(ref ignoresCollision, value);
        }

        /// <summary>
        /// Gets or sets whether the vehicle ignores gravity.
        /// </summary>
        public bool IgnoresGravity
        {
            get => ignoresGravity;
            set => UpdateProperty(ref ignoresGravity, value);
        }

        /// <summary>
        /// Gets or sets whether the vehicle ignores obstacles.
        /// </summary>
        public bool IgnoresObstacles
        {
            get => ignoresObstacles;
            set => UpdateProperty(ref ignoresObstacles, value);
        }

        /// <summary>
        /// Gets or sets whether the passengers stay visible while riding.
        /// </summary>
        public bool IsCharacterVisible
        {
            get => isCharacterVisible;
            set => UpdateProperty(ref isCharacterVisible, value);
        }

        /// <summary>
        /// Gets or sets whether the vehicle is clipping.
        /// </summary>
        public bool IsClipping
        {
            get => isClipping;
            set => UpdateProperty(ref isClipping, value);
        }

        /// <summary>
        /// Gets or sets whether other objects can push the vehicle.
        /// </summary>
        public bool IsPushable
        {
            get => isPushable;
            set => UpdateProperty(ref isPushable, value);
        }

        /// <summary>
        /// Gets or sets whether ignored collisions are recorded.
        /// </summary>
        public bool IsRegisteringIgnoredCollisions
        {
            get => isRegisteringIgnoredCollisions;
            set => UpdateProperty(ref isRegisteringIgnoredCollisions, value);
        }

        /// <summary>
        /// Gets or sets whether only the tags in <see cref="TileTags"/> can be crossed. When false,
        /// <see cref="TileTags"/> only lifts the block on special collision tags.
        /// </summary>
        public bool IsTileTagRestrictive
        {
            get => isTileTagRestrictive;
            set => UpdateProperty(ref isTileTagRestrictive, value);
        }

        /// <summary>
        /// Gets or sets the speed multiplier, applied on every axis.
        /// </summary>
        public float Speed
        {
            get => speed;
            set => UpdateProperty(ref speed, value);
        }

        /// <summary>
        /// Gets or sets the tile tags the vehicle may cross.
        /// </summary>
        public HashSet<int> TileTags
        {
            get => tileTags;
            set => UpdateProperty(ref tileTags, value);
        }

        /// <summary>
        /// Gets or sets whether the passengers follow the vehicle as a caterpillar when they leave.
        /// </summary>
        public bool UseCaterpillarSystem
        {
            get => useCaterpillarSystem;
            set => UpdateProperty(ref useCaterpillarSystem, value);
        }

        /// <summary>
        /// Gets or sets whether the vehicle plays its own music; the music playing before it is
        /// given back when the passengers leave.
        /// </summary>
        public bool UseCustomMusic
        {
            get => useCustomMusic;
            set => UpdateProperty(ref useCustomMusic, value);
        }

        /// <summary>
        /// Builds a new party-owned vehicle of this kind, with a new unique ID, placed on the given
        /// map. Models and tile tags are copies, so later edits of this vehicle do not reach it.
        /// </summary>
        /// <param name="referenceIndex">The index of this vehicle in the vehicle database.</param>
        /// <param name="mapID">The map the vehicle is placed on.</param>
        /// <param name="position">The position on that map.</param>
        public PersistedVehicle GeneratePersistedInstance(int referenceIndex, int mapID, Vector3D position) => new PersistedVehicle()
        {
            CharacterModel = CharacterModel.Duplicate(),
            IdleCharacterModel = IdleCharacterModel.Duplicate(),
            IgnoresCollision = IgnoresCollision,
            IgnoresGravity = IgnoresGravity,
            IgnoresObstacles = IgnoresObstacles,
            IsClipping = IsClipping,
            IsPushable = IsPushable,
            IsRegisteringIgnoredCollisions = IsRegisteringIgnoredCollisions,
            IsTileTagRestrictive = IsTileTagRestrictive,
            MapID = mapID,
            Position = position,
            ReferenceIndex = referenceIndex,
            Speed = Speed,
            TileTags = new HashSet<int>(TileTags),
            UniqueID = Guid.NewGuid()
        };
    }
}
