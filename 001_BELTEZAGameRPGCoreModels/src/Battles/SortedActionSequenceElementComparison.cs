/*
 * Orders sequence elements by ascending StartingTime; the shared Instance is the comparer that
 * ActionSequence.Sort uses for both of its lists.
 */
using BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements;
using System.Collections;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    public class SortedActionSequenceElementComparison : IComparer<ActionSequenceElement>
    {
        public static SortedActionSequenceElementComparison Instance { get; } = new SortedActionSequenceElementComparison();

        public int Compare(ActionSequenceElement x, ActionSequenceElement y) => x.StartingTime.CompareTo(y.StartingTime);
    }
}
