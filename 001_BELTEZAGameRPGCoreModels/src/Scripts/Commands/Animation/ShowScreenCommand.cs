/*
 * Queues a scene transition that switches scene and user-interface rendering on or off for the
 * current scene. Execute copies the configured transition and attaches an initialization action
 * that writes IsRenderingScene and IsRenderingUserInterface to the scene. It then hands the copy
 * to QueueTransitionEffect. The flags change when the transition runs that action, not when
 * Execute returns.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.Shared.Models.Transitions.Scene;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(ShowScreenCommand), typeof(Command))]
public class ShowScreenCommand : AnimationCommand
  , ISystemCommand
{
  private bool isRenderingScene =
    true;

  private bool isRenderingUserInterface =
    true;

  private BaseSceneTransition transition =
    new InstantSceneTransition();



  public bool IsRenderingScene
  {
    get
    {
      return this.isRenderingScene;
    }
    set
    {
      this.UpdateProperty(ref this.isRenderingScene, value);
    }
  }

  public bool IsRenderingUserInterface
  {
    get
    {
      return this.isRenderingUserInterface;
    }
    set
    {
      this.UpdateProperty(ref this.isRenderingUserInterface, value);
    }
  }

  public BaseSceneTransition Transition
  {
    get
    {
      return this.transition;
    }
    set
    {
      this.UpdateProperty(ref this.transition, value);
    }
  }



  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Show Screen";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Show Screen";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => ShowScreenCommandOrder;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string SubCategory => "Screen";



  public override void Execute(
    object parameter
  )
  {
    // A copy is queued so that setting InitializationAction never touches the stored Transition,
    // and each run gets its own instance.
    var transition =
      this.Transition.Duplicate() as BaseSceneTransition;

    transition.InitializationAction =
      () =>
      {
        // The lambda reads this command's flags and the current scene when it runs, so the values
        // in effect at that moment are the ones applied.
        GameAgent.SceneEngine.Current.IsRenderingScene =
          this.IsRenderingScene;

        GameAgent.SceneEngine.Current.IsRenderingUserInterface =
          this.IsRenderingUserInterface;
      };

    GameAgent.SceneEngine.Current.QueueTransitionEffect(
      transition
    );
  }
}
