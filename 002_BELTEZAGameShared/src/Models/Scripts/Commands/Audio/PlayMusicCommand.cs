/*
 * Starts music from a script, either from a fixed Music chosen in the editor or from a name and
 * settings read from variables and switches. IsVariable picks the path each time Execute runs. The
 * value path takes Value through Duplicate and overrides only its starting position, which it
 * reads from Offset. The variable path builds a fresh Music from the evaluated name, volume,
 * pitch, pan, looping, fade-in, offset and loop points. Both paths hand the finished Music to the
 * audio agent's Play.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;

using Newtonsoft.Json;

using System;
using System.Globalization;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Audio;

[Attributes.JsonTypeRegistry(typeof(PlayMusicCommand), typeof(Command))]
public class PlayMusicCommand : AudioCommand, ISystemCommand
{
    /// <summary>
    /// Each setting is a literal or a variable reference resolved per run. Offset, fade-in, pan and
    /// pitch start at 0 and volume at 1, while loop length, loop start and name start empty.
    /// </summary>
    private VariableOrValue offset = 0;
    private bool isVariable;
    private SwitchOrValue switchIsLooping = false;
    private Music value;
    private VariableOrValue variableFadeIn = 0;
    private VariableOrValue variableLoopLength = new();
    private VariableOrValue variableLoopStart = new();
    private VariableOrValue variableName = new();
    private VariableOrValue variablePan = 0;
    private VariableOrValue variablePitch = 0;
    private VariableOrValue variableVolume = 1;
    /// <summary>
    /// Not serialized, because it is only the inverse of IsVariable. Only isVariable holds the
    /// mode.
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

    public VariableOrValue Offset
    {
        get => offset;
        set => this.UpdateProperty(ref offset, value);
    }

    public SwitchOrValue SwitchIsLooping
    {
        get => switchIsLooping;
        set => this.UpdateProperty(ref switchIsLooping, value);
    }

    public Music Value
    {
        get => value;
        set => this.UpdateProperty(ref this.value, value);
    }

    public VariableOrValue VariableFadeIn
    {
        get => variableFadeIn;
        set => this.UpdateProperty(ref variableFadeIn, value);
    }

    public VariableOrValue VariableLoopLength
    {
        get => variableLoopLength;
        set => this.UpdateProperty(ref variableLoopLength, value);
    }

    public VariableOrValue VariableLoopStart
    {
        get => variableLoopStart;
        set => this.UpdateProperty(ref variableLoopStart, value);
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

    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string HelpTopic { get => "Commands/Play Music"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string Name { get => "Play Music"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override int SortOrder { get => 1; }

    /// <summary>
    /// Preloads only in value mode, since in variable mode the name is not known until the
    /// variables are read during Execute.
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
        // A null Value in value mode matches neither branch, so no music starts.
        if (Value != null && IsValue)
        {
            // The position is set on what Duplicate returns rather than on Value itself. Volume,
            // pitch, pan and looping come from Value as stored.
            var music = Value.Duplicate();
            // Offset is evaluated on every run, so a variable-driven offset can start the same
            // track at a different point each time. For example, 2500 gives a Position of 2.5 s.
            music.Position = TimeSpan.FromMilliseconds(Offset.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
            GameAgent.Audio.Play(music);
        }
        else if (IsVariable)
        {
            // Each loop point stays null unless its text parses as a number of milliseconds under
            // the invariant culture. For example, "abc" or an empty string leaves it null.
            var loopLength = default(TimeSpan?);
            var loopStart = default(TimeSpan?);
            var timeValue = VariableLoopLength.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

            if (float.TryParse(timeValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var timeMilliseconds))
            {
                loopLength = TimeSpan.FromMilliseconds(timeMilliseconds);
            }

            timeValue = VariableLoopStart.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

            if (float.TryParse(timeValue, NumberStyles.Float, CultureInfo.InvariantCulture, out timeMilliseconds))
            {
                loopStart = TimeSpan.FromMilliseconds(timeMilliseconds);
            }

            // Position comes from Offset, so the offset sets where in the track playback begins.
            // If VariableName itself is null, the ?. short-circuits and Name is null.
            var music = new Music
            {
                Name = VariableName?
                    .EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                Volume = VariableVolume
                    .EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                Pitch = VariablePitch
                    .EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                Pan = VariablePan
                    .EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                IsLooping = SwitchIsLooping
                    .Evaluate((parameter as ILocalDataSource)?.Switches, GameAgent.GlobalData.Switches),
                FadeIn = TimeSpan.FromMilliseconds(VariableFadeIn.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables)),
                Position = TimeSpan.FromMilliseconds(Offset.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables)),
                LoopLength = loopLength,
                LoopStart = loopStart
            };

            GameAgent.Audio.Play(music);
        }
    }
}
