/*
 * Describes an image element that can render either as a sprite or as a static picture, and builds
 * the matching control when asked. Generate picks the control type: a sprite control when the
 * sprite model has a name or a template sprite is requested, and a picture control otherwise. Both
 * branches take the same placement from GetScreenRectangle and copy the same mask, alignment, hue
 * and linking flags. The setters keep the two template switches from both being on, and Duplicate
 * copies through a serialize and deserialize round trip.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    [JsonTypeRegistry(typeof(PictureUserInterfaceElement), typeof(UserInterfaceElement))]
    public class PictureUserInterfaceElement : UserInterfaceElement, ITemplatableUserInterfaceElement
    {
        private Color colorMask = Color.White;
        private Alignment horizontalAlignment;
        private float hueShift;
        private string image;
        /// <summary>
        /// Starts as an empty model rather than null, so Sprite?.Name in Generate reads whatever
        /// name the model holds, and with no name set the element falls through to the picture
        /// branch.
        /// </summary>
        private CharacterModel sprite = new CharacterModel();
        /// <summary>
        /// On by default, so a new picture fills its screen rectangle unless this is turned off.
        /// </summary>
        private bool stretchToDimensions = true;
        private string templateSprite;
        private bool useTemplateImage = false;
        private bool useTemplateSprite = false;
        private Alignment verticalAlignment;
        #region Public Constructors

        public PictureUserInterfaceElement() { }

        #endregion Public Constructors

        #region Public Properties
        public Color ColorMask { get => colorMask; set => UpdateProperty(ref colorMask, value); }

        public Alignment HorizontalAlignment { get => horizontalAlignment; set => UpdateProperty(ref horizontalAlignment, value); }

        public float HueShift { get => hueShift; set => UpdateProperty(ref hueShift, value); }

        public string Image { get => image; set => UpdateProperty(ref image, value); }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string ElementName => "Picture";

        public CharacterModel Sprite { get => sprite; set => UpdateProperty(ref sprite, value); }

        public bool StretchToDimensions { get => stretchToDimensions; set => UpdateProperty(ref stretchToDimensions, value); }

        public string TemplateSprite { get => templateSprite; set => UpdateProperty(ref templateSprite, value); }

        /// <summary>
        /// Turning one template switch on turns the other off, and turning it off leaves the other
        /// alone. The nested set does not bounce back: setting UseTemplateSprite to false does
        /// change it, but its setter only acts when the new value is true.
        /// </summary>
        public bool UseTemplateImage { get => useTemplateImage; set { if (UpdateProperty(ref useTemplateImage, value) && UseTemplateImage) { UseTemplateSprite = false; } } }
        public bool UseTemplateSprite { get => useTemplateSprite; set { if (UpdateProperty(ref useTemplateSprite, value) && UseTemplateSprite) { UseTemplateImage = false; } } }

        public Alignment VerticalAlignment { get => verticalAlignment; set => UpdateProperty(ref verticalAlignment, value); }
        #endregion Public Properties

        #region Public Methods

        public override UserInterfaceElement Duplicate()
        {
            return this.Serialize().Deserialize<PictureUserInterfaceElement>();
        }

        public override IControl Generate(Rectangle2D resolution, object context = null)
        {
            var screenRectangle = GetScreenRectangle(resolution);

            // Example: Sprite.Name "hero" gives a sprite control. An empty name, or a null Sprite,
            // with UseTemplateSprite false gives a picture control. UseTemplateSprite true gives a
            // sprite control whatever the name. UseTemplateImage is read only in the picture
            // branch.
            if (!string.IsNullOrEmpty(Sprite?.Name) || UseTemplateSprite)
            {
                var sprite = GameAgent.Composer.CreateNew<ISpriteControl>();

                sprite.ColorMask = ColorMask;
                sprite.Height = screenRectangle.Height;
                sprite.HorizontalAlignment = HorizontalAlignment;
                sprite.HueShift = HueShift;
                sprite.UniqueID = ID;
                sprite.IsInDesignMode = GameAgent.IsEmbedded;
                sprite.IsLinkedToSelectionContext = IsLinkedToSelectionContext;
                sprite.IsLinkedToUserInterfaceContext = IsLinkedToUserInterfaceContext;
                // Both branches copy IsVisible from the element.
                sprite.IsVisible = IsVisible;
                sprite.StretchToDimensions = StretchToDimensions;
                sprite.VerticalAlignment = VerticalAlignment;
                sprite.Width = screenRectangle.Width;
                sprite.X = screenRectangle.X;
                sprite.Y = screenRectangle.Y;
                sprite.Context = context;

                if (UseTemplateSprite)
                {
                    sprite.TemplatedValue = TemplateSprite;
                }
                else
                {
                    sprite.Image.Source = Sprite?.Name;
                    // Adds the model's own hue shift to the element's shift, which was assigned
                    // above, so an element shift of 0.2 and a model shift of 0.1 give 0.3.
                    sprite.HueShift += Sprite?.HueShift ?? 0;
                    sprite.Pattern = Sprite?.GenerateSpritePattern();
                }

                return sprite;
            }
            else
            {
                var picture = GameAgent.Composer.CreateNew<IPictureControl>();

                picture.ColorMask = ColorMask;
                picture.Height = screenRectangle.Height;
                picture.HorizontalAlignment = HorizontalAlignment;
                picture.HueShift = HueShift;
                picture.UniqueID = ID;
                picture.IsInDesignMode = GameAgent.IsEmbedded;
                picture.IsLinkedToSelectionContext = IsLinkedToSelectionContext;
                picture.IsLinkedToUserInterfaceContext = IsLinkedToUserInterfaceContext;
                picture.IsVisible = IsVisible;
                picture.StretchToDimensions = StretchToDimensions;
                picture.VerticalAlignment = VerticalAlignment;
                picture.Width = screenRectangle.Width;
                picture.X = screenRectangle.X;
                picture.Y = screenRectangle.Y;
                picture.Context = context;

                // When templated, Image is handed to the control as TemplatedValue instead of as
                // an image source, so the same string serves both uses.
                if (UseTemplateImage)
                {
                    picture.TemplatedValue = Image;
                }
                else
                {
                    picture.Image.Source = Image;
                }

                return picture;
            }
        }

        #endregion Public Methods
    }
}
