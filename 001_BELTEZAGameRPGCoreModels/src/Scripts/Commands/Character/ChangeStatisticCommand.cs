/*
 * Changes one current statistic of the target actor, chosen by a formula name evaluated as a
 * string. Amount is either an integer value or, in scale mode, a float factor applied to the
 * current value. Delta mode adds the amount. Absolute mode adds the difference between the amount
 * and the current value, so the statistic ends at the amount. A formula name missing from Current
 * leaves the actor untouched.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Character;

[JsonTypeRegistry(typeof(ChangeStatisticCommand), typeof(Command))]
public class ChangeStatisticCommand : CharacterCommand, ISystemCommand
{
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string HelpTopic => "Commands/Change Statistic";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Name => "Change Statistic";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int SortOrder => ChangeStatisticCommandOrder;

	private VariableOrValue amount = 0;

	private VariableOrValue formulaName = "";

	/// <summary>
	/// A new command starts in delta mode, unlike ChangeClassCommand, whose delta flag starts off.
	/// </summary>
	private bool isDeltaOperation = true;

	private bool isScaleModifier = false;

	public VariableOrValue Amount { get => amount; set => UpdateProperty(ref amount, value); }

	public VariableOrValue FormulaName { get => formulaName; set => UpdateProperty(ref formulaName, value); }

	public bool IsDeltaOperation { get => isDeltaOperation; set => UpdateProperty(ref isDeltaOperation, value); }

	/// <summary>
	/// IsScaleModifier and IsValueModifier share one field. UpdateProperty is also given the name
	/// "IsValueModifier".
	/// </summary>
	public bool IsScaleModifier { get => isScaleModifier; set => UpdateProperty(ref isScaleModifier, value, nameof(IsScaleModifier), "IsValueModifier"); }

	public bool IsValueModifier { get => !isScaleModifier; set => isScaleModifier = !value; }

	public override void Execute(object parameter)
	{
		if ((Target.GetActor(parameter) as IStatisticsContainer) is IStatisticsContainer statContainer)
		{
			var localData = parameter as ILocalDataSource;

			var formula = FormulaName.EvaluateString(localData?.Variables, GameAgent.GlobalData.Variables);

			if (statContainer.Statistics.Current.ContainsKey(formula))
			{
				var currentValue = statContainer.Statistics.Current[formula];

				// Scale example: with a current value of 80 and Amount 0.5, amount is 40. The int
				// cast truncates toward zero, so 0.55 would give 44 and 0.555 would give 44, not
				// 44.4.
				var amount = IsScaleModifier ? (int)(currentValue * Amount.EvaluateFloatingPoint(localData?.Variables, GameAgent.GlobalData.Variables)) : Amount.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables);

				// Absolute example: with current 80 and amount 40, AddValue receives -40, leaving
				// 40. Scale and absolute mode together therefore set the statistic to that
				// fraction of its current value.
				var finalValue = IsDeltaOperation ? amount : amount - currentValue;

				// Every change, including a set, goes through AddValue as a difference.
				statContainer.Statistics.AddValue(formula, finalValue);
			}
		}
	}
}
