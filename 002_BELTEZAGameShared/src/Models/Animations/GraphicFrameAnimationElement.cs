/*
 * Describes one tinted, scaled and translated sprite frame cut from a texture source and region.
 * Its plain properties serialize to JSON; the split X/Y/Z accessors and the Texture adapter are
 * excluded. Generate builds a GraphicFrameAnimationElementInstance, which copies these values and
 * loads the texture by source when it is created, so later edits here do not reach an instance
 * already made. Tween fills the gap to a later frame with new elements whose colour, scale, region
 * and translation are interpolated.
 */
namespace BELTEZA.Game.Shared.Models.Animations
{
    using BELTEZA.Game.Shared.Models.Agents;
    using BELTEZA.Game.Shared.Models.Natives;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines a graphic frame animation.
    /// </summary>
    public class GraphicFrameAnimationElement : AnimationElement
    {
        /// <summary>
        /// Specifies the color to tint the graphic.
        /// </summary>
        public Color ColorMask
        {
            get => this.colorMask;
            set => this.UpdateProperty(ref this.colorMask, value);
        }
        private Color colorMask = Color.White;

        /// <summary>
        /// Gets or sets the rotation of the graphic, if any.
        /// </summary>
        /// <remarks>
        /// As of this writing, rotation is not honored at runtime.
        /// </remarks>
        public float Rotation
        {
            get => this.rotation;
            set => this.UpdateProperty(ref this.rotation, value);
        }
        private float rotation;

        /// <summary>
        /// Gets or sets the scale of the graphic frame animation element.
        /// </summary>
        public Vector2D Scale
        {
            get => this.scale;
            set => this.UpdateProperty(ref this.scale, value);
        }
        private Vector2D scale = Vector2D.One;

        [JsonIgnore]
        public float ScaleX
        {
            get => this.scale.X;
            set
            {
                // Writes the backing field directly instead of going through Scale, rebuilding the
                // vector with only X changed. The change notice is then raised under the Scale
                // name, so listeners bound to Scale see the new value; no notice is raised for
                // ScaleX itself.
                this.scale = new Vector2D(value, this.scale.Y);

                this.RaisePropertyChanged(nameof(this.Scale));
            }
        }

        [JsonIgnore]
        public float ScaleY
        {
            get => this.scale.Y;
            set
            {
                // Same pattern as ScaleX: Y is replaced, X is kept, and the notice is raised for
                // Scale.
                this.scale = new Vector2D(this.scale.X, value);

                this.RaisePropertyChanged(nameof(this.Scale));
            }
        }

        /// <summary>
        /// Gets or sets the texture of the graphic frame animation element.
        /// </summary>
        [JsonIgnore]
        public CharacterModel Texture
        {
            // Builds a new CharacterModel on every read: a single-frame sprite whose name and
            // region mirror TextureSource and TextureRegion, with a scale of (Scale.X, Scale.Y,
            // 0). Editing the returned object does not change this element; only assigning it back
            // through the setter does.
            get => new CharacterModel
            {
                IsModel = false,
                IsCycling = false,
                Name = this.TextureSource,
                Scale = Vector3D.Zero.Translate(this.Scale.X, this.Scale.Y, 0),
                SpriteDuration = 0,
                SpriteFrames = 1,
                SpriteLayers = null,
                SpriteOrientation = DirectionOrientation.None,
                SpriteRegion = this.TextureRegion,
                SpriteOrientedAroundCenter = false,
                UseSpriteLayers = false
            };
            set
            {
                // A null assignment is ignored. Otherwise Scale takes only the model's X and Y and
                // drops Z, and the region and name become TextureRegion and TextureSource, each
                // raising its own change notice.
                if (value != null)
                {
                    this.Scale = new Vector2D(value.Scale.X, value.Scale.Y);
                    this.TextureRegion = value.SpriteRegion;
                    this.TextureSource = value.Name;
                }
            }
        }

        public Rectangle2D TextureRegion
        {
            get => this.textureRegion;
            set => this.UpdateProperty(ref this.textureRegion, value);
        }
        private Rectangle2D textureRegion;

        public string TextureSource
        {
            get => this.textureSource;
            set => this.UpdateProperty(ref this.textureSource, value);
        }
        private string textureSource;

        /// <summary>
        /// Gets or sets the translation of the graphic frame animation element.
        /// </summary>
        public Vector3D Translation
        {
            get => this.translation;
            set => this.UpdateProperty(ref this.translation, value);
        }
        private Vector3D translation = Vector3D.Zero;

        [JsonIgnore]
        public float TranslationX
        {
            get => this.Translation.X;
            // Unlike ScaleX, these go through the Translation property, so each edit is raised
            // under Translation and the other two components carry over unchanged.
            set => this.Translation = new Vector3D(value, this.Translation.Y, this.Translation.Z);
        }

        [JsonIgnore]
        public float TranslationY
        {
            get => this.Translation.Y;
            set => this.Translation = new Vector3D(this.Translation.X, value, this.Translation.Z);
        }

        [JsonIgnore]
        public float TranslationZ
        {
            get => this.Translation.Z;
            set => this.Translation = new Vector3D(this.Translation.X, this.Translation.Y, value);
        }

        /// <see cref="AnimationElement"/>
        public override bool IsTweenable => true;

        public GraphicFrameAnimationElement() : base()
        {
            // Default name given to new graphic elements.
            this.Name = "Graphic";
        }

        /// <see cref="AnimationElement"/>
        public override AnimationElementInstance Generate(Func<Camera> cameraCallback, AnimationInstance animationInstance, bool useScreenCoordinates = false) => new GraphicFrameAnimationElementInstance(this, cameraCallback, animationInstance) { UseScreenCoordinates = useScreenCoordinates };

        /// <see cref="AnimationElement"/>
        public override AnimationElement[] Tween(AnimationElement target, int frames, float rate)
        {
            var results = new List<AnimationElement>();

            // The interpolation below reads target's values, so callers must pass a
            // GraphicFrameAnimationElement.
            var graphic = target as GraphicFrameAnimationElement;
            // Builds frames 1 through frames and never frame 0, so this element itself is not in
            // the result; frame n uses the amount rate × n. With rate 0.25 and frames 3 the
            // amounts are 0.25, 0.5 and 0.75. TextureSource is copied from this element rather
            // than the target, and Rotation stays at its default in every generated frame.
            for (var frame = 1; frame <= frames; frame++)
            {
                results.Add(new GraphicFrameAnimationElement
                {
                    ColorMask = this.ColorMask.Interpolate(graphic.ColorMask, rate * frame),

                    Scale = this.Scale.Interpolate(graphic.Scale, rate * frame),

                    TextureSource = this.TextureSource,
                    TextureRegion = this.TextureRegion.Interpolate(graphic.textureRegion, rate * frame),
                    
                    Translation = this.Translation.Interpolate(graphic.Translation, rate * frame)
                });
            }

            return results.ToArray();
        }
    }
}
