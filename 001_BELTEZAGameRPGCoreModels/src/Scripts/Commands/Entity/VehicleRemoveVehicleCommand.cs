/*
 * Removes a vehicle by unique ID from both the party's persistent vehicle list and the vehicles of
 * the map scene, if one is found. The ID is evaluated as a string and parsed as a Guid. If the
 * string does not parse, nothing is removed.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity;

[JsonTypeRegistry(typeof(VehicleRemoveVehicleCommand), typeof(Command))]
public class VehicleRemoveVehicleCommand : EntityCommand, ISystemCommand
{
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string HelpTopic => "Commands/Remove Vehicle";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Name => "Remove Vehicle";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int SortOrder => VehicleRemoveVehicleCommandOrder;

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string SubCategory => "Vehicles";

	private VariableOrValue vehicleUniqueID = new VariableOrValue();

	public VariableOrValue VehicleUniqueID { get => vehicleUniqueID; set => UpdateProperty(ref vehicleUniqueID, value); }

	public override void Execute(object parameter)
	{
		if (Guid.TryParse(vehicleUniqueID.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), out var uniqueID))
		{
			for (var i = 0; i < RPGAgent.Party.PersistentVehicles.Count; i++)
			{
				if (RPGAgent.Party.PersistentVehicles[i].UniqueID == uniqueID)
				{
					RPGAgent.Party.PersistentVehicles.RemoveAt(i);
					// Stepping back after RemoveAt means the element shifted into slot i is
					// checked next, so every matching entry is removed and none are skipped.
					i--;
				}
			}

			// Find returns null when no map scene is available, and in that case only the party
			// list is changed.
			var scene = GameAgent.SceneEngine.Find<ISceneMap>();

			if (scene != null)
			{
				for (var i = 0; i < scene.Vehicles.Count; i++)
				{
					if (scene.Vehicles[i].UniqueID == uniqueID)
					{
						// The second argument is passed as true to RemoveActor.
						scene.RemoveActor(scene.Vehicles[i], true);
						// Stepping back assumes RemoveActor takes the vehicle out of
						// scene.Vehicles. If it did not, the same index would be visited again.
						i--;
					}
				}
			}
		}
	}
}
