/*
 * Abstract observable base for particle effects: Apply sets a particle's starting state, and
 * Update with a particle changes it over time, guarded by IsEffectActive.
 */
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

public abstract class ParticleEffect : Observable
{
    private TimeSpan duration = TimeSpan.Zero;

    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public abstract string Name { get; }

    /// <summary>
    /// OnDurationUpdated runs only when UpdateProperty reports a change, letting subclasses
    /// recompute rates that depend on Duration.
    /// </summary>
    public virtual TimeSpan Duration { get => duration; set { if (UpdateProperty(ref duration, value)) { OnDurationUpdated(); } } }

    public virtual void Apply(Particle particle)
    {
    }

    public virtual void Update(TimeSpan interval, TimeSpan total)
    {
    }

    public virtual void Update(Particle particle, TimeSpan interval, TimeSpan total)
    {
    }

    /// <summary>
    /// With Duration zero, a particle whose Age is zero or more is never active.
    /// </summary>
    protected virtual bool IsEffectActive(Particle particle) => particle.Age < Duration;

    protected virtual void OnDurationUpdated()
    {
    }
}
