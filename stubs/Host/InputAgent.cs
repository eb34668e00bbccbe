// Stand-in for the host program's input devices (keyboard, mouse, touch). Headless: it reads one
// command a line (up, down, left, right, confirm, cancel, menu, or "wait N" for N frames with no
// input) and presents each line, one frame per Update, as the game commands of IInputAgent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A headless input agent that reads its input as text, one command a frame.
	/// </summary>
	/// <remarks>
	/// A command presses the first keyboard key that the control mapping binds to it, so it also
	/// activates every other game command bound to that key; without a mapping for it, only the
	/// command itself is active. A command is released on the first frame that does not name it.
	/// Cooldowns are measured in game time (<see cref="TimingAgent.TotalTime"/>). At the end of the
	/// input, no command is active.
	/// </remarks>
	public class InputAgent : IInputAgent
	{
		#region Fields

		private static readonly Dictionary<string, int> Commands = new Dictionary<string, int>
		{
			["up"] = IInputAgent.UpGameCommand,
			["down"] = IInputAgent.DownGameCommand,
			["left"] = IInputAgent.LeftGameCommand,
			["right"] = IInputAgent.RightGameCommand,
			["confirm"] = IInputAgent.ConfirmGameCommand,
			["cancel"] = IInputAgent.CancelGameCommand,
			["menu"] = IInputAgent.MenuGameCommand,
		};

		private readonly HashSet<object> blocks = new HashSet<object>(ReferenceEqualityComparer.Instance);

		private Dictionary<int, int?> commandCooldowns = new Dictionary<int, int?>();

		private readonly Dictionary<InputSourceType, Dictionary<int, HashSet<Tuple<int, int?>>>> controlMappings = new Dictionary<InputSourceType, Dictionary<int, HashSet<Tuple<int, int?>>>>();

		private readonly Dictionary<int, TimeSpan> cooldownEnds = new Dictionary<int, TimeSpan>();

		private readonly HashSet<int> heldCommands = new HashSet<int>();

		private readonly List<int> pressedKeys = new List<int>();

		private readonly TextReader reader;

		private readonly HashSet<int> releaseRequiredCommands = new HashSet<int>();

		private int waitFrames;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an input agent that reads standard input.
		/// </summary>
		public InputAgent() : this(Console.In) { }

		/// <summary>
		/// Gets whether the commands have run out, so that the host can stop.
		/// </summary>
		public bool IsEndOfInput { get; private set; }

		/// <summary>
		/// Creates an input agent that reads <paramref name="reader"/>.
		/// </summary>
		/// <param name="reader">The commands, one a line.</param>
		public InputAgent(TextReader reader)
		{
			this.reader = reader;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether a command's cooldown ends when the command is released.
		/// </summary>
		public bool CooldownEndsOnRelease { get; set; }

		/// <summary>
		/// Gets the game commands in cooldown.
		/// </summary>
		public IReadOnlySet<int> CoolingDownGameCommands => new HashSet<int>(cooldownEnds.Keys);

		/// <summary>
		/// Gets or sets the cooldown, in milliseconds, of the commands other than menu and cancel
		/// that have no cooldown of their own.
		/// </summary>
		public int DefaultCooldown { get; set; } = IInputAgent.DefaultCooldownInMilliseconds;

		/// <summary>
		/// Gets the game commands active this frame: those held and not in cooldown.
		/// </summary>
		public IReadOnlySet<int> InputGameCommands => new HashSet<int>(heldCommands.Where(command => !cooldownEnds.ContainsKey(command)));

		/// <summary>
		/// Gets whether at least one input block is registered.
		/// </summary>
		public bool IsInputBlocked => blocks.Count > 0;

		/// <summary>
		/// Gets whether cancel is input this frame.
		/// </summary>
		public bool IsInputtingCancel => IsInputting(IInputAgent.CancelGameCommand);

		/// <summary>
		/// Gets whether confirm is input this frame.
		/// </summary>
		public bool IsInputtingConfirm => IsInputting(IInputAgent.ConfirmGameCommand);

		/// <summary>
		/// Gets whether down is input this frame.
		/// </summary>
		public bool IsInputtingDown => IsInputting(IInputAgent.DownGameCommand);

		/// <summary>
		/// Gets whether left is input this frame.
		/// </summary>
		public bool IsInputtingLeft => IsInputting(IInputAgent.LeftGameCommand);

		/// <summary>
		/// Gets whether menu is input this frame.
		/// </summary>
		public bool IsInputtingMenu => IsInputting(IInputAgent.MenuGameCommand);

		/// <summary>
		/// Gets whether right is input this frame.
		/// </summary>
		public bool IsInputtingRight => IsInputting(IInputAgent.RightGameCommand);

		/// <summary>
		/// Gets whether up is input this frame.
		/// </summary>
		public bool IsInputtingUp => IsInputting(IInputAgent.UpGameCommand);

		/// <summary>
		/// Gets or sets whether the mouse is tracked.
		/// </summary>
		public bool IsMouseInputEnabled { get; set; }

		/// <summary>
		/// Gets or sets whether the mouse is locked to the window's center.
		/// </summary>
		public bool IsMousePositionLocked { get; set; }

		/// <summary>
		/// Gets whether the window is touched; headless, never.
		/// </summary>
		public bool IsTouching => false;

		/// <summary>
		/// Gets or sets whether touch input is tracked.
		/// </summary>
		public bool IsTouchInputEnabled { get; set; }

		/// <summary>
		/// Gets or sets the cooldown, in milliseconds, of menu and cancel when they have no cooldown
		/// of their own.
		/// </summary>
		public int MenuCooldown { get; set; } = IInputAgent.DefaultCooldownInMilliseconds;

		/// <summary>
		/// Gets the mouse location; headless, the origin.
		/// </summary>
		public Point2D MouseLocation => Point2D.Zero;

		/// <summary>
		/// Gets the keyboard keys pressed this frame.
		/// </summary>
		public IReadOnlyList<int> PressedKeyboardKeys => pressedKeys;

		/// <summary>
		/// Gets the previous mouse location; headless, the origin.
		/// </summary>
		public Point2D PriorMouseLocation => Point2D.Zero;

		/// <summary>
		/// Gets the touch location; headless, the origin.
		/// </summary>
		public Point2D TouchLocation => Point2D.Zero;

		#endregion

		#region Methods

		/// <summary>
		/// Clears the control mapping of every input source.
		/// </summary>
		public void ClearControlMapping()
		{
			controlMappings.Clear();
		}

		/// <summary>
		/// Gets a key's name; headless, its number.
		/// </summary>
		/// <param name="sourceType">The input source.</param>
		/// <param name="key">The key.</param>
		/// <returns>The key's number as text.</returns>
		public string GetKeyName(InputSourceType sourceType, int key) => key.ToString();

		/// <summary>
		/// Gets whether a keyboard key is pressed this frame.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns><c>true</c> if the key is pressed, <c>false</c> otherwise.</returns>
		public bool IsKeyPressed(int key) => pressedKeys.Contains(key);

		/// <summary>
		/// Gets whether <paramref name="command"/> must be released before it is used again.
		/// </summary>
		/// <param name="command">The game command.</param>
		/// <returns><c>true</c> until a frame without the command, <c>false</c> otherwise.</returns>
		public bool IsReleaseRequired(int command) => releaseRequiredCommands.Contains(command);

		/// <summary>
		/// Registers an input block on behalf of <paramref name="source"/>.
		/// </summary>
		/// <param name="source">The blocking object.</param>
		public void RegisterInputBlock(object source)
		{
			blocks.Add(source);
		}

		/// <summary>
		/// Puts <paramref name="command"/> in cooldown: it reads as not input until the cooldown ends.
		/// </summary>
		/// <param name="command">The game command.</param>
		/// <param name="cooldown">The cooldown in milliseconds; <c>null</c> for the command's own cooldown, else <see cref="MenuCooldown"/> for menu and cancel and <see cref="DefaultCooldown"/> for the others.</param>
		public void RegisterInputCooldown(int command, int? cooldown = default)
		{
			int milliseconds = cooldown
				?? (commandCooldowns.TryGetValue(command, out int? commandCooldown) ? commandCooldown : null)
				?? (command == IInputAgent.MenuGameCommand || command == IInputAgent.CancelGameCommand ? MenuCooldown : DefaultCooldown);

			cooldownEnds[command] = TimingAgent.TotalTime + TimeSpan.FromMilliseconds(milliseconds);
		}

		/// <summary>
		/// Requires <paramref name="command"/> to be released before it is used again.
		/// </summary>
		/// <param name="command">The game command.</param>
		public void RegisterInputReleaseRequirement(int command)
		{
			releaseRequiredCommands.Add(command);
		}

		/// <summary>
		/// Removes every input block.
		/// </summary>
		public void ResetInputBlocks()
		{
			blocks.Clear();
		}

		/// <summary>
		/// Sets the commands' own cooldowns, in milliseconds.
		/// </summary>
		/// <param name="cooldownMapping">The cooldown of each game command; <c>null</c> for the default.</param>
		public void SetCommandCooldown(Dictionary<int, int?> cooldownMapping)
		{
			commandCooldowns = cooldownMapping;
		}

		/// <summary>
		/// Sets the keys of an input source and the game commands each key activates.
		/// </summary>
		/// <param name="source">The input source.</param>
		/// <param name="controlMapping">Each key's game commands, with their optional global variable index.</param>
		public void SetControlMapping(InputSourceType source, Dictionary<int, HashSet<Tuple<int, int?>>> controlMapping)
		{
			controlMappings[source] = controlMapping;
		}

		/// <summary>
		/// Starts the next frame: takes the next line (or the next frame of a wait), presses the
		/// key it names, releases what is no longer held and ends the cooldowns that are over.
		/// </summary>
		/// <exception cref="FormatException">The line is not a command.</exception>
		public void Update()
		{
			pressedKeys.Clear();
			heldCommands.Clear();

			int? command = ReadCommand();
			if (command.HasValue)
			{
				Press(command.Value);
			}

			releaseRequiredCommands.RemoveWhere(c => !heldCommands.Contains(c));

			foreach (int c in cooldownEnds.Keys.ToList())
			{
				if (TimingAgent.TotalTime >= cooldownEnds[c] || (CooldownEndsOnRelease && !heldCommands.Contains(c)))
				{
					cooldownEnds.Remove(c);
				}
			}
		}

		/// <summary>
		/// Removes the input block of <paramref name="source"/>.
		/// </summary>
		/// <param name="source">The blocking object.</param>
		public void UnregisterInputBlock(object source)
		{
			blocks.Remove(source);
		}

		/// <summary>
		/// Gets whether <paramref name="command"/> is input: held and not in cooldown; readers that obey input blocks check IsInputBlocked themselves.
		/// </summary>
		private bool IsInputting(int command) => heldCommands.Contains(command) && !cooldownEnds.ContainsKey(command);

		/// <summary>
		/// Presses the first keyboard key mapped to <paramref name="command"/>, holding every command
		/// of that key, or holds the command alone when no key is mapped to it.
		/// </summary>
		private void Press(int command)
		{
			if (controlMappings.TryGetValue(InputSourceType.Keyboard, out var keyboard))
			{
				foreach (KeyValuePair<int, HashSet<Tuple<int, int?>>> key in keyboard)
				{
					if (key.Value.Any(mapping => mapping.Item1 == command))
					{
						pressedKeys.Add(key.Key);
						heldCommands.UnionWith(key.Value.Select(mapping => mapping.Item1));
						return;
					}
				}
			}

			heldCommands.Add(command);
		}

		/// <summary>
		/// Reads this frame's command: <c>null</c> during a wait, on a blank line and at the end of
		/// the input.
		/// </summary>
		private int? ReadCommand()
		{
			if (waitFrames > 0)
			{
				waitFrames--;
				return null;
			}

			string line = reader.ReadLine();
			if (line == null)
			{
				IsEndOfInput = true;
				return null;
			}

			string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return null;
			}

			if (words.Length == 1 && Commands.TryGetValue(words[0], out int command))
			{
				return command;
			}

			if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int frames) && frames > 0)
			{
				// This frame is the first of the wait.
				waitFrames = frames - 1;
				return null;
			}

			throw new FormatException($"Unknown input command '{line}'; expected up, down, left, right, confirm, cancel, menu or wait N.");
		}

		#endregion
	}
}
