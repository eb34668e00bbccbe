/*
 * Scene transition that always has zero duration and so ends without drawing anything.
 */
using System;
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Transitions.Scene;

[JsonTypeRegistry(typeof(InstantSceneTransition), typeof(BaseSceneTransition), typeof(BaseTransition), typeof(ITransition))]
public class InstantSceneTransition : BaseSceneTransition
{
    public override TimeSpan Duration
    {
        // Fixed at zero; the empty setter silently ignores any assigned value, including one read
        // from JSON.
        get => TimeSpan.Zero;
        set { }
    }

    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public override string Name => "Instant";

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        // Elapsed is set to Duration minus the interval before the base update runs; a 16 ms
        // interval gives −16 ms.
        Elapsed = Duration.Subtract(interval);
        base.Update(interval, total);
    }
}
