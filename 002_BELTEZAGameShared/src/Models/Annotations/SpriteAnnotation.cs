/*
 * Annotation template that shows a sprite taken from a CharacterModel, with optional fixed
 * dimensions. GetInstance builds a SpriteAnnotationInstance, which reads the sprite name, frame
 * pattern and hue shift from Sprite. That instance uses Width and Height only when
 * StretchToDimensions is true.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Annotations
{
    [JsonTypeRegistry(typeof(SpriteAnnotation), typeof(Annotation))]
    public class SpriteAnnotation : Annotation
    {
        #region Fields

        private int height = 1;
        private bool isSpriteCycling = true;
        /// <summary>
        /// The default sprite uses DirectionOrientation.None, and each instance generates its frame
        /// pattern from this model.
        /// </summary>
        private CharacterModel sprite = new CharacterModel()
        {
            SpriteOrientation = DirectionOrientation.None
        };
        private bool stretchToDimensions = false;
        private int width = 1;

        #endregion

        #region Constructor

        public SpriteAnnotation() : base()
        {
            Name = "Sprite";
        }

        #endregion

        #region Properties

        public int Height
        {
            get => height;
            set => UpdateProperty(ref height, value);
        }

        /// <summary>
        /// Copied to the instance pattern's IsRecycling. When this is false, and IsRecycling is
        /// also false, the instance can finish once the pattern sits on its last frame.
        /// </summary>
        public bool IsSpriteCycling
        {
            get => isSpriteCycling;
            set => UpdateProperty(ref isSpriteCycling, value);
        }

        public CharacterModel Sprite
        {
            get => sprite;
            set => UpdateProperty(ref sprite, value);
        }

        public bool StretchToDimensions
        {
            get => stretchToDimensions;
            set => UpdateProperty(ref stretchToDimensions, value);
        }

        public int Width
        {
            get => width;
            set => UpdateProperty(ref width, value);
        }

        #endregion

        #region Methods

        public override AnnotationInstance GetInstance(object container)
        {
            return new SpriteAnnotationInstance(this, container);
        }
        #endregion
    }

}
