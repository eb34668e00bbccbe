using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts;
using ExampleProgram = BELTEZA.Game.Example.Program;

namespace BELTEZA.Game.Tests.Program;

/// <summary>
/// Starts the example program on a fresh copy of the sample game, with the player's input lines and
/// standard output captured, and runs its frames and scripts as the program does.
/// </summary>
internal sealed class GameSession : IDisposable
{
    private readonly TextWriter console = Console.Out;

    private TimeSpan total;

    internal GameSession(string input = "")
    {
        var game = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(game, "example", "Game")))
        {
            game = Path.GetDirectoryName(game.TrimEnd(Path.DirectorySeparatorChar));
        }

        Folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
        foreach (var file in Directory.GetFiles(Path.Combine(game, "example", "Game"), "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(Folder, Path.GetRelativePath(Path.Combine(game, "example", "Game"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }

        Console.SetOut(Output);
        ExampleProgram.Start(Folder, new StringReader(input));
    }

    internal string Folder { get; }

    /// <summary>
    /// Gets what the program wrote to standard output: drawn text, music and sounds.
    /// </summary>
    internal StringWriter Output { get; } = new StringWriter();

    /// <summary>
    /// Runs frames as the host does, updating <paramref name="handler"/> after each.
    /// </summary>
    internal void Frames(int count, ScriptHandler handler = null)
    {
        for (var frame = 0; frame < count; frame++)
        {
            ExampleProgram.Frame();
            total += ExampleProgram.FrameInterval;
            handler?.Update(ExampleProgram.FrameInterval, total);
        }
    }

    /// <summary>
    /// Runs a script on the current scene as its virtual key scripts run, across frames until it
    /// ends (at most <paramref name="maxFrames"/>).
    /// </summary>
    internal ScriptHandler Run(Script script, int maxFrames = 60)
    {
        var scene = GameAgent.SceneEngine.Current;
        var handler = new SceneScriptHandler(scene, scene);
        handler.Execute(script);
        for (var frame = 0; frame < maxFrames && handler.IsRunning; frame++)
        {
            Frames(1, handler);
        }

        return handler;
    }

    internal ScriptHandler Run(params Command[] commands)
    {
        var script = new Script();
        foreach (var command in commands)
        {
            script.Commands.Add(command);
        }

        return Run(script);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        GameAgent.SceneEngine?.Clear();
        GameAgent.Clear();
        GameAgent.UpdateTimeScalar = 1f;
        Directory.Delete(Folder, true);
    }
}
