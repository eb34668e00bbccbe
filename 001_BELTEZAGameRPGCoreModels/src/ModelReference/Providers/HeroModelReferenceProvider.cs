/*
 * Finds a hero in the party by position among active members, by character database index, or by
 * GUID. The first two search ActiveMembers, while the GUID lookup searches all Members. The
 * identifier is evaluated with local and global variables, and a miss returns null.
 */
using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
/// <summary>
/// A model reference provider for retrieving an <see cref="Character">Character's</see>
/// <see cref="ActorModelBase"/> instance in the <see cref="PartyModel"/>.
/// </summary>
public class HeroModelReferenceProvider : ModelReferenceProvider
{
    /// <summary>
    /// One shared provider is exposed through Instance.
    /// </summary>
    private static readonly HeroModelReferenceProvider instance = new HeroModelReferenceProvider();
    public static HeroModelReferenceProvider Instance
    {
        get => instance;
    }

    /// <summary>
    /// InstanceName and UniqueIDName both read "In Party Slot", and neither serializer writes them.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string InstanceName
    {
        get => "In Party Slot";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name
    {
        get => "Hero";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string ReferenceName
    {
        get => "In Character Database";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string UniqueIDName
    {
        get => "In Party Slot";
    }

    /// <summary>
    /// Retrieves the <see cref="ActorModelBase"/> instance in the <see cref="PartyModel">Party</see> using index.
    /// </summary>
    protected override object GetByInstanceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var index = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        // Both bounds are checked, so an out-of-range index returns null instead of throwing.
        if (index >= 0 && index < RPGAgent.Party.ActiveMembers.Count)
        {
            return RPGAgent.Party.ActiveMembers[index];
        }

        return null;
    }

    /// <summary>
    /// Retrieves the <see cref="ActorModelBase"/> instance in the <see cref="PartyModel">Party</see> using reference identifier
    /// in the <see cref="DatabaseModel"/> of the <see cref="Character"/>.
    /// </summary>
    protected override object GetByReferenceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var referenceIndex = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

        // A lookup that yields no character returns null without scanning the party.
        var character = RPGAgent.Database.Characters.GetValueAtIndexOrDefault(referenceIndex);
        if (character is not null)
        {
            for (int i = 0; i < RPGAgent.Party.ActiveMembers.Count; i++)
            {
                var partyHero = RPGAgent.Party.ActiveMembers[i];
                // The first active member whose CharacterReference equals the database character
                // is returned, so a later duplicate of the same character is never reached.
                if (partyHero.CharacterReference == character)
                {
                    return partyHero;
                }
            }
        }


        return null;
    }


    /// <summary>
    /// Retrieves the <see cref="ActorModelBase"/> instance in the <see cref="PartyModel">Party</see> using the <see cref="UniqueID"/> of the
    /// <see cref="Character"/>.
    /// </summary>
    protected override object GetByUniqueID(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        string input = modelReference.Identifier.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);

        if (Guid.TryParse(input, out Guid uniqueID))
        {
            // Searches all Members rather than ActiveMembers, so a hero outside the active set can
            // still be found by GUID.
            for (int i = 0; i < RPGAgent.Party.Members.Count; i++)
            {
                var partyHero = RPGAgent.Party.Members[i];
                if (partyHero.UniqueID == uniqueID)
                {
                    return partyHero;
                }
            }
        }
        return null;
    }
}
