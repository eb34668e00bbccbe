/*
 * Base class for the script commands that show messages. Execute stores the parameter as
 * LocalDataSource, calls BlockInput when IsBlockingInput is set, and obtains a message box from
 * GetMessageBoxInstance. It then registers that box with the current scene's
 * UserInterfaceController only when LoadMessage returns true. Subclasses change how the box is
 * made or filled by overriding those two hooks. Blocking is true whenever MessageInstance is
 * non-null, which is how an enclosing code block waits on a message.
 */
using System;
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Message;

public abstract class MessageCommand : Command
{
    private bool isCancelable;
    private bool isMaintainingLastMessage = false;
    private Point2D offset = Point2D.Zero;
    private BulkObservableCollection<OptionCommandSet> options = new BulkObservableCollection<OptionCommandSet>();
    private bool isBlockingInput = true;
    /// <summary>
    /// The group name and order place every message command under "Message" in the tenth group
    /// position, and the per-command orders sort the commands inside that group.
    /// </summary>
    protected const string MessageGroup = "Message";
    protected const int MessageGroupOrder = 10;
    protected const int StaticMessageCommandOrder = 0;
    protected const int DynamicMessageCommandOrder = 1;
    protected const int DialogueOptionsCommandOrder = 2;
    protected const int DisplayAllMessageCommandOrder = 10;
    private Guid userInterfaceID;

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override Color EditorColor { get; } = new Color(255, 23, 68);

    public bool IsCancelable
    {
        get => isCancelable;
        set => UpdateProperty(ref isCancelable, value);
    }

    public bool IsMaintainingLastMessage
    {
        get => isMaintainingLastMessage;
        set => UpdateProperty(ref isMaintainingLastMessage, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public bool IsResponseRegistered { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public ILocalDataSource LocalDataSource { get; protected set; }

    public Point2D Offset
    {
        get => offset;
        set => UpdateProperty(ref offset, value);
    }

    /// <summary>
    /// The setter builds a new Point2D and goes through Offset, so UpdateProperty sees the change.
    /// Setting OffsetX to 5 on (2, 3) gives (5, 3).
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public int OffsetX
    {
        get => Offset.X;
        set => Offset = new Point2D(value, Offset.Y);
    }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public int OffsetY
    {
        get => Offset.Y;
        set => Offset = new Point2D(Offset.X, value);
    }

    public BulkObservableCollection<OptionCommandSet> Options
    {
        get => options;
        set => UpdateProperty(ref options, value);
    }

    /// <summary>
    /// Response is null until a value is assigned; it is not serialized.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public int? Response { get; set; }

    public bool IsBlockingInput
    {
        get => isBlockingInput;
        set => UpdateProperty(ref isBlockingInput, value);
    }

    public Guid UserInterfaceID
    {
        get => userInterfaceID;
        set => UpdateProperty(ref userInterfaceID, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public IDialogueInstance DialogueInstance { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public IMessageBoxInstance MessageInstance { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string Category => MessageGroup;

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override int GroupOrder => MessageGroupOrder;

    /// <summary>
    /// The command is blocking for as long as a message box instance is held.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override bool Blocking => MessageInstance != null;

    public override void Execute(object parameter)
    {
        // A parameter that is not an ILocalDataSource leaves LocalDataSource null.
        LocalDataSource = parameter as ILocalDataSource;

        // BlockInput is called before the message box is created.
        if (IsBlockingInput) BlockInput();

        MessageInstance = GetMessageBoxInstance(parameter);

        if (LoadMessage(parameter, MessageInstance))
            GameAgent.SceneEngine.Current.UserInterfaceController.Register(MessageInstance);
    }

    /// <summary>
    /// By default a fresh message box is created through GameAgent.Composer each time.
    /// </summary>
    protected virtual IMessageBoxInstance GetMessageBoxInstance(object parameter)
    {
        return GameAgent.Composer.CreateNew<IMessageBoxInstance>();
    }

    /// <summary>
    /// The default returns true, so the base class always registers the box it created.
    /// </summary>
    protected virtual bool LoadMessage(object parameter, IMessageBoxInstance messageBoxInstance)
    {
        return true;
    }
}
