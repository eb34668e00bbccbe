/*
 * Builds a UserPicture from settings that are evaluated when the command runs, then registers it
 * under an ID with the current scene's UserInterfaceController. Each VariableOrValue is evaluated
 * against local variables taken from an ILocalDataSource parameter and against the global
 * variables. IsStatic is evaluated against local and global switches. Width and Height are applied
 * only when their enable flags are set, and nothing happens when there is no scene or no
 * controller.
 */
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Picture;

[JsonTypeRegistry(typeof(ShowPictureCommand), typeof(Command))]
public class ShowPictureCommand : PictureCommand, ISystemCommand
{
    /// <summary>
    /// The defaults give a white mask, full opacity, unit scale, no rotation and a position of (1,
    /// 1).
    /// </summary>
    private Color colorMask = Color.White;
    private VariableOrValue height = 0;
    private VariableOrValue hueShift = 0f;
    /// <summary>
    /// The default image has one sprite frame and no direction orientation.
    /// </summary>
    private CharacterModel image = new CharacterModel {SpriteFrames = 1, SpriteOrientation = DirectionOrientation.None};
    /// <summary>
    /// While this is false, Height is ignored and the picture receives null for it.
    /// </summary>
    private bool isHeightEnabled = false;
    private SwitchOrValue isStatic = false;
    private bool isWidthEnabled = false;
    private VariableOrValue opacity = 1f;
    private bool rendersOnUserInterface = false;
    private VariableOrValue rotation = 0f;
    private VariableOrValue scaleX = 1f;
    private VariableOrValue scaleY = 1f;
    private VariableOrValue width = 0;
    private VariableOrValue x = 1f;
    private VariableOrValue y = 1f;

    public Color ColorMask
    {
        get => colorMask;
        set => UpdateProperty(ref colorMask, value);
    }

    public VariableOrValue Height
    {
        get => height;
        set => UpdateProperty(ref height, value);
    }

    public VariableOrValue HueShift
    {
        get => hueShift;
        set => UpdateProperty(ref hueShift, value);
    }

    public CharacterModel Image
    {
        get => image;
        set => UpdateProperty(ref image, value);
    }

    public bool IsHeightEnabled
    {
        get => isHeightEnabled;
        set => UpdateProperty(ref isHeightEnabled, value);
    }

    public SwitchOrValue IsStatic
    {
        get => isStatic;
        set => UpdateProperty(ref isStatic, value);
    }

    public bool IsWidthEnabled
    {
        get => isWidthEnabled;
        set => UpdateProperty(ref isWidthEnabled, value);
    }

    public VariableOrValue Opacity
    {
        get => opacity;
        set => UpdateProperty(ref opacity, value);
    }

    public bool RendersOnUserInterface
    {
        get => rendersOnUserInterface;
        set => UpdateProperty(ref rendersOnUserInterface, value);
    }

    public VariableOrValue Rotation
    {
        get => rotation;
        set => UpdateProperty(ref rotation, value);
    }

    public VariableOrValue ScaleX
    {
        get => scaleX;
        set => UpdateProperty(ref scaleX, value);
    }

    public VariableOrValue ScaleY
    {
        get => scaleY;
        set => UpdateProperty(ref scaleY, value);
    }

    public VariableOrValue Width
    {
        get => width;
        set => UpdateProperty(ref width, value);
    }

    public VariableOrValue X
    {
        get => x;
        set => UpdateProperty(ref x, value);
    }

    public VariableOrValue Y
    {
        get => y;
        set => UpdateProperty(ref y, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Show Picture";

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Show Picture";

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => ShowPictureOrder;

    /// <summary>
    /// The whole picture is built from values evaluated at this moment.
    /// </summary>
    public override void Execute(object parameter)
    {
        // A parameter that is not an ILocalDataSource gives null local variables, so evaluation
        // uses only the global variables.
        var localVariables = (parameter as ILocalDataSource)?.Variables;
        var variables = GameAgent.GlobalData.Variables;
        var scene = GameAgent.SceneEngine.Current;

        // The command needs a current scene and a controller; without them it returns before
        // anything is evaluated.
        if (scene == null) return;

        var userInterfaceController = scene.UserInterfaceController;

        if (userInterfaceController == null) return;

        // The picture ID is computed from the local variables.
        var pictureID = GetID(localVariables);

        // Width and Height are evaluated as integers and cast to float, or set to null when
        // disabled; for example, IsWidthEnabled false gives null even if Width is 200. Position
        // also uses integer evaluation, while the other numbers stay floating point. Rotation is
        // entered in degrees and converted to radians by MathAgent.
        var loadedPicture = new UserPicture
        {
            ColorMask = ColorMask, Height = IsHeightEnabled ? (float)Height.EvaluateInteger(localVariables, variables) : null,
            HueShift = HueShift.EvaluateFloatingPoint(localVariables, variables), Image = Image.Duplicate(),
            IsStatic = IsStatic.Evaluate((parameter as ILocalDataSource)?.Switches, GameAgent.GlobalData.Switches), Opacity = Opacity.EvaluateFloatingPoint(localVariables, variables),
            Position = new Vector2D(X.EvaluateInteger(localVariables, variables), Y.EvaluateInteger(localVariables, variables)),
            RendersOnUserInterface = RendersOnUserInterface,
            Rotation = MathAgent.ConvertDegreesToRadians(Rotation.EvaluateFloatingPoint(localVariables, variables), true),
            Scale = new Vector2D(ScaleX.EvaluateFloatingPoint(localVariables, variables), ScaleY.EvaluateFloatingPoint(localVariables, variables)),
            Width = IsWidthEnabled ? (float)Width.EvaluateInteger(localVariables, variables) : null
        };
        // The finished picture is handed to the controller under the computed ID.
        userInterfaceController.RegisterUserPicture(pictureID, loadedPicture);
    }
}
