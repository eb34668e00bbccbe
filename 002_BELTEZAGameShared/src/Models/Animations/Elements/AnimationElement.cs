/*
 * Abstract observable base for animation elements; subclasses build a runtime instance through
 * Generate and can opt into tweening.
 */
using BELTEZA.Game.Shared.Models.Natives;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Animations.Elements;

public abstract class AnimationElement : Observable
{
    private string name;

    public abstract AnimationElementInstance Generate(AnimationInstance animationInstance, bool useScreenCoordinates = false);

    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public virtual bool IsTweenable => false;

    public string Name { get => name; set => UpdateProperty(ref name, value); }

    /// <summary>
    /// The default returns an empty array, so no intermediate elements are produced.
    /// </summary>
    public virtual AnimationElement[] Tween(AnimationElement target, int frames, float rate) => [];
}
