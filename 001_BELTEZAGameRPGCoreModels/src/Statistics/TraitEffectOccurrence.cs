/*
 * Lists the kinds of occurrence that can drive trait effects. Description labels separate battle
 * from non-battle seconds.
 */
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public enum TraitEffectOccurrence
    {
        Step,
        [Description("Second (Battle)")]
        SecondInBattle,
        [Description("Second (Non-Battle)")]
        SecondInMap,
        Round,
        /// <summary>
        /// Turn is labelled as after a turn or action, and PreTurn as before it.
        /// </summary>
        [Description("Turn or Action (After)")]
        Turn,
        [Description("Turn or Action (Before)")]
        PreTurn,
        Counter
    }
}
