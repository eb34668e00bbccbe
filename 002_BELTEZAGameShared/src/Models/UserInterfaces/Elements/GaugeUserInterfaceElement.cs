using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements;

/// <summary>
/// Represents a gauge user interface element within the game's UI framework.
/// </summary>
/// <remarks>
/// This class extends the user interface element by adding additional 
/// functionalities for gauge-specific attributes and behaviors.
/// </remarks>
[JsonTypeRegistry(typeof(GaugeUserInterfaceElement), typeof(UserInterfaceElement))]
public class GaugeUserInterfaceElement : UserInterfaceElement, ITemplatableUserInterfaceElement
{
    #region Fields

    // Reference to model instances and other components
    private Alignment anchor = Alignment.Start;
    private Color colorMask = Color.White;
    /// <summary>
    /// Each sprite model starts with no direction orientation and a single frame, so a gauge works
    /// as a static image until its models are replaced.
    /// </summary>
    private CharacterModel cursorModel = new()
    {
        SpriteOrientation = DirectionOrientation.None,
        SpriteFrames = 1
    };
    private CharacterModel endModel = new()
    {
        SpriteOrientation = DirectionOrientation.None,
        SpriteFrames = 1
    };
    private CharacterModel fillModel = new()
    {
        SpriteOrientation = DirectionOrientation.None,
        SpriteFrames = 1
    };
    /// <summary>
    /// Percentage is the fill strategy unless one is set.
    /// </summary>
    private FillStrategy fillStrategy = FillStrategy.Percentage;
    /// <summary>
    /// When false, dynamic minimum and maximum values may override the configured limits as the
    /// gauge updates.
    /// </summary>
    private bool maintainLimits = false;
    /// <summary>
    /// No default is given, so the maximum is null until it is set, while the minimum defaults to
    /// "0". Limits and the current value are kept as strings and passed to the control as they are.
    /// </summary>
    private string maximumValue;
    private string minimumValue = "0";
    /// <summary>
    /// Left at the enum's default value until it is set.
    /// </summary>
    private Orientation orientation;
    private CharacterModel startModel = new()
    {
        SpriteOrientation = DirectionOrientation.None,
        SpriteFrames = 1
    };
    private string currentValue;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the alignment for the gauge.
    /// </summary>
    public Alignment Anchor
    {
        get => anchor;
        // Changes go through UpdateProperty, as they do for every configurable property in this
        // class.
        set => UpdateProperty(ref anchor, value);
    }
    /// <summary>
    /// Gets or sets the color mask applied to the gauge.
    /// </summary>
    public Color ColorMask
    {
        get => colorMask;
        set => UpdateProperty(ref colorMask, value);
    }

    /// <summary>
    /// Gets or sets the current value shown by the gauge.
    /// </summary>
    public string CurrentValue
    {
        get => currentValue;
        set => UpdateProperty(ref currentValue, value);
    }

    /// <summary>
    /// Gets or sets the model used for the cursor.
    /// </summary>
    public CharacterModel CursorModel
    {
        get => cursorModel;
        set => UpdateProperty(ref cursorModel, value);
    }
    /// <summary>
    /// Gets or sets the model representing the end sprite of the gauge.
    /// </summary>
    public CharacterModel EndModel
    {
        get => endModel;
        set => UpdateProperty(ref endModel, value);
    }
    /// <summary>
    /// Gets or sets the fill model used by the gauge.
    /// </summary>
    public CharacterModel FillModel
    {
        get => fillModel;
        set => UpdateProperty(ref fillModel, value);
    }
    /// <summary>
    /// Gets or sets the fill strategy used by the gauge.
    /// </summary>
    public FillStrategy FillStrategy
    {
        get => fillStrategy;
        set => UpdateProperty(ref fillStrategy, value);
    }

    /// <summary>
    /// Gets the name of the user interface element, overriding the base property to provide a default name.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string ElementName => "Gauge";


    /// <summary>
    /// Gets or sets a value determining if dynamic minimum and maximum values
    /// should be ignored by the gauge when updated.
    /// </summary>
    public bool MaintainLimits
    {
        get => maintainLimits;
        set => UpdateProperty(ref maintainLimits, value);
    }
    /// <summary>
    /// Gets or sets the maximum limit for the gauge.
    /// </summary>
    public string MaximumValue
    {
        get => maximumValue;
        set => UpdateProperty(ref maximumValue, value);
    }
    /// <summary>
    /// Gets or sets the minimum allowed value the gauge can represent.
    /// </summary>
    public string MinimumValue
    {
        get => minimumValue;
        set => UpdateProperty(ref minimumValue, value);
    }
    /// <summary>
    /// Gets or sets the orientation of the gauge.
    /// </summary>
    public Orientation Orientation
    {
        get => orientation;
        set => UpdateProperty(ref orientation, value);
    }
    /// <summary>
    /// Gets or sets the character model representing the starting sprite of the gauge.
    /// </summary>
    public CharacterModel StartModel
    {
        get => startModel;
        set => UpdateProperty(ref startModel, value);
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the GaugeUserInterfaceElement class, setting up default 
    /// properties and behaviors specific to a gauge element in the user interface.
    /// </summary>
    public GaugeUserInterfaceElement()
        : base() { }

    #endregion

    #region Methods

    /// <summary>
    /// Copies the element by serializing it and reading the text back as a new
    /// GaugeUserInterfaceElement, so the copy shares no sprite models with this instance. Only
    /// members that survive serialization are carried over; ElementName is ignored by both
    /// serializers and comes from the override instead.
    /// </summary>
    public override UserInterfaceElement Duplicate()
    {
        return this.Serialize().Deserialize<GaugeUserInterfaceElement>();
    }
    /// <summary>
    /// Generates a user interface element based on the current state and configuration of the object.
    /// </summary>
    /// <param name="resolution">The resolution of the game's display area.</param>
    /// <param name="context">Optional parameter to specify context during generation.</param>
    /// <returns>A user interface element that represents the current state and configuration.</returns>
    public override IControl Generate(Rectangle2D resolution, object? context = null)
    {
        // Create a new IGaugeControl and set its properties based on this object's properties
        IGaugeControl gaugeControl = GameAgent.Composer.CreateNew<IGaugeControl>();
        // Position and size come from GetScreenRectangle, so the control is laid out for the
        // resolution passed in. Generating again after the resolution changes gives a new layout.
        Rectangle2D screenRect = GetScreenRectangle(resolution);
        gaugeControl.Height = screenRect.Height;
        // A gauge built while the game is embedded is put in design mode, so the same element
        // behaves differently in an editor host than at run time.
        gaugeControl.IsInDesignMode = GameAgent.IsEmbedded;
        gaugeControl.IsLinkedToSelectionContext = IsLinkedToSelectionContext;
        gaugeControl.IsLinkedToUserInterfaceContext = IsLinkedToUserInterfaceContext;
        gaugeControl.IsVisible = IsVisible;
        gaugeControl.UniqueID = ID;
        gaugeControl.Width = screenRect.Width;
        gaugeControl.X = screenRect.X;
        gaugeControl.Y = screenRect.Y;
        // The optional context is passed through unchanged and may be null.
        gaugeControl.Context = context;
        gaugeControl.Anchor = Anchor;
        gaugeControl.ColorMask = ColorMask;
        // The sprite models are assigned by reference, so the control and this element hold the
        // same CharacterModel instances. A change made through one is visible through the other.
        gaugeControl.EndSprite = EndModel;
        gaugeControl.FillSprite = FillModel;
        gaugeControl.FillStrategy = FillStrategy;
        gaugeControl.MaintainLimits = MaintainLimits;
        gaugeControl.Orientation = Orientation;
        gaugeControl.StartSprite = StartModel;
        gaugeControl.MaximumValue = MaximumValue;
        gaugeControl.MinimumValue = MinimumValue;
        // The current value goes to TemplatedValue rather than a plain value, so the control
        // receives the string as stored. No part of this class parses or range-checks it against
        // the minimum and maximum.
        gaugeControl.TemplatedValue = CurrentValue;
        // Return the configured gauge control as the generated UI element
        return gaugeControl;
    }
    #endregion
}
