using System;

namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    /// <summary>
    /// Represents a battle action sequence element that has duration.
    /// </summary>
    public interface IContiguousActionSequenceElement
    {
        /// <summary>
        /// The duration of the action sequence element.
        /// </summary>
        TimeSpan Duration { get; set; }
    }
}
