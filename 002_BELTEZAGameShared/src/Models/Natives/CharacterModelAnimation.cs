/*
 * Describes one character animation as observable settings: either a model animation referenced by
 * name, or a sprite strip given by frame offset, frame count and duration. Every setter goes
 * through UpdateProperty. IsModel and IsSprite share one backing flag, so setting either one
 * raises a change for both names. GetFromCharacterModel applies these settings to a duplicate of a
 * given character model and converts frame-unit offsets into a pixel region using that model's
 * frame size.
 */
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Natives
{
    public class CharacterModelAnimation : Observable
    {
        #region Backing Variables

        private string modelAnimationName;
        private string name;
        private Point2D spriteFrameOffset;
        private bool spriteOrientedAroundCenter;

        #endregion Backing Variables

        #region Primary Properties

        public bool IsAnimationLooping { get => isAnimationLooping; set => UpdateProperty(ref isAnimationLooping, value); }

        public bool IsModel 
        { 
            get => isModel;
            // Raises IsSprite as well, because IsSprite is just the inverse of this flag.
            set => UpdateProperty(ref isModel, value, nameof(IsModel), nameof(IsSprite));
        }

        /// <summary>
        /// Left out of both JSON serializers, since its value is fully derived from isModel and
        /// would otherwise be written twice.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsSprite 
        { 
            get => !isModel;
            set => UpdateProperty(ref isModel, !value, nameof(IsSprite), nameof(IsModel));
        }

        public string ModelAnimationName { get => modelAnimationName; set => UpdateProperty(ref modelAnimationName, value); }

        public string Name { get => name; set => UpdateProperty(ref name, value); }

        public int SpriteDuration { get => spriteDuration; set => UpdateProperty(ref spriteDuration, value); }

        public Point2D SpriteFrameOffset { get => spriteFrameOffset; set => UpdateProperty(ref spriteFrameOffset, value); }

        public int SpriteFrames { get => spriteFrames; set => UpdateProperty(ref spriteFrames, value); }

        public bool SpriteOrientedAroundCenter { get => spriteOrientedAroundCenter; set => UpdateProperty(ref spriteOrientedAroundCenter, value); }

        #endregion Primary Properties

        #region Default Values

        /// <summary>
        /// Defaults mean a new animation is a non-looping sprite of one frame that lasts one unit.
        /// </summary>
        private bool isAnimationLooping = false;
        private bool isModel = false;
        private int spriteDuration = 1;
        private int spriteFrames = 1;

        #endregion Default Values

        #region Public Methods

        /// <summary>
        /// Returns null for a null input. Otherwise the result is a duplicate carrying this
        /// animation's settings, and the input model is not assigned to.
        /// </summary>
        public CharacterModel GetFromCharacterModel(CharacterModel characterModel)
        {
            if (characterModel != null)
            {
                CharacterModel model = characterModel.Duplicate();

                // Frame size comes from the input model. For example, offset (2,1), 4 frames, a
                // 32×48 frame and an orientation that casts to 3 give a region at (64,48) sized
                // 128×144.
                int spriteWidth = characterModel.SpriteFrameWidth;
                int spriteHeight = characterModel.SpriteFrameHeight;

                model.IsCycling = IsAnimationLooping;
                
                // CharacterModel stores its sprite frame region in pixels.
                model.SpriteRegion = new Rectangle2D(SpriteFrameOffset.X * spriteWidth, SpriteFrameOffset.Y * spriteHeight, SpriteFrames * spriteWidth, (int)characterModel.SpriteOrientation * spriteHeight);
                model.SpriteDuration = SpriteDuration;
                model.SpriteOrientation = characterModel.SpriteOrientation;
                model.SpriteOrientedAroundCenter = SpriteOrientedAroundCenter;
                model.SpriteFrames = SpriteFrames;

                return model;
            }

            return null;
        }

        #endregion Public Methods
    }
}
