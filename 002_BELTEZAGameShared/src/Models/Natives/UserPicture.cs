using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// A picture shown on screen by the picture commands and kept by the user interface controller.
    /// </summary>
    public class UserPicture
    {
        #region Fields

        private TextureResource texture;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the color the picture is multiplied with.
        /// </summary>
        public Color ColorMask { get; set; }

        /// <summary>
        /// Gets or sets the drawn height; null draws the image's sprite frame height.
        /// </summary>
        public float? Height { get; set; }

        /// <summary>
        /// Gets or sets the hue shift.
        /// </summary>
        public float HueShift { get; set; }

        /// <summary>
        /// Gets or sets the image drawn.
        /// </summary>
        public CharacterModel Image { get; set; }

        /// <summary>
        /// Gets or sets whether the picture stays when the scene changes.
        /// </summary>
        public bool IsStatic { get; set; }

        /// <summary>
        /// Gets or sets the opacity, from <c>0.0</c> to <c>1.0</c>.
        /// </summary>
        public float Opacity { get; set; }

        /// <summary>
        /// Gets or sets the screen position.
        /// </summary>
        public Vector2D Position { get; set; }

        /// <summary>
        /// Gets or sets whether the picture is drawn on the user interface layer rather than the scene.
        /// </summary>
        public bool RendersOnUserInterface { get; set; }

        /// <summary>
        /// Gets or sets the rotation in radians.
        /// </summary>
        public float Rotation { get; set; }

        /// <summary>
        /// Gets or sets the horizontal and vertical scale.
        /// </summary>
        public Vector2D Scale { get; set; }

        /// <summary>
        /// Gets or sets the drawn width; null draws the image's sprite frame width.
        /// </summary>
        public float? Width { get; set; }

        /// <summary>
        /// Gets the texture of the image, loaded when the picture is first drawn.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public TextureResource Texture => texture ??= new TextureResource(Image.Name);

        #endregion
    }
}
