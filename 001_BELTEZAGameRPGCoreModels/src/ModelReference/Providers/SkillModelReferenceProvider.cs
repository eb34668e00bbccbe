/*
 * Resolves a skill definition by skill database index, or by the GUID of a skill entry held by a
 * party member. The instance-index mode is reported unsupported. For a GUID match, the entry's
 * Skill is returned rather than the entry itself, and a miss returns null.
 */
using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
/// <summary>
/// A model reference provider for retrieving an <see cref="Skill"/> from the <see cref="SkillCollection"/>
/// </summary>
public class SkillModelReferenceProvider : ModelReferenceProvider
{
    /// <summary>
    /// One shared provider is exposed through Instance.
    /// </summary>
    private static readonly SkillModelReferenceProvider instance = new SkillModelReferenceProvider();
    public static SkillModelReferenceProvider Instance
    {
        get => instance;
    }

    public override bool IsInstanceIndexSupported => false;

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name
    {
        get => "Skill";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string ReferenceName
    {
        get => "In Skill Database";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string UniqueIDName
    {
        get => "Skill Instance";
    }

    /// <summary>
    /// Retrieves an <see cref="Skill"/> from the <see cref="Database">database</see> using a reference identifier.
    /// </summary>
    protected override object GetByReferenceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var identifier = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        // The evaluated index is handed to the database lookup unchanged, and its result is
        // returned as is.
        return RPGAgent.Database.Skills.GetValueAtIndexOrDefault(identifier);
    }

    /// <summary>
    /// Retrieves a <see cref="Skill">skill</see> from a skill's instance identifier, <see cref="UniqueID"/>.
    /// </summary>
    protected override object GetByUniqueID(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        string input = modelReference.Identifier.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);

        // Input that is not a valid GUID returns null.
        if (Guid.TryParse(input, out Guid uniqueID))
        {
            // Heroes are searched in Members order, then each hero's skills in order, and the
            // first matching entry wins.
            for (int i = 0; i < RPGAgent.Party.Members.Count; i++)
            {
                var hero = RPGAgent.Party.Members[i];
                for (int j = 0; j < hero.Skills.Count; j++)
                {
                    var skill = hero.Skills[j];
                    // The null-conditional lets null entries in a hero's skill list compare
                    // unequal instead of throwing.
                    if (skill?.UniqueID == uniqueID)
                    {
                        // Returns the definition the entry points to, so different entries can
                        // resolve to the same Skill.
                        return hero.Skills[j].Skill;
                    }
                }
            }
        }
        return null;
    }
}
