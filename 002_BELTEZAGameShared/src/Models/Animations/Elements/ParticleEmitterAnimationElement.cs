/*
 * Configures a particle emitter for an animation and runs it. The element stores the spawn rate,
 * particle limits, running duration, texture, and three effect lists for the birth, alive and
 * death phases, and Generate copies them into a ParticleEmitterAnimationElementInstance. The
 * instance fills a pool of particles up front. Each Update spawns from the pool at the configured
 * rate and moves every active particle through birth, alive and death, applying and updating the
 * matching effects, then returns finished particles to the pool. Render draws each active particle
 * as a screen-space sprite or as a world billboard offset from the emitter.
 */
namespace BELTEZA.Game.Shared.Models.Animations.Elements;

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Animations.ParticleEffects;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

[JsonTypeRegistry(typeof(ParticleEmitterAnimationElement), typeof(AnimationElement))]
public class ParticleEmitterAnimationElement : AnimationElement, IContiguousAnimationElement
{
    /// <summary>
    /// The three effect lists start empty, and an empty list makes the matching phase last zero
    /// time once the emitter runs.
    /// </summary>
    private ObservableCollection<ParticleEffect> birthEffects = new ObservableCollection<ParticleEffect>();
    private Color colorMask = Color.White;
    private ObservableCollection<ParticleEffect> deathEffects = new ObservableCollection<ParticleEffect>();
    private TimeSpan duration = TimeSpan.Zero;
    private int maximumParticles = 50;
    private int minimumParticles = 20;
    private ObservableCollection<ParticleEffect> ongoingEffects = new ObservableCollection<ParticleEffect>();
    private int particlesPerSecond = 50;
    private Rectangle2D textureRegion;
    private string textureSource;

    public ParticleEmitterAnimationElement()
    {
        Name = "Particle Emitter";
    }

    public ObservableCollection<ParticleEffect> BirthEffects
    {
        get => birthEffects;
        set => UpdateProperty(ref birthEffects, value);
    }

    public Color ColorMask
    {
        get => colorMask;
        set => UpdateProperty(ref colorMask, value);
    }

    public ObservableCollection<ParticleEffect> DeathEffects
    {
        get => deathEffects;
        set => UpdateProperty(ref deathEffects, value);
    }

    public TimeSpan Duration
    {
        get => duration;
        set => UpdateProperty(ref duration, value);
    }

    public int MaximumParticles
    {
        get => maximumParticles;
        set => UpdateProperty(ref maximumParticles, value);
    }

    public int MinimumParticles
    {
        get => minimumParticles;
        set => UpdateProperty(ref minimumParticles, value);
    }

    public ObservableCollection<ParticleEffect> OngoingEffects
    {
        get => ongoingEffects;
        set => UpdateProperty(ref ongoingEffects, value);
    }

    public int ParticlesPerSecond
    {
        get => particlesPerSecond;
        set => UpdateProperty(ref particlesPerSecond, value);
    }

    /// <summary>
    /// Each read builds a new CharacterModel with unit scale. The setter ignores null and takes
    /// only the sprite region and name, the two texture values this element stores.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel Texture
    {
        get => new CharacterModel
        {
            IsModel = false,
            IsCycling = false,
            Name = TextureSource,
            Scale = Vector3D.One,
            SpriteDuration = 0,
            SpriteFrames = 1,
            SpriteLayers = null,
            SpriteOrientation = DirectionOrientation.None,
            SpriteRegion = TextureRegion,
            SpriteOrientedAroundCenter = false,
            UseSpriteLayers = false,
        };

        set
        {
            if (value != null)
            {
                TextureRegion = value.SpriteRegion;
                TextureSource = value.Name;
            }
        }
    }

    public Rectangle2D TextureRegion
    {
        get => textureRegion;
        set => UpdateProperty(ref textureRegion, value);
    }

    public string TextureSource
    {
        get => textureSource;
        set => UpdateProperty(ref textureSource, value);
    }

    public override AnimationElementInstance Generate(AnimationInstance animationInstance, bool useScreenCoordinates = false)
    {
        return new ParticleEmitterAnimationElementInstance(this, animationInstance) { UseScreenCoordinates = useScreenCoordinates };
    }
}

[JsonTypeRegistry(typeof(ParticleEmitterAnimationElementInstance), typeof(AnimationElementInstance))]
public class ParticleEmitterAnimationElementInstance : AnimationElementInstance
{
    /// <summary>
    /// The pool's starting size, MaximumParticles, caps how many particles can be active at once,
    /// because spawns only pop from it and finished particles are pushed back.
    /// </summary>
    private Stack<Particle> UnusedParticles = new Stack<Particle>();

    public ParticleEmitterAnimationElementInstance(ParticleEmitterAnimationElement particleEmitter, AnimationInstance animationInstance) : base(animationInstance)
    {
        // The lists are copied, so later changes to the element's collections do not affect this
        // instance. The effect objects themselves are shared with the element and with any other
        // instance generated from it.
        BirthEffects = new List<ParticleEffect>(particleEmitter.BirthEffects);
        ColorMask = particleEmitter.ColorMask;
        DeathEffects = new List<ParticleEffect>(particleEmitter.DeathEffects);
        Duration = particleEmitter.Duration;
        MaximumParticles = particleEmitter.MaximumParticles;
        MinimumParticles = particleEmitter.MinimumParticles;
        OngoingEffects = new List<ParticleEffect>(particleEmitter.OngoingEffects);
        ParticlesPerSecond = particleEmitter.ParticlesPerSecond;
        Texture = new TextureResource(particleEmitter.TextureSource);
        TextureRegion = particleEmitter.TextureRegion;
        ParticleCounter = TimeSpan.Zero;
        // This is the time between spawns: 50 per second gives 20 ms. ParticlesPerSecond must be
        // positive for this to be a finite interval.
        ParticlesPerSecondRate = TimeSpan.FromSeconds(1) / ParticlesPerSecond;

        for (int index = 0; index < particleEmitter.MaximumParticles; index++)
        {
            UnusedParticles.Push(new Particle());
        }

        // Each phase lasts as long as its longest effect. With no effects, the phase length is
        // zero and a particle leaves that phase on the update it enters it.
        var birthDuration = TimeSpan.Zero;
        if (BirthEffects != null)
        {
            foreach (var effect in BirthEffects)
            {
                if (birthDuration < effect.Duration)
                {
                    birthDuration = effect.Duration;
                }
            }
        }
        MaximumBirthDuration = birthDuration;

        var deathDuration = TimeSpan.Zero;
        if (DeathEffects != null)
        {
            foreach (var effect in DeathEffects)
            {
                if (deathDuration < effect.Duration)
                {
                    deathDuration = effect.Duration;
                }
            }
        }
        MaximumDeathDuration = deathDuration;

        var ongoingDuration = TimeSpan.Zero;
        if (OngoingEffects != null)
        {
            foreach (var effect in OngoingEffects)
            {
                if (ongoingDuration < effect.Duration)
                {
                    ongoingDuration = effect.Duration;
                }
            }
        }
        MaximumOngoingDuration = ongoingDuration;
    }

    public List<Particle> ActiveParticles { get; } = new List<Particle>();

    public IList<ParticleEffect> BirthEffects { get; } = new List<ParticleEffect>();

    public Color ColorMask { get; }

    public IList<ParticleEffect> DeathEffects { get; } = new List<ParticleEffect>();

    public TimeSpan Duration { get; }

    public TimeSpan Elapsed { get; private set; } = TimeSpan.Zero;

    public override bool IsFinished { get; set; } = false;

    public int MaximumParticles { get; }

    public int MinimumParticles { get; }

    public IList<ParticleEffect> OngoingEffects { get; } = new List<ParticleEffect>();

    public int ParticlesPerSecond { get; }

    public TimeSpan ParticlesPerSecondRate { get; }

    public TextureResource Texture { get; }

    public Rectangle2D TextureRegion { get; }

    /// <summary>
    /// This is false when there is no animation instance. While it is true, the emitter keeps
    /// spawning past Duration and never marks itself finished.
    /// </summary>
    protected bool IsRecycling => AnimationInstance?.IsRecycling ?? false;

    private TimeSpan MaximumBirthDuration { get; }

    private TimeSpan MaximumDeathDuration { get; }

    private TimeSpan MaximumOngoingDuration { get; }

    /// <summary>
    /// Holds time not yet spent on spawns and carries the remainder between updates.
    /// </summary>
    private TimeSpan ParticleCounter { get; set; } = TimeSpan.Zero;

    public override void Dispose()
    {
        Texture?.Dispose();
    }

    public override void Render(Vector3D position)
    {
        if (ActiveParticles?.Count > 0)
        {
            if (UseScreenCoordinates)
            {
                // Particle positions are in units and are scaled to pixels by the camera's
                // UnitScale.
                var unitScale = CameraCallback?.Invoke().UnitScale;
                var translated = new Vector3D(position.X, position.Y, position.Z);

                switch (TargetLocation)
                {
                    case AnimationTargetLocation.Bottom:
                        translated = translated.Translate(0, -BoundingBoxCallback().Height / 2, 0);
                        break;
                }

                for (int index = 0; index < ActiveParticles.Count; index++)
                {
                    var particle = ActiveParticles[index];
                    var spriteWidth = (int)(particle.Scale.X * particle.TextureRegion.Width);
                    var spriteHeight = (int)(particle.Scale.Y * particle.TextureRegion.Height);
                    // Each sprite is centred horizontally on the particle, with its bottom edge at
                    // the particle; positive particle Y goes up the screen. With the emitter at
                    // (200, 300), a particle at (1, 2), unit scale 16 and an 8 by 8 region at
                    // scale 1, the sprite starts at (212, 260).
                    var spritePositionX = (int)(translated.X + (particle.Position.X * unitScale)) - spriteWidth / 2;
                    var spritePositionY = (int)(translated.Y - (particle.Position.Y * unitScale)) - spriteHeight;
                    // Opacity is applied by multiplying only the mask's alpha.
                    GameAgent.Graphics.Draw(particle.Texture, particle.TextureRegion, new Rectangle2D(spritePositionX, spritePositionY, spriteWidth, spriteHeight), particle.ColorMask.Multiply(1, 1, 1, particle.Opacity), particle.HueShift);
                }
            }
            else
            {
                var translated = position;

                switch (TargetLocation)
                {
                    case AnimationTargetLocation.Bottom:
                        translated = translated.Translate(0, -BoundingBoxCallback().Height / 2, 0);
                        break;
                }

                for (var index = 0; index < ActiveParticles.Count; index++)
                {
                    var particle = ActiveParticles[index];
                    // Particle positions are relative to the emitter, so each billboard sits at
                    // the particle position translated by the emitter position.
                    GameAgent.Graphics.RenderBillboard(particle.Texture, particle.TextureRegion, particle.ColorMask.Multiply(1, 1, 1, particle.Opacity), particle.Position.Translate(translated), particle.Scale, false, null, particle.HueShift);
                }
            }
        }
    }

    /// <summary>
    /// Only timing and the finished flag restart. Active particles and the pool are left as they
    /// are, so particles in flight keep running.
    /// </summary>
    public override void Reset()
    {
        ParticleCounter = TimeSpan.Zero;
        Elapsed = TimeSpan.Zero;
        IsFinished = false;
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        base.Update(interval, total);

        // A finished emitter does no work at all, not even effect updates.
        if (IsFinished) return;

        // Spawning stops once Elapsed reaches Duration, unless recycling. A zero Duration without
        // recycling spawns nothing and finishes on the first update.
        if (Elapsed < Duration || IsRecycling)
        {
            Elapsed += interval;
            ParticleCounter += interval;
            // One particle spawns per whole rate interval in the counter, plus top-ups to
            // MinimumParticles. With a 20 ms rate, a 50 ms update from zero and the minimum met,
            // two spawn and 10 ms carries over. While the pool is empty the counter is not spent,
            // so that time is used once particles return.
            while ((ParticleCounter >= ParticlesPerSecondRate && UnusedParticles?.Count > 0) || ActiveParticles.Count < MinimumParticles)
            {
                // The subtraction consumes a counter that has reached the rate. Minimum top-ups
                // taken before the interval has elapsed do not use up spawn time.
                if (ParticleCounter >= ParticlesPerSecondRate)
                {
                    ParticleCounter -= ParticlesPerSecondRate;
                }

                if (UnusedParticles?.Count > 0)
                {
                    ActiveParticles.Add(GetParticle());
                }
                else
                {
                    // Without this break, the minimum clause would keep the loop running when the
                    // pool cannot supply a particle.
                    break;
                }
            }
        }

        ActiveParticles.ForEach((i) => i.Update(interval, total));

        BirthEffects.ForEach((effect) => effect.Update(interval, total));
        OngoingEffects.ForEach((effect) => effect.Update(interval, total));
        DeathEffects.ForEach((effect) => effect.Update(interval, total));

        // The phase checks are not exclusive, so a particle whose phase has zero length moves on
        // in the same pass. Age is reset on each change, and the next phase's effects are applied
        // on entry; birth effects are applied when the particle is taken from the pool.
        for (int index = 0; index < ActiveParticles.Count; index++)
        {
            ActiveParticles[index].Age += interval;

            if (ActiveParticles[index].State == ParticleState.Birth)
            {
                // Shared effect state is updated once per update above, so effect-level time
                // advances once per update regardless of particle count.
                BirthEffects.ForEach((effect) => effect.Update(ActiveParticles[index], interval, total));

                if (ActiveParticles[index].Age >= MaximumBirthDuration)
                {
                    ActiveParticles[index].State = ParticleState.Alive;
                    ActiveParticles[index].Age = TimeSpan.Zero;
                    OngoingEffects.ForEach((effect) => effect.Apply(ActiveParticles[index]));
                }
            }

            if (ActiveParticles[index].State == ParticleState.Alive)
            {
                OngoingEffects.ForEach((effect) => effect.Update(ActiveParticles[index], interval, total));

                if (ActiveParticles[index].Age >= MaximumOngoingDuration)
                {
                    ActiveParticles[index].State = ParticleState.Death;
                    ActiveParticles[index].Age = TimeSpan.Zero;
                    DeathEffects.ForEach(effect => effect.Apply(ActiveParticles[index]));
                }
            }

            if (ActiveParticles[index].State == ParticleState.Death)
            {
                DeathEffects.ForEach((effect) => effect.Update(ActiveParticles[index], interval, total));

                // A particle that has finished dying is cleared and returned to the pool as it
                // leaves the active list.
                if (ActiveParticles[index].Age >= MaximumDeathDuration)
                {
                    ActiveParticles[index].Clear();
                    UnusedParticles.Push(ActiveParticles[index]);
                    ActiveParticles.RemoveAt(index);
                }
            }
        }

        // Finishing needs the duration to be over, no active particles and no recycling, so late
        // particles finish their death phase first.
        if (Elapsed >= Duration && !(ActiveParticles?.Count > 0) && !IsRecycling)
        {
            IsFinished = true;
        }
    }

    /// <summary>
    /// Callers check that the pool is not empty before calling. Position and origin start at zero
    /// because particle positions are relative to the emitter. Every particle shares the instance's
    /// texture, which is disposed with the instance.
    /// </summary>
    private Particle GetParticle()
    {
        var particle = UnusedParticles.Pop();

        particle.Clear();
        particle.Position = particle.Origin = Vector3D.Zero;
        particle.ColorMask = ColorMask;
        particle.Texture = Texture;
        particle.TextureRegion = TextureRegion;
        particle.State = ParticleState.Birth;

        BirthEffects.ForEach((effect) => effect.Apply(particle));

        return particle;
    }
}
