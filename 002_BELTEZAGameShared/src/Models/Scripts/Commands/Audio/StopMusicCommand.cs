/*
 * Stops the music, fading out over a duration in milliseconds when that duration is positive and
 * stopping at once otherwise.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

using Newtonsoft.Json;

using System;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Audio;

[Attributes.JsonTypeRegistry(typeof(StopMusicCommand), typeof(Command))]
public class StopMusicCommand : AudioCommand, ISystemCommand
{
    private VariableOrValue fadeOutDuration = 0;
    public VariableOrValue FadeOutDuration
    {
        get => fadeOutDuration;
        set => this.UpdateProperty(ref fadeOutDuration, value);
    }

    /// <summary>
    /// Has only a setter, so Newtonsoft.Json can fill it when reading but never writes it out. It
    /// converts to whole milliseconds by truncation, so 1.9 ms becomes 1.
    /// </summary>
    [Obsolete]
    public TimeSpan FadeOut { set => FadeOutDuration = (int)value.TotalMilliseconds; }

    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string HelpTopic { get => "Commands/Stop Music"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override string Name { get => "Stop Music"; }
    [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore] public override int SortOrder { get => 3; }

    public override void Execute(object parameter)
    {
        var time = FadeOutDuration.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
        // Zero or a negative result takes the immediate-stop path. This includes the default of 0.
        if (time > 0)
        {
            GameAgent.Audio.Stop(TimeSpan.FromMilliseconds(time));
        }
        else
        {
            GameAgent.Audio.Stop();
        }
    }
}
