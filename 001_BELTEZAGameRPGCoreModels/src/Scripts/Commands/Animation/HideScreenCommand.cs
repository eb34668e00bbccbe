/*
 * Hides or shows the scene and the user interface through a scene transition. Execute takes the
 * result of Duplicate on the configured transition and attaches a completion action to it. It then
 * queues that result on the current scene. The two rendering flags are set only once that
 * transition finishes, not when the command runs.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.Shared.Models.Transitions;
using BELTEZA.Game.Shared.Models.Transitions.Scene;
using Newtonsoft.Json;
using JsonIgnore = Newtonsoft.Json.JsonIgnoreAttribute;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(HideScreenCommand), typeof(Command))]
public class HideScreenCommand : AnimationCommand, ISystemCommand
{
    #region Property(s)

    public bool IsRenderingScene
    {
        get => isRenderingScene;
        set => UpdateProperty(ref isRenderingScene, value);
    }

    /// <summary>
    /// Defaults to false, so an unchanged command stops drawing the scene.
    /// </summary>
    private bool isRenderingScene;

    public bool IsRenderingUserInterface
    {
        get => isRenderingUserInterface;
        set => UpdateProperty(ref isRenderingUserInterface, value);
    }

    private bool isRenderingUserInterface;

    public BaseSceneTransition Transition
    {
        get => transition;
        set => UpdateProperty(ref transition, value);
    }

    /// <summary>
    /// With this default, the flags change without any visible effect in between.
    /// </summary>
    private BaseSceneTransition transition = new InstantSceneTransition();

    #endregion

    #region Constructor

    public HideScreenCommand()
    {
    }

    #endregion

    #region Method(s)

    public override void Execute(object parameter)
    {
        // The completion action goes on the result of Duplicate rather than on the stored
        // Transition.
        var transition = this.Transition.Duplicate() as BaseSceneTransition;
        // The lambda reads the two properties when it runs, so it applies the values they hold
        // when the transition completes.
        transition.CompletionAction = () =>
        {
            GameAgent.SceneEngine.Current.IsRenderingScene = IsRenderingScene;
            GameAgent.SceneEngine.Current.IsRenderingUserInterface = IsRenderingUserInterface;
        };
        GameAgent.SceneEngine.Current.QueueTransitionEffect(transition);
    }

    #endregion

    #region Json Ignore

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Hide Screen";

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Hide Screen";

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => HideScreenCommandOrder;

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string SubCategory => "Screen";

    #endregion
}
