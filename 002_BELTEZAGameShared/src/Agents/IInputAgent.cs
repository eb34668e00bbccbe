using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// An input agent.
	/// </summary>
	public interface IInputAgent
	{
		/// <summary>
		/// The number of engine-provided game commands.
		/// </summary>
		public const int SystemGameCommandCount = 7;

		/// <summary>
		/// The engine-provided <see cref="MenuGameCommand"/>.
		/// </summary>
		public const int MenuGameCommand = -SystemGameCommandCount;

		/// <summary>
		/// The engine-provided <see cref="LeftGameCommand"/>.
		/// </summary>
		public const int LeftGameCommand = -(SystemGameCommandCount - 1);

		/// <summary>
		/// The engine-provided <see cref="UpGameCommand"/>.
		/// </summary>
		public const int UpGameCommand = -(SystemGameCommandCount - 2);

		/// <summary>
		/// The engine-provided <see cref="RightGameCommand"/>.
		/// </summary>
		public const int RightGameCommand = -(SystemGameCommandCount - 3);

		/// <summary>
		/// The engine-provided <see cref="DownGameCommand"/>.
		/// </summary>
		public const int DownGameCommand = -(SystemGameCommandCount - 4);

		/// <summary>
		/// The engine-provided <see cref="ConfirmGameCommand"/>.
		/// </summary>
		public const int ConfirmGameCommand = -(SystemGameCommandCount - 5);

		/// <summary>
		/// The engine-provided <see cref="CancelGameCommand"/>.
		/// </summary>
		public const int CancelGameCommand = -(SystemGameCommandCount - 6);

		/// <summary>
		/// The default cooldown, in <see cref="DefaultCooldown"/>.
		/// </summary>
		public const int DefaultCooldownInMilliseconds = 125;

		/// <summary>
		/// The keyboard' source identification for <see cref="GetKeyName"/>.
		/// </summary>
		public const string KeyboardSource = "Keyboard";

		/// <summary>
		/// The mouse' source identification for <see cref="GetKeyName"/>.
		/// </summary>
		public const string MouseSource = "Mouse";

		/// <summary>
		/// The touch host's source identification for <see cref="GetKeyName"/>.
		/// </summary>
		public const string TouchSource = "Touch";

		/// <summary>
		/// The X axis, negatively.
		/// </summary>
		public const int XAxisNegative = -1;

		/// <summary>
		/// The X axis, positively.
		/// </summary>
		public const int XAxisPositive = -2;

		/// <summary>
		/// The Y axis, negatively.
		/// </summary>
		public const int YAxisNegative = -3;

		/// <summary>
		/// The Y axis, positively.
		/// </summary>
		public const int YAxisPositive = -4;

		/// <summary>
		/// The Mouse Wheel axis, negatively.
		/// </summary>
		public const int MouseWheelNegative = -5;

		/// <summary>
		/// The Mouse Wheel axis, positively.
		/// </summary>
		public const int MouseWheelPositive = -6;

		/// <summary>
		/// The Mouse Left Button was clicked.
		/// </summary>
		public const int MouseLeftButtonClick = 1;

		/// <summary>
		/// The Mouse Right Button was clicked.
		/// </summary>
		public const int MouseRightButtonClick = 2;

		/// <summary>
		/// The Mouse Middle Button was clicked.
		/// </summary>
		public const int MouseMiddleButtonClick = 3;

		/// <summary>
		/// The Mouse X1 Button was clicked.
		/// </summary>
		public const int MouseX1ButtonClick = 4;

		/// <summary>
		/// The Mouse X2 Button was clicked.
		/// </summary>
		public const int MouseX2ButtonClick = 5;

		/// <summary>
		/// Gets or sets whether commands within cooldown end cooldown early.
		/// </summary>
		bool CooldownEndsOnRelease { get; set; }

		/// <summary>
		/// Gets all game commands associated with a cooldown status.
		/// </summary>
		IReadOnlySet<int> CoolingDownGameCommands { get; }

		/// <summary>
		/// Gets or sets the default cooldown for overall system game commands not within <see cref="MenuGameCommand"/> and <see cref="CancelGameCommand"/>.
		/// </summary>
		int DefaultCooldown { get; set; }

		/// <summary>
		/// Gets all game commands pressed.
		/// </summary>
		IReadOnlySet<int> InputGameCommands { get; }

		/// <summary>
		/// Gets whether <see cref="RegisterInputBlock"/> has been called by at least one entity; readers that obey input blocks check it before acting on the <c>IsInputting</c> properties.
		/// </summary>
		bool IsInputBlocked { get; }

		/// <summary>
		/// Gets whether the Cancel key was pressed, or touched if applicable respect to host.
		/// </summary>
		bool IsInputtingCancel { get; }

		/// <summary>
		/// Gets whether the Confirm key was pressed, or touched if applicable respect to host.
		/// </summary>
		bool IsInputtingConfirm { get; }

		/// <summary>
		/// Gets whether the Down key was pressed, or touched if applicable respect to host.
		/// </summary>
		bool IsInputtingDown { get; }

		/// <summary>
		/// Gets whether the Left key was pressed, or touched if applicable respect to host.
		/// </summary>
		bool IsInputtingLeft { get; }

		/// <summary>
		/// Gets whether the Menu key was pressed, or touched if applicable respect to host.
		/// </summary>
		bool IsInputtingMenu { get; }

		/// <summary>
		/// Gets whether the Right key was pressed, or touched if applicable respect to host.
		/// </summary>
		bool IsInputtingRight { get; }

		/// <summary>
		/// Gets whether the Up key was pressed, or touched if applicable respect to host.
		/// </summary>
		bool IsInputtingUp { get; }

		/// <summary>
		/// Gets or sets whether the mouse shall be tracked for motion and button clicking.
		/// </summary>
		bool IsMouseInputEnabled { get; set; }

		/// <summary>
		/// Gets or sets whether the mouse is locked to the center of the host window and where motion is locked.
		/// </summary>
		bool IsMousePositionLocked { get; set; }

		/// <summary>
		/// Gets whether the host is currently being touched.
		/// </summary>
		bool IsTouching { get; }

		/// <summary>
		/// Gets or sets whether touch input upon the host shall be tracked for press and release, as either control type.
		/// </summary>
		bool IsTouchInputEnabled { get; set; }

		/// <summary>
		/// Gets or sets the cooldown for <see cref="MenuGameCommand"/> and <see cref="CancelGameCommand"/>.
		/// </summary>
		int MenuCooldown { get; set; }

		/// <summary>
		/// Gets the current mouse location, even without a previous location to compare to.
		/// </summary>
		Point2D MouseLocation { get; }

		/// <summary>
		/// Gets all keys pressed.
		/// </summary>
		IReadOnlyList<int> PressedKeyboardKeys { get; }

		/// <summary>
		/// Gets the previous mouse location.
		/// </summary>
		Point2D PriorMouseLocation { get; }

		/// <summary>
		/// Gets the current touch location, even without a previous location to compare to.
		/// </summary>
		Point2D TouchLocation { get; }

		/// <summary>
		/// Clears the control mapping.
		/// </summary>
		void ClearControlMapping();

		/// <summary>
		/// Returns the name for a given key as returned by the host window, e.g. <c>64464</c> to <c>"F2"</c>.
		/// </summary>
		/// <param name="sourceType">The source of the host input key, e.g. it's from <see cref="KeyboardSource"/>, <see cref="MouseSource"/> or <see cref="TouchSource"/>.</param>
		/// <param name="key">The key to convert.</param>
		/// <returns>The human-readable name for the key as provided by the host.</returns>
		string GetKeyName(InputSourceType sourceType, int key);

		/// <summary>
		/// Returns whether a key is pressed.
		/// </summary>
		/// <param name="key">The key to test for.</param>
		/// <returns><c>true</c> if the key is pressed, <c>false</c> otherwise.</returns>
		bool IsKeyPressed(int key);

		/// <summary>
		/// Tests the requirement for a command to be released before tested again for pressed state.
		/// </summary>
		/// <param name="command">The command to test.</param>
		/// <returns><c>true</c> if a release is required before testing for immediate input, <c>false</c> otherwise.</returns>
		bool IsReleaseRequired(int command);

		/// <summary>
		/// Registers an input source to block entered input a cycle from updating.
		/// </summary>
		/// <param name="source">The object sender.</param>
		/// <seealso cref="IInputAgent.UnregisterInputBlock"/>
		void RegisterInputBlock(object source);

		/// <summary>
		/// Registers a temporary delay; during this delay the input will be completely ignored. For granularity, there is no generic cooldown method.
		/// </summary>
		/// <param name="command">The command to manipulate.</param>
		/// <param name="cooldown">The number of milleseconds to delay subsequent input by. Leave as <c>null</c> for <see cref="DefaultCooldown"/> or <see cref="MenuCooldown"/> if <paramref name="command"/>, respectively, is a system-provided game command.</param>
		void RegisterInputCooldown(int command, int? cooldown = default);

		/// <summary>
		/// Resets all registered blocks.
		/// </summary>
		/// <seealso cref="IInputAgent.RegisterInputBlock(object)"/>
		void ResetInputBlocks();

		/// <summary>
		/// Registers a command to require the first release before using. Note that it does not automatically release it, any new input handling must be used with <see cref="IsKeyPressed"/>. This is different from cooldowns, which automatically passively invalidate input on present (the start of a frame) where a requirement is explicit in its expectations. In the case of an advancing loop, you'll want to use a cooldown; in the case of something such as tilting a circuit mechanic or evoking a spell, it offers an explicit expectation and timing by requiring release to simulate a change in program state.
		/// </summary>
		/// <param name="command">The command to test.</param>
		void RegisterInputReleaseRequirement(int command);

		/// <summary>
		/// Sets the command cooldowns.
		/// </summary>
		/// <param name="cooldownMapping">The desired mapping for command cooldowns.</param>
		void SetCommandCooldown(Dictionary<int, int?> cooldownMapping);

		/// <summary>
		/// Sets the control mapping.
		/// </summary>
		/// <param name="source">The type of source.</param>
		/// <param name="controlMapping">The desired input mapping.</param>
		void SetControlMapping(InputSourceType source, Dictionary<int, HashSet<Tuple<int, int?>>> controlMapping);

		/// <summary>
		/// Runs the agent.
		/// </summary>
		void Update();

		/// <summary>
		/// Unregisters a key to no longer block input from entered this cycle from updating. This is automatically handled for acts such as keyboard presses.
		/// </summary>
		/// <param name="source">The object sender.</param>
		void UnregisterInputBlock(object source);
	}
}
