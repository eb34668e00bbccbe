/*
 * Stores the editable definition of a character: its models, collider settings, animation and
 * action sequence references, type lists, tags, and statistics and trait tables. Every property is
 * backed by a field and set through UpdateProperty from the Observable base. The list properties
 * return their live lists, so changes made to them in place bypass that setter.
 */
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Characters
{
	public class Character : Observable, Statistics.IStatisticsTableProvider, ITraitTableProvider
	{
		private CharacterModel battlerModel = new CharacterModel();
		private CharacterModel characterModel = new CharacterModel();
		private List<Tuple<int, int>> classes = [];
		/// <summary>
		/// The collider shape and sizes are nullable, so an unset value stays distinct from a zero
		/// size.
		/// </summary>
		private ColliderShape? colliderShape;
		private float? colliderDiameter, colliderHeight;
		private List<Vector3D> colliderPoints = [];
		private List<int> equipmentSlots = [];
		/// <summary>
		/// FallingAnimation, IdleAnimation and VictoryActionSequence start at -1 rather than 0, so
		/// a fresh character does not hold the value 0 for any of them.
		/// </summary>
		private int fallingAnimation = -1;
		private int idleAnimation = -1;
		private List<int> itemTypes = [];
		private string name;
		/// <summary>
		/// Unlike the battler and character models, the portrait model starts with a single sprite
		/// frame and sideways orientation.
		/// </summary>
		private CharacterModel portraitModel = new CharacterModel()
		{
			SpriteFrames = 1,
			SpriteOrientation = DirectionOrientation.Sideways
		};
		private List<int> skillTypes = [];
		private StatisticsTable statisticsTable = new StatisticsTable();
		private Tags tags = new Tags();
		private TraitTable traitTable = new TraitTable();
		private int victoryActionSequence = -1;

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

		public List<Tuple<int, int>> Classes
		{
			get { return classes; }
			set { UpdateProperty(ref classes, value); }
		}

		public float? ColliderDiameter
		{
			get { return colliderDiameter; }
			set { UpdateProperty(ref colliderDiameter, value); }
		}

		public float? ColliderHeight
		{
			get { return colliderHeight; }
			set { UpdateProperty(ref colliderHeight, value); }
		}

		public List<Vector3D> ColliderPoints
		{
			get { return colliderPoints; }
			set { UpdateProperty(ref colliderPoints, value); }
		}

		public ColliderShape? ColliderShape
		{
			get { return colliderShape; }
			set { UpdateProperty(ref colliderShape, value); }
		}

		public List<int> EquipmentSlots
		{
			get { return equipmentSlots; }
			set { UpdateProperty(ref equipmentSlots, value); }
		}

		public int FallingAnimation
		{
			get { return fallingAnimation; }
			set { UpdateProperty(ref fallingAnimation, value); }
		}

		public int IdleAnimation
		{
			get { return idleAnimation; }
			set { UpdateProperty(ref idleAnimation, value); }
		}

		public List<int> ItemTypes
		{
			get { return itemTypes; }
			set { UpdateProperty(ref itemTypes, value); }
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

		public List<int> SkillTypes
		{
			get { return skillTypes; }
			set { UpdateProperty(ref skillTypes, value); }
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

		public int VictoryActionSequence
		{
			get { return victoryActionSequence; }
			set { UpdateProperty(ref victoryActionSequence, value); }
		}

		/// <summary>
		/// Always false here; a derived type can override it to report itself as sealed.
		/// </summary>
		public virtual bool IsSealed => false;
	}
}
