using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using System;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// A menu: its flags come from its menu type, gameplay input is blocked while it is open, and
    /// cancel closes it when the type allows.
    /// </summary>
    public class MenuInstance : UserInterfaceInstance, IMenuInstance
    {
        #region Properties

        /// <summary>
        /// Gets or sets the object the menu is shown for, such as a shop.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Gets whether cancel closes the menu.
        /// </summary>
        public bool IsCancelable { get; private set; }

        /// <summary>
        /// Gets whether the scene behind the menu should not be drawn.
        /// </summary>
        public bool IsSceneRenderingIgnored { get; private set; }

        /// <summary>
        /// Gets or sets the parameters the menu was opened with.
        /// </summary>
        public object[] Parameters { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the flags from the definition's menu type, then loads the controls.
        /// </summary>
        public override void Load(UserInterface userInterface, object context = null)
        {
            Context = context;
            IsBlockingInput = true;

            if (userInterface?.UserInterfaceType is IMenuType menuType)
            {
                IsCancelable = menuType.IsCancelable;
                IsGameplayPaused = menuType.IsGameplayPaused;
                IsSceneRenderingIgnored = !menuType.IsSceneRendered;
            }

            base.Load(userInterface, context);
        }

        /// <summary>
        /// Cancel closes a cancelable menu; any other input goes to the focused control.
        /// </summary>
        public override void UpdateInteractions(TimeSpan interval, TimeSpan total)
        {
            if (IsCancelable && GameAgent.Input.IsInputtingCancel)
            {
                GameAgent.Input.RegisterInputCooldown(IInputAgent.CancelGameCommand);
                GameAgent.Audio.PlayCancel();
                GameAgent.SceneEngine.Current.UserInterfaceController.Unregister(this);
                return;
            }

            base.UpdateInteractions(interval, total);
        }

        #endregion
    }
}
