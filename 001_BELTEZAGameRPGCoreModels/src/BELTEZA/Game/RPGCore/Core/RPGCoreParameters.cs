/*
 * Stores the RPG engine's display, camera and frame-rate settings with change notification: every
 * setter goes through the base class's UpdateProperty, and the orthographic and perspective flags
 * share one backing field. The camera-related defaults are read by RPGAgent.SetupCameraDefaults,
 * which turns the pitch, yaw and roll defaults into a rotation through PitchYawRoll. Two members
 * are kept out of serialized output: PitchYawRoll through ignore attributes for both JSON
 * libraries, and the inherited Tag property through ShouldSerializeTag.
 */
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Core
{
    public class RPGCoreParameters : BaseCoreParameters
    {
        //
        // Backers
        //
        private int cellSize = 10;
        /// <summary>
        /// Null means no custom frame rate is set.
        /// </summary>
        private int? customFrameRate = null;
        /// <summary>
        /// Field-of-view values are in degrees; the default 50 is converted to radians when it is
        /// copied to the camera.
        /// </summary>
        private float fieldOfViewDefault = 50;
        private float fieldOfViewMaximum = 65;
        private float fieldOfViewMinimum = 40;
        private bool fogEnabled = true;
        private float fogEnd = 50;
        private float fogHeightFallOff = 0.5f;
        private float fogHeightStart = 0.5f;
        private float fogStart = 30;
        private bool isDebugViewEnabled = false;
        private bool isFirstPersonMode = false;
        private bool isFullscreen = false;
        /// <summary>
        /// Pitch, yaw and roll are in degrees, since they are scaled by π/180 for the camera.
        /// Nothing in this class keeps a default between its minimum and maximum; pitch 120 sits
        /// inside 95..150 only because of these initial values.
        /// </summary>
        private float pitchDefault = 120;
        private float pitchMaximum = 150;
        private float pitchMinimum = 95;
        private float relativeDistance = 10;
        private float renderDistanceDefault = 50;
        private float renderDistanceMaximum = 100;
        private float renderDistanceMinimum = 10;
        private float rollDefault = 0;
        private float rollMaximum = 360;
        private float rollMinimum = 0;
        private float scale = 1.0f;
        /// <summary>
        /// Exposed under the property name SyncWithVerticalRefresh, which is the name serializers
        /// see.
        /// </summary>
        private bool syncWithRefresh = true;
        private bool unlockFrameRate = false;
        private bool use2DConstraints = true;
        private bool use3D = false;
        private bool useDynamicLighting = false;
        /// <summary>
        /// This is the only stored projection flag; UsePerspectiveProjection is its negation.
        /// </summary>
        private bool useOrthographicProjection = true;
        private float yawDefault = 270;
        private float yawMaximum = 360;
        private float yawMinimum = 0;
        public int CellSize
        {
            get => cellSize;
            // UpdateProperty stores the value and raises change notification; its bool result
            // gates the extra notification in UseOrthographicProjection.
            set => UpdateProperty(ref cellSize, value);
        }
        public int? CustomFrameRate
        {
            get => customFrameRate;
            set => UpdateProperty(ref customFrameRate, value);
        }
        public float FieldOfViewDefault
        {
            get => fieldOfViewDefault;
            set => UpdateProperty(ref fieldOfViewDefault, value);
        }
        public float FieldOfViewMaximum
        {
            get => fieldOfViewMaximum;
            set => UpdateProperty(ref fieldOfViewMaximum, value);
        }
        public float FieldOfViewMinimum
        {
            get => fieldOfViewMinimum;
            set => UpdateProperty(ref fieldOfViewMinimum, value);
        }
        public bool FogEnabled
        {
            get => fogEnabled;
            set => UpdateProperty(ref fogEnabled, value);
        }
        public float FogEnd
        {
            get => fogEnd;
            set => UpdateProperty(ref fogEnd, value);
        }
        public float FogHeightFallOff
        {
            get => fogHeightFallOff;
            set => UpdateProperty(ref fogHeightFallOff, value);
        }
        public float FogHeightStart
        {
            get => fogHeightStart;
            set => UpdateProperty(ref fogHeightStart, value);
        }
        public float FogStart
        {
            get => fogStart;
            set => UpdateProperty(ref fogStart, value);
        }
        public bool IsDebugViewEnabled
        {
            get => isDebugViewEnabled;
            set => UpdateProperty(ref isDebugViewEnabled, value);
        }
        public bool IsFirstPersonMode
        {
            get => isFirstPersonMode;
            set => UpdateProperty(ref isFirstPersonMode, value);
        }
        public bool IsFullscreen
        {
            get => isFullscreen;
            set => UpdateProperty(ref isFullscreen, value);
        }
        public float PitchDefault
        {
            get => pitchDefault;
            set => UpdateProperty(ref pitchDefault, value);
        }
        public float PitchMaximum
        {
            get => pitchMaximum;
            set => UpdateProperty(ref pitchMaximum, value);
        }
        public float PitchMinimum
        {
            get => pitchMinimum;
            set => UpdateProperty(ref pitchMinimum, value);
        }
        public float RelativeDistance
        {
            get => relativeDistance;
            set => UpdateProperty(ref relativeDistance, value);
        }
        public float RenderDistanceDefault
        {
            get => renderDistanceDefault;
            set => UpdateProperty(ref renderDistanceDefault, value);
        }
        public float RenderDistanceMaximum
        {
            get => renderDistanceMaximum;
            set => UpdateProperty(ref renderDistanceMaximum, value);
        }
        public float RenderDistanceMinimum
        {
            get => renderDistanceMinimum;
            set => UpdateProperty(ref renderDistanceMinimum, value);
        }
        public float RollDefault
        {
            get => rollDefault;
            set => UpdateProperty(ref rollDefault, value);
        }
        public float RollMaximum
        {
            get => rollMaximum;
            set => UpdateProperty(ref rollMaximum, value);
        }
        public float RollMinimum
        {
            get => rollMinimum;
            set => UpdateProperty(ref rollMinimum, value);
        }
        public float Scale
        {
            get => scale;
            set => UpdateProperty(ref scale, value);
        }
        public bool SyncWithVerticalRefresh
        {
            get => syncWithRefresh;
            set => UpdateProperty(ref syncWithRefresh, value);
        }
        public bool UnlockFrameRate
        {
            get => unlockFrameRate;
            set => UpdateProperty(ref unlockFrameRate, value);
        }
        public bool Use2DConstraints
        {
            get => use2DConstraints;
            set => UpdateProperty(ref use2DConstraints, value);
        }
        public bool Use3D
        {
            get => use3D;
            set => UpdateProperty(ref use3D, value);
        }
        public bool UseDynamicLighting
        {
            get => useDynamicLighting;
            set => UpdateProperty(ref useDynamicLighting, value);
        }
        public bool UseOrthographicProjection
        {
            get => useOrthographicProjection;
            set
            {
                // A change to the stored flag also changes UsePerspectiveProjection, so that
                // property's listeners are notified too, but only when UpdateProperty returns
                // true.
                if (UpdateProperty(ref useOrthographicProjection, value))
                {
                    RaisePropertyChanged(nameof(UsePerspectiveProjection));
                }
            }
        }
        public bool UsePerspectiveProjection
        {
            get => !useOrthographicProjection;
            // Writes through UseOrthographicProjection so the paired notification happens there;
            // e.g. setting true stores false in the orthographic flag.
            set => UseOrthographicProjection = !value;
        }
        public float YawDefault
        {
            get => yawDefault;
            set => UpdateProperty(ref yawDefault, value);
        }
        public float YawMaximum
        {
            get => yawMaximum;
            set => UpdateProperty(ref yawMaximum, value);
        }
        public float YawMinimum
        {
            get => yawMinimum;
            set => UpdateProperty(ref yawMinimum, value);
        }
        /// <summary>
        /// Rebuilt from the three defaults on every read. It is excluded from both Newtonsoft and
        /// System.Text.Json output and has no setter to receive input.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Vector3D PitchYawRoll
        {
            get
            {
                return new Vector3D(PitchDefault, YawDefault, RollDefault);
            }
        }
        /// <summary>
        /// Under Json.NET's ShouldSerialize naming convention, this leaves the inherited Tag
        /// property out of its output.
        /// </summary>
        public override bool ShouldSerializeTag() => false;
    }
}
