/*
 * Spawns a database vehicle. It evaluates the vehicle index, map ID and position from variables,
 * then creates a persisted instance and adds it to the party's persistent vehicles. If the loaded
 * map has the same ID, an actor is also generated and added to the current scene when that scene
 * supports rendering. When StoreID is set, the new unique ID is written as a Guid string into a
 * local or global variable at ResultIndex, in a form VehicleRemoveVehicleCommand can parse.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity;

[JsonTypeRegistry(typeof(VehicleSpawnVehicleCommand), typeof(Command))]
public class VehicleSpawnVehicleCommand : EntityCommand, ISystemCommand
{
	[System.Text.Json.Serialization.JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string HelpTopic => "Commands/Spawn Vehicle";

	[System.Text.Json.Serialization.JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Name => "Spawn Vehicle";

	[System.Text.Json.Serialization.JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int SortOrder => VehicleSpawnVehicleCommandOrder;

	[System.Text.Json.Serialization.JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string SubCategory => "Vehicles";

	private VariableOrValue mapID = 0;

	private bool storeID = false;

	/// <summary>
	/// Index of the variable slot that receives the spawned vehicle's unique ID. It is read only
	/// when StoreID is set.
	/// </summary>
	private int resultIndex;

	private bool resultIsLocal = false;

	private VariableOrValue vehicleID = 0;

	private VariableOrValue x = 0;

	private VariableOrValue y = 0;

	private VariableOrValue z = 0;

	public VariableOrValue MapID { get => mapID; set => UpdateProperty(ref mapID, value); }

	public int ResultIndex { get => resultIndex; set => UpdateProperty(ref resultIndex, value); }

	/// <summary>
	/// ResultIsGlobal is the inverse view of resultIsLocal. UpdateProperty reports both names when
	/// the field changes.
	/// </summary>
	public bool ResultIsGlobal { get => !ResultIsLocal; set => ResultIsLocal = !value; }

	public bool ResultIsLocal { get => resultIsLocal; set => UpdateProperty(ref resultIsLocal, value, nameof(ResultIsLocal), nameof(ResultIsGlobal)); }

	public bool StoreID { get => storeID; set => UpdateProperty(ref storeID, value); }

	public VariableOrValue VehicleID { get => vehicleID; set => UpdateProperty(ref vehicleID, value); }

	public VariableOrValue X { get => x; set => UpdateProperty(ref x, value); }

	public VariableOrValue Y { get => y; set => UpdateProperty(ref y, value); }

	public VariableOrValue Z { get => z; set => UpdateProperty(ref z, value); }

	public override void Execute(object parameter)
	{
		var localData = parameter as ILocalDataSource;

		var vehicleID = VehicleID.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables);

		var vehicle = RPGAgent.Database.Vehicles.GetValueAtIndexOrDefault(vehicleID);

		// An unknown vehicle index stops the command early, before anything is persisted or any
		// variable is written.
		if (vehicle is not null)
		{
			var mapID = MapID.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables);
			// X, Y and Z are each evaluated as floats against the same local and global variables.
			var position = new Vector3D(X.EvaluateFloatingPoint(localData?.Variables, GameAgent.GlobalData.Variables), Y.EvaluateFloatingPoint(localData?.Variables, GameAgent.GlobalData.Variables), Z.EvaluateFloatingPoint(localData?.Variables, GameAgent.GlobalData.Variables));

			var vehicleActor = (IVehicleActor)null;
			var map = GameAgent.SceneEngine.Find<ISceneMap>();

			// The vehicle is persisted whatever map is loaded. For example, with map 1 loaded and
			// mapID 3, the vehicle is only recorded, and no actor is created here.
			var persisted = vehicle.GeneratePersistedInstance(vehicleID, mapID, position);

			RPGAgent.Party.PersistentVehicles.Add(persisted);

			if (map is not null && map.Map.ID == mapID)
			{
				vehicleActor = map.GenerateVehicleActor(persisted, map.Map);

				(GameAgent.SceneEngine.Current as ISceneMapRendering)?.AddActor(vehicleActor);
			}

			if (StoreID)
			{
				// A local result with no ILocalDataSource passes null as the variable set. The
				// null-conditional call skips the write whenever GetVariable returns null.
				GetVariable(ResultIsLocal ? localData?.Variables : GameAgent.GlobalData.Variables, ResultIndex)?.Set(persisted.UniqueID.ToString());
			}
		}
	}
}
