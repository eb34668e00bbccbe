namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Defines a sound effect by resource name, volume, pitch and pan.
    /// </summary>
    public class Sound : Observable
    {
        #region Fields

        private string name;

        private float pan = 0f;

        private float pitch = 0f;

        private float volume = 1f;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the sound resource name.
        /// </summary>
        public string Name
        {
            get => name;
            set => UpdateProperty(ref name, value);
        }

        /// <summary>
        /// Gets or sets the pan.
        /// </summary>
        public float Pan
        {
            get => pan;
            set => UpdateProperty(ref pan, value);
        }

        /// <summary>
        /// Gets or sets the pitch.
        /// </summary>
        public float Pitch
        {
            get => pitch;
            set => UpdateProperty(ref pitch, value);
        }

        /// <summary>
        /// Gets or sets the volume, from <c>0.0</c> to <c>1.0</c>.
        /// </summary>
        public float Volume
        {
            get => volume;
            set => UpdateProperty(ref volume, value);
        }

        #endregion
    }
}
