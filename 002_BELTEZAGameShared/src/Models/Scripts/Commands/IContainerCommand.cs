/*
 * Describes a command that holds child commands, exposing the current, next and prior commands and
 * a Reset method.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands
{
    public interface IContainerCommand
    {
        /// <summary>
        /// Children are excluded from both Newtonsoft and global::System.Text.Json serialization.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        IEnumerable<Command> Children { get; }
        /// <summary>
        /// Unlike Children, these three properties carry no JsonIgnore attribute here.
        /// </summary>
        Command CurrentCommand { get; }
        Command NextCommand { get; }
        Command PriorCommand { get; }
        void Reset();
    }
}
