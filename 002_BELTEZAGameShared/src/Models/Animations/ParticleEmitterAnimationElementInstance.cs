/*
 * Runs a pooled particle simulation for one generated emitter. The constructor copies the
 * element's settings, fills a stack with MaximumParticles reusable particles and finds the longest
 * effect duration for each phase. Each Update emits particles from the pool on a fixed timer and
 * tops them up to the minimum. It then ages every active particle through the birth, alive and
 * death phases, applying and updating that phase's effects, and returns dead particles to the
 * stack. Render draws the active particles as screen rectangles or as billboards.
 */
namespace BELTEZA.Game.Shared.Models.Animations
{
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Extensions;
    using BELTEZA.Game.Shared.Models.Agents;
    using BELTEZA.Game.Shared.Models.Animations.ParticleEffects;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.Resources;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines a generated particle emitter animation.
    /// </summary>
    public class ParticleEmitterAnimationElementInstance : AnimationElementInstance
    {
        /// <summary>
        /// Particles being updated and drawn; the code moves each particle between this list and
        /// UnusedParticles, so it is never in both at once.
        /// </summary>
        public List<Particle> ActiveParticles { get; } = new List<Particle>();

        public IList<ParticleEffect> BirthEffects { get; } = new List<ParticleEffect>();

        /// <summary>
        /// Specifies the color mask to be applied to the particles.
        /// </summary>
        public Color ColorMask { get; }

        public IList<ParticleEffect> DeathEffects { get; } = new List<ParticleEffect>();

        public TimeSpan Duration { get; }

        public TimeSpan Elapsed { get; private set; }

        /// <see cref="AnimationElementInstance"/>
        public override bool IsFinished { get; set; }

        /// <summary>
        /// Specifies the maximum number of particles.
        /// </summary>
        public int MaximumParticles { get; }

        /// <summary>
        /// Specifies the minimum number of particles.
        /// </summary>
        public int MinimumParticles { get; }

        /// <summary>
        /// Specifies the number of particles per second.
        /// </summary>
        public int ParticlesPerSecond { get; }
        /// <summary>
        /// True only when there is an owning animation instance and it reports recycling. While
        /// this holds, emission continues past Duration and the instance never marks itself
        /// finished.
        /// </summary>
        protected bool IsRecycling => AnimationInstance?.IsRecycling ?? false;

        public IList<ParticleEffect> OngoingEffects { get; } = new List<ParticleEffect>();

        /// <summary>
        /// Specifies the amount of time between particles being emitted.
        /// </summary>
        public TimeSpan ParticlesPerSecondRate { get; }

        public TextureResource Texture { get; }

        public Rectangle2D TextureRegion { get; }

        /// <summary>
        /// Time gathered towards the next timed emission; what is left over carries into later
        /// updates.
        /// </summary>
        private TimeSpan ParticleCounter { get; set; }
        /// <summary>
        /// Pool of idle particles, created up front so Update never allocates new ones.
        /// </summary>
        private Stack<Particle> UnusedParticles = new Stack<Particle>();

        /// <summary>
        /// Longest Duration among the birth, death and ongoing effects respectively; a particle
        /// stays in a phase until its Age reaches that phase's value.
        /// </summary>
        private TimeSpan MaximumBirthDuration { get; }
        private TimeSpan MaximumDeathDuration { get; }
        private TimeSpan MaximumOngoingDuration { get; }

        public ParticleEmitterAnimationElementInstance(ParticleEmitterAnimationElement particleEmitter, Func<Camera> cameraCallback, AnimationInstance animationInstance) : base(cameraCallback, animationInstance)
        {
            // These are new lists, but they hold the same ParticleEffect objects as the element.
            // Effect state changed by Update here is therefore shared with the element and with
            // any other instance generated from it.
            this.BirthEffects = new List<ParticleEffect>(particleEmitter.BirthEffects);
            this.ColorMask = particleEmitter.ColorMask;
            this.DeathEffects = new List<ParticleEffect>(particleEmitter.DeathEffects);
            this.Duration = particleEmitter.Duration;
            this.MaximumParticles = particleEmitter.MaximumParticles;
            this.MinimumParticles = particleEmitter.MinimumParticles;
            this.OngoingEffects = new List<ParticleEffect>(particleEmitter.OngoingEffects);
            this.ParticlesPerSecond = particleEmitter.ParticlesPerSecond;
            this.Texture = new TextureResource(particleEmitter.TextureSource);
            this.TextureRegion = particleEmitter.TextureRegion;

            this.ParticleCounter = TimeSpan.Zero;
            // One second split evenly by the rate; 50 per second gives 20 milliseconds between
            // timed emissions.
            this.ParticlesPerSecondRate = TimeSpan.FromSeconds(1) / this.ParticlesPerSecond;
            for (var i = 0; i < particleEmitter.MaximumParticles; i++)
            {
                this.UnusedParticles.Push(new Particle());
            }
            // An empty list leaves the maximum at zero. Any Age is then at least zero, so
            // particles leave that phase on their first update.
            var maximumDuration = TimeSpan.Zero;
            if (this.BirthEffects != null)
            {
                foreach (var effect in this.BirthEffects)
                {
                    if (maximumDuration < effect.Duration)
                    {
                        maximumDuration = effect.Duration;
                    }
                }
            }
            this.MaximumBirthDuration = maximumDuration;
            maximumDuration = TimeSpan.Zero;
            if (this.DeathEffects != null)
            {
                foreach (var effect in this.DeathEffects)
                {
                    if (maximumDuration < effect.Duration)
                    {
                        maximumDuration = effect.Duration;
                    }
                }
            }
            this.MaximumDeathDuration = maximumDuration;
            maximumDuration = TimeSpan.Zero;
            if (this.OngoingEffects != null)
            {
                foreach (var effect in this.OngoingEffects)
                {
                    if (maximumDuration < effect.Duration)
                    {
                        maximumDuration = effect.Duration;
                    }
                }
            }
            this.MaximumOngoingDuration = maximumDuration;
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Dispose()
        {
            // Particles hold references to this same texture, so disposing it here covers every
            // particle of the emitter.
            this.Texture?.Dispose();
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Render(Vector3D position)
        {
            if (this.ActiveParticles?.Count > 0)
            {
                if (this.UseScreenCoordinates)
                {
                    // The camera's unit scale turns particle positions into pixels; it is read
                    // once per render.
                    var unitScale = this.CameraCallback?.Invoke().UnitScale;
                    for (var particleIndex = 0; particleIndex < this.ActiveParticles.Count; particleIndex++)
                    {
                        var particle = this.ActiveParticles[particleIndex];
                        var width = (int)(particle.Scale.X * particle.TextureRegion.Width);
                        var height = (int)(particle.Scale.Y * particle.TextureRegion.Height);
                        // Places the rectangle so its bottom centre sits at the position shifted
                        // by the particle's scaled X, with its scaled Y subtracted. Example: a
                        // 32×32 region at scale 1, position (100, 200), particle at (2, 3) and
                        // unit scale 10 give x = 120 − 16 = 104 and y = 170 − 32 = 138.
                        var x = (int)(position.X + (particle.Position.X * unitScale)) - (width / 2);
                        var y = (int)(position.Y - (particle.Position.Y * unitScale)) - height;

                        // Opacity is folded into the tint's alpha by multiplying the mask by (1,
                        // 1, 1, opacity).
                        GameAgent.Graphics.Draw(particle.Texture, particle.TextureRegion, new Rectangle2D(x, y, width, height), particle.ColorMask.Multiply(1, 1, 1, particle.Opacity), particle.HueShift);
                    }
                }
                else
				{
                    for (var particleIndex = 0; particleIndex < this.ActiveParticles.Count; particleIndex++)
                    {
                        var particle = this.ActiveParticles[particleIndex];
                        // In world space the particle's position is added to the emitter position,
                        // and the particle is drawn as a billboard at its own scale.
                        GameAgent.Graphics.RenderBillboard(particle.Texture, particle.TextureRegion, particle.ColorMask.Multiply(1, 1, 1, particle.Opacity), position.Translate(particle.Position), particle.Scale, false, null, particle.HueShift);
                    }
                }
            }
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Reset()
        {
            // Restarts timing and clears the finished flag. Particles already active stay in the
            // list and keep their phase and age.
            this.ParticleCounter = TimeSpan.Zero;
            this.Elapsed = TimeSpan.Zero;
            this.IsFinished = false;
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // The base update runs before the finished check, so it happens even for a finished
            // emitter.
            base.Update(interval, total);

            if (this.IsFinished)
                return;

            // Emission runs only within Duration or while recycling. The ageing below runs either
            // way, so existing particles can finish.
            if (this.Elapsed < this.Duration || this.IsRecycling)
            {
                this.Elapsed += interval;
                this.ParticleCounter += interval;
                // Loops while a timed emission is due and the pool has particles, or while fewer
                // than MinimumParticles are active. Example: with a rate of 20 ms, a counter of 0
                // and an interval of 50 ms, two timed particles are emitted and 10 ms carries
                // over. If the minimum is 20 and only 2 are active, the loop keeps adding without
                // touching the counter until 20 are active or the pool is empty.
                while ((this.ParticleCounter >= this.ParticlesPerSecondRate && this.UnusedParticles?.Count > 0) || this.ActiveParticles.Count < this.MinimumParticles)
                {
                    // Time is spent only when a timed emission is due, so top-ups to the minimum
                    // do not use up the timer.
                    if (this.ParticleCounter >= this.ParticlesPerSecondRate)
                    {
                        this.ParticleCounter -= this.ParticlesPerSecondRate;
                    }

                    // An empty pool ends the loop; otherwise it would repeat forever while the
                    // count is below the minimum.
                    if (this.UnusedParticles?.Count > 0)
                    {
                        this.ActiveParticles.Add(this.GetParticle());
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Each particle's own update runs before the phase handling below.
            this.ActiveParticles.ForEach(i => i.Update(interval, total));
            var birthEffectsUpdated = false;
            var ongoingEffectsUpdated = false;
            var deathEffectsUpdated = false;

            // The phase checks are separate ifs rather than else branches. A particle that moves
            // from birth to alive in this pass also gets its alive update in the same pass,
            // starting from Age zero. With every maximum duration at zero, a new particle can pass
            // through all phases and return to the pool in one update.
            for (var particleIndex = 0; particleIndex < this.ActiveParticles.Count; particleIndex++)
            {
                this.ActiveParticles[particleIndex].Age += interval;
                if (this.ActiveParticles[particleIndex].State == ParticleState.Birth)
                {
                    // The shared phase effects are updated once per frame, by the first particle
                    // found in this phase.
                    if (!birthEffectsUpdated)
                    {
                        this.BirthEffects.ForEach(effect => effect.Update(interval, total));
                        birthEffectsUpdated = true;
                    }
                    this.BirthEffects.ForEach(effect => effect.Update(this.ActiveParticles[particleIndex], interval, total));

                    // Entering alive resets Age so the next phase is timed from zero, and applies
                    // each ongoing effect once to the particle.
                    if (this.ActiveParticles[particleIndex].Age >= this.MaximumBirthDuration)
                    {
                        this.ActiveParticles[particleIndex].State = ParticleState.Alive;
                        this.ActiveParticles[particleIndex].Age = TimeSpan.Zero;

                        foreach (var effect in this.OngoingEffects)
                        {
                            effect.Apply(this.ActiveParticles[particleIndex]);
                        }
                    }
                }

                if (this.ActiveParticles[particleIndex].State == ParticleState.Alive)
                {
                    if (!ongoingEffectsUpdated)
                    {
                        this.OngoingEffects.ForEach(effect => effect.Update(interval, total));
                        ongoingEffectsUpdated = true;
                    }
                    this.OngoingEffects.ForEach(effect => effect.Update(this.ActiveParticles[particleIndex], interval, total));

                    // Same hand-off into death: Age restarts at zero and each death effect is
                    // applied once.
                    if (this.ActiveParticles[particleIndex].Age >= this.MaximumOngoingDuration)
                    {
                        this.ActiveParticles[particleIndex].State = ParticleState.Death;
                        this.ActiveParticles[particleIndex].Age = TimeSpan.Zero;

                        foreach (var effect in this.DeathEffects)
                        {
                            effect.Apply(this.ActiveParticles[particleIndex]);
                        }
                    }
                }

                if (this.ActiveParticles[particleIndex].State == ParticleState.Death)
                {
                    if (!deathEffectsUpdated)
                    {
                        this.DeathEffects.ForEach(effect => effect.Update(interval, total));
                        deathEffectsUpdated = true;
                    }
                    this.DeathEffects.ForEach(effect => effect.Update(this.ActiveParticles[particleIndex], interval, total));

                    // Clears the particle, returns it to the pool and removes it from the list.
                    // Decrementing the index makes the loop revisit this slot, which now holds the
                    // next particle.
                    if (this.ActiveParticles[particleIndex].Age >= this.MaximumDeathDuration)
                    {
                        this.ActiveParticles[particleIndex].Clear();

                        this.UnusedParticles.Push(this.ActiveParticles[particleIndex]);
                        this.ActiveParticles.RemoveAt(particleIndex);
                        particleIndex--;
                    }
                }
            }

            // Mark animation as finished.
            if (this.Elapsed >= this.Duration && (this.ActiveParticles?.Count <= 0) && !this.IsRecycling)
            {
                // All three conditions must hold: the duration has passed, no particle is active,
                // and the animation is not recycling. Only Reset clears the flag again.
                this.IsFinished = true;
            }
        }

        private Particle GetParticle()
        {
            // Callers check that the pool is not empty first; Pop on an empty stack throws.
            var particle = this.UnusedParticles.Pop();
            particle.Clear();
            // Every particle starts at the emitter's local origin with the emitter's tint, texture
            // and region. The birth effects applied next may change these.
            particle.Position = particle.Origin = Vector3D.Zero;
            particle.ColorMask = this.ColorMask;
            particle.Texture = this.Texture;
            particle.TextureRegion = this.TextureRegion;
            particle.State = ParticleState.Birth;
            this.BirthEffects.ForEach(effect => effect.Apply(particle));

            return particle;
        }
    }
}
