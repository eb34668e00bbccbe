/*
 * Base for scene-changing script commands whose effect lives in UpdateAction, a delegate each
 * subclass sets in its constructor. Execute either runs that delegate at once or, when
 * UseTransition is on and a scene is current, queues the result of Duplicate on the scene's exit
 * transition with a completion callback that runs it. Blocking stays true until the delegate has
 * run, so a script waits for the transition before its next command.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene
{
    using BELTEZA.Game.Shared.Extensions;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.Transitions.Scene;

    using Newtonsoft.Json;

    using System;

    using static BELTEZA.Game.Shared.Agents.GameAgent;

    public abstract class SceneCommand : RPGCommand
    {
        #region Fields

        /// <summary>
        /// Values returned by subclasses' SortOrder, ordering the scene commands from title at 0 to
        /// exit at 4.
        /// </summary>
        protected const int SceneTitleOrder = 0;
        protected const int SceneNewGameOrder = 1;
        protected const int SceneResetGameOrder = 2;
        protected const int SceneGameOverOrder = 3;
        protected const int SceneExitOrder = 4;

        /// <summary>
        /// Defaults to true, so a new command waits for an exit transition unless a script turns it
        /// off.
        /// </summary>
        private bool useTransition = true;

        #endregion Fields

        #region Properties

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override bool Blocking => !this.UpdateActionExecuted;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Category => SceneGroup;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => SceneGroupOrder;

        /// <summary>
        /// True only while transitions are enabled and the current scene has queued effects or an
        /// active one; with no current scene both null-conditional comparisons give false, so this
        /// is false.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsBlockedForTransition => this.UseTransition && (SceneEngine.Current?.QueuedTransitionEffects.Count > 0 || SceneEngine.Current?.TransitionEffect != null);

        protected Action UpdateAction { get; set; }

        /// <summary>
        /// Set false at the start of every Execute and true right after UpdateAction returns;
        /// Blocking reads it.
        /// </summary>
        private bool UpdateActionExecuted { get; set; }

        public bool UseTransition
        {
            get => this.useTransition;
            set => _ = this.UpdateProperty(ref this.useTransition, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override Color EditorColor { get; } = new Color(245, 124, 0);

        #endregion Properties

        #region Methods

        public override void Execute(object parameter)
        {
            // Reset first so a reused instance blocks again until this run's action completes.
            this.UpdateActionExecuted = false;

            // Without a current scene there is no exit transition to play, so the action runs
            // immediately even when UseTransition is true.
            if (this.UseTransition && SceneEngine.Current != null)
            {
                this.SetupTransition();
            }
            else
            {
                this.UpdateAction.Invoke();
                this.UpdateActionExecuted = true;
            }
        }

        protected void SetupTransition()
        {
            // Repeats Execute's check because this method is protected and can be called on its
            // own.
            if (this.UseTransition && SceneEngine.Current != null)
            {
                var transition = SceneEngine.Current.ExitTransition.Duplicate() as BaseSceneTransition;
                // The flag is set only after the action returns, so Blocking clears once the
                // transition has completed and the scene change is done.
                transition.CompletionAction = () =>
                {
                    this.UpdateAction.Invoke();
                    this.UpdateActionExecuted = true;
                };

                // The transition is passed through PostProcessExitTransition before being queued
                // on the current scene.
                SceneEngine.Current.QueueTransitionEffect(SceneEngine.Current.PostProcessExitTransition(transition));
            }
        }

        #endregion Methods
    }
}
