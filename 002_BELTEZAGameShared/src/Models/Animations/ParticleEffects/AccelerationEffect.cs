/*
 * Adds a random acceleration to a particle's Velocity on each update while the particle's Age is
 * below Duration, which is one second by default. Each axis draws between its Minimum and Maximum,
 * and the draw is scaled by the share of Frequency that the interval covers.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

[JsonTypeRegistry(typeof(AccelerationEffect), typeof(ParticleEffect))]
public class AccelerationEffect : ParticleEffect
{
    /// <summary>
    /// Zero turns the scaling off, and the full drawn value is added on every update.
    /// </summary>
    private TimeSpan frequency = TimeSpan.Zero;
    private float maximumX;
    private float maximumY;
    private float maximumZ;
    private float minimumX;
    private float minimumY;
    private float minimumZ;

    public AccelerationEffect()
    {
        Duration = TimeSpan.FromSeconds(1);
    }

    public TimeSpan Frequency { get => frequency; set => UpdateProperty(ref frequency, value); }

    public float MaximumX { get => maximumX; set => UpdateProperty(ref maximumX, value); }

    public float MaximumY { get => maximumY; set => UpdateProperty(ref maximumY, value); }

    public float MaximumZ { get => maximumZ; set => UpdateProperty(ref maximumZ, value); }

    public float MinimumX { get => minimumX; set => UpdateProperty(ref minimumX, value); }

    public float MinimumY { get => minimumY; set => UpdateProperty(ref minimumY, value); }

    public float MinimumZ { get => minimumZ; set => UpdateProperty(ref minimumZ, value); }

    public override string Name => "Acceleration";

    public override void Update(Particle particle, TimeSpan interval, TimeSpan total)
    {
        if (!IsEffectActive(particle))
        {
            return;
        }

        // E.g. Frequency 100 ms and a 25 ms interval give 0.25, so a drawn 8 adds 2; with
        // Frequency zero the multiplier is 1 whatever the frame time.
        var multiplier = Frequency > TimeSpan.Zero ? (float)(interval / Frequency) : 1f;
        // A new random value is drawn per axis on every call, not once per particle.
        var accelerationX = (float)MathAgent.RandomFloat(MinimumX, MaximumX) * multiplier;
        var accelerationY = (float)MathAgent.RandomFloat(MinimumY, MaximumY) * multiplier;
        var accelerationZ = (float)MathAgent.RandomFloat(MinimumZ, MaximumZ) * multiplier;
        particle.Velocity = particle.Velocity.Translate(accelerationX, accelerationY, accelerationZ);
    }
}
