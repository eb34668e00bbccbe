/*
 * Describes a slider as a serializable layout element and turns it into a live slider control. The
 * element holds the slider's range, change amount, current value, cursor and fill sprites, sounds
 * and four scripts. Generate asks the composer for a new ISliderControl, places it from
 * GetScreenRectangle for the given resolution and copies every setting across. It also wires the
 * execute, focus, unfocus and value-changed callbacks to run the matching script through the user
 * interface's script handler. UseIntegers is a view of UseFloatingPoints rather than separate
 * state, and Duplicate copies through a serialize and deserialize round trip.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    [JsonTypeRegistry(typeof(SliderUserInterfaceElement), typeof(UserInterfaceElement))]
    public class SliderUserInterfaceElement : UserInterfaceElement, IFocusableUserInterfaceElement
    {
        private bool animateWhenUnfocused;
        /// <summary>
        /// Defaults are Change 20, MinimumValue 0 and MaximumValue 100. These integer literals are
        /// assigned straight into VariableOrValue fields, so that type accepts an implicit
        /// conversion from a number.
        /// </summary>
        private VariableOrValue change = 20;
        private Color colorMask = Color.White;
        /// <summary>
        /// Only the current value starts as a VariableOrValue flagged IsGlobalVariable, while the
        /// range and change start as plain numbers.
        /// </summary>
        private VariableOrValue currentValue = new VariableOrValue { IsGlobalVariable = true };
        /// <summary>
        /// The cursor sprite defaults to a single frame with no directional orientation, and
        /// FillModel below is set up the same way.
        /// </summary>
        private CharacterModel cursorModel = new CharacterModel { SpriteOrientation = DirectionOrientation.None, SpriteFrames = 1 };

        private Sound cursorConfirmSoundEffect = new Sound();

        private Sound cursorMovementSoundEffect = new Sound();

        private Point2D cursorOffset = Point2D.Zero;

        private Script executeScript = new Script();

        private CharacterModel fillModel = new CharacterModel { SpriteOrientation = DirectionOrientation.None, SpriteFrames = 1 };

        private FillStrategy fillStrategy = FillStrategy.Percentage;

        private Script focusScript = new Script();

        private bool hideCursorWhenUnfocused = false;

        private bool isDirectionInverted;

        private VariableOrValue maximumValue = 100;

        private VariableOrValue minimumValue = 0;

        private Orientation orientation;

        private Script unfocusScript = new Script();

        private bool useDefaultCursorSounds = true;

        private bool useFloatingPoints = false;

        private Script valueChangedScript = new Script();

        #region Public Constructors

        public SliderUserInterfaceElement() { }

        #endregion Public Constructors

        #region Public Properties

        public bool AnimateWhenUnfocused { get => animateWhenUnfocused; set => UpdateProperty(ref animateWhenUnfocused, value); }

        public VariableOrValue Change { get => change; set => UpdateProperty(ref change, value); }

        public Color ColorMask { get => colorMask; set => UpdateProperty(ref colorMask, value); }

        public VariableOrValue CurrentValue
        {
            get => currentValue;
            set
            {
                UpdateProperty(ref currentValue, value);
            }
        }

        public Sound CursorConfirmSoundEffect { get => cursorConfirmSoundEffect; set => UpdateProperty(ref cursorConfirmSoundEffect, value); }

        public CharacterModel CursorModel { get => cursorModel; set => UpdateProperty(ref cursorModel, value); }

        public Sound CursorMovementSoundEffect { get => cursorMovementSoundEffect; set => UpdateProperty(ref cursorMovementSoundEffect, value); }

        public Point2D CursorOffset { get => cursorOffset; set => UpdateProperty(ref cursorOffset, value); }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string ElementName => "Slider";

        /// <summary>
        /// Gets or sets the execute script for the slider.
        /// </summary>
        public Script ExecuteScript
        {
            get => executeScript;
            set => UpdateProperty(ref executeScript, value);
        }

        public CharacterModel FillModel { get => fillModel; set => UpdateProperty(ref fillModel, value); }

        public FillStrategy FillStrategy { get => fillStrategy; set => UpdateProperty(ref fillStrategy, value); }

        /// <summary>
        /// Gets or sets the focus script for the slider.
        /// </summary>
        public Script FocusScript
        {
            get => focusScript;
            set => UpdateProperty(ref focusScript, value);
        }

        public bool HideCursorWhenUnfocused { get => hideCursorWhenUnfocused; set => UpdateProperty(ref hideCursorWhenUnfocused, value); }

        public bool IsDirectionInverted { get => isDirectionInverted; set => UpdateProperty(ref isDirectionInverted, value); }

        public VariableOrValue MaximumValue { get => maximumValue; set => UpdateProperty(ref maximumValue, value); }

        public VariableOrValue MinimumValue { get => minimumValue; set => UpdateProperty(ref minimumValue, value); }

        public Orientation Orientation { get => orientation; set => UpdateProperty(ref orientation, value); }

        public Script UnfocusScript
        {
            get => unfocusScript;
            set => UpdateProperty(ref unfocusScript, value);
        }

        public bool UseDefaultCursorSounds { get => useDefaultCursorSounds; set => UpdateProperty(ref useDefaultCursorSounds, value); }

        /// <summary>
        /// UseIntegers has no field of its own and only reads useFloatingPoints, so its name is
        /// passed along with this update.
        /// </summary>
        public bool UseFloatingPoints { get => useFloatingPoints; set => UpdateProperty(ref useFloatingPoints, value, nameof(UseIntegers)); }

        /// <summary>
        /// This is the inverse of UseFloatingPoints: setting UseIntegers to true stores false in
        /// useFloatingPoints, and the two properties can never both read true.
        /// </summary>
        public bool UseIntegers { get => !useFloatingPoints; set => UseFloatingPoints = !value; }

        public Script ValueChangedScript
        {
            get => valueChangedScript;
            set => UpdateProperty(ref valueChangedScript, value);
        }

        #endregion Public Properties

        #region Public Methods

        public override UserInterfaceElement Duplicate()
        {
            return this.Serialize().Deserialize<SliderUserInterfaceElement>();
        }

        public override IControl Generate(Rectangle2D resolution, object context = null)
        {
            var slider = GameAgent.Composer.CreateNew<ISliderControl>();
            // Position and size come from this rectangle, worked out against the resolution passed
            // in.
            var screenRectangle = GetScreenRectangle(resolution);

            slider.Height = screenRectangle.Height;
            slider.IsInDesignMode = GameAgent.IsEmbedded;
            slider.UniqueID = ID;
            slider.Width = screenRectangle.Width;
            slider.X = screenRectangle.X;
            slider.Y = screenRectangle.Y;
            slider.AnimateWhenUnfocused = AnimateWhenUnfocused;
            slider.Change = Change;
            slider.CursorConfirmSoundEffect = CursorConfirmSoundEffect;
            slider.CursorMovementSoundEffect = CursorMovementSoundEffect;
            slider.CursorOffset = CursorOffset;
            slider.CursorSprite = CursorModel;
            slider.ColorMask = ColorMask;
            slider.FillSprite = FillModel;
            slider.FillStrategy = FillStrategy;
            slider.HideCursorWhenUnfocused = HideCursorWhenUnfocused;
            slider.IsDirectionInverted = IsDirectionInverted;
            slider.IsVisible = IsVisible;
            slider.Orientation = Orientation;
            slider.UseDefaultCursorSounds = UseDefaultCursorSounds;
            // The element's settings are copied onto the control once, here. Reassigning one of
            // these element properties after Generate does not change a control that was already
            // made.
            slider.UseFloatingPoints = UseFloatingPoints;
            slider.CurrentValue = CurrentValue;
            slider.MaximumValue = MaximumValue;
            slider.MinimumValue = MinimumValue;
            // Each callback reads its script property when it runs, not when Generate runs. A new
            // ExecuteScript, FocusScript, UnfocusScript or ValueChangedScript assigned to the
            // element later therefore still reaches this control. The script handler comes from
            // the ui argument given to the callback.
            slider.ExecuteCallback = ui => ui.UserInterfaceScriptHandler.Execute(ExecuteScript);
            slider.FocusCallback = ui => ui.UserInterfaceScriptHandler.Execute(FocusScript);
            slider.UnfocusCallback = ui => ui.UserInterfaceScriptHandler.Execute(UnfocusScript);
            slider.ValueChangedCallback = ui => ui.UserInterfaceScriptHandler.Execute(ValueChangedScript);

            return slider;
        }

        #endregion Public Methods
    }
}
