using BELTEZA.Game.RPGCore.Models;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Core;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Describes an action taken by an actor in battle.
/// </summary>
public interface IBattleAction : ICoreInterface
{
    /// <summary>
    /// Gets or sets the action sequence results (this is available after the action is performed).
    /// </summary>
    ActionSequenceResult ActionResult { get; set; }

    /// <summary>
    /// Gets or sets the action sequence.
    /// </summary>
    ActionSequenceInstance ActingSequence { get; set; }

    /// <summary>
    /// Gets or sets the action sequence.
    /// </summary>
    ActionSequenceInstance ActiveSequence { get; set; }

    /// <summary>
    /// Gets or sets the battle animation to display.
    /// </summary>
    int AnimationID { get; set; }

    /// <summary>
    /// Gets or sets the battle message to display.
    /// </summary>
    string BattleMessage { get; set; }

    /// <summary>
    /// Gets or sets the coded action.
    /// </summary>
    Action CodedAction { get; set; }

    /// <summary>
    /// Gets or sets the amount of ticks to cool down after this action.
    /// </summary>
    float CoolDown { get; set; }

    /// <summary>
    /// Gets or sets the failure message.
    /// </summary>
    string FailureMessage { get; set; }

    /// <summary>
    /// Gets or sets the inventory item to use.
    /// </summary>
    InventoryModelReference InventoryUse { get; set; }

    /// <summary>
    /// Gets or sets the global script.
    /// </summary>
    int? GlobalScript { get; set; }

    /// <summary>
    /// Gets or sets whether it is an escape action.
    /// </summary>
    bool IsEscape { get; set; }

    /// <summary>
    /// Gets or sets whether it is a global script.
    /// </summary>
    bool IsGlobalScript { get; set; }

    /// <summary>
    /// Gets or sets whether it is an interrupt.
    /// </summary>
    bool IsInterrupt { get; set; }

    /// <summary>
    /// Gets or sets the item to use.
    /// </summary>
    ItemModelReference ItemUse { get; set; }

    /// <summary>
    /// Gets or sets the results.
    /// </summary>
    BattleActionResult[] Results { get; set; }

    /// <summary>
    /// Gets or sets the skill slot to use.
    /// </summary>
    SkillSlotModelReference SkillSlotUse { get; set; }

    /// <summary>
    /// Gets or sets the skill to use.
    /// </summary>
    SkillModelReference SkillUse { get; set; }

    /// <summary>
    /// Gets or sets the statistics used for action calculation.
    /// </summary>
    StatisticsContainer Statistics { get; set; }

    /// <summary>
    /// Gets or sets the success formula.
    /// </summary>
    string SuccessFormula { get; set; }

    /// <summary>
    /// Gets or sets the effects to apply to the target when the action is executed.
    /// </summary>
    TraitEffectTable TargetEffects { get; set; }

    /// <summary>
    /// Gets or sets the targets.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    IBattler[] Targets { get; set; }

    /// <summary>
    /// Gets or sets the user.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    IBattler User { get; set; }

    /// <summary>
    /// Gets or sets the action scope.
    /// </summary>
    UseScope UseScope { get; set; }

    /// <summary>
    /// Gets or sets the effects to apply to the user when the action is executed.
    /// </summary>
    TraitEffectTable UserEffects { get; set; }

    /// <summary>
    /// Gets or sets the amount of ticks to warm up before the action.
    /// </summary>
    float WarmUp { get; set; }
}
