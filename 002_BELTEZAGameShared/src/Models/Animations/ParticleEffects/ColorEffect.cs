using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

/// <summary>
/// Moves ColorMask from Start toward End at a fixed rate per millisecond while the effect is active.
/// </summary>
[JsonTypeRegistry(typeof(ColorEffect), typeof(ParticleEffect))]
public class ColorEffect : ParticleEffect
{
    private Color end = Color.White;

    private Color start = Color.White;

    private Color ColorStep { get; set; }

    public Color End { get => end; set { if (UpdateProperty(ref end, value)) { UpdateColorStep(); } } }

    public Color Start { get => start; set { if (UpdateProperty(ref start, value)) { UpdateColorStep(); } } }

    public override string Name => "Color";

    public override void Apply(Particle particle) => particle.ColorMask = Start;

    public override void Update(Particle particle, TimeSpan interval, TimeSpan total)
    {
        if (!IsEffectActive(particle))
        {
            return;
        }

        // The step is counted per millisecond and scaled by the elapsed interval of this update.
        var ms = interval.TotalMilliseconds;
        particle.ColorMask = particle.ColorMask.Add((float)(ColorStep.Red * ms), (float)(ColorStep.Green * ms), (float)(ColorStep.Blue * ms), (float)(ColorStep.Alpha * ms)); ;
    }

    protected override void OnDurationUpdated() => UpdateColorStep();

    private void UpdateColorStep()
    {
        // A Duration of zero or less is treated as 1 ms so the division never divides by zero.
        var duration = Duration.TotalMilliseconds > 0 ? Duration.TotalMilliseconds : 1;
        ColorStep = new Color((float)((end.Red - start.Red) / duration), (float)((end.Green - start.Green) / duration), (float)((end.Blue - start.Blue) / duration), (float)((end.Alpha - start.Alpha) / duration));
    }
}
