/*
 * Changes the game's graphics settings while a script runs. There are three independent sections:
 * fullscreen, internal resolution and viewport resolution. Each section has its own Enabled flag,
 * and only flagged sections touch GameAgent.Graphics. Every value can be given either as a literal
 * or as a switch or variable. These are resolved at execution time against the local data source,
 * if the caller passes one, and against the global data. All flags default to false, so a freshly
 * created command changes nothing.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.System
{
    [JsonTypeRegistry(typeof(ChangeGraphicsCommand), typeof(Command))]
    public class ChangeGraphicsCommand : SystemCommand, ISystemCommand
    {
        /// <summary>
        /// Defaults used in the editor until the user sets them: windowed mode, 640 by 480 for both
        /// sizes, and viewport resolution turned on.
        /// </summary>
        private SwitchOrValue isFullscreen = (SwitchOrValue)false;
        private bool isFullscreenEnabled = false;
        private bool isResolutionEnabled = false;
        private bool isViewportResolutionEnabled = false;
        private VariableOrValue resolutionHeight = (VariableOrValue)480;
        private VariableOrValue resolutionWidth = (VariableOrValue)640;
        private SwitchOrValue useViewportResolution = (SwitchOrValue)true;
        private VariableOrValue viewportHeight = (VariableOrValue)480;
        private VariableOrValue viewportWidth = (VariableOrValue)640;

        public SwitchOrValue IsFullscreen { get => isFullscreen; set => this.UpdateProperty(ref isFullscreen, value, nameof(IsFullscreen)); }
        public bool IsFullscreenEnabled { get => isFullscreenEnabled; set => this.UpdateProperty(ref isFullscreenEnabled, value, nameof(IsFullscreenEnabled)); }
        public bool IsResolutionEnabled { get => isResolutionEnabled; set => this.UpdateProperty(ref isResolutionEnabled, value, nameof(IsResolutionEnabled)); }
        public bool IsViewportResolutionEnabled { get => isViewportResolutionEnabled; set => this.UpdateProperty(ref isViewportResolutionEnabled, value, nameof(IsViewportResolutionEnabled)); }
        public VariableOrValue ResolutionHeight { get => resolutionHeight; set => this.UpdateProperty(ref resolutionHeight, value, nameof(ResolutionHeight)); }
        public VariableOrValue ResolutionWidth { get => resolutionWidth; set => this.UpdateProperty(ref resolutionWidth, value, nameof(ResolutionWidth)); }
        public SwitchOrValue UseViewportResolution { get => useViewportResolution; set => this.UpdateProperty(ref useViewportResolution, value, nameof(UseViewportResolution)); }
        public VariableOrValue ViewportHeight { get => viewportHeight; set => this.UpdateProperty(ref viewportHeight, value, nameof(ViewportHeight)); }
        public VariableOrValue ViewportWidth { get => viewportWidth; set => this.UpdateProperty(ref viewportWidth, value, nameof(ViewportWidth)); }

        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Change Graphics";
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Change Graphics";
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => 50;

        /// <summary>
        /// The three sections run in a fixed order, and each section reads its values only when its
        /// flag is set. Values from a disabled section are never evaluated.
        /// </summary>
        public override void Execute(object parameter)
        {
            // If parameter is not an ILocalDataSource, this is null. Null is then passed as the
            // local switch and variable collections in every evaluation below.
            var localDataSource = parameter as ILocalDataSource;

            if (IsFullscreenEnabled)
            {
                GameAgent.Graphics.IsFullscreen = IsFullscreen.Evaluate(localDataSource?.Switches, GameAgent.GlobalData.Switches);
            }

            if (IsResolutionEnabled)
            {
                // Width and height are evaluated separately and passed together in one call. They
                // are read as integers, so a variable holding 800 and another holding 600 give
                // SetInternalResolution(800, 600).
                GameAgent.Graphics.SetInternalResolution(ResolutionWidth.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables), ResolutionHeight.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables));
            }

            if (IsViewportResolutionEnabled)
            {
                // When this switch evaluates false, only the flag is turned off, and the stored
                // viewport size stays as it was. When it evaluates true, the size is applied first
                // and the flag is turned on second. With the defaults, this sets a 640 by 480
                // viewport and then enables it.
                if (UseViewportResolution.Evaluate(localDataSource?.Switches, GameAgent.GlobalData.Switches))
                {
                    GameAgent.Graphics.SetViewportResolution(ViewportWidth.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables), ViewportHeight.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables));
                    GameAgent.Graphics.UseViewportResolution = true;
                }
                else
                {
                    GameAgent.Graphics.UseViewportResolution = false;
                }
            }
        }
    }
}
