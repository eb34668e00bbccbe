using BELTEZA.Game.RPGCore.Models;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.Statistics;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Contains metadata to describe an action taken by an actor in battle.
/// </summary>
public class BattleAction : BaseModel<IBattleAction>, IBattleAction
{
    #region Essential members

        /// <summary>
        /// Gets or sets the action sequence results (this is available after the action is performed).
        /// </summary>
        public ActionSequenceResult ActionResult { get; set; }

        /// <summary>
        /// Gets or sets the action sequence.
        /// </summary>
        public ActionSequenceInstance ActingSequence { get; set; }

        /// <summary>
        /// Gets or sets the action sequence.
        /// </summary>
        public ActionSequenceInstance ActiveSequence { get; set; }

        /// <summary>
        /// Gets or sets the battle animation to display (for consumable use) or the user animation to display on top of when casting. Only used when not utilizing an active sequence.
        /// </summary>
        public int AnimationID { get; set; }

        /// <summary>
        /// Gets or sets the battle message to display (for consumable use).
        /// </summary>
        public string BattleMessage { get; set; }

        /// <summary>
        /// Gets or sets the coded action (this will require a custom script).
        /// </summary>
        public Action CodedAction { get; set; }

        /// <summary>
        /// Gets or sets the amount of ticks to cool down after this action (set by item, skill, or president effect and after use). Only used when not utilizing an active sequence.
        /// </summary>
        public float CoolDown { get; set; }

        /// <summary>
        /// Gets or sets the failure message.
        /// </summary>
        public string FailureMessage { get; set; }

        /// <summary>
        /// Gets or sets the global script.
        /// </summary>
        public int? GlobalScript { get; set; }

        /// <summary>
        /// Gets or sets the inventory item to use.
        /// </summary>
        public InventoryModelReference InventoryUse { get; set; }

        /// <summary>
        /// Gets or sets whether it is an escape action.
        /// </summary>
        public bool IsEscape { get; set; }

        /// <summary>
        /// Gets or sets whether it is a global script.
        /// </summary>
        public bool IsGlobalScript { get; set; }

        /// <summary>
        /// Gets or sets whether it is an interrupt.
        /// </summary>
        public bool IsInterrupt { get; set; }

        /// <summary>
        /// Gets or sets the item to use.
        /// </summary>
        public ItemModelReference ItemUse { get; set; }

        /// <summary>
        /// Gets or sets the results.
        /// </summary>
        public BattleActionResult[] Results { get; set; }

        /// <summary>
        /// Gets or sets the skill to use.
        /// </summary>
        public SkillSlotModelReference SkillSlotUse { get; set; }

        /// <summary>
        /// Gets or sets the skill to use.
        /// </summary>
        public SkillModelReference SkillUse { get; set; }

        /// <summary>
        /// Gets or sets the statistics used for action calculation (e.g. consumable use statistics heal cycle added to stats, equipment stats added at execution, etc.).
        /// </summary>
        public StatisticsContainer Statistics { get; set; }

        /// <summary>
        /// Gets or sets the success formula. Only used when not utilizing an active sequence.
        /// </summary>
        public string SuccessFormula { get; set; }

        /// <summary>
        /// Gets or sets the effects to apply to the target when the action is executed.
        /// </summary>
        public TraitEffectTable TargetEffects { get; set; }

        /// <summary>
        /// Gets or sets the targets.
        /// </summary>
        public IBattler[] Targets { get; set; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        public IBattler User { get; set; }

        /// <summary>
        /// Gets or sets the effects to  apply to the user when the action is executed.
        /// </summary>
        public TraitEffectTable UserEffects { get; set; }

        /// <summary>
        /// Gets or sets a value indicating hot the action scope.
        /// </summary>
        public UseScope UseScope { get; set; }

        /// <summary>
        /// Gets or sets amount of ticks to warm up before (set by item, skill, or president effect and after use). Only used when not utilizing an active sequence.
        /// </summary>
        public float WarmUp { get; set; }

        /// <inheritdoc />
        public bool IsSealed => false;

    #endregion
}
