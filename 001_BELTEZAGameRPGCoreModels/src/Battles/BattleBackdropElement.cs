using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    /// <summary>
    ///     Defines a battle backdrop element.
    /// </summary>
    public class BattleBackdropElement : Observable
    {
        #region Private Fields

        /// <summary>
        /// White is the default mask, so an element that is never tinted keeps its own colors.
        /// </summary>
        private Color colorMask = Color.White;
        private string image;
        /// <summary>
        /// Elements default to relative placement; the Relative values then apply and the Pixel
        /// values are left at zero.
        /// </summary>
        private bool isRelative = true;
        private string name;
        private int pixelHeight;
        private int pixelWidth;
        private int pixelX;
        private int pixelY;
        /// <summary>
        /// Relative width and height default to 1.0, a full-size element, while relative X and Y
        /// default to 0.
        /// </summary>
        private float relativeHeight = 1.0f;
        private float relativeWidth = 1.0f;
        private float relativeX;
        private float relativeY;
        /// <summary>
        /// A sprite object exists from the start so Sprite can be read without a null check even
        /// when UseSprite is false.
        /// </summary>
        private CharacterModel sprite = new();
        /// <summary>
        /// Off by default, so Image is the picture used unless this is switched on.
        /// </summary>
        private bool useSprite = false;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets/sets a color of the element.
        /// </summary>
        public Color ColorMask
        {
            get => colorMask;
            set => UpdateProperty(ref colorMask, value);
        }

        /// <summary>
        ///     Gets/sets the filename of the element's image to use. 
        /// </summary>
        public string Image
        {
            get => image;
            set => UpdateProperty(ref image, value);
        }

        /// <summary>
        ///     Gets/sets whether the element is using relative position.
        /// </summary>
        public bool IsRelative
        {
            get => isRelative;
            set => UpdateProperty(ref isRelative, value);
        }

        /// <summary>
        ///     Gets/sets the name of this element.
        /// </summary>
        public string Name
        {
            get => name;
            set => UpdateProperty(ref name, value);
        }

        /// <summary>
        ///     Gets/sets the pixel height.
        /// </summary>
        public int PixelHeight
        {
            get => pixelHeight;
            set => UpdateProperty(ref pixelHeight, value);
        }

        /// <summary>
        ///     Gets/sets the pixel width.
        /// </summary>
        public int PixelWidth
        {
            get => pixelWidth;
            set => UpdateProperty(ref pixelWidth, value);
        }

        /// <summary>
        ///     Gets/sets the X-coordinate in pixels for the element.
        /// </summary>
        public int PixelX
        {
            get => pixelX;
            set => UpdateProperty(ref pixelX, value);
        }

        /// <summary>
        ///     Gets/sets the Y-coordinate in pixels for the element.
        /// </summary>
        public int PixelY
        {
            get => pixelY;
            set => UpdateProperty(ref pixelY, value);
        }

        /// <summary>
        ///     Gets/sets the relative height for the element.
        /// </summary>
        public float RelativeHeight
        {
            get => relativeHeight;
            set => UpdateProperty(ref relativeHeight, value);
        }

        /// <summary>
        ///     Gets/sets the relative width for the element.
        /// </summary>
        public float RelativeWidth
        {
            get => relativeWidth;
            set => UpdateProperty(ref relativeWidth, value);
        }

        /// <summary>
        ///     Gets/sets the X-coordinate relative to the screen width for the element.
        /// </summary>
        public float RelativeX
        {
            get => relativeX;
            set => UpdateProperty(ref relativeX, value);
        }

        /// <summary>
        ///     Gets/sets the Y-coordinate relative to the screen width for the element.
        /// </summary>
        public float RelativeY
        {
            get => relativeY;
            set => UpdateProperty(ref relativeY, value);
        }

        /// <summary>
        ///     Gets/sets the sprite used for the element.
        /// </summary>
        public CharacterModel Sprite
        {
            get => sprite;
            set => UpdateProperty(ref sprite, value);
        }

        /// <summary>
        ///     Gets/sets whether or not to use the defined sprite as the element's image. 
        /// </summary>
        public bool UseSprite
        {
            get => useSprite;
            set => UpdateProperty(ref useSprite, value);
        }

        #endregion
    }
}
