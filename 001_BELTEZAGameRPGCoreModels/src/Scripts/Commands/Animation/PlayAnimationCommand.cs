/*
 * Plays a database animation either over the whole screen or on one actor. Execute resolves
 * AnimationIndex against the caller's local variables and the global ones, then fetches that entry
 * from GameAgent.Database.Animations. It adds a fresh instance either to the current scene's
 * animation list or to the target actor's list. Nothing is played when the lookup gives null.
 */
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(PlayAnimationCommand), typeof(Command))]
public class PlayAnimationCommand : AnimationCommand
  , ISystemCommand
{
  /// <summary>
  /// An index into GameAgent.Database.Animations, given directly or through a variable, read as an
  /// integer on each Execute.
  /// </summary>
  private VariableOrValue animationIndex =
    0;

  private bool isScreenAnimation =
    false;

  private ActorReference target =
    new();



  public VariableOrValue AnimationIndex
  {
    get
    {
      return this.animationIndex;
    }
    set
    {
      this.UpdateProperty(ref this.animationIndex, value);
    }
  }

  public bool IsScreenAnimation
  {
    get
    {
      return this.isScreenAnimation;
    }
    set
    {
      this.UpdateProperty(ref this.isScreenAnimation, value);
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
  public override string HelpTopic => "Commands/Play Animation";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Play Animation";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => PlayAnimationCommandOrder;



  public override void Execute(
    object parameter
  )
  {
    // The parameter serves as the local variable scope only when it implements ILocalDataSource;
    // otherwise only global variables feed the index.
    var localDataSource =
      parameter as ILocalDataSource;

    var instances =
      null as IList<AnimationInstance>;

    // Null when no scene is current, in which case a screen animation is dropped below without any
    // notice.
    instances =
      GameAgent.SceneEngine.Current?.Animations;

    var animation =
      GameAgent.Database
        .Animations
        .GetValueAtIndexOrDefault(
          this.AnimationIndex.EvaluateInteger(
            localDataSource?.Variables,
            GameAgent.GlobalData.Variables
          )
        );

    if (animation != null)
    {
      if (this.IsScreenAnimation)
      {
        if (instances != null)
        {
          // The camera is passed as a lambda, so the instance reads whichever camera the current
          // scene has when it calls it, not the one present now.
          instances.Add(
            animation.GetInstance(
              () => GameAgent.SceneEngine.Current.Camera,
              null,
              true
            )
          );
        }
      }
      else if (this.Target != null)
      {
        // Target resolves its actor from the raw parameter; a reference that finds no actor leaves
        // everything unchanged.
        var actor =
          this.Target.GetActor(parameter);

        if (actor != null)
        {
          actor.Animations.Add(
            animation.GetInstance(
              () => GameAgent.SceneEngine.Current.Camera,
              actor,
              false
            )
          );
        }
      }
    }
  }
}
