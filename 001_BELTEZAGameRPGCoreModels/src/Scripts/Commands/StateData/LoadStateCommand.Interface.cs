/*
 * Loads a saved state by index, optionally after the current scene's exit transition has played.
 * Execute parses the resolved index and scans DataManagement.States for a non-empty state with
 * that Index. On a match, it stores the scene switch in UpdateAction, queues the exit transition
 * and calls Update once straight away. Each later Update runs the action only once no transition
 * is queued or active, then clears IsLoading, and Blocking reports true while IsLoading is set.
 * Whether a state was found can be written to a switch.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using BELTEZA.Game.RPGCore.Models.DataManagement;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Transitions.Scene;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.StateData;

[JsonTypeRegistry(typeof(LoadStateCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class LoadStateCommand : RPGStateDataCommand
{
    private int resultIndex;
    private bool resultIsLocal;
    private bool storeResults;
    private VariableOrValue stateIndex = new();
    // UseTransition defaults to true, so loads wait for an exit transition unless this is turned
    // off.
    private bool useTransition = true;

    public int ResultIndex
    {
        get => resultIndex;
        set => UpdateProperty(ref resultIndex, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool ResultIsGlobal
    {
        get => !ResultIsLocal;
        set => ResultIsLocal = !value;
    }

    public bool ResultIsLocal
    {
        get => resultIsLocal;
        set => UpdateProperty(ref resultIsLocal, value, nameof(ResultIsGlobal));
    }

    public VariableOrValue StateIndex
    {
        get => stateIndex;
        set => UpdateProperty(ref stateIndex, value);
    }

    public bool StoreResults
    {
        get => storeResults;
        set => UpdateProperty(ref storeResults, value);
    }

    public bool UseTransition
    {
        get => useTransition;
        set => UpdateProperty(ref useTransition, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool Blocking => IsLoading;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsBlockedForTransition => UseTransition && (GameAgent.SceneEngine.Current?.QueuedTransitionEffects.Count > 0 || GameAgent.SceneEngine.Current?.TransitionEffect != null);

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Load State";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Load State";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => LoadStateOrder;

    // Holds the deferred scene switch that Execute builds and Update runs.
    protected Action UpdateAction { get; set; }
    private bool IsLoading { get; set; }

    public override void Execute(object parameter)
    {
        // Resetting here drops any pending load from an earlier Execute unless a new matching
        // state is found below.
        IsLoading = false;
        var found = false;

        var stateIndex = StateIndex?.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

        if (!string.IsNullOrEmpty(stateIndex) && int.TryParse(stateIndex, out var stateIndexValue))
        {
            for (var i = 0; i < GameAgent.DataManagement.States.Count; i++)
            {
                var state = GameAgent.DataManagement.States[i];
                // An empty slot is skipped even if its Index matches, so found stays false for it.
                if (state.Index == stateIndexValue && !state.IsEmpty)
                {
                    IsLoading = found = true;
                    // The closure captures the matched state. It returns to the title scene,
                    // pushes a new load-game scene and hands that scene the loaded RPGSaveState.
                    // If Find returns null, UseState is skipped.
                    UpdateAction = () =>
                    {
                        GameAgent.SceneEngine.PopOrResetToScene<ISceneTitle>();
                        GameAgent.SceneEngine.Push(GameAgent.Composer.CreateNew<ISceneLoadGame>());
                        GameAgent.SceneEngine.Find<ISceneLoadGame>()?.UseState(GameAgent.DataManagement.Load<RPGSaveState>(state.Index));
                    };

                    // SetupTransition runs first so that, with UseTransition on, the queued effect
                    // makes IsBlockedForTransition true and this immediate Update defers the
                    // action. With UseTransition off, the action runs here within Execute.
                    SetupTransition();
                    Update(TimeSpan.Zero, TimeSpan.Zero);
                    // Only the first matching state is used.
                    break;
                }
            }
        }

        // Unlike DeleteStateCommand, this writes the switch even when the index is empty or
        // unparsable, and found is then false.
        if (StoreResults)
        {
            SetSwitch(ResultIsLocal ? (parameter as ILocalDataSource)?.Switches : GameAgent.GlobalData.Switches, ResultIndex, found);
        }
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        // Clearing IsLoading after the call makes the action run only once per Execute.
        if (!IsBlockedForTransition && IsLoading)
        {
            UpdateAction();
            IsLoading = false;
        }
    }

    protected void SetupTransition()
    {
        if (UseTransition && GameAgent.SceneEngine.Current != null)
        {
            // This queues the result of ExitTransition.Duplicate(), after
            // PostProcessExitTransition, on the current scene itself. Nothing is queued when
            // UseTransition is off or there is no current scene.
            GameAgent.SceneEngine.Current.QueueTransitionEffect(GameAgent.SceneEngine.Current.PostProcessExitTransition(GameAgent.SceneEngine.Current.ExitTransition.Duplicate() as BaseSceneTransition));
        }
    }
}
