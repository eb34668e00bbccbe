/*
 * Stores the editable definition of a class, with the same model, name, tag, statistics and trait
 * properties that Character carries, each set through UpdateProperty from the Observable base.
 */
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Characters
{
	public class Class : Observable, Statistics.IStatisticsTableProvider, ITraitTableProvider
	{
		private CharacterModel battlerModel = new CharacterModel();
		private CharacterModel characterModel = new CharacterModel();
		private string name;
		/// <summary>
		/// The portrait model starts with one sprite frame and sideways orientation, while the
		/// battler and character models use the CharacterModel defaults.
		/// </summary>
		private CharacterModel portraitModel = new CharacterModel()
		{
			SpriteFrames = 1,
			SpriteOrientation = DirectionOrientation.Sideways
		};
		/// <summary>
		/// Each table and the tags start as fresh objects, so a new class has them non-null until a
		/// setter assigns null.
		/// </summary>
		private StatisticsTable statisticsTable = new StatisticsTable();
		private Tags tags = new Tags();
		private TraitTable traitTable = new TraitTable();

		public CharacterModel BattlerModel
		{
			get { return battlerModel; }
			set { UpdateProperty(ref battlerModel, value); }
		}

		public CharacterModel CharacterModel
		{
			get { return characterModel; }
			set { UpdateProperty(ref characterModel, value); }
		}

		public string Name
		{
			get { return name; }
			set { UpdateProperty(ref name, value); }
		}

		public CharacterModel PortraitModel
		{
			get { return portraitModel; }
			set { UpdateProperty(ref portraitModel, value); }
		}

		public StatisticsTable StatisticsTable
		{
			get { return statisticsTable; }
			set { UpdateProperty(ref statisticsTable, value); }
		}

		public Tags Tags
		{
			get { return tags; }
			set { UpdateProperty(ref tags, value); }
		}

		public TraitTable TraitTable
		{
			get { return traitTable; }
			set { UpdateProperty(ref traitTable, value); }
		}
	}
}
