using BELTEZA.Game.Host;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Example;

/// <summary>
/// Hosts the game the way the engine's host program does: it builds the host's parts, loads the
/// cores the composer finds, and runs the frame loop until the scenes end or the input runs out.
/// </summary>
public static class Program
{
    private static readonly TimeSpan FrameInterval = TimeSpan.FromSeconds(1.0 / 60);

    /// <param name="args">The game folder, <c>Game</c> when none is given.</param>
    public static void Main(string[] args)
    {
        Run(args.Length > 0 ? args[0] : "Game", Console.In);
    }

    /// <summary>
    /// Runs the game in the folder with the commands the reader holds, one a line.
    /// </summary>
    public static void Run(string gameFolder, TextReader commands)
    {
        GameAgent.Path = Path.GetFullPath(gameFolder);

        var composer = new Composer();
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

        var total = TimeSpan.Zero;

        while (GameAgent.SceneEngine.IsRunning && !input.IsEndOfInput)
        {
            total += FrameInterval;

            foreach (var core in composer.Cores)
            {
                core.Update(FrameInterval, total);
                core.Render(FrameInterval, total);
            }
        }

        GameAgent.SceneEngine.Clear();
        GameAgent.Clear();
    }
}
