/*
 * Sets or clears the character expression shown by one actor. Execute resolves Target from the
 * parameter. When IsReset is set it clears the actor's CharacterModelAnimation. Otherwise it looks
 * up an entry in RPGAgent.Database.CharacterExpressions by an index evaluated against local and
 * global variables, and assigns that entry.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(SetActorPoseCommand), typeof(Command))]
public class SetActorPoseCommand : AnimationCommand
  , ISystemCommand
{
  /// <summary>
  /// Index into RPGAgent.Database.CharacterExpressions, ignored while IsReset is true.
  /// </summary>
  private VariableOrValue characterModelAnimationIndex =
    0;

  private bool isReset =
    false;

  private ActorReference target =
    new();



  public VariableOrValue CharacterModelAnimationIndex
  {
    get
    {
      return this.characterModelAnimationIndex;
    }
    set
    {
      this.UpdateProperty(ref this.characterModelAnimationIndex, value);
    }
  }

  public bool IsReset
  {
    get
    {
      return this.isReset;
    }
    set
    {
      this.UpdateProperty(ref this.isReset, value);
    }
  }

  public ActorReference Target
  {
    get
    {
      return this.target;
    }
    set
    {
      this.UpdateProperty(ref this.target, value);
    }
  }



  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Command/Set Character Animation";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Set Character Animation";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => SetActorPoseCommandOrder;



  public override void Execute(
    object parameter
  )
  {
    // Local variables come from the parameter only when it implements ILocalDataSource.
    var localDataSource =
      parameter as ILocalDataSource;

    var actor =
      this.Target.GetActor(parameter);

    // When no actor is found, nothing changes.
    if (actor != null)
    {
      // Reset takes precedence: the index is not evaluated at all.
      if (this.IsReset == true)
      {
        actor.CharacterModelAnimation =
          null;
      }
      else
      {
        var characterExpression =
          RPGAgent.Database
            .CharacterExpressions
            .GetValueAtIndexOrDefault(
              this.CharacterModelAnimationIndex.EvaluateInteger(
                localDataSource?.Variables,
                GameAgent.GlobalData.Variables
              )
            );

        // A lookup that returns null leaves the actor's current expression in place rather than
        // clearing it; clearing happens only through IsReset.
        if (characterExpression != null)
        {
          actor.CharacterModelAnimation =
            characterExpression;
        }
      }
    }
  }
}
