/*
 * Places one enemy inside a formation: which enemy by index, its rank settings and a position
 * given as X, Y and Z floats. The rank settings are a fixed EnemyRank plus a minimum, a maximum
 * and the IsEnemyRankRandom flag, all stored independently of one another.
 */
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Enemies
{
    public class EnemyFormationItem : Observable
    {
        #region Fields

        private int enemyIndex;
        private int enemyRank;
        private int enemyRankRandomMaximum;
        private int enemyRankRandomMinimum;
        /// <summary>
        /// The random-rank flag starts false, and no setter compares the minimum with the maximum
        /// or with EnemyRank, so each value is kept exactly as set.
        /// </summary>
        private bool isEnemyRankRandom = false;
        /// <summary>
        /// The position starts at 0, 0, 0 until set.
        /// </summary>
        private float x;
        private float y;
        private float z;

        #endregion Fields

        #region Properties

        public int EnemyIndex
        {
            get => enemyIndex;
            set => this.UpdateProperty(ref enemyIndex, value, nameof(EnemyIndex));
        }
        public int EnemyRank
        {
            get => enemyRank;
            set => this.UpdateProperty(ref enemyRank, value, nameof(EnemyRank));
        }
        public int EnemyRankRandomMaximum
        {
            get => enemyRankRandomMaximum;
            set => this.UpdateProperty(ref enemyRankRandomMaximum, value, nameof(EnemyRankRandomMaximum));
        }
        public int EnemyRankRandomMinimum
        {
            get => enemyRankRandomMinimum;
            set => this.UpdateProperty(ref enemyRankRandomMinimum, value, nameof(EnemyRankRandomMinimum));
        }
        public bool IsEnemyRankRandom
        {
            get => isEnemyRankRandom;
            set => this.UpdateProperty(ref isEnemyRankRandom, value, nameof(IsEnemyRankRandom));
        }
        public float X
        {
            get => x;
            set => this.UpdateProperty(ref x, value, nameof(X));
        }
        public float Y
        {
            get => y;
            set => this.UpdateProperty(ref y, value, nameof(Y));
        }
        public float Z
        {
            get => z;
            set => this.UpdateProperty(ref z, value, nameof(Z));
        }

        #endregion Properties
    }
}
