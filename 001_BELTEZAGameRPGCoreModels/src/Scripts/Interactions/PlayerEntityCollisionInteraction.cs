/*
 * Decides whether the party's lead actor is touching a given actor. Evaluate picks the first
 * active party member and swaps in a vehicle if that member is riding one. It then scans the
 * physics collision list stored for that actor for the first parameter. The isExecuting flag plays
 * no part in the result.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Interactions
{
    [JsonTypeRegistry(typeof(PlayerEntityCollisionInteraction), new System.Type[] { typeof(Interaction) })]
    public class PlayerEntityCollisionInteraction : Interaction
    {
        [JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public override string Name { get { return "Player and Entity Touch"; } }
        [JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public override int SortOrder { get { return 1; } }

        public override bool Evaluate(bool isExecuting, params object[] parameters)
        {
            // The lead actor is index 0 of ActiveMembers, or null when no member is active, which
            // makes Evaluate return false below.
            IActor player = RPGAgent.Party.ActiveMembers.Count > 0 ? RPGAgent.Party.ActiveMembers[0] : null;

            if (RPGAgent.Party.Vehicles.Count > 0)
            {
                for (int i = 0; i < RPGAgent.Party.Vehicles.Count; i++)
                {
                    // If the lead rides in a vehicle, the vehicle's collisions are checked instead
                    // of the member's, and the first matching vehicle wins.
                    if (RPGAgent.Party.Vehicles[i].Passengers.ContainsItem(player))
                    {
                        player = RPGAgent.Party.Vehicles[i];
                        break;
                    }
                }
            }

            // Only the first parameter counts, and anything that is not an IActor becomes null
            // through as, so the result is false.
            IActor other = parameters.Length > 0 ? parameters[0] as IActor : null;

            // The ContainsKey guard returns false for an actor with no collision entry rather than
            // failing on the dictionary lookup.
            if (player != null && other != null && GameAgent.Physics.Collisions.ContainsKey(player))
            {
                for (int i = 0; i < GameAgent.Physics.Collisions[player].Count; i++)
                {
                    if (GameAgent.Physics.Collisions[player][i] == other)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
