/*
 * Ties a skill reference to the shared skill provider, so resolving it uses database index or
 * party skill GUID lookups.
 */
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference;

/// <summary>
/// A reference to retrieve a <see cref="BELTEZA.Game.RPGCore.Models.Skills.Skill"/> from a database.
/// </summary>
public class SkillModelReference : BELTEZA.Game.Shared.Models.ModelReference.ModelReference
{
    /// <summary>
    /// Computed from the type rather than stored, so neither serializer writes it.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override ModelReferenceProvider Provider => SkillModelReferenceProvider.Instance;
}
