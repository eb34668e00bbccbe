/*
 * Changes a particle's Scale linearly from (StartX, StartY) toward (EndX, EndY) over Duration.
 * Apply sets the start scale, and each active Update adds a per-millisecond step on each axis
 * times the interval. The steps are recomputed whenever a start value, an end value or Duration
 * changes.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

[JsonTypeRegistry(typeof(ScaleEffect), typeof(ParticleEffect))]
public class ScaleEffect : ParticleEffect
{
    private float endX = 1f;
    private float endY = 1f;
    private float startX = 1f;
    private float startY = 1f;

    /// <summary>
    /// With all start and end values at 1 by default, both steps work out to zero and the scale
    /// stays fixed until they are set.
    /// </summary>
    public ScaleEffect()
    {
        Duration = TimeSpan.FromSeconds(1);
    }

    private float StepRateX { get; set; }

    private float StepRateY { get; set; }

    public float EndX { get => endX; set { if (UpdateProperty(ref endX, value)) { UpdateStepRate(); } } }

    public float EndY { get => endY; set { if (UpdateProperty(ref endY, value)) { UpdateStepRate(); } } }

    public float StartX { get => startX; set { if (UpdateProperty(ref startX, value)) { UpdateStepRate(); } } }

    public float StartY { get => startY; set { if (UpdateProperty(ref startY, value)) { UpdateStepRate(); } } }

    public override string Name => "Scale";

    public override void Apply(Particle particle) => particle.Scale = new Vector2D(StartX, StartY);

    public override void Update(Particle particle, TimeSpan interval, TimeSpan total)
    {
        if (!IsEffectActive(particle))
        {
            return;
        }

        // Steps are added to the current Scale, not interpolated from Start, so End is reached
        // only when Scale began at the start values.
        particle.Scale = particle.Scale.Translate((float)(StepRateX * interval.TotalMilliseconds), (float)(StepRateY * interval.TotalMilliseconds));
    }

    protected override void OnDurationUpdated() => UpdateStepRate();

    private void UpdateStepRate()
    {
        // A Duration of zero or less counts as 1 ms; e.g. StartX 1, EndX 2 over 500 ms gives 0.002
        // per ms, so a 16 ms update adds 0.032.
        StepRateX = (float)((EndX - StartX) / (Duration.TotalMilliseconds > 0 ? Duration.TotalMilliseconds : 1));
        StepRateY = (float)((EndY - StartY) / (Duration.TotalMilliseconds > 0 ? Duration.TotalMilliseconds : 1));
    }
}
