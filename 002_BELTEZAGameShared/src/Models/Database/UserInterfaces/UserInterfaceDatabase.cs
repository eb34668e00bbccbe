/*
 * Adds a lookup by ID to the observable set of user interfaces.
 */
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;

namespace BELTEZA.Game.Shared.Models.Database.UserInterfaces;

public class UserInterfaceDatabase : ObservableDatabaseSet<UserInterface>
{
	#region Methods

	public UserInterface GetValueByIDOrDefault(Guid id)
	{
		// Linear scan that returns the first item whose ID matches, or null when none does,
		// including for an empty set.
		for (var i = 0; i < Items.Count; i++)
		{
			if (Items[i].ID == id)
			{
				return Items[i];
			}
		}

		return null;
	}

	#endregion
}
