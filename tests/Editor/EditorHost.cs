using BELTEZA.Game.Host;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Core;
using BELTEZA.Game.RPGCore.Models.Database;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Engines;
using BELTEZA.Game.Shared.Models.Scenes.Embedded;

namespace BELTEZA.Game.Tests.Editor;

/// <summary>
/// Starts the engine as the editor does for its embedded scenes: the host stand-ins, the sample
/// game's database (read from a temporary copy of the sample game), the RPG core parameters and a
/// scene engine; then pushes a scene and runs its frames, with standard output captured.
/// </summary>
internal sealed class EditorHost : IDisposable
{
    internal static readonly TimeSpan Interval = TimeSpan.FromMilliseconds(16);

    private readonly TextWriter console = Console.Out;

    private TimeSpan total;

    internal EditorHost(string input = "")
    {
        var root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "example", "Game")))
        {
            root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
        }

        var game = Path.Combine(root, "example", "Game");
        Folder = Path.Combine(Path.GetTempPath(), "editor-tests-" + Guid.NewGuid().ToString("N"));
        foreach (var file in Directory.GetFiles(game, "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(Folder, Path.GetRelativePath(game, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }

        Console.SetOut(Output);
        GameAgent.Load(new Composer(), new AudioAgent(), new DataManagementAgent(), new GraphicsAgent(), new InputAgent(new StringReader(input)), new LoggingAgent(), new PhysicsAgent(), new ResourceAgent(Folder), new VideoAgent(), isEmbedded: true);
        GameAgent.Initialize();
        GameAgent.Graphics.SetInternalResolution(640, 480);
        GameAgent.LoadDatabase<RPGDatabase>();
        RPGAgent.CoreParameters = new RPGCoreParameters();
        GameAgent.LoadSceneEngine(new SceneEngine());
    }

    private string Folder { get; }

    /// <summary>
    /// Gets what the engine wrote to standard output: the stand-in's frames, music and sounds.
    /// </summary>
    internal StringWriter Output { get; } = new StringWriter();

    /// <summary>
    /// Gets the text of the last frame the graphics stand-in showed (it shows a frame only when
    /// its text changes).
    /// </summary>
    internal string LastFrame
    {
        get
        {
            var output = Output.ToString().ReplaceLineEndings("\n");
            var start = output.LastIndexOf("--- frame ", StringComparison.Ordinal);
            return start < 0 ? null : output[(output.IndexOf('\n', start) + 1)..].TrimEnd('\n');
        }
    }

    /// <summary>
    /// Pushes the scene with a render callback, as the editor does. The scenes render only when
    /// they have one; the graphics stand-in ends the frame there and shows its text, but hands no
    /// pixels to the callback, so the frames are read from standard output.
    /// </summary>
    internal T Push<T>(T scene) where T : ISceneEmbedded
    {
        scene.RenderCallback = (pixels, width, height) => { };
        GameAgent.SceneEngine.Push(scene);
        return scene;
    }

    /// <summary>
    /// Runs frames as the editor does: the scene engine's update, then the scene's render.
    /// </summary>
    internal void Frames(int count)
    {
        for (var frame = 0; frame < count; frame++)
        {
            total += Interval;
            GameAgent.SceneEngine.Update(Interval, total);
            GameAgent.SceneEngine.Current.Render();
        }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        GameAgent.SceneEngine?.Clear();
        GameAgent.Clear();
        Directory.Delete(Folder, true);
    }
}
