/*
 * Runtime side of an animation element, tied to one AnimationInstance whose bounding box, camera
 * and target location it passes through. Update, Render, Reset and Dispose are empty hooks that
 * subclasses override to do real work.
 */
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.Elements;

public abstract class AnimationElementInstance : IDisposable
{
    protected AnimationElementInstance(AnimationInstance animationInstance)
    {
        AnimationInstance = animationInstance;
    }

    public AnimationInstance AnimationInstance { get; }

    public Func<BoundingBox> BoundingBoxCallback => AnimationInstance.BoundingBoxCallback;

    public Func<Camera> CameraCallback => AnimationInstance.CameraCallback;

    /// <summary>
    /// Defaults to true, so an instance that never sets or overrides it counts as finished from the
    /// start.
    /// </summary>
    public virtual bool IsFinished { get; set; } = true;

    public bool IsInDesignMode { get; set; }

    public AnimationTargetLocation TargetLocation => AnimationInstance.TargetLocation;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool UseScreenCoordinates { get; set; }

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
