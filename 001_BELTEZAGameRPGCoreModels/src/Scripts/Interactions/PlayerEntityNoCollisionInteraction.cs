/*
 * Inverse of the player–entity touch check, reporting true when the lead actor, or its vehicle, is
 * not touching the given actor.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Interactions
{
    [JsonTypeRegistry(typeof(PlayerEntityNoCollisionInteraction), new System.Type[] { typeof(Interaction) })]
    public class PlayerEntityNoCollisionInteraction : PlayerEntityCollisionInteraction
    {
        [JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public override string Name { get { return "Player and Entity Not Touching"; } }
        [JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public override int SortOrder { get { return 2; } }

        public override bool Evaluate(bool isExecuting, params object[] parameters)
        {
            // The whole base result is negated, so a missing lead, a missing or non-actor
            // parameter, or no collision entry all count as not touching and yield true.
            return !base.Evaluate(isExecuting, parameters);
        }
    }
}
