/*
 * Sorts UseScope values into four overlapping groups. A value can fall into several: RandomEnemy,
 * for example, is both enemy-directed and random. A value not listed in a group gives false.
 */
using BELTEZA.Game.RPGCore.Models;

namespace BELTEZA.Game.RPGCore.Extensions
{
    public static class UseScopeExtensions
    {
        /// <summary>
        /// Everyone, Allies and AllEnemies count as whole-group scopes; single and random targets
        /// do not.
        /// </summary>
        public static bool IsAll(this UseScope scope)
        {
            switch (scope)
            {
                case UseScope.Everyone:
                case UseScope.Allies:
                case UseScope.AllEnemies:
                    return true;
                default:
                    return false;
            }
        }
        public static bool IsEnemyDirected(this UseScope scope)
        {
            switch (scope)
            {
                case UseScope.AllEnemies:
                case UseScope.Enemy:
                case UseScope.RandomEnemy:
                    return true;
                default:
                    return false;
            }
        }
        public static bool IsHeroDirected(this UseScope scope)
        {
            switch (scope)
            {
                case UseScope.Allies:
                case UseScope.Ally:
                case UseScope.RandomAlly:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Random belongs only to this group; it is neither enemy-directed nor hero-directed.
        /// </summary>
        public static bool IsRandom(this UseScope scope)
        {
            switch (scope)
            {
                case UseScope.Random:
                case UseScope.RandomEnemy:
                case UseScope.RandomAlly:
                    return true;
                default:
                    return false;
            }
        }
    }
}
