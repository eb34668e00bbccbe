/*
 * Plain value holding a light's color, intensity, 3D position and radius.
 */
using System.Numerics;

namespace BELTEZA.Game.Shared.Models.Natives
{
    public struct Light
    {
        public Color Color { get; set; }

        public float Intensity { get; set; }

        public Vector3D Position { get; set; }

        public float Radius { get; set; }
    }
}
