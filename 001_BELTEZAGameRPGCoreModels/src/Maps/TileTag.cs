using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A tag that tiles carry through their collision types, limiting who can pass and playing
    /// animations on actors standing or moving on it.
    /// </summary>
    public class TileTag : Observable
    {
        #region Fields

        private int idleAnimation;
        private bool isSpecialCollisionType;
        private int movementAnimation;
        private bool useIdleAnimation;
        private bool useMovementAnimation;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the index into the database animations played while an actor stands on the tag.
        /// </summary>
        public int IdleAnimation
        {
            get => idleAnimation;
            set => UpdateProperty(ref idleAnimation, value);
        }

        /// <summary>
        /// Gets or sets whether only actors whose tile tags contain this tag can pass it.
        /// </summary>
        public bool IsSpecialCollisionType
        {
            get => isSpecialCollisionType;
            set => UpdateProperty(ref isSpecialCollisionType, value);
        }

        /// <summary>
        /// Gets or sets the index into the database animations played while an actor moves on the tag.
        /// </summary>
        public int MovementAnimation
        {
            get => movementAnimation;
            set => UpdateProperty(ref movementAnimation, value);
        }

        /// <summary>
        /// Gets or sets whether <see cref="IdleAnimation"/> is played.
        /// </summary>
        public bool UseIdleAnimation
        {
            get => useIdleAnimation;
            set => UpdateProperty(ref useIdleAnimation, value);
        }

        /// <summary>
        /// Gets or sets whether <see cref="MovementAnimation"/> is played.
        /// </summary>
        public bool UseMovementAnimation
        {
            get => useMovementAnimation;
            set => UpdateProperty(ref useMovementAnimation, value);
        }

        #endregion
    }
}
