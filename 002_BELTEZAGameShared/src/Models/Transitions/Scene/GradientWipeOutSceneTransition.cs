/*
 * Gradient wipe with the alpha reversed: a black overlay builds up, darkest gradient pixels first.
 */
using System.Text.Json.Serialization;

using BELTEZA.Game.Shared.Attributes;

using Color = BELTEZA.Game.Shared.Models.Natives.Color;

namespace BELTEZA.Game.Shared.Models.Transitions.Scene;

[JsonTypeRegistry(typeof(GradientWipeOutSceneTransition), typeof(BaseSceneTransition), typeof(BaseTransition), typeof(ITransition))]
public class GradientWipeOutSceneTransition : BaseGradientWipeSceneTransition
{
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public override string Name => "Gradient Wipe Out";

    /// <summary>
    /// Switches UpdateGradient to its covering branch.
    /// </summary>
    protected override bool ReverseAlpha => true;
}
