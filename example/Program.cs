using BELTEZA.Game.Host;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Example;

/// <summary>
/// Hosts the game the way the engine's host program does: it builds the host's parts, loads the
/// cores the composer finds, and runs the frame loop until the scenes end or the input runs out.
/// </summary>
public static class Program
{
    /// <summary>
    /// The time one frame advances the game.
    /// </summary>
    public static readonly TimeSpan FrameInterval = TimeSpan.FromSeconds(1.0 / 60);

    private static Composer composer;

    private static TimeSpan total;

    /// <param name="args">The game folder, <c>Game</c> when none is given.</param>
    public static void Main(string[] args)
    {
        var input = Start(args.Length > 0 ? args[0] : "Game", Console.In);

        while (GameAgent.SceneEngine.IsRunning && !input.IsEndOfInput)
        {
            Frame();
        }

        GameAgent.SceneEngine.Clear();
        GameAgent.Clear();
    }

    /// <summary>
    /// Loads the host's parts and starts the cores for the game in the folder, with the commands
    /// the reader holds, one a line.
    /// </summary>
    public static InputAgent Start(string gameFolder, TextReader commands)
    {
        GameAgent.Path = Path.GetFullPath(gameFolder);

        composer = new Composer();
        var input = new InputAgent(commands);
        GameAgent.Load(composer, new AudioAgent(), new DataManagementAgent(), new GraphicsAgent(), input, new LoggingAgent(), new PhysicsAgent(), new ResourceAgent(), new VideoAgent());

        composer.LoadAssemblies();
        composer.SetCores(["RPGCore"]);

        foreach (var core in composer.Cores)
        {
            core.Initialize();
            core.Load();
            core.Start();
        }

        total = TimeSpan.Zero;

        return input;
    }

    /// <summary>
    /// Updates and renders every core for one frame.
    /// </summary>
    public static void Frame()
    {
        total += FrameInterval;

        foreach (var core in composer.Cores)
        {
            core.Update(FrameInterval, total);
            core.Render(FrameInterval, total);
        }
    }
}
