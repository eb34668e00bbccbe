/*
 * Gradient wipe with the default alpha direction: a black overlay clears, brightest gradient
 * pixels first.
 */
using System.Text.Json.Serialization;

using BELTEZA.Game.Shared.Attributes;

using Color = BELTEZA.Game.Shared.Models.Natives.Color;

namespace BELTEZA.Game.Shared.Models.Transitions.Scene;

[JsonTypeRegistry(typeof(GradientWipeInSceneTransition), typeof(BaseSceneTransition), typeof(BaseTransition), typeof(ITransition))]
public class GradientWipeInSceneTransition : BaseGradientWipeSceneTransition
{
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public override string Name => "Gradient Wipe In";
}
