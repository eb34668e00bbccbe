/*
 * Marks a break point in a script. Execute is empty, so the command does nothing when it runs. Its
 * fixed name, help topic, sort order and "Looping" subcategory describe it, and the JsonIgnore
 * attributes keep these computed values out of serialized scripts.
 */
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;

[JsonTypeRegistry(typeof(BreakCommand), typeof(Command))]
public class BreakCommand : FlowCommand, ISystemCommand
{
    /// <summary>
    /// Both the Newtonsoft and System.Text.Json ignore attributes are applied, so neither
    /// serializer writes this read-only metadata.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Break";

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Break";

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => BreakLoopCommandOrder;

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string SubCategory => "Looping";

    /// <summary>
    /// There is no run-time work here.
    /// </summary>
    public override void Execute(object parameter)
    {
    }
}
