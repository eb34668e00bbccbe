using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;

/// <summary>
/// Adds a <see cref="Character"/> to the party.
/// </summary>
[JsonTypeRegistry(typeof(AddCharacterCommand), typeof(Command))]
public class AddCharacterCommand : PartyCommand, ISystemCommand
{
    #region Fields

    /// <summary>
    /// Variable slot that receives the hero's unique ID. It is read only when StoreID is true.
    /// </summary>
    private int index;

    private SwitchOrValue addToActiveParty = true;

    private VariableOrValue character = 0;

    /// <summary>
    /// IsGlobal has no field of its own. It reads and writes the inverse of this one.
    /// </summary>
    private bool isLocal;

    private bool isReflectedImmediately = true;

    private bool storeID;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets whether the new <see cref="IHero"/> should be added to the active party, else they will be added to the inactive party.
    /// </summary>
    public SwitchOrValue AddToActiveParty
    {
        get => addToActiveParty;
        set => UpdateProperty(ref addToActiveParty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="Character"/> to add.
    /// </summary>
    public VariableOrValue Character
    {
        get => character;
        set => UpdateProperty(ref character, value);
    }

    /// <summary>
    /// Gets or sets the index which the newly created <see cref="IHero"/>'s ID will be saved to.
    /// If <see cref="IsLocal"/>, this index corresponds to the array of active <see cref="Variable"/>s; else it corresponds to <see cref="GameAgent.GlobalData"/>.
    /// </summary>
    public int Index
    {
        get => index;
        set => UpdateProperty(ref index, value);
    }

    /// <summary>
    /// Gets or sets whether the new <see cref="IHero"/>'s ID should be saved to a global <see cref="Variable"/> (rather than a local one).
    /// Only applies if <see cref="StoreID"/> is <see langword="true"/>.
    /// </summary>
    public bool IsGlobal
    {
        get => !isLocal;
        set => IsLocal = !value;
    }

    /// <summary>
    /// Gets or sets whether the new <see cref="IHero"/>'s ID should be saved to a local <see cref="Variable"/> (rather than a global one).
    /// Only applies if <see cref="StoreID"/> is <see langword="true"/>.
    /// </summary>
    public bool IsLocal
    {
        get => isLocal;
        // Also raises a change notification for IsGlobal, since that property is derived from this
        // field.
        set => UpdateProperty(ref isLocal, value, nameof(IsLocal), nameof(IsGlobal));
    }

    /// <summary>
    /// Gets or sets whether adding the <see cref="Character"/> should be reflected to the party immediately after.
    /// </summary>
    public bool IsReflectedImmediately
    {
        get => isReflectedImmediately;
        set => UpdateProperty(ref isReflectedImmediately, value);
    }

    /// <summary>
    /// Gets or sets whether the new <see cref="IHero"/>'s ID should be saved to a <see cref="Variable"/>.
    /// </summary>
    public bool StoreID
    {
        get => storeID;
        set => UpdateProperty(ref storeID, value);
    }

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Add Character";

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Add Character";

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => PartyCommand.AddCharacterCommandOrder;
    #endregion

    #region Methods

    /// <inheritdoc/>
    public override void Execute(object parameter)
    {
        var switches = (parameter as ILocalDataSource)?.Switches;
        var variables = (parameter as ILocalDataSource)?.Variables;

        // The evaluated ID indexes the character database. When the lookup returns null, no hero
        // is added and no ID is stored.
        var characterID = Character.EvaluateInteger(variables, GameAgent.GlobalData.Variables);
        var characterData = RPGAgent.Database.Characters.GetValueAtIndexOrDefault(characterID);

        if (characterData is not null)
        {
            // A new hero instance is created on every run, so running the command twice adds two
            // separate heroes from the same character data.
            var hero = GameAgent.Composer.CreateNew<IHero>();
            hero.Initialize(characterData, false);

            var addToActivePartyResult = AddToActiveParty.Evaluate(switches, GameAgent.GlobalData.Switches);
            if (addToActivePartyResult)
            {
                RPGAgent.Party.ActiveMembers.Add(hero);

                // Only additions to the active party refresh the scenes. Heroes added to the
                // inactive party are never passed to UpdateParty.
                if (IsReflectedImmediately)
                {
                    UpdateParty(new IHero[] { hero });
                }
            }
            else
            {
                RPGAgent.Party.InactiveMembers.Add(hero);
            }

            if (StoreID)
            {
                // For a local slot, the list comes from the parameter and is null when the
                // parameter is not a local data source. Nothing is written when GetVariable
                // returns null.
                var variable = GetVariable(IsLocal ? (parameter as ILocalDataSource)?.Variables : GameAgent.GlobalData.Variables, Index);
                // The ID is stored as text. RemoveCharacterCommand parses such text back with
                // Guid.TryParse when it finds a hero by unique ID.
                variable?.Set(hero.UniqueID.ToString());
            }
        }
    }
    #endregion
}
