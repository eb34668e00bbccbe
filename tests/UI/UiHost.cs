using BELTEZA.Game.Host;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Database;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Engines;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Scenes.Embedded;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.Tests.UI;

/// <summary>
/// Starts the engine on the host stand-ins as the host and the core do, with a database built in
/// code, the party as global data and a scene that hosts user interfaces, then runs frames.
/// </summary>
internal static class UiHost
{
    internal static readonly TimeSpan Interval = TimeSpan.FromMilliseconds(16);

    private static TimeSpan total;

    /// <summary>
    /// Loads the agents with <paramref name="input"/> as the player's commands, one a line.
    /// </summary>
    internal static void Start(string input, params UserInterface[] userInterfaces)
    {
        GameAgent.Load(new Composer(), new AudioAgent(), new DataManagementAgent(), new GraphicsAgent(), new InputAgent(new StringReader(input)), new LoggingAgent(), new PhysicsAgent(), new ResourceAgent(), new VideoAgent());
        GameAgent.Initialize();
        GameAgent.Graphics.SetInternalResolution(640, 480);

        var database = new RPGDatabase();
        database.Globals = new Data
        {
            Switches = Enumerable.Range(0, 5).Select(i => new Switch { Index = i }).ToArray(),
            Variables = Enumerable.Range(0, 5).Select(i => new VariableDefinition { Index = i, Value = "0" }).ToArray(),
        };
        foreach (var userInterface in userInterfaces)
        {
            database.UserInterfaces.Items.Add(userInterface);
        }
        GameAgent.LoadDatabase(database);
        GameAgent.LoadGameControls();
        GameAgent.LoadSceneEngine(new SceneEngine());
        RPGAgent.Reset();

        // No game scene exists yet; the embedded user interface scene is the one concrete scene
        // with a controller and a message span builder.
        GameAgent.SceneEngine.Push(GameAgent.Composer.CreateNew<ISceneUserInterface>());
        total = TimeSpan.Zero;
    }

    internal static IUserInterfaceController Controller => GameAgent.SceneEngine.Current.UserInterfaceController;

    /// <summary>
    /// Runs frames as the host does; the embedded scene's own update does nothing, so the frame
    /// updates the scene's controller as a game scene's update does, then the script handler.
    /// </summary>
    internal static void RunFrames(int count, ScriptHandler handler = null)
    {
        for (var frame = 0; frame < count; frame++)
        {
            total += Interval;
            TimingAgent.UpdateLogic(Interval);
            TimingAgent.UpdateTotal(total);
            GameAgent.Input.Update();
            GameAgent.SceneEngine.Update(Interval, total);
            Controller.Update(Interval, total);
            handler?.Update(Interval, total);
        }
    }
}
