/*
 * Holds a text note inside a script. Execute is empty, so running it has no effect. Comment is
 * stored through UpdateProperty so that changes are announced. The JsonIgnore attributes keep the
 * name, help topic and sort order out of serialized data.
 */
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;

[JsonTypeRegistry(typeof(CommentCommand), typeof(Command))]
public class CommentCommand : FlowCommand, ISystemCommand
{
    private string comment;

    public string Comment
    {
        get => comment;
        set => UpdateProperty(ref comment, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Comment";

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Comment";

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => CommentCommandOrder;

    /// <summary>
    /// Running a comment does nothing.
    /// </summary>
    public override void Execute(object parameter)
    {
    }
}
