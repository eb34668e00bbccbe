/*
 * Shifts a particle's Position once, in Apply, by a random amount on each axis, drawn between that
 * axis's Minimum and Maximum. All bounds default to zero, so nothing moves until they are set, and
 * there is no Update override.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

[JsonTypeRegistry(typeof(TranslationEffect), typeof(ParticleEffect))]
public class TranslationEffect : ParticleEffect
{
    private float maximumX;
    private float maximumY;
    private float maximumZ;
    private float minimumX;
    private float minimumY;
    private float minimumZ;

    public float MaximumX { get => maximumX; set => UpdateProperty(ref maximumX, value); }

    public float MaximumY { get => maximumY; set => UpdateProperty(ref maximumY, value); }

    public float MaximumZ { get => maximumZ; set => UpdateProperty(ref maximumZ, value); }

    public float MinimumX { get => minimumX; set => UpdateProperty(ref minimumX, value); }

    public float MinimumY { get => minimumY; set => UpdateProperty(ref minimumY, value); }

    public float MinimumZ { get => minimumZ; set => UpdateProperty(ref minimumZ, value); }

    public override string Name => "Translation";

    public override void Apply(Particle particle)
    {
        // Each axis is drawn separately, so the offset can land anywhere in the box the bounds
        // span.
        var translationX = MathAgent.RandomFloat(MinimumX, MaximumX);
        var translationY = MathAgent.RandomFloat(MinimumY, MaximumY);
        var translationZ = MathAgent.RandomFloat(MinimumZ, MaximumZ);
        particle.Position = particle.Position.Translate(translationX, translationY, translationZ);
    }
}
