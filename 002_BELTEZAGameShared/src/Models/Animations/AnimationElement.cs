/*
 * Defines the shape shared by every animation element. The element is an observable, editable
 * description, and Generate turns it into an AnimationElementInstance bound to a camera callback
 * and an owning AnimationInstance. The instance carries the runtime lifecycle (Update, Render,
 * Reset, Dispose), all of which do nothing here, so subclasses override only the steps they need.
 */
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace BELTEZA.Game.Shared.Models.Animations
{
    public abstract class AnimationElement : Observable
    {
        private string name;
        /// <summary>
        /// Marked JsonIgnore, so the name is neither written to nor read from JSON; a deserialized
        /// element keeps whatever its constructor assigns.
        /// </summary>
        [JsonIgnore] public string Name { get => name; set => UpdateProperty(ref name, value); }
        [JsonIgnore] public virtual bool IsTweenable { get; } = false;

        public abstract AnimationElementInstance Generate(Func<Camera> cameraCallback, AnimationInstance animationInstance, bool useScreenCoordinates = false);
        /// <summary>
        /// Default for elements that cannot tween: returns an empty array whatever the target,
        /// frame count or rate, in line with IsTweenable defaulting to false.
        /// </summary>
        public virtual AnimationElement[] Tween(AnimationElement target, int frames, float rate) => new AnimationElement[0];
    }

    public abstract class AnimationElementInstance : IDisposable
    {
        [JsonIgnore] public bool UseScreenCoordinates { get; set; } = false;

        /// <summary>
        /// Starts true, so an instance whose subclass never sets it counts as finished from the
        /// start.
        /// </summary>
        public virtual bool IsFinished { get; set; } = true;

        /// <summary>
        /// A delegate, so each invocation can return the camera current at that moment rather than
        /// one fixed at construction.
        /// </summary>
        public Func<Camera> CameraCallback { get; }
        public AnimationInstance AnimationInstance { get; }

        protected AnimationElementInstance(Func<Camera> cameraCallback, AnimationInstance animationInstance)
        {
            CameraCallback = cameraCallback;
            AnimationInstance = animationInstance;
        }

        public virtual void Dispose()
        {
        }

        public virtual void Render(Vector3D position)
        {
        }

        public virtual void Reset()
        {
        }

        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
        }
    }
}
