/*
 * Acts as a base for skill script commands. It places them all in the skill category and group
 * order, gives them one editor color, and defines the sort-order constants that subclasses return
 * to rank themselves within the group.
 */
using Newtonsoft.Json;
using JsonSystemIgnore = System.Text.Json.Serialization.JsonIgnoreAttribute;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Skill;

public abstract class SkillCommand : RPGCommand
{
    #region Constants

    protected const int ChangeSkillOrder = 0;

    // USE SKILL
    protected const int UseSkillOrder = 1;

    #endregion Constants

    #region Properties

    [JsonIgnore]
    [JsonSystemIgnore]
    public override string Category => SkillGroup;

    [JsonIgnore]
    [JsonSystemIgnore]
    public override int GroupOrder => SkillGroupOrder;

    #endregion Properties

    #region Fields

    [JsonIgnore]
    [JsonSystemIgnore]
    public override Shared.Models.Natives.Color EditorColor { get; } = new(124, 77, 255);

    #endregion Fields
}
