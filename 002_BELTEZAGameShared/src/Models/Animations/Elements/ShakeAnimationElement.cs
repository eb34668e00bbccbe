/*
 * Animation step that shakes either the scene camera or the animation target. The element stores
 * Duration, Intensity and IsScreen, and Generate copies them into a new instance. Each Update adds
 * the interval to Elapsed. While Elapsed is under Duration, the target's Shake is set to Intensity
 * scaled per axis by fresh random factors; once Duration is reached, Shake is set back to zero.
 * Reset restarts the timer.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.Elements
{
    [JsonTypeRegistry(typeof(ShakeAnimationElement), typeof(AnimationElement))]
    public class ShakeAnimationElement : AnimationElement, IContiguousAnimationElement
    {
        private TimeSpan duration = TimeSpan.Zero;

        private Vector3D intensity = default;

        private bool isScreen = true;

        public TimeSpan Duration 
        { 
            get => duration;
            set => this.UpdateProperty(ref duration, value);
        }

        public bool IsScreen 
        { 
            get => isScreen;
            set => this.UpdateProperty(ref isScreen, value);
        }

        public Vector3D Intensity
        {
            get => intensity;
            set => this.UpdateProperty(ref intensity, value);
        }

        /// <summary>
        /// X, Y and Z each edit one component of Intensity by building a new vector, so the change
        /// goes through the Intensity setter. They are left out of JSON because Intensity already
        /// holds them.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float X
        { 
            get => Intensity.X; 
            set => Intensity = new Vector3D(value, Intensity.Y, Intensity.Z); 
        }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Y
        { 
            get => Intensity.Y; 
            set => Intensity = new Vector3D(Intensity.X, value, Intensity.Z); 
        }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Z 
        { 
            get => Intensity.Z; 
            set => Intensity = new Vector3D(Intensity.X, Intensity.Y, value); 
        }

        public ShakeAnimationElement()
        {
            Name = "Shake";
        }

        public override AnimationElementInstance Generate(AnimationInstance animationInstance, bool useScreenCoordinates = false)
        {
            return new ShakeAnimationElementInstance(this, animationInstance);
        }
    }

    [JsonTypeRegistry(typeof(ShakeAnimationElementInstance), typeof(AnimationElementInstance))]
    public class ShakeAnimationElementInstance : AnimationElementInstance
    {
        /// <summary>
        /// Private and cleared only by Reset, so an instance shakes once until it is reset.
        /// </summary>
        private TimeSpan Elapsed { get; set; } = TimeSpan.Zero;

        public TimeSpan Duration { get; set; }

        public Vector3D Intensity { get; set; }

        public bool IsScreen { get; set; }

        /// <summary>
        /// A zero Duration is finished before the first update.
        /// </summary>
        public override bool IsFinished => Elapsed >= Duration;

        public ShakeAnimationElementInstance(ShakeAnimationElement shakeAnimationElement, AnimationInstance animationInstance) : base(animationInstance)
        {
            Duration = shakeAnimationElement.Duration;
            Intensity = shakeAnimationElement.Intensity;
            IsScreen = shakeAnimationElement.IsScreen;
        }

        public override void Reset()
        {
            Elapsed = TimeSpan.Zero;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // For example, with a Duration of 500 ms and 200 ms intervals, the target shakes at
            // 200 and 400 ms. At 600 ms the step is finished and Shake is zeroed, and later
            // updates keep zeroing it.
            Elapsed += interval;

            if (!IsFinished)
            {
                if (IsScreen)
                {
                    // Each axis gets its own product of RandomNegation and RandomFloat, drawn
                    // again on every call, so the offset changes with each update.
                    GameAgent.SceneEngine.Current.Camera.Shake = Intensity.Scale(MathAgent.RandomNegation() * MathAgent.RandomFloat(), MathAgent.RandomNegation() * MathAgent.RandomFloat(), MathAgent.RandomNegation() * MathAgent.RandomFloat());
                }
                else if (AnimationInstance.Target is IShakeable shakeable)
                {
                    shakeable.Shake = Intensity.Scale(MathAgent.RandomNegation() * MathAgent.RandomFloat(), MathAgent.RandomNegation() * MathAgent.RandomFloat(), MathAgent.RandomNegation() * MathAgent.RandomFloat());
                }
            }
            else
            {
                if (IsScreen)
                {
                    GameAgent.SceneEngine.Current.Camera.Shake = Vector3D.Zero;
                }
                else if (AnimationInstance.Target is IShakeable shakeable)
                {
                    shakeable.Shake = Vector3D.Zero;
                }
            }

        }   
    }
}
