/*
 * Stops background sound effects from a script, either all of them or a single one identified by
 * ID text from a variable or literal. IsAll chooses the mode and defaults to true. IsByUniqueID is
 * its unserialized inverse. The single-effect path expects the ID to parse as a Guid.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

using Newtonsoft.Json;

using System;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Audio;

[Attributes.JsonTypeRegistry(typeof(StopBackgroundEffectCommand), typeof(Command))]
public class StopBackgroundEffectCommand : AudioCommand, ISystemCommand
{
    private bool isAll = true;
    private VariableOrValue value = new();
    /// <summary>
    /// Not serialized, because it is only the inverse of IsAll.
    /// </summary>
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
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

    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string HelpTopic { get => "Commands/Stop Background Effects"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string Name { get => "Stop Background Effects"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override int SortOrder { get => 4; }

    public override void Execute(object parameter)
    {
        if (IsAll)
        {
            GameAgent.Audio.StopBackgroundEffects();
        }
        else
        {
            // Empty text, or text that is not a valid Guid, makes the command do nothing and
            // raises no error. A lookup only happens when the text parses, as "d"-format Guid text
            // does.
            var uniqueIDString = Value.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
            if (!string.IsNullOrEmpty(uniqueIDString) && Guid.TryParse(uniqueIDString, out var uniqueID))
            {
                GameAgent.Audio.StopBackgroundEffect(uniqueID);
            }
        }
    }
}
