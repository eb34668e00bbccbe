/*
 * Makes a transition that jumps to its end: on each update it moves the elapsed time to just
 * before Duration and then runs the base update.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Transitions;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Transitions
{
    /// <summary>
    /// Defines a user interface transition effect that immediately well, transitions.
    /// </summary>
    [JsonTypeRegistry(typeof(InstantUserInterfaceTransition), typeof(BaseUserInterfaceTransition), typeof(BaseTransition), typeof(ITransition))]
    public class InstantUserInterfaceTransition : BaseUserInterfaceTransition
    {
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => "Instant";

        /// <inheritdoc />
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // Elapsed is placed one interval short of Duration. A 0.5 s duration with a 16 ms
            // interval gives 0.484 s.
            Elapsed = Duration.Subtract(interval);
            base.Update(interval, total);
        }
    }
}
