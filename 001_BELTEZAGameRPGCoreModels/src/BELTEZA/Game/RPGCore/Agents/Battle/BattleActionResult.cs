using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Statistics;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Contains information to perform an a result of a battle action.
/// </summary>
public abstract class BattleActionResult
{
    #region Essential members

        /// <summary>
        /// Gets or sets whether the battle action result has been published to the message log.
        /// </summary>
        public bool IsPublished { get; set; }

        /// <summary>
        /// Gets or sets the target.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IBattler Target { get; set; }

        /// <summary>
        /// Gets the result.
        /// </summary>
        public abstract string Result { get; }

        /// <summary>
        /// Applies the result to the target.
        /// </summary>
        public abstract void Apply();

    #endregion
}

/// <summary>
/// Contains information to perform an a message result of a battle action.
/// </summary>
[JsonTypeRegistry(typeof(MessageBattleActionResult), typeof(BattleActionResult))]
public class MessageBattleActionResult : BattleActionResult
{
    #region Essential Members

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <inheritdoc />
        public override string Result => Message;

        /// <inheritdoc />
        public override void Apply()
        {
            //'The results of a message apply message are effectively immaterial, no need to do anything.
        }
    #endregion
}

/// <summary>
/// Contains information to perform an a statistic result of a battle action.
/// </summary>
[JsonTypeRegistry(typeof(StatisticBattleActionResult), typeof(BattleActionResult))]
public class StatisticBattleActionResult : BattleActionResult
{
    #region Essential Members

        /// <summary>
        /// Gets the result.
        /// </summary>
        public override string Result => Value.ToString();

        /// <summary>
        /// Gets or sets the name of the statistic to modify.
        /// </summary>
        public string FormulaName { get; set; }

        /// <summary>
        /// Gets or sets the value to add to the statistic.
        /// </summary>
        public int Value { get; set; }

        /// <inheritdoc />
        public override void Apply()
        {
            // Does nothing when there is no target or no statistic name, so a result with either
            // missing can still be applied without throwing.
            if (Target != null && !string.IsNullOrEmpty(FormulaName))
            {
                // Only statistics already present in the target's current values are changed; an
                // unknown name is skipped silently rather than added as a new statistic.
                if (Target.Statistics.Current.ContainsKey(FormulaName))
                {
                    // Value is added, not assigned, so a negative value lowers the statistic; for
                    // example a Value of -12 on a current 50 leaves 38.
                    Target.Statistics.AddValue(FormulaName, Value);
                }
            }
        }
    #endregion
}

/// <summary>
/// Contains information to perform an a state result of a battle action.
/// </summary>
[JsonTypeRegistry(typeof(StateBattleActionResult), typeof(BattleActionResult))]
public class StateBattleActionResult : BattleActionResult
{
    #region Essential Members

        /// <inheritdoc />
        public override string Result => string.Empty;

        /// <summary>
        /// Gets or sets the value indicating whether to add the status effect.
        /// </summary>
        public bool IsAdd { get; set; }

        /// <summary>
        /// Gets or sets the statistic contributions.
        /// </summary>
        public Dictionary<string, int> Statistics { get; set; }

        /// <summary>
        /// Gets or sets the status effect.
        /// </summary>
        public StatusEffect StatusEffect { get; set; }

        /// <summary>
        /// Gets or sets the success formula. Only used when not utilizing an active sequence.
        /// </summary>
        public string SuccessFormula { get; set; }

        /// <inheritdoc />
        public override void Apply()
            => RPGAgent.StatusEffectManager.ApplyOnBattleActionResult(
                Target?.Statistics, this);
    #endregion
}
