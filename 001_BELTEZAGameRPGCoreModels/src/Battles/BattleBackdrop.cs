using BELTEZA.Game.RPGCore.Models.Battles.BattleConditions;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    /// <summary>
    ///     Defines a backdrop for a battle. 
    /// </summary>
    public class BattleBackdrop : Observable
    {
        #region Private Fields

        /// <summary>
        /// Each collection starts empty rather than null, so readers can enumerate without null
        /// checks until a setter assigns null.
        /// </summary>
        private BulkObservableCollection<BattleBackdropElement> backgroundElements = new();
        /// <summary>
        /// The nullable camera values are optional; null means the backdrop does not supply that
        /// camera setting.
        /// </summary>
        private float? cameraFieldOfView;
        private float? cameraPitch;
        private float? cameraRelativeDistance;
        private float? cameraRenderDistance;
        private bool cameraResetToDefault;
        private float? cameraRoll;
        private float? cameraScale;
        private float? cameraYaw;
        private BulkObservableCollection<Vector3D> enemyPositions = new();
        private BulkObservableCollection<BattleBackdropElement> foregroundElements = new();
        private BulkObservableCollection<Vector3D> heroPositions = new();
        private int mapID;
        private string name;
        /// <summary>
        /// Rotation defaults to zero so an unrotated backdrop needs no explicit value.
        /// </summary>
        private Vector3D rotation = Vector3D.Zero;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets/sets the battle backdrop elements for the background portion of this backdrop.
        /// </summary>
        public BulkObservableCollection<BattleBackdropElement> BackgroundElements
        {
            get => backgroundElements;
            // Setting goes through UpdateProperty so observers are told of the change; replacing
            // the whole collection raises a notice for this property, separate from item changes
            // inside the collection.
            set => UpdateProperty(ref backgroundElements, value);
        }

        /// <summary>
        ///     Gets/sets an optional amount of field of view to use for the camera during battles with this backdrop.
        /// </summary>
        public float? CameraFieldOfView
        {
            get => cameraFieldOfView;
            set => UpdateProperty(ref cameraFieldOfView, value);
        }

        /// <summary>
        ///     Gets/sets an optional pitch to use for the camera during battles with this backdrop.
        /// </summary>
        public float? CameraPitch
        {
            get => cameraPitch;
            set => UpdateProperty(ref cameraPitch, value);
        }

        /// <summary>
        ///     Gets/sets an optional relative distance to use for the camera during battles with this backdrop.
        /// </summary>
        public float? CameraRelativeDistance
        {
            get => cameraRelativeDistance;
            set => UpdateProperty(ref cameraRelativeDistance, value);
        }

        /// <summary>
        ///     Gets/sets an optional render distance to use for the camera during battles with this backdrop.
        /// </summary>
        public float? CameraRenderDistance
        {
            get => cameraRenderDistance;
            set => UpdateProperty(ref cameraRenderDistance, value);
        }

        /// <summary>
        ///     Gets/sets whether or not to reset the backdrop back to its default settings.
        /// </summary>
        public bool CameraResetToDefault
        {
            get => cameraResetToDefault;
            // Unlike the camera values this is a plain bool, so it is always either set or cleared
            // and never absent.
            set => UpdateProperty(ref cameraResetToDefault, value);
        }

        /// <summary>
        ///     Gets/sets an optional roll to use for the camera during battles with this backdrop.
        /// </summary>
        public float? CameraRoll
        {
            get => cameraRoll;
            set => UpdateProperty(ref cameraRoll, value);
        }

        /// <summary>
        ///     Gets/sets an optional scale to use for the camera during battles with this backdrop.
        /// </summary>
        public float? CameraScale
        {
            get => cameraScale;
            set => UpdateProperty(ref cameraScale, value);
        }

        /// <summary>
        ///     Gets/sets an optional yaw to use for the camera during battles with this backdrop.
        /// </summary>
        public float? CameraYaw
        {
            get => cameraYaw;
            set => UpdateProperty(ref cameraYaw, value);
        }

        /// <summary>
        ///     Gets/sets the enemy positions.
        /// </summary>
        public BulkObservableCollection<Vector3D> EnemyPositions
        {
            get => enemyPositions;
            set => UpdateProperty(ref enemyPositions, value);
        }

        /// <summary>
        ///     Gets/sets the battle backdrop elements for the foreground portion of this backdrop.
        /// </summary>
        public BulkObservableCollection<BattleBackdropElement> ForegroundElements
        {
            get => foregroundElements;
            set => UpdateProperty(ref foregroundElements, value);
        }

        /// <summary>
        ///     Gets/sets the hero positions.
        /// </summary>
        public BulkObservableCollection<Vector3D> HeroPositions
        {
            get => heroPositions;
            set => UpdateProperty(ref heroPositions, value);
        }

        /// <summary>
        ///     Gets/sets an optional map index for this backdrop to use during a battle. If set, this will override any map indices set by the map. 
        /// </summary>
        public int MapID
        {
            // Zero is the default here, since an int has no null state to mark an absent map
            // index.
            get => mapID;
            set => UpdateProperty(ref mapID, value);
        }

        /// <summary>
        ///     Gets/sets the name of this battle backdrop.
        /// </summary>
        public string Name
        {
            get => name;
            set => UpdateProperty(ref name, value);
        }

        /// <summary>
        ///     Gets/sets the rotation of this battle backdrop.
        /// </summary>
        public Vector3D Rotation
        {
            get => rotation;
            set => UpdateProperty(ref rotation, value);
        }

        #endregion
    }
}
