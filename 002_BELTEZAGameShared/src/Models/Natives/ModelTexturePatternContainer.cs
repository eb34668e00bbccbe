using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Resources;
using System;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// A container for storing a pattern, and optionally a model and/or a texture.
    /// </summary>
    /// <typeparam name="TPattern">The type of <see cref="Pattern"/> to store.</typeparam>
    public class ModelTexturePatternContainer<TPattern> : IDisposable
        where TPattern : Pattern, new()
    {

        /// <summary>
        /// Gets the hue shift that should be applied to drawing.
        /// </summary>
        public float HueShift { get; private set; }

        /// <summary>
        /// The <see cref="ModelResource"/> that is used if <see cref="CharacterModel.IsModel"/> is <see langword="true" />.
        /// </summary>
        public ModelResource Model { get; private set; }

        /// <summary>
        /// Gets the <see cref="Pattern"/> used to draw the model with.
        /// </summary>
        public TPattern Pattern { get; private set; }

        /// <summary>
        /// The <see cref="TextureResource"/> that is used if <see cref="CharacterModel.IsSprite"/> is <see langword="true" />.
        /// </summary>
        public TextureResource Texture { get; private set; }

        public ModelTexturePatternContainer()
        {
            
        }

        public ModelTexturePatternContainer(CharacterModel characterModel)
        {
            Update(characterModel, null);
        }

        public void Dispose()
        {
            Model?.Dispose();
            Texture?.Dispose();
        }

        /// <summary>
        /// Updates the container from a <see cref="CharacterModel"/> with optional animation.
        /// </summary>
        /// <param name="characterModel">The character model.</param>
        /// <param name="characterModelAnimation">The character model animation.</param>
        public void Update(CharacterModel characterModel, CharacterModelAnimation characterModelAnimation = null)
        {
            CharacterModel effectiveModel = characterModel;

            if (effectiveModel != null && characterModelAnimation != null)
            {
                // The animation may produce a sprite region outside the texture currently loaded;
                // in that case the unanimated model is used instead. This check uses the texture
                // from the previous update.
                effectiveModel = characterModelAnimation.GetFromCharacterModel(characterModel);
                if (Texture != null && (effectiveModel.SpriteRegion.X > Texture.Width || effectiveModel.SpriteRegion.Y > Texture.Height))
                {
                    effectiveModel = characterModel;
                }
            }

            HueShift = effectiveModel?.HueShift ?? 0f;

            SpritePattern spritePattern = effectiveModel?.GenerateSpritePattern();

            if (spritePattern != null)
            {
                // If the generated sprite pattern is not a TPattern, this cast gives null, and the
                // Pattern.IsRecycling assignment below would throw.
                Pattern = spritePattern as TPattern;
            }
            else
            {
                Pattern = new TPattern();
            }

            if (characterModelAnimation != null)
            {
                Pattern.IsRecycling = characterModelAnimation.IsAnimationLooping;
            }

            // The old resources are disposed before new ones are created, so the container never
            // holds two sets of resources at once.
            Model?.Dispose();
            Model = null;

            Texture?.Dispose();
            Texture = null;

            // Model and sprite resources are chosen from the base characterModel, not from the
            // animated effectiveModel.
            if (characterModel?.IsModel ?? false)
            {
                Model = new ModelResource(characterModel.Name)
                {
                    BackfaceCullingMethod = (CullingMethod)characterModel.BackfaceCullingMethod
                };

                // The animation's own model animation is used only if the model defines it;
                // otherwise the model's default animation is used.
                if (!string.IsNullOrEmpty(characterModelAnimation?.ModelAnimationName) && Model?.Animations.ContainsItem(characterModelAnimation.ModelAnimationName) == true)
                {
                    Model?.SetAnimation(characterModelAnimation.ModelAnimationName);
                }
                else
                {
                    Model?.SetAnimation(characterModel.Animation);
                }
            }
            else if (characterModel?.IsSprite ?? false)
            {
                if (characterModel.UseSpriteLayers)
                {
                    Texture = GameAgent.Resources.GenerateSpriteLayerTexture(characterModel);
                }
                else
                {
                    Texture = new TextureResource(characterModel.Name);
                }
            }
        }

        /// <summary>
        /// Updates the container from an <see cref="TimeSpan" /> to update the texture and pattern animations.
        /// </summary>
        /// <param name="interval">The interval.</param>
        public void Update(TimeSpan interval)
        {
            Model?.Update(interval);

            Pattern?.Update(interval);
        }
    }
}
