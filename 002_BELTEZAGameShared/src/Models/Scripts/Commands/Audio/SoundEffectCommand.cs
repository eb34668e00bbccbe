/*
 * Plays a sound effect from a script. It uses either a fixed Sound with its own volume, pitch and
 * pan, or a file named by a variable with volume, pitch and pan evaluated from variables. The
 * result of Play is not kept, so unlike the background effect command this stores no ID that could
 * stop it later. IsVariable picks the path on each run.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

using Newtonsoft.Json;


namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Audio;

[Attributes.JsonTypeRegistry(typeof(SoundEffectCommand), typeof(Command))]
public class SoundEffectCommand : AudioCommand, ISystemCommand
{
    /// <summary>
    /// The variable-path settings all start as empty VariableOrValue instances rather than numbers.
    /// An unset volume, pitch or pan therefore evaluates to whatever an empty one yields.
    /// </summary>
    private bool isVariable;
    private Sound value;
    private VariableOrValue variableName = new();
    private VariableOrValue variablePan = new();
    private VariableOrValue variablePitch = new();
    private VariableOrValue variableVolume = new();

    /// <summary>
    /// Not serialized, because it is only the inverse of IsVariable.
    /// </summary>
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
    public bool IsValue
    {
        get => !IsVariable;
        set => IsVariable = !value;
    }
    public bool IsVariable
    {
        get => isVariable;
        set => this.UpdateProperty(ref isVariable, value, nameof(IsVariable), nameof(IsValue));
    }
    public Sound Value
    {
        get => value;
        set => this.UpdateProperty(ref this.value, value);
    }

    public VariableOrValue VariableName
    {
        get => variableName;
        set => this.UpdateProperty(ref variableName, value);
    }

    public VariableOrValue VariablePan
    {
        get => variablePan;
        set => this.UpdateProperty(ref variablePan, value);
    }

    public VariableOrValue VariablePitch
    {
        get => variablePitch;
        set => this.UpdateProperty(ref variablePitch, value);
    }

    public VariableOrValue VariableVolume
    {
        get => variableVolume;
        set => this.UpdateProperty(ref variableVolume, value);
    }

    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string HelpTopic { get => "Commands/Play Sound Effect"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string Name { get => "Play Sound Effect"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override int SortOrder { get => 0; }

    /// <summary>
    /// Preloads only in value mode. In variable mode the file name is known only once Execute reads
    /// the variables.
    /// </summary>
    public override void CacheResources()
    {
        if (Value == null)
        {
            return;
        }

        if (IsValue)
        {
            _ = GameAgent.Resources.GetAudio(Value.Name);
        }
    }

    public override void Execute(object parameter)
    {
        // A null Value in value mode matches neither branch, so nothing plays.
        if (Value != null && IsValue)
        {
            GameAgent.Audio.Play(new SoundEffectResource(Value), Value.Volume, Value.Pitch, Value.Pan);
        }
        else if (IsVariable)
        {
            // The evaluated name goes into Source, not into a Sound. A null VariableName or a null
            // result becomes an empty string rather than null.
            var soundEffect = new SoundEffectResource
            {
                Source = VariableName?
                    .EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables)
                    ?? string.Empty
            };

            // Volume, pitch and pan are read from variables on every call, so changing a variable
            // between runs changes the next playback.
            GameAgent.Audio.Play(
                soundEffect,
                volume:
                    VariableVolume.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                pitch:
                    VariablePitch.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                pan:
                    VariablePan.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
        }
    }
}
