using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces.Transitions;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// Base of the live user interfaces built from a <see cref="UserInterface"/> definition: it
    /// holds the generated controls, the local switches and variables, the script handler the
    /// controls' callbacks run their scripts on, and a stack of focused controls, the top one of
    /// which takes the input.
    /// </summary>
    public abstract class UserInterfaceInstance : IUserInterface
    {
        #region Fields

        /// <summary>
        /// Number of local switches and of local variables an instance starts with; the
        /// definition names no count of its own.
        /// </summary>
        public const int LocalDataCount = 10;

        private readonly List<IContextualControl> selectionLinkedControls = [];

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance with its own empty local switches and variables.
        /// </summary>
        protected UserInterfaceInstance()
        {
            Switches = new bool[LocalDataCount];
            Variables = new Variable[LocalDataCount];

            for (var i = 0; i < Variables.Length; i++)
            {
                Variables[i] = new Variable();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the controls generated from the definition.
        /// </summary>
        public ICompositeControl Control { get; private set; }

        /// <summary>
        /// Gets the definition the instance was loaded from; null before loading.
        /// </summary>
        public UserInterface Definition { get; private set; }

        /// <summary>
        /// Gets a new copy of the definition's enter transition, played when the interface is
        /// registered; instant when the definition names none.
        /// </summary>
        public virtual IUserInterfaceTransition EnterTransition => Definition?.EnterTransition?.Duplicate() as IUserInterfaceTransition ?? new InstantUserInterfaceTransition();

        /// <summary>
        /// Gets a new copy of the definition's exit transition, played when the interface is
        /// unregistered; instant when the definition names none.
        /// </summary>
        public virtual IUserInterfaceTransition ExitTransition => Definition?.ExitTransition?.Duplicate() as IUserInterfaceTransition ?? new InstantUserInterfaceTransition();

        /// <summary>
        /// Gets the control on top of <see cref="FocusStack"/>, the one that takes the input;
        /// null when no control can take focus.
        /// </summary>
        public IFocusableControl FocusedControl => FocusStack.Count > 0 ? FocusStack.Peek() : null;

        /// <summary>
        /// Gets the focused controls, the current one on top.
        /// </summary>
        public Stack<IFocusableControl> FocusStack { get; } = new Stack<IFocusableControl>();

        /// <summary>
        /// Gets whether gameplay should ignore input while the interface is shown.
        /// </summary>
        public bool IsBlockingInput { get; protected set; }

        /// <summary>
        /// Gets whether gameplay should pause while the interface is shown.
        /// </summary>
        public bool IsGameplayPaused { get; protected set; }

        /// <summary>
        /// Gets whether the instance is sealed; it never is.
        /// </summary>
        public bool IsSealed => false;

        /// <summary>
        /// Gets the script run when the interface is loaded; the definition holds none.
        /// </summary>
        public Script LoadedScript => null;

        /// <summary>
        /// Gets the context of the focused control's selected item.
        /// </summary>
        public object SelectedContext => FocusedControl?.SelectedContext;

        /// <summary>
        /// Gets or sets the local switches.
        /// </summary>
        public bool[] Switches { get; set; }

        /// <summary>
        /// Gets or sets the transition being played; null when none is.
        /// </summary>
        public IUserInterfaceTransition TransitionEffect { get; set; }

        /// <summary>
        /// Gets or sets the unique ID; the definition's ID once loaded.
        /// </summary>
        public Guid UniqueID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Gets the script run when the interface is unloaded; the definition holds none.
        /// </summary>
        public Script UnloadedScript => null;

        /// <summary>
        /// Gets the handler that runs the controls' scripts with this interface as their
        /// parameter.
        /// </summary>
        public UserInterfaceScriptHandler UserInterfaceScriptHandler { get; private set; }

        /// <summary>
        /// Gets or sets the local variables.
        /// </summary>
        public Variable[] Variables { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes the controls.
        /// </summary>
        public virtual void Dispose()
        {
            Control?.Dispose();
        }

        /// <summary>
        /// Searches the controls, and the controls inside them, for the one with the ID.
        /// </summary>
        public IControl FindControl(Guid uniqueID)
        {
            if (Control?.Controls == null)
                return null;

            for (var i = 0; i < Control.Controls.Count; i++)
            {
                var control = Control.Controls[i].FindControl(uniqueID);

                if (control != null)
                    return control;
            }

            return null;
        }

        /// <summary>
        /// Generates the controls from the definition (none for a null definition), makes this
        /// interface their container, gives the context to the controls whose element is linked
        /// to the interface's context, and puts the first control that can take focus on the
        /// focus stack; it is focused once the interface first takes input.
        /// </summary>
        public virtual void Load(UserInterface userInterface, object context = null)
        {
            Definition = userInterface;
            UniqueID = userInterface?.ID ?? UniqueID;
            UserInterfaceScriptHandler = new UserInterfaceScriptHandler(this, userInterface);

            if (userInterface != null)
            {
                Control = userInterface.Generate();
            }
            else
            {
                Control = GameAgent.Composer.CreateNew<ICompositeControl>();
                Control.Controls = new List<IControl>();
            }

            for (var i = 0; i < Control.Controls.Count; i++)
            {
                Control.Controls[i].Container = this;
            }

            if (userInterface != null)
            {
                foreach (var element in userInterface.Elements)
                {
                    if (FindControl(element.ID) is IContextualControl contextualControl)
                    {
                        if (element.IsLinkedToUserInterfaceContext)
                            contextualControl.Context = context;

                        if (element.IsLinkedToSelectionContext)
                            selectionLinkedControls.Add(contextualControl);
                    }
                }
            }

            for (var i = 0; i < Control.Controls.Count; i++)
            {
                if (Control.Controls[i] is IFocusableControl focusableControl)
                {
                    FocusStack.Push(focusableControl);
                    break;
                }
            }
        }

        /// <summary>
        /// Unfocuses the focused control and returns the focus to the one below it; the last
        /// focused control stays.
        /// </summary>
        public void PopFocus()
        {
            if (FocusStack.Count < 2)
                return;

            FocusStack.Pop().IsFocused = false;
            FocusedControl.IsFocused = true;
        }

        /// <summary>
        /// Moves the focus to the control with the ID, keeping the current one below it; an ID
        /// of no control that can take focus changes nothing.
        /// </summary>
        public void PushFocus(Guid id)
        {
            if (FindControl(id) is IFocusableControl control)
            {
                if (FocusedControl != null)
                    FocusedControl.IsFocused = false;

                FocusStack.Push(control);
                control.IsFocused = true;
            }
        }

        /// <summary>
        /// Refreshes every control.
        /// </summary>
        public void Refresh()
        {
            for (var i = 0; i < Control.Controls.Count; i++)
            {
                Control.Controls[i].Refresh();
            }
        }

        /// <summary>
        /// Draws the controls in order, then the transition; nothing once the transition has
        /// finished, which only an exit transition still held by the controller can have.
        /// </summary>
        public virtual void Render()
        {
            if (TransitionEffect?.IsFinished == true)
                return;

            for (var i = 0; i < Control.Controls.Count; i++)
            {
                Control.Controls[i].Render();
            }

            TransitionEffect?.Render();
        }

        /// <summary>
        /// Gives the context (the selected item's) to the controls whose element is linked to
        /// the selection context.
        /// </summary>
        public void SetLinkedContext(object context)
        {
            for (var i = 0; i < selectionLinkedControls.Count; i++)
            {
                selectionLinkedControls[i].Context = context;
            }
        }

        /// <summary>
        /// Advances the transition, the running scripts and the controls.
        /// </summary>
        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
            TransitionEffect?.Update(interval, total);
            UserInterfaceScriptHandler?.Update(interval, total);

            for (var i = 0; i < Control.Controls.Count; i++)
            {
                Control.Controls[i].Update(interval, total);
            }
        }

        /// <summary>
        /// Gives the input to the focused control, focusing it first if it is not yet.
        /// </summary>
        public virtual void UpdateInteractions(TimeSpan interval, TimeSpan total)
        {
            var focusedControl = FocusedControl;

            if (focusedControl == null)
                return;

            if (!focusedControl.IsFocused)
                focusedControl.IsFocused = true;

            focusedControl.UpdateInteractions(interval, total);
        }

        /// <summary>
        /// Uses the switches and variables of the source (a command's caller) as the local
        /// data, so that text and conditions read the caller's; a null source keeps the
        /// instance's own.
        /// </summary>
        protected void UseLocalData(ILocalDataSource source)
        {
            if (source == null)
                return;

            Switches = source.Switches;
            Variables = source.Variables;
        }

        #endregion
    }
}
