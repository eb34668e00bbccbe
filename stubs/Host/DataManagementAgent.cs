// Stand-in for the host program's save-data storage. It keeps each save slot as a JSON file in
// the game folder's Saves folder, Saves/<index>.json, holding the state's type ("Namespace,Name",
// as the project's JsonExtensions write types) and the state itself, written through
// JsonExtensions. The slot listing (States) is built from these files; an empty slot is described
// by a blank state of the type the slots hold, which is learnt from the files, from Save or from
// Reset<T>. Files are always plain JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.DataManagement;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A data management agent that keeps save slots as JSON files.
	/// </summary>
	public class DataManagementAgent : IDataManagementAgent
	{
		#region Fields

		private readonly string path;

		private int? saveSlotCount;

		private Type stateType;

		private List<SaveStateSummary> states;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a data management agent for a game folder.
		/// </summary>
		/// <param name="path">The game folder; <c>null</c> uses <see cref="GameAgent.Path"/>.</param>
		public DataManagementAgent(string path = null)
		{
			this.path = path;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the title of an empty save slot.
		/// </summary>
		public string EmptySaveSlotName { get; set; }

		/// <summary>
		/// Gets or sets whether save data is clear text; the files are plain JSON either way.
		/// </summary>
		public bool IsClearText { get; set; }

		/// <summary>
		/// Gets or sets the number of save slots listed in <see cref="States"/>; <c>null</c> lists
		/// every saved slot and then one empty slot.
		/// </summary>
		public int? SaveSlotCount
		{
			get => saveSlotCount;
			set
			{
				saveSlotCount = value;
				states = null;
			}
		}

		/// <summary>
		/// Gets the summaries of the save slots, in slot order, read from the files when first asked
		/// for after a change.
		/// </summary>
		public IReadOnlyList<SaveStateSummary> States => states ??= ReadStates();

		/// <summary>
		/// Gets the game folder's Saves folder.
		/// </summary>
		private string SavesPath => Path.Combine(path ?? GameAgent.Path ?? string.Empty, "Saves");

		#endregion

		#region Methods

		/// <summary>
		/// Drops the slot listing, so that it is read again.
		/// </summary>
		public void Clear()
		{
			states = null;
		}

		/// <summary>
		/// Deletes a slot's file.
		/// </summary>
		/// <param name="index">The slot's index.</param>
		/// <returns>Whether there was a file to delete.</returns>
		public bool Delete(int index)
		{
			string file = GetSlotPath(index);
			if (!File.Exists(file))
			{
				return false;
			}

			File.Delete(file);
			states = null;
			return true;
		}

		/// <summary>
		/// Loads the state saved in a slot.
		/// </summary>
		/// <typeparam name="T">The state's type.</typeparam>
		/// <param name="index">The slot's index.</param>
		/// <returns>The state, or <c>null</c> when the slot holds none of type <typeparamref name="T"/>.</returns>
		public T Load<T>(int index) where T : SaveState
		{
			string file = GetSlotPath(index);
			return File.Exists(file) ? ReadState(file) as T : null;
		}

		/// <summary>
		/// Makes <typeparamref name="T"/> the type of the blank state that describes an empty slot,
		/// and drops the slot listing.
		/// </summary>
		/// <typeparam name="T">The state type the slots hold.</typeparam>
		public void Reset<T>() where T : SaveState
		{
			stateType = typeof(T);
			states = null;
		}

		/// <summary>
		/// Writes a state to the file of its slot (<see cref="SaveState.Index"/>).
		/// </summary>
		/// <typeparam name="T">The state's type.</typeparam>
		/// <param name="saveState">The state.</param>
		/// <returns><c>true</c>.</returns>
		public bool Save<T>(T saveState) where T : SaveState
		{
			Type type = saveState.GetType();
			JsonObject file = new JsonObject
			{
				["Type"] = $"{type.Namespace},{type.Name}",
				["State"] = saveState.Serialize().Parse()
			};

			Directory.CreateDirectory(SavesPath);
			File.WriteAllText(GetSlotPath(saveState.Index), file.ToJsonString());
			stateType = type;
			states = null;
			return true;
		}

		/// <summary>
		/// Gets the file of a slot.
		/// </summary>
		private string GetSlotPath(int index) => Path.Combine(SavesPath, $"{index}.json");

		/// <summary>
		/// Reads the state in a slot file, as the type recorded with it.
		/// </summary>
		private static SaveState ReadState(string file)
		{
			JsonNode content = File.ReadAllText(file).Parse();
			Type type = content["Type"].ToJsonString().Deserialize<Type>();
			return (SaveState)content["State"].ToJsonString().Deserialize(type);
		}

		/// <summary>
		/// Builds the slot listing: the summary of each saved slot, and for an empty slot the summary
		/// of a blank state titled <see cref="EmptySaveSlotName"/> (none while the state type is not
		/// known).
		/// </summary>
		private List<SaveStateSummary> ReadStates()
		{
			Dictionary<int, SaveState> saved = new Dictionary<int, SaveState>();
			if (Directory.Exists(SavesPath))
			{
				foreach (string file in Directory.GetFiles(SavesPath, "*.json"))
				{
					if (int.TryParse(Path.GetFileNameWithoutExtension(file), out int index) && index >= 0)
					{
						saved[index] = ReadState(file);
					}
				}
			}

			stateType ??= saved.Values.FirstOrDefault()?.GetType();
			int count = SaveSlotCount ?? (saved.Count == 0 ? 1 : saved.Keys.Max() + 2);

			List<SaveStateSummary> summaries = new List<SaveStateSummary>();
			for (int index = 0; index < count; index++)
			{
				SaveState state = saved.GetValueOrDefault(index);
				if (state == null && stateType != null)
				{
					state = (SaveState)Activator.CreateInstance(stateType);
					state.Index = index;
					state.IsEmpty = true;
					state.Title = EmptySaveSlotName;
					state.UniqueID = Guid.NewGuid();
				}

				if (state != null)
				{
					summaries.Add(state.GetSummary());
				}
			}

			return summaries;
		}

		#endregion
	}
}
