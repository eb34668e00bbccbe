/*
 * Abstract base for battle program elements, each of which turns itself into an IBattleAction for
 * a given battler. Name, Summary and HelpTopic are kept out of JSON, and by default an element
 * reports itself valid and has an empty help topic.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

public abstract class BattleProgramElement : Observable
{
    private string summary;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public abstract string Name { get; }
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Summary { get => summary; set => UpdateProperty(ref summary, value); }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public virtual string HelpTopic { get => string.Empty; }

    public virtual bool IsValid() => true;
    public abstract IBattleAction GetBattleAction(IBattler battler);
}
