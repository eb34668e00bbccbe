/*
 * Holds the view settings for a scene: 2D or 3D mode, orbit or first-person rotation, distance,
 * field of view, fog and scale values. CurrentRotation reads and writes whichever of Rotation or
 * FirstPersonRotation the current mode uses, and switching to 2D also turns first-person mode off.
 * GetTranslationInCameraSpace turns a movement into one aligned with the camera's yaw, then into
 * pixel units through UnitScale. Load copies another camera's settings, leaving Shake and
 * Rotation2D alone.
 */
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.Agents
{
    public class Camera : IShakeable
    {
        /// <summary>
        /// The default is pi/3 radians, which is 60 degrees; the FieldOfView setter keeps the value
        /// in range.
        /// </summary>
        private float fieldOfView = (float)(System.Math.PI / 3f);

        private bool is3D = true;

        public Vector3D Rotation2D { get; } = new Vector3D((float)System.Math.PI / 4f, (float)(System.Math.PI * 3 / 2), 0);

        /// <summary>
        /// Both the getter and the setter follow IsFirstPersonMode at the time of the call, so
        /// changing the mode switches which stored rotation this property exposes.
        /// </summary>
        public Vector3D CurrentRotation 
        {
            get => IsFirstPersonMode ? FirstPersonRotation : Rotation; 
            set
            {
                if (IsFirstPersonMode)
                {
                    FirstPersonRotation = value;
                }
                else
                {
                    Rotation = value;
                }
            }
        }

        public float Distance { get; set; } = 5;

        public Vector3D FirstPersonRotation { get; set; } = new Vector3D((float)(System.Math.PI * 3 / 2), 0, 0);

        public bool FogEnabled { get; set; } = true;

        public Color FogColor { get; set; } = Color.Black;

        public float FogStart { get; set; } = 50;

        public float FogEnd { get; set; } = 100;

        public float FogHeightFallOff { get; set; } = 0.15f;

        public float FogHeightStart { get; set; } = 0.5f;

        public float FieldOfView 
        { 
            get => fieldOfView;
            // The value is clamped to between 0.0001 and 3.1414928, just under pi radians. For
            // example, 4 becomes 3.1414928, and 0 or a negative value becomes 0.0001.
            set => fieldOfView = System.MathF.Max(0.0001f, System.MathF.Min(3.1414928f, value));
        }

        public bool Is2D 
        { 
            get => !Is3D; 
            set => Is3D = !value; 
        }

        public bool Is2DContained { get; set; } = true;

        public bool Is3D
        {
            get => is3D;
            set
            {
                is3D = value;

                // Leaving 3D drops first-person mode, and returning to 3D doesn't restore it.
                if (!is3D)
                {
                    IsFirstPersonMode = false;
                }
            }
        }

        public bool IsFirstPersonMode { get; set; } = false;

        public bool IsOrthographic { get; set; }

        public Vector3D Offset { get; set; } = new Vector3D(0, 0.1f, 0);

        public Vector3D Rotation { get; set; } = new Vector3D(0, 0, 0);

        /// <summary>
        /// Scale of viewport relative to screen resolution
        /// </summary>
        public float Scale { get; set; } = 1;

        /// <summary>
        /// For example, Distance 5 and Scale 1 give 2.5.
        /// </summary>
        public float PixelScaleFactor => Distance * Scale / 2;

        public float RenderDistance { get; set; }

        /// <summary>
        /// Shake is transient and is excluded from both JSON serializers.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Vector3D Shake { get; set; } = Vector3D.Zero;

        public float UnitScale { get; set; }

        /// <summary>
        /// In 3D, X and Z are turned around the vertical axis by the yaw CurrentRotation.Y while Y
        /// is kept; in 2D the translation is only scaled. With yaw 0, (2, 0, 3) becomes (-3, 0, 2)
        /// before scaling.
        /// </summary>
        public Vector3D GetTranslationInCameraSpace(Vector3D translation)
        {
            if (Is3D)
            {
                var sinYaw = System.MathF.Sin(CurrentRotation.Y);

                var cosYaw = System.MathF.Cos(CurrentRotation.Y);

                Vector3D vector = new Vector3D(0, translation.Y, 0);

                var absx = System.MathF.Abs(translation.X);

                var absz = System.MathF.Abs(translation.Z);

                // Each axis is handled by its sign, using its absolute value, so a zero component
                // adds nothing.
                if (translation.X < 0)
                {
                    vector = vector.Translate(sinYaw * absx, 0, -cosYaw * absx);
                }
                else if (translation.X > 0)
                {
                    vector = vector.Translate(-sinYaw * absx, 0, cosYaw * absx);
                }

                if (translation.Z < 0)
                {
                    vector = vector.Translate(cosYaw * absz, 0, sinYaw * absz);
                }
                else if (translation.Z > 0)
                {
                    vector = vector.Translate(-cosYaw * absz, 0, -sinYaw * absz);
                }

                return GetTranslationInPixelSpace(vector);
            }

            return GetTranslationInPixelSpace(translation);
        }

        public Vector3D GetTranslationInPixelSpace(Vector3D translation)
        {
            // Divides by UnitScale, so UnitScale 0.5 doubles every component.
            return translation.Scale(1 / UnitScale);
        }

        public void Load(Camera camera)
        {
            // CurrentRotation is written under this camera's own mode, and both stored rotations
            // are copied afterwards anyway.
            CurrentRotation = camera.CurrentRotation;
            Distance = camera.Distance;
            FieldOfView = camera.FieldOfView;
            FirstPersonRotation = camera.FirstPersonRotation;
            FogColor = camera.FogColor;
            FogEnabled = camera.FogEnabled;
            FogEnd = camera.FogEnd;
            FogHeightFallOff = camera.FogHeightFallOff;
            FogHeightStart = camera.FogHeightStart;
            FogStart = camera.FogStart;
            Is2DContained = camera.Is2DContained;
            // Is3D is copied before IsFirstPersonMode, so its setter can't clear the first-person
            // flag after that flag is copied.
            Is3D = camera.Is3D;
            IsFirstPersonMode = camera.IsFirstPersonMode;
            IsOrthographic = camera.IsOrthographic;
            Offset = camera.Offset;
            RenderDistance = camera.RenderDistance;
            Rotation = camera.Rotation;
            Scale = camera.Scale;
            UnitScale = camera.UnitScale;
        }
    }
}
