using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;

/// <summary>
/// Changes the whether a <see cref="IHero"/> should be part of the active or inactive party.
/// </summary>
[JsonTypeRegistry(typeof(ChangePartyMemberCommand), typeof(Command))]
public class ChangePartyMemberCommand : PartyCommand, ISystemCommand
{
    #region Fields

    /// <summary>
    /// By default the command moves the hero into the active party.
    /// </summary>
    private bool isActive = true;

    private bool isReflectedImmediately = true;

    /// <summary>
    /// The default reference targets a party member.
    /// </summary>
    private ActorReference target = new()
    {
        IsPartyMember = true,
    };

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets whether the <see cref="Target"/> should be changed to the active party, else they will be changed to the inactive party.
    /// </summary>
    public bool IsActive
    {
        get => isActive;
        set => UpdateProperty(ref isActive, value, nameof(IsActive), nameof(IsInactive));
    }

    /// <summary>
    /// Gets or sets whether the <see cref="Target"/> should be changed to the inactive party, else they will be changed to the active party.
    /// </summary>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public bool IsInactive
    {
        // This property has no field of its own and is the inverse of IsActive. It is excluded
        // from JSON, so only IsActive persists.
        get => !IsActive;
        set => IsActive = !value;
    }

    /// <summary>
    /// Gets or sets whether changing the <see cref="Target"/> should be reflected to the party immediately after.
    /// </summary>
    public bool IsReflectedImmediately
    {
        get => isReflectedImmediately;
        set => UpdateProperty(ref isReflectedImmediately, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="Target"/> to change.
    /// </summary>
    public ActorReference Target
    {
        get => target;
        set => UpdateProperty(ref target, value);
    }

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Change Party Member";

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Change Party Member";

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => ChangePartyMemberCommandOrder;
    #endregion

    #region Methods

    /// <inheritdoc/>
    public override void Execute(object parameter)
    {
        // Anything that does not resolve to an IHero is ignored.
        if (GetHero(Target, parameter) is IHero hero)
        {
            if (IsActive)
            {
                // A hero already active is skipped entirely, including the refresh, so repeated
                // runs never add duplicates to the active list.
                if (!RPGAgent.Party.ActiveMembers.Contains(hero))
                {
                    // Removing from one list before adding to the other keeps the hero in only one
                    // of the two lists.
                    RPGAgent.Party.InactiveMembers.Remove(hero);
                    RPGAgent.Party.ActiveMembers.Add(hero);

                    if (IsReflectedImmediately)
                    {
                        UpdateParty(new IHero[] { hero });
                    }
                }
            }
            else if (IsInactive)
            {
                if (!RPGAgent.Party.InactiveMembers.Contains(hero))
                {
                    RPGAgent.Party.ActiveMembers.Remove(hero);
                    RPGAgent.Party.InactiveMembers.Add(hero);

                    if (IsReflectedImmediately)
                    {
                        // The hero is passed as removed so that a running battle drops its
                        // battler.
                        UpdateParty(removedHeroes: new IHero[] { hero });
                    }
                }
            }
        }
    }
    #endregion
}
