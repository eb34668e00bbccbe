/*
 * Holds the editable data for one enemy: its battle programming, rewards, battler and portrait
 * models, collider settings, removal action sequence, and statistics and trait tables. Every
 * property setter passes the backing field and the property's name to UpdateProperty from the
 * Observable base, so change reporting goes through one shared helper. The class declares the
 * statistics and trait table provider interfaces and holds a StatisticsTable and a TraitTable,
 * each created when the enemy is constructed.
 */
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Enemies
{
    public class Enemy : Observable, IStatisticsTableProvider, ITraitTableProvider
    {
        #region Fields

        private BattleProgramCollection battleProgramming = new BattleProgramCollection();
        private BulkObservableCollection<BattleReward> battleRewards = new BulkObservableCollection<BattleReward>();
        private CharacterModel battlerModel = new CharacterModel();
        /// <summary>
        /// The collider shape, diameter and height are nullable, so an enemy can leave them unset
        /// rather than storing zero.
        /// </summary>
        private ColliderShape? colliderShape;
        private float? colliderDiameter;
        private float? colliderHeight;
        private List<Vector3D> colliderPoints = new List<Vector3D>();
        private string name;
        /// <summary>
        /// The portrait defaults to a single sprite frame with the multi-direction orientation
        /// named here, while the battler model keeps whatever defaults CharacterModel gives it.
        /// </summary>
        private CharacterModel portraitModel = new CharacterModel() { SpriteFrames = 1, SpriteOrientation = DirectionOrientation.W_WSW_SW_SSW_S_SSE_SE_ESE_E_ENE_NE_NNE_N_NNW_NW_WNW };
        /// <summary>
        /// RemovalActionSequence is paired with UseCustomRemovalActionSequence, and both are stored
        /// separately, so switching the flag off leaves the sequence number as it was.
        /// </summary>
        private int removalActionSequence;
        private StatisticsTable statisticsTable = new StatisticsTable();
        private TraitTable traitTable = new TraitTable();
        private bool useCustomRemovalActionSequence;

        #endregion Fields

        #region Properties

        public BattleProgramCollection BattleProgramming
        {
            get => battleProgramming;
            set => this.UpdateProperty(ref battleProgramming, value, nameof(BattleProgramming));
        }
        public BulkObservableCollection<BattleReward> BattleRewards
        {
            get => battleRewards;
            set => this.UpdateProperty(ref battleRewards, value, nameof(BattleRewards));
        }
        public CharacterModel BattlerModel
        {
            get => battlerModel;
            set => this.UpdateProperty(ref battlerModel, value, nameof(BattlerModel));
        }
        public ColliderShape? ColliderShape
        {
            get => colliderShape;
            set => this.UpdateProperty(ref colliderShape, value, nameof(ColliderShape));
        }
        public float? ColliderDiameter
        {
            get => colliderDiameter;
            set => this.UpdateProperty(ref colliderDiameter, value, nameof(ColliderDiameter));
        }
        public float? ColliderHeight
        {
            get => colliderHeight;
            set => this.UpdateProperty(ref colliderHeight, value, nameof(ColliderHeight));
        }
        /// <summary>
        /// ColliderPoints is a plain List, so adding or removing points does not pass through
        /// UpdateProperty; only assigning a whole new list goes through this setter.
        /// </summary>
        public List<Vector3D> ColliderPoints
        {
            get => colliderPoints;
            set => this.UpdateProperty(ref colliderPoints, value, nameof(ColliderPoints));
        }
        public string Name
        {
            get => name;
            set => this.UpdateProperty(ref name, value, nameof(Name));
        }
        public CharacterModel PortraitModel
        {
            get => portraitModel;
            set => this.UpdateProperty(ref portraitModel, value, nameof(PortraitModel));
        }
        public int RemovalActionSequence
        {
            get => removalActionSequence;
            set => this.UpdateProperty(ref removalActionSequence, value, nameof(RemovalActionSequence));
        }
        public StatisticsTable StatisticsTable
        {
            get => statisticsTable;
            set => this.UpdateProperty(ref statisticsTable, value, nameof(StatisticsTable));
        }
        public TraitTable TraitTable
        {
            get => traitTable;
            set => this.UpdateProperty(ref traitTable, value, nameof(TraitTable));
        }
        public bool UseCustomRemovalActionSequence
        {
            get => useCustomRemovalActionSequence;
            set => this.UpdateProperty(ref useCustomRemovalActionSequence, value, nameof(UseCustomRemovalActionSequence));
        }

        /// <summary>
        /// Always false here and virtual, so a derived type can report itself as sealed without a
        /// stored field; it has no setter and is never passed to UpdateProperty.
        /// </summary>
        public virtual bool IsSealed => false;

        #endregion Properties
    }
}
