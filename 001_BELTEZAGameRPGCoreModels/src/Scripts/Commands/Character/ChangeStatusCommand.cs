/*
 * Applies or removes one database status effect on the target actor through the status effect
 * manager. The effect is found by an index evaluated from local and global variables. When the
 * lookup returns null, the command does nothing.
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

[JsonTypeRegistry(typeof(ChangeStatusCommand), typeof(Command))]
public class ChangeStatusCommand : CharacterCommand, ISystemCommand
{
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string HelpTopic => "Commands/Change Status Effect";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Name => "Change Status Effect";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int SortOrder => ChangeStatusCommandOrder;

	/// <summary>
	/// With isAdd false by default, a new command is in remove mode.
	/// </summary>
	private bool isAdd = false;

	private VariableOrValue statusEffect = 0;

	/// <summary>
	/// IsAdd and IsRemove are two views of one field. UpdateProperty also receives "IsRemove", so
	/// the inverse view is reported too.
	/// </summary>
	public bool IsAdd { get => isAdd; set => UpdateProperty(ref isAdd, value, nameof(IsAdd), "IsRemove"); }

	public bool IsRemove { get => !isAdd; set => IsAdd = !value; }

	public VariableOrValue StatusEffect { get => statusEffect; set => UpdateProperty(ref statusEffect, value); }

	public override void Execute(object parameter)
	{
		if ((Target.GetActor(parameter) as IStatisticsContainer) is IStatisticsContainer statContainer)
		{
			var localData = parameter as ILocalDataSource;

			var effect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(StatusEffect.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables));

			if (effect is not null)
			{
				if (IsRemove)
				{
					RPGAgent.StatusEffectManager.Remove(statContainer.Statistics, effect);
				}
				else
				{
					RPGAgent.StatusEffectManager.Apply(statContainer.Statistics, effect);
				}
			}
		}
	}
}
