/*
 * Holds one configured character as observable data: the character reference, a rank and an
 * equipment collection.
 */
using BELTEZA.Game.Shared.Models;
using System;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.RPGCore.Models.Characters
{
	public class CharacterConfiguration : Observable
	{
		private int rank;
		/// <summary>
		/// Character starts at -1, while Rank starts at 0.
		/// </summary>
		private int character = -1;
		private ObservableCollection<Tuple<int, int, int?>> equipment = new ObservableCollection<Tuple<int, int, int?>>();

		public int Character
		{
			get { return character; }
			set { UpdateProperty(ref character, value); }
		}

		public ObservableCollection<Tuple<int, int, int?>> Equipment
		{
			get { return equipment; }
			set { UpdateProperty(ref equipment, value); }
		}

		public int Rank
		{
			get { return rank; }
			set { UpdateProperty(ref rank, value); }
		}
	}
}
