/*
 * Removes and disposes the annotations attached to one actor. Annotations tagged as entity script
 * annotations are kept unless IncludeScriptAnnotations is set, so by default only the other
 * annotations are cleared.
 */
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(RemoveAnnotationsCommand), typeof(Command))]
public class RemoveAnnotationsCommand : AnimationCommand
  , ISystemCommand
{
  private bool includeScriptAnnotations =
    false;

  private ActorReference target =
    new();



  public bool IncludeScriptAnnotations
  {
    get
    {
      return this.includeScriptAnnotations;
    }
    set
    {
      this.UpdateProperty(ref this.includeScriptAnnotations, value);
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
  public override string HelpTopic => "Commands/Remove Annotations";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Remove Annotations";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => RemoveAnnotationsCommandOrder;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string SubCategory => "Annotations";



  public override void Execute(
    object parameter
  )
  {
    if (this.Target != null)
    {
      var actor =
        this.Target.GetActor(parameter);

      if (actor != null)
      {
        // Items are removed in place, so after each RemoveAt the index steps back to examine the
        // element that shifted into the freed slot. For [a, s, b] with s a kept script annotation,
        // a is removed, s is then checked at index 0 and skipped, and b is removed at index 1.
        for (int index = 0; index < actor.Annotations.Count; index++)
        {
          var annotation =
            actor.Annotations[index];

          if (!this.IncludeScriptAnnotations && annotation.Tag == EntityActorScriptHandler.EntityScriptAnnotationTag)
          {
            continue;
          }

          // Disposed before it leaves the list, while it is still reachable from the actor.
          annotation.Dispose();

          actor.Annotations.RemoveAt(index);

          index--;
        }
      }
    }
  }
}
