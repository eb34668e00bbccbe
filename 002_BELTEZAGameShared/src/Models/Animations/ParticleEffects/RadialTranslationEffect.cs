/*
 * Offsets a particle's Position once, in Apply, by a vector built from a random radius and rotated
 * by random pitch, yaw and roll. Angle bounds are in degrees, 0 to 360 by default, and each bound
 * is converted to radians before the draw; the radius is drawn between RadiusMinimum and
 * RadiusMaximum, 0 to 1 by default. There is no Update override, so nothing is added after Apply.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

[JsonTypeRegistry(typeof(RadialTranslationEffect), typeof(ParticleEffect))]
public class RadialTranslationEffect : ParticleEffect
{
    /// <summary>
    /// Angle bounds are in degrees; the radius bounds are in the same units as Position.
    /// </summary>
    private float pitchMaximum = 360;
    private float pitchMinimum = 0;
    private float radiusMaximum = 1;
    private float radiusMinimum = 0;
    private float rollMaximum = 360;
    private float rollMinimum = 0;
    private float yawMaximum = 360;
    private float yawMinimum = 0;

    public float PitchMaximum { get => pitchMaximum; set => UpdateProperty(ref pitchMaximum, value); }

    public float PitchMinimum { get => pitchMinimum; set => UpdateProperty(ref pitchMinimum, value); }

    public float RadiusMaximum { get => radiusMaximum; set => UpdateProperty(ref radiusMaximum, value); }

    public float RadiusMinimum { get => radiusMinimum; set => UpdateProperty(ref radiusMinimum, value); }

    public float RollMaximum { get => rollMaximum; set => UpdateProperty(ref rollMaximum, value); }

    public float RollMinimum { get => rollMinimum; set => UpdateProperty(ref rollMinimum, value); }

    public float YawMaximum { get => yawMaximum; set => UpdateProperty(ref yawMaximum, value); }

    public float YawMinimum { get => yawMinimum; set => UpdateProperty(ref yawMinimum, value); }

    public override string Name => "Radial Translation";

    public override void Apply(Particle particle)
    {
        var radius = MathAgent.RandomFloat(RadiusMinimum, RadiusMaximum);
        // Both bounds are converted first, so the angle is drawn between the two converted values.
        var pitch = MathAgent.RandomFloat(MathAgent.ConvertDegreesToRadians(PitchMinimum, true), MathAgent.ConvertDegreesToRadians(PitchMaximum, true));
        var roll = MathAgent.RandomFloat(MathAgent.ConvertDegreesToRadians(RollMinimum, true), MathAgent.ConvertDegreesToRadians(RollMaximum, true));
        var yaw = MathAgent.RandomFloat(MathAgent.ConvertDegreesToRadians(YawMinimum, true), MathAgent.ConvertDegreesToRadians(YawMaximum, true));

        // The vector starts as (radius, radius, radius) rather than along a single axis, so before
        // rotation its length is radius times the square root of 3, about 1.73 for a radius of 1.
        particle.Position = particle.Position.Translate(
            new Vector3D(radius, radius, radius).Rotate(pitch, yaw, roll)
        );
    }
}
