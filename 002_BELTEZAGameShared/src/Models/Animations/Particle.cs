/*
 * Mutable state of one particle that the particle effects read and write. Clear puts every
 * property back to a default, and Update moves Position by Velocity scaled to the elapsed time.
 */
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System;

namespace BELTEZA.Game.Shared.Models.Animations;

public class Particle
{
    public TimeSpan Age { get; set; }

    public Color ColorMask { get; set; }

    public float HueShift { get; set; }

    public float Opacity { get; set; }

    public Vector3D Origin { get; set; }

    public Vector3D Position { get; set; }

    public Vector3D RadialVelocity { get; set; }

    public Vector2D Scale { get; set; }

    public ParticleState State { get; set; }

    public TextureResource Texture { get; set; }

    public Rectangle2D TextureRegion { get; set; }

    public Vector3D Velocity { get; set; }

    public void Clear()
    {
        State = ParticleState.None;
        Age = TimeSpan.Zero;
        ColorMask = Color.White;
        HueShift = 0;
        Opacity = 1;
        Origin = Vector3D.Zero;
        Position = Vector3D.Zero;
        RadialVelocity = Vector3D.Zero;
        // Scale resets to one and Opacity to 1, not zero, so a cleared particle is full size and
        // opaque.
        Scale = Vector2D.One;
        Texture = null;
        TextureRegion = Rectangle2D.Zero;
        Velocity = Vector3D.Zero;
    }

    /// <summary>
    /// Only Position changes; Age and RadialVelocity are not advanced here.
    /// </summary>
    public void Update(TimeSpan interval, TimeSpan total)
    {
        // Velocity is per second: a 16 ms interval gives 0.016, so Velocity.X of 100 moves X by
        // 1.6.
        var multiplier = (float)(interval / TimeSpan.FromSeconds(1));
        var relativeX = Velocity.X * multiplier;
        var relativeY = Velocity.Y * multiplier;
        var relativeZ = Velocity.Z * multiplier;
        Position = Position.Translate(relativeX, relativeY, relativeZ);
    }
}
