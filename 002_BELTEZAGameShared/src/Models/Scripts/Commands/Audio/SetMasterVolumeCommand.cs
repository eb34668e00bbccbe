/*
 * Sets either the master music volume or the master sound-effect volume from a literal or a
 * variable, evaluated each time the command runs. IsMusic chooses the target and is the only
 * serialized flag. IsSoundEffect is its inverse.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

using Newtonsoft.Json;


namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Audio;

[Attributes.JsonTypeRegistry(typeof(SetMasterVolumeCommand), typeof(Command))]
public class SetMasterVolumeCommand : AudioCommand, ISystemCommand
{
    /// <summary>
    /// The defaults target music with a volume of 1.
    /// </summary>
    private bool isMusic = true;
    private VariableOrValue volume = 1f;
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
    public bool IsSoundEffect
    {
        get => !IsMusic;
        set => IsMusic = !value;
    }
    public bool IsMusic
    {
        get => isMusic;
        set => this.UpdateProperty(ref isMusic, value, nameof(IsMusic), nameof(IsSoundEffect));
    }

    public VariableOrValue Volume
    {
        get => volume;
        set => this.UpdateProperty(ref volume, value);
    }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string HelpTopic { get => "Commands/Set Master Volume"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string Name { get => "Set Master Volume"; }

    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override int SortOrder { get => 10; }

    public override void Execute(object parameter)
    {
        // The volume is passed on exactly as evaluated, with no clamping here. A variable holding
        // 1.5 or -1 reaches the audio agent unchanged.
        var volume = Volume.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
        if (IsMusic)
        {
            GameAgent.Audio.MasterMusicVolume = volume;
        }
        else
        {
            GameAgent.Audio.MasterSoundEffectVolume = volume;
        }
    }
}
