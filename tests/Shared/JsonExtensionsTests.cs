/*
 * Checks JSON serialization in two ways. Scripts must round-trip with their concrete command and
 * condition types, including commands nested inside other commands. Geometry values must be
 * written as one quoted, comma-separated string rather than as an object.
 */
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using Xunit;

namespace BELTEZA.Game.Tests.Shared;

public class JsonExtensionsTests
{
    [Fact]
    public void ScriptRoundTripsWithItsCommandTypes()
    {
        JsonExtensions.PrepareTypes();
        var json = ScriptHandlerTests.CreateScript().Serialize();

        var script = json.Deserialize<Script>();

        // The concrete type is stored as its short class name under the "$" property. That is how
        // a command list typed by its base class gets its real types back when read.
        Assert.Contains("\"$\":\"ForLoopCommand\"", json);
        // Each command keeps its own type after reading, including those held inside the for loop
        // and the conditional. One data value, the first command's "2", is checked as well.
        Assert.Collection(script.Commands,
            command => Assert.Equal("2", Assert.IsType<VariableCommand>(command).Value),
            command => Assert.IsType<VariableCommand>(Assert.Single(Assert.IsType<ForLoopCommand>(command).Commands)),
            command => Assert.IsType<WaitCommand>(command),
            command => Assert.IsType<GlobalVariableCondition>(Assert.Single(Assert.IsType<ConditionalCommand>(command).Conditions)));
        // Writing the read-back script again must give the same text, so property order and type
        // tags are stable across a round trip.
        Assert.Equal(json, script.Serialize());
    }

    [Fact]
    public void GeometryIsWrittenAsCommaSeparatedText()
    {
        Assert.Equal("\"1,2\"", new Vector2D(1, 2).Serialize());
        Assert.Equal(new Vector3D(1.5f, -2, 3), "\"1.5,-2,3\"".Deserialize<Vector3D>());
        Assert.Equal(new Point2D(4, 5), new Point2D(4, 5).Serialize().Deserialize<Point2D>());
        Assert.Equal(new Rectangle2D(1, 2, 30, 40), new Rectangle2D(1, 2, 30, 40).Serialize().Deserialize<Rectangle2D>());
        // Text that cannot be parsed as a rectangle does not throw. It reads as Rectangle2D.Null.
        Assert.Equal(Rectangle2D.Null, "\"nonsense\"".Deserialize<Rectangle2D>());
    }
}
