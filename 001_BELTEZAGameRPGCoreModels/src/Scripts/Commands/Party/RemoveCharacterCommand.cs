/*
 * Removes a hero from the party's active and inactive member lists. Execute resolves Target
 * through GetHero; a resolved hero is removed from both lists. Otherwise, when the target is
 * identified by unique ID and its identifier parses as a Guid, the matching member is removed from
 * each list. UpdateParty refreshes the map and battle scenes only in the resolved-hero case, and
 * only if IsReflectedImmediately is set.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;

/// <summary>
/// Removes a <see cref="ICharacter"/> from the party.
/// </summary>
[JsonTypeRegistry(typeof(RemoveCharacterCommand), typeof(Command))]
public class RemoveCharacterCommand : PartyCommand, ISystemCommand
{
    #region Fields

    private bool isReflectedImmediately = true;

    /// <summary>
    /// Starts as a reference with IsPartyMember set, so a new command points at a party member by
    /// default.
    /// </summary>
    private ActorReference target = new()
    {
        IsPartyMember = true,
    };

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets whether removing the <see cref="Character"/> should be reflected to the party immediately after.
    /// </summary>
    public bool IsReflectedImmediately
    {
        get => isReflectedImmediately;
        set => UpdateProperty(ref isReflectedImmediately, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="Target"/> to remove.
    /// </summary>
    public ActorReference Target
    {
        get => target;
        set => UpdateProperty(ref target, value);
    }

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Remove Character";

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Remove Character";

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => PartyCommand.RemoveCharacterCommandOrder;
    #endregion

    #region Methods

    /// <inheritdoc/>
    public override void Execute(object parameter)
    {
        var hero = GetHero(Target, parameter);
        if (hero is not null)
        {
            // Both lists are tried so the removal works whichever list holds the hero.
            RPGAgent.Party.ActiveMembers.Remove(hero);
            RPGAgent.Party.InactiveMembers.Remove(hero);
        }
        else
        {
            // Fallback when no hero resolves: the identifier is evaluated as a string against the
            // local and global variables, and text that is not a Guid leaves the party unchanged.
            if (Target.IsIdentifiedByUniqueID && Guid.TryParse(Target.Identifier.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), out var uniqueID))
            {
                for (var i = 0; i < RPGAgent.Party.ActiveMembers.Count; i++)
                {
                    var hero2 = (IUniqueID)RPGAgent.Party.ActiveMembers[i];
                    // Stops at the first match, so at most one entry per list is removed, and no
                    // index is read after RemoveAt shifts the list.
                    if (hero2.UniqueID == uniqueID)
                    {
                        RPGAgent.Party.ActiveMembers.RemoveAt(i);
                        break;
                    }
                }

                for (var i = 0; i < RPGAgent.Party.InactiveMembers.Count; i++)
                {
                    var hero2 = (IUniqueID)RPGAgent.Party.InactiveMembers[i];
                    if (hero2.UniqueID == uniqueID)
                    {
                        RPGAgent.Party.InactiveMembers.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        // On the unique-ID path hero is null, so those removals are not passed to UpdateParty.
        if (IsReflectedImmediately && hero != null)
        {
            UpdateParty(removedHeroes: new IHero[] { hero });
        }
    }
    #endregion
}
