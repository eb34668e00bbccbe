/*
 * Abstract base for battle conditions: subclasses supply a display Name and an Evaluate test,
 * while Summary is change-notifying text kept out of both JSON serializers, and Tag is also
 * skipped by Newtonsoft.
 */
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions;

public abstract class BattleCondition : Observable
{
    private string summary;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public abstract string Name { get; }
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Summary { get => summary; set => UpdateProperty(ref summary, value); }

    public override bool ShouldSerializeTag() => false;

    public abstract bool Evaluate(params object[] parameters);
}
