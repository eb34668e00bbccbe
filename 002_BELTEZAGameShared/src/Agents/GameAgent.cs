using BELTEZA.Game.Shared.Engines;
using BELTEZA.Game.Shared.Models.Database;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Agents
{
    /// <summary>
    /// The game agent used for global interactions with the game framework.
    /// </summary>
    public static class GameAgent
    {
        /// <summary>
        /// Gets or sets whether the window is visible.
        /// </summary>
        /// <remarks>
        /// This property is used to increase performance by not
        /// performing updates to the graphical content while the
        /// window isn't visible.
        /// </remarks>
        public static bool IsWindowVisible { get; set; } = true;

        /// <summary>
        /// Gets the audio agent.
        /// </summary>
        public static IAudioAgent Audio { get; private set; }

        /// <summary>
        /// Gets the component agent.
        /// </summary>
        public static IComposer Composer { get; private set; }

        /// <summary>
        /// Gets the game database.
        /// </summary>
        public static GameDatabase Database { get; private set; }

        /// <summary>
        /// Gets the data management agent.
        /// </summary>
        public static IDataManagementAgent DataManagement { get; private set; }

        /// <summary>
        /// Gets optional temporary control override.
        /// </summary>
        public static bool DisableControls { get; set; }

        /// <summary>
        /// Gets the frames that were calculated per second.
        /// </summary>
        public static int FPS => TimingAgent.FPS;

        /// <summary>
        /// Gets or sets the agent for managing game variables.
        /// </summary>
        /// <remarks>
        /// This is a global reference to be used by locally running agents in game.
        /// </remarks>
        public static IGlobalDataSource GlobalData { get; set; }

        /// <summary>
        /// Gets the graphics agent.
        /// </summary>
        public static IGraphicsAgent Graphics { get; private set; }

        /// <summary>
        /// Gets the input agent.
        /// </summary>
        public static IInputAgent Input { get; private set; }

        /// <summary>
        /// Gets whether the game is being actively debugged.
        /// </summary>
        public static bool IsDebugging { get; private set; }

        /// <summary>
        /// Gets whether the game is being run from an embedded location.
        /// </summary>
        /// <remarks>
        /// Embedded is the reverse of closed or installed environments.
        /// </remarks>
        public static bool IsEmbedded { get; private set; }

        /// <summary>
        /// Defines whether logging is enabled in the game.
        /// </summary>
        public static bool IsLoggingEnabled { get; private set; }

        /// <summary>
        /// Gets the logging agent.
        /// </summary>
        public static ILoggingAgent Logging { get; private set; }

        /// <summary>
        /// Gets or sets the maximum amount of time that can be spent handling engine execution scripting.
        /// </summary>
        /// <remarks>
        /// If you are seeing higher CPU usage in the game, consider lowering this number.
        /// </remarks>
        public static TimeSpan MaximumScriptHandlerTime { get; set; } = TimeSpan.FromMilliseconds(0.5);

        /// <summary>
        /// Gets or sets the full path of the game.
        /// </summary>
        public static string Path { get; set; }

        /// <summary>
        /// Gets the physics agent.
        /// </summary>
        public static IPhysicsAgent Physics { get; private set; }

        /// <summary>
        /// Gets the resource agent.
        /// </summary>
        public static IResourceAgent Resources { get; private set; }

        /// <summary>
        /// Gets the scene engine.
        /// </summary>
        public static BaseSceneEngine SceneEngine { get; private set; }

        private static float updateTimeScalar = 1.0f;
        /// <summary>
        /// Gets or sets the number by which to scale up or slow down the update times of update actions.
        /// </summary>
        /// <remarks>
        /// Use this value to scale up or down the speed at which actions are updated by applying the value as a scalar to update intervals.
        /// Keep in mind this will also effect run times of events and loops, but will not effect how long it takes to produce a single
        /// frame on the screen.
        /// </remarks>
        public static float UpdateTimeScalar
        {
            get => updateTimeScalar;
            set
            {
                // Zero and negative values are ignored so update intervals never stop or run
                // backwards.
                if (value > 0.0f)
                {
                    updateTimeScalar = value;
                }
            }
        }

        /// <summary>
        /// Gets the video agent.
        /// </summary>
        public static IVideoAgent Video { get; private set; }

        /// <summary>
        /// Gets whether input is being blocked.
        /// </summary>
        public static bool IsInputBlocked => Input.IsInputBlocked || DisableControls;

        /// <summary>
        /// Clears out all the loaded agents and frees memory.
        /// </summary>
        public static void Clear()
        {
            // Composer, Input, Logging and DataManagement are not disposed or cleared here and
            // stay assigned.
            Graphics?.Dispose();
            Graphics = null;

            Audio?.Dispose();
            Audio = null;

            Physics?.Dispose();
            Physics = null;

            Resources?.Dispose();
            Resources = null;

            Video?.Dispose();
            Video = null;
        }

        /// <summary>
        /// Initializes the base agents.
        /// </summary>
        public static void Initialize()
        {
            // Requires Load to have run first; otherwise Resources is null.
            Resources.Initialize();
        }

        /// <summary>
        /// Populates the base agents with implementations.
        /// </summary>
        /// <param name="composer">The composer.</param>
        /// <param name="audio">The audio agent.</param>
        /// <param name="dataManagement">The data management agent.</param>
        /// <param name="graphics">The graphics agent.</param>
        /// <param name="input">The input agent.</param>
        /// <param name="loggingAgent">The logging agent.</param>
        /// <param name="physics">The physics agent.</param>
        /// <param name="resources">The resource agent.</param>
        /// <param name="video">The video agent.</param>
        /// <param name="isDebugging">Defines whether debugging is happening.</param>
        /// <param name="isEmbedded">Defines whether the game is embedded (running from an unknown location).</param>
        /// <param name="isLoggingEnabled">Defines whether logging is enabled.</param>
        public static void Load(IComposer composer, IAudioAgent audio, IDataManagementAgent dataManagement, IGraphicsAgent graphics, IInputAgent input, ILoggingAgent loggingAgent, IPhysicsAgent physics, IResourceAgent resources, IVideoAgent video, bool isDebugging = false, bool isEmbedded = false, bool isLoggingEnabled = false)
        {
            Composer = composer;
            Audio = audio;
            DataManagement = dataManagement;
            Graphics = graphics;
            Input = input;
            Logging = loggingAgent;
            Physics = physics;
            Resources = resources;
            Video = video;
            IsDebugging = isDebugging;
            IsEmbedded = isEmbedded;
            IsLoggingEnabled = isLoggingEnabled;
        }

        /// <summary>
        /// Loads and sets the provided derivative game database to the resource agent.
        /// </summary>
        /// <typeparam name="T">The game database derivative.</typeparam>
        public static void LoadDatabase<T>() where T : GameDatabase
        {
            Database = Resources.GetDatabase<T>();
        }

        /// <summary>
        /// Loads and sets the provided derivative game database to the resource agent.
        /// </summary>
        /// <typeparam name="T">The game database derivative.</typeparam>
        public static void LoadDatabase<T>(T database) where T : GameDatabase
        {
            Database = database;
        }

        /// <summary>
        /// Initializes the input agent with game commands from the database.
        /// </summary>
        public static void LoadGameControls()
        {
            // Existing mappings are cleared first so commands removed from the database do not
            // remain bound.
            Input.ClearControlMapping();

            foreach(var mapping in Database.VirtualKeyMapping.GetInputGameCommandMapping())
            {
                Input.SetControlMapping(mapping.Key, mapping.Value);
            }

            Input.SetCommandCooldown(Database.VirtualKeyMapping.GetGameCommandCooldownMapping());
        }

        /// <summary>
        /// Loads and sets the provided scene engine to the game agent.
        /// </summary>
        public static void LoadSceneEngine(BaseSceneEngine sceneEngine)
        {
            SceneEngine = sceneEngine;
        }

        /// <summary>
        /// Loads and sets the provided derivative game database to the game agent.
        /// </summary>
        public static void SetDatabase(GameDatabase database)
        {
            Database = database;
        }
    }
}
