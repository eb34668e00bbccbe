/*
 * Holds the editable settings for a particle emitter: effect lists for the birth, ongoing and
 * death phases, a tint, an emission time, particle limits, an emission rate, and a texture source
 * and region. Generate hands these to a ParticleEmitterAnimationElementInstance. That instance
 * copies the lists and numbers when it is created and runs the simulation; nothing here moves
 * particles.
 */
namespace BELTEZA.Game.Shared.Models.Animations
{
    using Newtonsoft.Json;
    using System;
    using Animations.ParticleEffects;
    using BELTEZA.Game.Shared.Models.Agents;
    using BELTEZA.Game.Shared.Models.Natives;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Defines a particle emitter animation.
	/// </summary>
	public class ParticleEmitterAnimationElement : AnimationElement, IContiguousAnimationElement 
    {
        /// <summary>
        /// Applied to each particle when it is emitted, and updated while the particle is in its
        /// birth phase. The longest duration among these effects sets how long that phase lasts in
        /// the instance.
        /// </summary>
        public ObservableCollection<ParticleEffect> BirthEffects
        {
            get => this.birthEffects;
            set => this.UpdateProperty(ref this.birthEffects, value);
        }
        private ObservableCollection<ParticleEffect> birthEffects = new ObservableCollection<ParticleEffect>();

        /// <summary>
        /// Specifies the color to mask the particle emitter.
        /// </summary>
        public Color ColorMask
        {
            get => this.colorMask;
            set => this.UpdateProperty(ref this.colorMask, value);
        }
        private Color colorMask = Color.White;

        /// <summary>
        /// Applied when a particle leaves its ongoing phase. The longest duration among these
        /// effects sets how long a particle stays in death before it returns to the pool.
        /// </summary>
        public ObservableCollection<ParticleEffect> DeathEffects
        {
            get => this.deathEffects;
            set => this.UpdateProperty(ref this.deathEffects, value);
        }
        private ObservableCollection<ParticleEffect> deathEffects = new ObservableCollection<ParticleEffect>();

        /// <summary>
        /// Specifies the duration of the particle emitter.
        /// </summary>
        public TimeSpan Duration
        {
            get => this.duration;
            set => this.UpdateProperty(ref this.duration, value);
        }
        /// <summary>
        /// The instance emits only while its elapsed time is below this value, unless its animation
        /// is recycling. With the default of zero and no recycling, the emission step never runs.
        /// </summary>
        private TimeSpan duration = TimeSpan.Zero;
        
        /// <summary>
        /// Specifies the maximum of particles that can gather within the emitter.
        /// </summary>
        public int MaximumParticles
        {
            get => this.maximumParticles;
            set => this.UpdateProperty(ref this.maximumParticles, value);
        }
        /// <summary>
        /// Also the size of the particle pool the instance builds up front, so no more than this
        /// many particles are active at once.
        /// </summary>
        private int maximumParticles = 50;
        
        /// <summary>
        /// Specifies the minimum of particles that can gather within the emitter.
        /// </summary>
        public int MinimumParticles
        {
            get => this.minimumParticles;
            set => this.UpdateProperty(ref this.minimumParticles, value);
        }
        /// <summary>
        /// The instance tops up active particles to this count whenever its pool has any left,
        /// without waiting for the emission timer.
        /// </summary>
        private int minimumParticles = 20;

        /// <summary>
        /// Applied as a particle enters its alive phase. The longest duration among these effects
        /// sets how long that phase lasts.
        /// </summary>
        public ObservableCollection<ParticleEffect> OngoingEffects
        {
            get => this.ongoingEffects;
            set => this.UpdateProperty(ref this.ongoingEffects, value);
        }
        private ObservableCollection<ParticleEffect> ongoingEffects = new ObservableCollection<ParticleEffect>();

        /// <summary>
        /// Specifies the number of particles that are created at any given time.
        /// </summary>
        public int ParticlesPerSecond
        {
            get => this.particlesPerSecond;
            set => this.UpdateProperty(ref this.particlesPerSecond, value);
        }
        /// <summary>
        /// The instance emits one particle every second divided by this value; the default of 50
        /// gives one every 20 milliseconds.
        /// </summary>
        private int particlesPerSecond = 50;

        [JsonIgnore]
        public CharacterModel Texture
        {
            // Same adapter as the graphic element, but the scale is always one and the setter
            // takes only the region and name.
            get => new CharacterModel
            {
                IsModel = false,
                IsCycling = false,
                Name = this.TextureSource,
                Scale = Vector3D.One,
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
                if (value != null)
                {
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

        /// <see cref="AnimationElement"/>
        public ParticleEmitterAnimationElement() : base()
        {
            // Default name given to new emitters.
            this.Name = "Particle Emitter";
        }

        /// <see cref="AnimationElement"/>
        public override AnimationElementInstance Generate(Func<Camera> cameraCallback, AnimationInstance animationInstance, bool useScreenCoordinates = false) => new ParticleEmitterAnimationElementInstance(this, cameraCallback, animationInstance) { UseScreenCoordinates = useScreenCoordinates};
    }
}
