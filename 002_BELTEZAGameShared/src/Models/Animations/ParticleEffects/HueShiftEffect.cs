using BELTEZA.Game.Shared.Attributes;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

/// <summary>
/// Moves HueShift from Start toward End at a fixed rate per millisecond while the effect is active.
/// </summary>
[JsonTypeRegistry(typeof(HueShiftEffect), typeof(ParticleEffect))]
public class HueShiftEffect : ParticleEffect
{
    private float end;

    private float start;

    private float HueShiftStep { get; set; }

    public float End { get => end; set { if (UpdateProperty(ref end, value)) { UpdateHueShiftStep(); } } }

    public float Start { get => start; set { if (UpdateProperty(ref start, value)) { UpdateHueShiftStep(); } } }

    public override string Name => "Hue Shift";

    public override void Apply(Particle particle) => particle.HueShift = Start;

    public override void Update(Particle particle, TimeSpan interval, TimeSpan total)
    {
        if (!IsEffectActive(particle))
        {
            return;
        }

        // The step is per millisecond, so it is scaled by the interval to reach End over the duration.
        particle.HueShift += HueShiftStep * (float)interval.TotalMilliseconds;
    }

    protected override void OnDurationUpdated() => UpdateHueShiftStep();

    /// <summary>
    /// A Duration of zero or less is treated as 1 ms, e.g. Start 0, End 90 and Duration 1 s give
    /// 0.09 per millisecond.
    /// </summary>
    private void UpdateHueShiftStep() => HueShiftStep = (float)((End - Start) / (Duration.TotalMilliseconds > 0 ? Duration.TotalMilliseconds : 1));
}
