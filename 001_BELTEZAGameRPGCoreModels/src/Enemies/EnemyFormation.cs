/*
 * Describes one battle line-up: the enemies placed in it, the conditions for victory and defeat,
 * whether the party can escape and how likely escape is, and optional custom music. Like the other
 * models, it routes every setter through UpdateProperty, so replacing any value is reported by the
 * Observable base.
 */
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Enemies
{
    public class EnemyFormation : Observable
    {
        #region Fields

        private BattleConditionCollection defeatConditions = new BattleConditionCollection();
        private BulkObservableCollection<EnemyFormationItem> enemies = new BulkObservableCollection<EnemyFormationItem>();
        /// <summary>
        /// Escape starts enabled with a chance of 0.5, and the setter stores any float as given, so
        /// keeping EscapeChance within a range is left to the code that edits or reads it.
        /// </summary>
        private float escapeChance = 0.5f;
        private bool isEscapable = true;
        private string name;
        private Music music = new Music();
        /// <summary>
        /// Music always holds an instance but UseCustomMusic starts false, and turning the flag off
        /// does not clear the stored Music.
        /// </summary>
        private bool useCustomMusic = false;
        private BattleConditionCollection victoryConditions = new BattleConditionCollection();

        #endregion Fields

        #region Properties

        public BattleConditionCollection DefeatConditions
        {
            get => defeatConditions;
            set => this.UpdateProperty(ref defeatConditions, value, nameof(DefeatConditions));
        }
        public BulkObservableCollection<EnemyFormationItem> Enemies
        {
            get => enemies;
            set => this.UpdateProperty(ref enemies, value, nameof(Enemies));
        }
        public float EscapeChance
        {
            get => escapeChance;
            set => this.UpdateProperty(ref escapeChance, value, nameof(EscapeChance));
        }
        public bool IsEscapable
        {
            get => isEscapable;
            set => this.UpdateProperty(ref isEscapable, value, nameof(IsEscapable));
        }
        public Music Music
        {
            get => music;
            set => this.UpdateProperty(ref music, value, nameof(Music));
        }
        public string Name
        {
            get => name;
            set => this.UpdateProperty(ref name, value, nameof(Name));
        }

        public bool UseCustomMusic
        {
            get => useCustomMusic;
            set => this.UpdateProperty(ref useCustomMusic, value, nameof(UseCustomMusic));
        }

        public BattleConditionCollection VictoryConditions
        {
            get => victoryConditions;
            set => this.UpdateProperty(ref victoryConditions, value, nameof(VictoryConditions));
        }

        #endregion Properties
    }
}
