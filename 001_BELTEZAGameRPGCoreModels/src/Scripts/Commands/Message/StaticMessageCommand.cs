/*
 * Shows a fixed header and body in a message box. The portrait comes either from a referenced
 * hero, optionally swapped for a referenced expression, or from a directly set character model.
 * Execute runs the base message flow and, while input is blocked, zeroes each active party
 * member's intended movement. LoadMessage fills the box with this command, the neighbouring
 * message commands reported by the script handler passed as parameter, the text and the portrait.
 * It then decides its result from the prior command.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Message;
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Message;

[JsonTypeRegistry(typeof(StaticMessageCommand), typeof(Shared.Models.Scripts.Command))]
public class StaticMessageCommand : MessageCommand, ISystemCommand
{
    private string header;
    private string body;

    private HeroModelReference heroReference = new() { IsInstanceIndex = true };
    private CharacterModel portrait = new();
    private PortraitExpressionModelReference portraitExpressionReference = new() { IsReferenceIndex = true };

    private bool useHeroReference;
    private bool usePortraitExpressionReference;

    public string Body
    {
        get => body;
        set => UpdateProperty(ref body, value);
    }

    public string Header
    {
        get => header;
        set => UpdateProperty(ref header, value);
    }

    public HeroModelReference HeroReference
    {
        get => heroReference;
        set => UpdateProperty(ref heroReference, value);
    }

    public CharacterModel Portrait
    {
        get => portrait;
        set => UpdateProperty(ref portrait, value);
    }

    public PortraitExpressionModelReference PortraitExpressionReference
    {
        get => portraitExpressionReference;
        set => UpdateProperty(ref portraitExpressionReference, value);
    }

    public bool UseHeroReference
    {
        get => useHeroReference;
        // Also raises change notification for UsePortrait, because that property is only the
        // inverse of this flag and has no field of its own.
        set => UpdateProperty(ref useHeroReference, value, nameof(UsePortrait));
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool UsePortrait
    {
        get => !UseHeroReference;
        set => UseHeroReference = !value;
    }

    public bool UsePortraitExpressionReference
    {
        get => usePortraitExpressionReference;
        set => UpdateProperty(ref usePortraitExpressionReference, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Display Static Message";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Display Static Message";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => StaticMessageCommandOrder;

    public override void Execute(object parameter)
    {
        base.Execute(parameter);

        if (IsBlockingInput)
        {
            for (var x = 0; x < RPGAgent.Party.ActiveMembers.Count; x++)
                RPGAgent.Party.ActiveMembers[x].IntendedMovement = Shared.Models.Natives.Vector3D.Zero;
        }
    }

    /// <summary>
    /// Reuses an existing MessageInstance when one is set and only falls back to the base lookup
    /// otherwise.
    /// </summary>
    protected override IMessageBoxInstance GetMessageBoxInstance(object parameter)
        => MessageInstance ?? base.GetMessageBoxInstance(parameter);

    protected override bool LoadMessage(object parameter, IMessageBoxInstance messageBoxInstance)
    {
        // Stays null when the hero reference resolves to nothing or no named portrait is set, so
        // the box is loaded without a character model.
        CharacterModel characterModel = null;

        if (UseHeroReference)
        {
            characterModel = HeroReference.Get<Actors.Hero>(parameter as ILocalDataSource)?.PortraitModel;

            if (UsePortraitExpressionReference)
            {
                // An expression that resolves is applied to the hero's portrait model; an
                // unresolved one keeps the plain portrait.
                var expressionModel = PortraitExpressionReference.Get<CharacterModelAnimation>(parameter as ILocalDataSource);

                if (expressionModel is not null)
                    characterModel = expressionModel.GetFromCharacterModel(characterModel);
            }
        }
        else if (!string.IsNullOrEmpty(Portrait?.Name))
            characterModel = Portrait;

        messageBoxInstance.Load(
            this,
            GetPriorMessageCommand(parameter),
            GetNextMessageCommand(parameter),
            Header,
            Body,
            characterModel);

        return IsMessageBoxInstanceRegistered(parameter as IScriptHandler, messageBoxInstance);
    }

    /// <summary>
    /// Both neighbours resolve to null when the parameter is not an IScriptHandler or the
    /// neighbouring command is not a MessageCommand.
    /// </summary>
    private MessageCommand GetNextMessageCommand(object parameter) => (parameter as IScriptHandler)?.ScriptHandler.NextCommand as MessageCommand;

    private MessageCommand GetPriorMessageCommand(object parameter) => (parameter as IScriptHandler)?.ScriptHandler.PriorCommand as MessageCommand;

    private bool IsMessageBoxInstanceRegistered(IScriptHandler scriptHandler, IMessageBoxInstance messageBoxInstance)
    {
        // Returns false only when the prior command is a StaticMessageCommand with the same
        // UserInterfaceID and this box's type collates messages. A different interface ID, a prior
        // command of another type, or no handler all give true.
        if ((scriptHandler?.ScriptHandler.PriorCommand as StaticMessageCommand) is { } priorMessage)
        {
            if (priorMessage.UserInterfaceID != UserInterfaceID)
                return true;

            if (messageBoxInstance.MessageBoxType.IsCollatingMessages)
                return false;
        }

        return true;
    }
}
