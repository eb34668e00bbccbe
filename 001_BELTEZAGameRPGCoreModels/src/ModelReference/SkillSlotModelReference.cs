/*
 * Ties a skill slot reference to the shared SkillSlotModelReferenceProvider, which performs its
 * lookups.
 */
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference;

/// <summary>
/// A reference to retrieve a <see cref="BELTEZA.Game.RPGCore.Models.Skills.SkillSlot"/> from a database.
/// </summary>
public class SkillSlotModelReference : BELTEZA.Game.Shared.Models.ModelReference.ModelReference
{
    /// <summary>
    /// Both serializers skip Provider, since it always comes from the class rather than from saved
    /// data.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override ModelReferenceProvider Provider => SkillSlotModelReferenceProvider.Instance;
}
