/*
 * Starts a background sound effect from a script and can save the playing instance's ID into a
 * variable. The sound comes either from a fixed Sound chosen in the editor or from a name and
 * settings read out of script variables. IsVariable picks the path each time Execute runs. The
 * value path plays Value with its own volume, pitch and pan. The variable path evaluates each
 * setting against the caller's local variables and switches, when the parameter is an
 * ILocalDataSource, together with the global ones. Offset applies on both paths.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

using Newtonsoft.Json;

using System;
using System.Globalization;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Audio;

[Attributes.JsonTypeRegistry(typeof(PlayBackgroundEffectCommand), typeof(Command))]
public class PlayBackgroundEffectCommand : AudioCommand, ISystemCommand
{
    /// <summary>
    /// Each setting is a literal or a variable reference resolved when Execute runs. Offset,
    /// fade-in, pan and pitch start at 0 and volume at 1, while loop length, loop start and name
    /// start empty.
    /// </summary>
    private VariableOrValue offset = 0;
    private bool storeID;
    private bool isVariable;
    private SwitchOrValue switchIsLooping = false;
    private Sound value;
    private VariableOrValue variableFadeIn = 0;
    private VariableOrValue variableLoopLength = new();
    private VariableOrValue variableLoopStart = new();
    private VariableOrValue variableName = new();
    private VariableOrValue variablePan = 0;
    private VariableOrValue variablePitch = 0;
    private VariableOrValue variableVolume = 1;
    /// <summary>
    /// Slot that receives the ID when StoreID is set. ResultIsLocal decides whether ResultIndex
    /// points into the local or the global variable list.
    /// </summary>
    private int resultIndex;
    private bool resultIsLocal;
    /// <summary>
    /// Not serialized, because it is only the inverse of IsVariable. This way the two can never
    /// both be true.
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
        // Passes both names because IsValue has no field of its own and flips with every change
        // made here.
        set => this.UpdateProperty(ref isVariable, value, nameof(IsVariable), nameof(IsValue));
    }

    public VariableOrValue Offset
    {
        get => offset;
        set => this.UpdateProperty(ref offset, value);
    }

    public int ResultIndex
    {
        get => resultIndex;
        set => this.UpdateProperty(ref resultIndex, value);
    }

    public bool ResultIsGlobal
    {
        get => !ResultIsLocal;
        set => ResultIsLocal = !value;
    }

    public bool ResultIsLocal
    {
        get => resultIsLocal;
        set => this.UpdateProperty(ref resultIsLocal, value, nameof(ResultIsLocal), nameof(ResultIsGlobal));
    }

    public bool StoreID
    {
        get => storeID;
        set => this.UpdateProperty(ref storeID, value);
    }

    public SwitchOrValue SwitchIsLooping
    {
        get => switchIsLooping;
        set => this.UpdateProperty(ref switchIsLooping, value);
    }

    public Sound Value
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

    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string HelpTopic { get => "Commands/Play Background Effect"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string Name { get => "Play Background Effect"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override int SortOrder { get => 2; }

    /// <summary>
    /// Preloads the fixed sound's audio by name whenever Value is set, in either mode. With no
    /// Value there is no name to load.
    /// </summary>
    public override void CacheResources()
    {
        if (Value == null)
        {
            return;
        }

        _ = GameAgent.Resources.GetAudio(Value.Name);
    }

    public override void Execute(object parameter)
    {
        Agents.IAudibleInstance soundEffect = null;

        // A null Value in value mode matches neither branch. Nothing plays, and because
        // soundEffect stays null, no ID is stored either.
        if (Value != null && IsValue)
        {
            // Only the offset is evaluated here, in milliseconds. Fade-in is left at its default,
            // and looping and the loop points are not passed at all.
            soundEffect = GameAgent.Audio.PlayBackgroundEffect(
                new SoundEffectResource(Value),
                fadeIn: default,
                offset: TimeSpan.FromMilliseconds(Offset.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables)),
                volume: Value.Volume,
                pitch: Value.Pitch,
                pan: Value.Pan);
        }
        else if (IsVariable)
        {
            // Each loop point stays null unless its evaluated text parses as a number of
            // milliseconds under the invariant culture. For example, "1500.5" gives 1.5005 s. An
            // empty string fails and leaves the value null. So does "1,500", because
            // NumberStyles.Float does not allow thousands separators.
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

            // Only the name is set on the new Sound. Volume, pitch, pan, fade-in and looping are
            // evaluated separately and passed as arguments, with every time given in milliseconds.
            soundEffect = GameAgent.Audio.PlayBackgroundEffect(
                new SoundEffectResource(new()
                {
                    Name = VariableName?.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables)
                }),
                fadeIn:
                    TimeSpan.FromMilliseconds(VariableFadeIn.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables)),
                offset:
                    TimeSpan.FromMilliseconds(Offset.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables)),
                volume:
                    VariableVolume.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                pitch:
                    VariablePitch.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                pan:
                    VariablePan.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
                loopLength: loopLength,
                loopStart: loopStart,
                isLooping:
                    SwitchIsLooping.Evaluate((parameter as ILocalDataSource)?.Switches, GameAgent.GlobalData.Switches));
        }

        // Writes the instance's UniqueID as text into the local list when ResultIsLocal is set,
        // otherwise into the global one. If local is chosen but the parameter is not an
        // ILocalDataSource, GetVariable receives null. If GetVariable returns null, the ?. skips
        // Set.
        if (StoreID && soundEffect != null)
        {
            GetVariable(ResultIsLocal ? (parameter as ILocalDataSource)?.Variables : GameAgent.GlobalData.Variables, ResultIndex)?.Set(soundEffect.UniqueID.ToString());
        }
    }
}
