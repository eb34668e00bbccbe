using System.Collections.Generic;
using BELTEZA.Game.Shared.Models.DataManagement;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// An agent that manages various data management work.
	/// </summary>
	public interface IDataManagementAgent
	{
		/// <summary>
		/// Gets or sets the formatted name for a blank or not existing save slot.
		/// </summary>
		string EmptySaveSlotName { get; set; }

		/// <summary>
		/// Gets or sets whether the save slot listing includes saves where <see cref="SaveStateSummary.Exists"/> = <code>true</code>.
		/// </summary>
		bool IsClearText { get; set; }

		/// <summary>
		/// Gets or sets the total number of save slots to enumerate within <see cref="States"/>. <code><paramref name="value"/> = null</code> causes an automatic enumeration.
		/// </summary>
		int? SaveSlotCount { get; set; }

		/// <summary>
		/// Retrieves an enumeration of the loaded capitalized <see cref="SaveState.GameName"/>s. Force with <see cref="Clear"/> to update immediately.
		/// </summary>
		IReadOnlyList<SaveStateSummary> States { get; }

		/// <summary>
		/// Forcefully clears the cache of known save game names.
		/// </summary>
		void Clear();

		/// <summary>
		/// Deletes a save state from a slot, overriding the existing data. Note that it has no knowledge of the contents of the data.
		/// </summary>
		/// <param name="index">The zero-based index of the save slot to remove.</param>
		/// <returns><c>true</c> if the deletion was a success, <c>false</c> otherwise.</returns>
		bool Delete(int index);

		/// <summary>
		/// Loads a type of save game information.
		/// </summary>
		/// <typeparam name="T">The save game information type to load.</typeparam>
		/// <param name="index">The zero-based index of the save slot to load.</param>
		/// <returns>The loaded information tracked within an instance of type <typeparamref name="T"/> if it was found; otherwise, <c>null</c>.</returns>
		T? Load<T>(int index) where T : SaveState;

		/// <summary>
		/// Resets the current save state to default.
		/// </summary>
		/// <typeparam name="T">The desired save state type to reset with.</typeparam>
		void Reset<T>() where T : SaveState;

		/// <summary>
		/// Attempts to save a type of save game information.
		/// </summary>
		/// <typeparam name="T">The save game information type to store.</typeparam>
		/// <param name="saveState">The instance of the save game information to store.</param>
		/// <returns><c>true</c> if the action was a success, <c>false</c> otherwise.</returns>
		bool Save<T>(T saveState) where T : SaveState;
	}
}
