/*
 * Moves a particle's Opacity linearly from Start toward End over Duration, one second by default.
 * Apply sets Opacity to Start, and each active Update adds a per-millisecond step times the
 * interval.
 */
using BELTEZA.Game.Shared.Attributes;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

[JsonTypeRegistry(typeof(OpacityEffect), typeof(ParticleEffect))]
public class OpacityEffect : ParticleEffect
{
    private float StepRate { get; set; }

    public OpacityEffect()
    {
        Duration = TimeSpan.FromSeconds(1);
    }

    private float end = 1f;
    private float start = 0f;
    public float End { get => end; set { if (UpdateProperty(ref end, value)) { UpdateStepRate(); } } }

    public float Start { get => start; set { if (UpdateProperty(ref start, value)) { UpdateStepRate(); } } }

    public override string Name => "Opacity";

    public override void Apply(Particle particle) => particle.Opacity = start;

    public override void Update(Particle particle, TimeSpan interval, TimeSpan total)
    {
        if (!IsEffectActive(particle))
        {
            return;
        }

        particle.Opacity += (float)(StepRate * interval.TotalMilliseconds);
    }

    protected override void OnDurationUpdated() => UpdateStepRate();

    /// <summary>
    /// A Duration of zero or less counts as 1 ms; e.g. Start 0, End 1 and Duration 1 s give 0.001
    /// per ms, so a 16 ms update adds 0.016.
    /// </summary>
    private void UpdateStepRate() => StepRate = (float)((End - Start) / (Duration.TotalMilliseconds > 0 ? Duration.TotalMilliseconds : 1));
}
