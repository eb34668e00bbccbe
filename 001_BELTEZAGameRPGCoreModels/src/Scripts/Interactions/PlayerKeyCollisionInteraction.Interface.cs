/*
 * An interaction that fires on a confirm press when the target actor lies in a static list of
 * objects near the lead party member. Reset rebuilds that list from a bounding box stretched
 * forward along the facing direction. Evaluate then checks parameters[0] against it, so Reset must
 * run before Evaluate for the list to match the current press.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;
using Newtonsoft.Json;
using System.Collections.Generic;

using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
namespace BELTEZA.Game.RPGCore.Models.Scripts.Interactions;

[JsonTypeRegistry(typeof(PlayerKeyCollisionInteraction), new[] { typeof(Interaction) })]
public class PlayerKeyCollisionInteraction : Interaction
{
    // This list is static, so every instance shares it, and its contents change only in Reset.
    private static List<IPhysicsObject> Collisions { get; } = new List<IPhysicsObject>();

    #region Properties

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Player Action Button";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => 0;

    #endregion

    #region Methods

    public override bool Evaluate(bool isExecuting, params object[] parameters)
    {
        if (GameAgent.Input.IsInputtingConfirm)
        {
            if (parameters.Length > 0 && parameters[0] is IActor target && Collisions.Contains(target))
            {
                if (isExecuting)
                {
                    // The cooldown is registered only when isExecuting is true, so a check made
                    // with false has no input side effect.
                    GameAgent.Input.RegisterInputCooldown(-2, null);
                }

                return true;
            }
        }

        return false;
    }

    public static void Reset()
    {
        // The list is emptied on every call, so it stays empty when input is blocked or confirm is
        // not pressed.
        Collisions.Clear();

        if (!GameAgent.Input.IsInputBlocked)
        {
            if (GameAgent.Input.IsInputtingConfirm && RPGAgent.Party.ActiveMembers.Count > 0)
            {
                IActor actor = RPGAgent.Party.ActiveMembers.Count > 0 ? RPGAgent.Party.ActiveMembers[0] : null;
                for (int i = 0; i < RPGAgent.Party.Vehicles.Count; i++)
                {
                    // If the actor rides in a vehicle, the first such vehicle replaces the actor,
                    // and the box is taken from the vehicle.
                    if (RPGAgent.Party.Vehicles[i].Passengers.ContainsItem(actor))
                    {
                        actor = RPGAgent.Party.Vehicles[i];
                        break;
                    }
                }

                // The box spans the actor's own box plus the same box shifted by the direction
                // vector scaled by InteractionDistance, covering both the actor and the area ahead
                // of it.
                var boundingBox = actor.BoundingBox.Combine(actor.BoundingBox.Translate(MathAgent.ConvertDirectionToVector3D(actor.Direction).Scale(RPGAgent.Database.System.SceneMap.InteractionDistance)));
                // AddRange appends to the list that was just cleared, so only objects from this
                // area are held.
                Collisions.AddRange(GameAgent.Physics.GetAreaObjects(boundingBox));
            }
        }
    }

    #endregion
}
