using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models
{
    /// <summary>
    /// Represents the targets an action can be used on.
    /// </summary>
    public enum UseScope
    {
        /// <summary>
        /// No target.
        /// </summary>
        None = 0,

        /// <summary>
        /// Targets the user.
        /// </summary>
        User = 1,

        /// <summary>
        /// Targets a single ally.
        /// </summary>
        Ally = 2,

        /// <summary>
        /// Targets a random ally.
        /// </summary>
        [Description("Random Ally")]
        RandomAlly = 3,

        /// <summary>
        /// Targets the user and all allies.
        /// </summary>
        [Description("User and Allies")]
        Allies = 4,

        /// <summary>
        /// Targets a single enemy.
        /// </summary>
        Enemy = 5,

        /// <summary>
        /// Targets a random enemy.
        /// </summary>
        [Description("Random Enemy")]
        RandomEnemy = 6,

        /// <summary>
        /// Targets all enemies.
        /// </summary>
        [Description("All Enemies")]
        AllEnemies = 7,

        /// <summary>
        /// Targets both enemies and allies.
        /// </summary>
        Everyone = 8,

        /// <summary>
        /// Targets one of either enemies or allies.
        /// </summary>
        Anyone = 9,

        /// <summary>
        /// Targets a randomized selection.
        /// </summary>
        Random = 10,
    }
}
