/*
 * Adds random velocity to a particle in one of two modes chosen by IsContinuous. When it is false,
 * Apply adds a single random kick per axis and Update does nothing. When it is true, Apply does
 * nothing and each Update adds a fresh random amount while Age is below Duration, scaled by the
 * share of Frequency that the interval covers.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

[JsonTypeRegistry(typeof(VelocityEffect), typeof(ParticleEffect))]
public class VelocityEffect : ParticleEffect
{
    private TimeSpan frequency = TimeSpan.Zero;
    private bool isContinuous = false;
    private float maximumX;
    private float maximumY;
    private float maximumZ;
    private float minimumX;
    private float minimumY;
    private float minimumZ;

    public VelocityEffect()
    {
        Duration = TimeSpan.FromSeconds(1);
    }

    /// <summary>
    /// In one-shot mode Duration reads as zero, so IsEffectActive is false for any particle of
    /// non-negative Age. The stored value is kept and comes back once IsContinuous is set. Writes
    /// still go to the base, so OnDurationUpdated runs whenever the value changes.
    /// </summary>
    public override TimeSpan Duration { get => IsContinuous ? base.Duration : TimeSpan.Zero; set => base.Duration = value; }

    public TimeSpan Frequency { get => frequency; set => UpdateProperty(ref frequency, value); }

    public bool IsContinuous { get => isContinuous; set => UpdateProperty(ref isContinuous, value); }

    public float MaximumX { get => maximumX; set => UpdateProperty(ref maximumX, value); }

    public float MaximumY { get => maximumY; set => UpdateProperty(ref maximumY, value); }

    public float MaximumZ { get => maximumZ; set => UpdateProperty(ref maximumZ, value); }

    public float MinimumX { get => minimumX; set => UpdateProperty(ref minimumX, value); }

    public float MinimumY { get => minimumY; set => UpdateProperty(ref minimumY, value); }

    public float MinimumZ { get => minimumZ; set => UpdateProperty(ref minimumZ, value); }

    public override string Name => "Velocity";

    public override void Apply(Particle particle)
    {
        if (IsContinuous)
        {
            return;
        }

        var velocityX = (float)MathAgent.RandomFloat(MinimumX, MaximumX);
        var velocityY = (float)MathAgent.RandomFloat(MinimumY, MaximumY);
        var velocityZ = (float)MathAgent.RandomFloat(MinimumZ, MaximumZ);
        particle.Velocity = particle.Velocity.Translate(velocityX, velocityY, velocityZ);
    }

    public override void Update(Particle particle, TimeSpan interval, TimeSpan total)
    {
        if (!IsContinuous || !IsEffectActive(particle))
        {
            return;
        }

        // E.g. Frequency 50 ms and a 10 ms interval give 0.2, so a drawn 5 adds 1; with Frequency
        // zero the full drawn value is added on every update.
        var multiplier = Frequency > TimeSpan.Zero ? (float)(interval / Frequency) : 1f;
        var velocityX = (float)MathAgent.RandomFloat(MinimumX, MaximumX) * multiplier;
        var velocityY = (float)MathAgent.RandomFloat(MinimumY, MaximumY) * multiplier;
        var velocityZ = (float)MathAgent.RandomFloat(MinimumZ, MaximumZ) * multiplier;
        particle.Velocity = particle.Velocity.Translate(velocityX, velocityY, velocityZ);
    }
}
