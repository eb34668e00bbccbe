/*
 * Draws random pitch, yaw and roll angles, with bounds in degrees (0 to 360 by default) that are
 * converted to radians, and adds them to the particle's RadialVelocity in Apply. Duration is set
 * to one second, but with no Update override here nothing changes after Apply.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.ParticleEffects;

[JsonTypeRegistry(typeof(RadialVelocityEffect), typeof(ParticleEffect))]
public class RadialVelocityEffect : ParticleEffect
{
    private float pitchMaximum = 360;
    private float pitchMinimum = 0;
    private float rollMaximum = 360;
    private float rollMinimum = 0;
    private float yawMaximum = 360;
    private float yawMinimum = 0;

    public RadialVelocityEffect()
    {
        Duration = TimeSpan.FromSeconds(1);
    }

    public float PitchMaximum { get => pitchMaximum; set => UpdateProperty(ref pitchMaximum, value); }

    public float PitchMinimum { get => pitchMinimum; set => UpdateProperty(ref pitchMinimum, value); }

    public float RollMaximum { get => rollMaximum; set => UpdateProperty(ref rollMaximum, value); }

    public float RollMinimum { get => rollMinimum; set => UpdateProperty(ref rollMinimum, value); }

    public float YawMaximum { get => yawMaximum; set => UpdateProperty(ref yawMaximum, value); }

    public float YawMinimum { get => yawMinimum; set => UpdateProperty(ref yawMinimum, value); }

    public override string Name => "Radial Velocity";

    public override void Apply(Particle particle)
    {
        var pitch = MathAgent.RandomFloat(MathAgent.ConvertDegreesToRadians(PitchMinimum, true), MathAgent.ConvertDegreesToRadians(PitchMaximum, true));
        var roll = MathAgent.RandomFloat(MathAgent.ConvertDegreesToRadians(RollMinimum, true), MathAgent.ConvertDegreesToRadians(RollMaximum, true));
        var yaw = MathAgent.RandomFloat(MathAgent.ConvertDegreesToRadians(YawMinimum, true), MathAgent.ConvertDegreesToRadians(YawMaximum, true));
        // The angles are used directly as the amount added: pitch goes to X, yaw to Y and roll to
        // Z, with no radius or rotation applied. Particle.Update moves Position by Velocity only
        // and does not read RadialVelocity.
        particle.RadialVelocity = particle.RadialVelocity.Translate(pitch, yaw, roll);
    }
}
