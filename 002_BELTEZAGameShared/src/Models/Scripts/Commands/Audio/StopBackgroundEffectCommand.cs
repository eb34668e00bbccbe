using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

using Newtonsoft.Json;

using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Audio;

[Attributes.JsonTypeRegistry(typeof(StopBackgroundEffectCommand), typeof(Command))]
public class StopBackgroundEffectCommand : AudioCommand, ISystemCommand
{
    /// <summary>
    /// By default every background effect is stopped.
    /// </summary>
    private bool isAll = true;
    private VariableOrValue value = new();
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public bool IsByUniqueID
    {
        get => !IsAll;
        set => IsAll = !value;
    }
    public bool IsAll
    {
        get => isAll;
        set => this.UpdateProperty(ref isAll, value, nameof(IsAll), nameof(IsByUniqueID));
    }

    public VariableOrValue Value
    {
        get => value;
        set => this.UpdateProperty(ref this.value, value);
    }

    public override string HelpTopic { [JsonIgnore, System.Text.Json.Serialization.JsonIgnore] get => "Commands/Stop Background Effects"; }
    public override string Name { [JsonIgnore, System.Text.Json.Serialization.JsonIgnore] get => "Stop Background Effects"; }
    public override int SortOrder { [JsonIgnore, System.Text.Json.Serialization.JsonIgnore] get => 4; }

    public override void Execute(object parameter)
    {
        if (IsAll)
        {
            GameAgent.Audio.StopBackgroundEffects();
        }
        else
        {
            // Expects the id text written by Play Background Effect; empty or non-Guid text stops
            // nothing and raises no error.
            var uniqueIDString = Value.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
            if (!string.IsNullOrEmpty(uniqueIDString) && Guid.TryParse(uniqueIDString, out var uniqueID))
            {
                GameAgent.Audio.StopBackgroundEffect(uniqueID);
            }
        }
    }
}
