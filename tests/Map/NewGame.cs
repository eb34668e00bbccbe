using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.Maps;

/// <summary>
/// Begins a new game from the title: <c>confirm</c> on New Game, then frames until the map scene
/// runs the start map. The keys given are pressed from the frame after that.
/// </summary>
internal static class NewGame
{
    // Frames the title, the new game and the map's transitions take, with room to spare.
    private const int LoadFrames = 30;

    internal static GameSession Begin(string keys = "")
    {
        var game = new GameSession($"wait 2\nconfirm\nwait {LoadFrames}\n{keys}");
        game.Frames(3 + LoadFrames);
        var scene = Assert.IsAssignableFrom<SceneMap>(GameAgent.SceneEngine.Current);
        Assert.False(scene.IsTransitioning);
        return game;
    }

    internal static SceneMap Scene => (SceneMap)GameAgent.SceneEngine.Current;
}
