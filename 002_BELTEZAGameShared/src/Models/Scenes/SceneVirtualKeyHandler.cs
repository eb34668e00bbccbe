/*
 * Runs scripts bound to virtual key mappings while game commands are input. Each Update may start
 * one ScriptHandlerState per input command. It does not start one if a state already exists for
 * that command, or if input blocks, a pending key release or a mutually exclusive live command
 * block it. After that, states are updated, and those whose handler stopped running are dropped.
 * Clear stops every state.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Scenes
{
	public class SceneVirtualKeyHandler : ISceneVirtualKeyHandler, ICoreInterface
	{
		/// <summary>
		/// State is the phase: 0 before entry, 1 after the enter script, 2 in the ongoing script, 3
		/// exited. It only increases.
		/// </summary>
		private class ScriptHandlerState
		{
			public int Command => VirtualKeyMapping.ID;

			public bool IsRunning => ScriptHandler?.IsRunning ?? false;

			public ScriptHandler ScriptHandler { get; }

			public int State { get; private set; }

			public VirtualKeyMapping VirtualKeyMapping { get; }

			public ScriptHandlerState(VirtualKeyMapping virtualKeyMapping, ScriptHandler scriptHandler)
			{
				this.ScriptHandler = scriptHandler;
				this.VirtualKeyMapping = virtualKeyMapping;

				// Advance runs at construction, so the enter script is deferred right away, and
				// later phases may follow in the same call if the handler is not running.
				Advance();
			}

			public void Stop()
			{
				// If this script is still running, attempt to exit normally
				if (State < 3)
				{
					// Setting phase 3 first stops Update from advancing this state again; the exit
					// script is executed directly, not deferred.
					State = 3;
					if (VirtualKeyMapping.ExitScript?.Commands.Count > 0)
					{
						ScriptHandler.Execute(VirtualKeyMapping.ExitScript);
					}
				}
			}

			public void Update(TimeSpan interval, TimeSpan total)
			{
				ScriptHandler.Update(interval, total);

				// Advance State
				if (!ScriptHandler.IsRunning && State < 3)
				{
					Advance();
				}
			}

			private void Advance()
			{
				// Phases cascade within one call: each later block runs only if the handler is not
				// running after the earlier one.
				if (State == 0)
				{
					if (VirtualKeyMapping.EnterScript?.Commands.Count > 0)
					{
						ScriptHandler.DeferExecute(VirtualKeyMapping.EnterScript);
					}
				}

				if (State < 1)
				{
					State = 1;
				}

				if (State == 1 && !ScriptHandler.IsRunning)
				{
					if (GameAgent.Input.InputGameCommands.Contains(Command) && VirtualKeyMapping.OngoingScript?.Commands.Count > 0)
					{
						ScriptHandler.DeferExecute(VirtualKeyMapping.OngoingScript);
					}

					State = 2;
				}

				if (State == 2 && !ScriptHandler.IsRunning)
				{
					// Exit script, with no prompt to enter back into suspended mode, player released input
					if (GameAgent.Input.InputGameCommands.Contains(Command) && VirtualKeyMapping.OngoingScript?.Commands.Count > 0)
					{
						ScriptHandler.DeferExecute(VirtualKeyMapping.OngoingScript);
					}
					else
					{
						if (VirtualKeyMapping.ExitScript?.Commands.Count > 0)
						{
							ScriptHandler.DeferExecute(VirtualKeyMapping.ExitScript);
						}

						State = 3;
					}
				}

				if (State == 3)
				{
					// Reaching phase 3 registers the mapping's cooldown for the command, unless
					// the mapping ignores input blocks.
					if (!VirtualKeyMapping.IgnoresInputBlocks)
					{
						GameAgent.Input.RegisterInputCooldown(Command, VirtualKeyMapping.Cooldown);
					}
				}
			}
		}

		public bool IsSealed => false;
		
		protected Dictionary<int, VirtualKeyMapping> VirtualKeyMappings { get; } = new Dictionary<int, VirtualKeyMapping>();
		
		private Dictionary<int, ScriptHandlerState> States { get; } = new Dictionary<int, ScriptHandlerState>();
		
		public void Clear()
		{
			foreach (KeyValuePair<int, ScriptHandlerState> pair in States)
			{
				pair.Value.Stop();
			}

			States.Clear();
		}

		public void Update(TimeSpan interval, TimeSpan total)
		{
			// Iterates a copy, so the loop is unaffected if the input collection changes while
			// commands execute.
			List<int> inputCommands = new List<int>(GameAgent.Input.InputGameCommands);
			foreach (int command in inputCommands)
			{
				ExecuteCommand(command);
			}

			PumpScriptHandlers(interval, total);
		}

		private void ExecuteCommand(int command)
		{
			if (!VirtualKeyMappings.ContainsKey(command))
			{
				// Mode Specific Game Commands are equivalent to virtual key mapping commands, but
				// with an offset based on the number of natively supported controller commands

				int modeSpecificIndex = command + IInputAgent.SystemGameCommandCount;
				// A mapping is cached on first use from the database item at command plus
				// SystemGameCommandCount. For example, with a count of 8, command 2 reads item 10;
				// an index past the end caches nothing.
				if (modeSpecificIndex >= IInputAgent.SystemGameCommandCount && modeSpecificIndex < GameAgent.Database.VirtualKeyMapping.Items.Count)
				{
					VirtualKeyMappings.Add(command, GameAgent.Database.VirtualKeyMapping.Items[modeSpecificIndex]);
				}
			}

			if (VirtualKeyMappings.ContainsKey(command) && !States.ContainsKey(command))
			{
				VirtualKeyMapping virtualKeyMapping = VirtualKeyMappings[command];
				if (IsExecutionBlocked(virtualKeyMapping))
				{
					return;
				}

				// One state per command: a held command does not restart its scripts until its
				// previous state is removed.
				States.Add(command, new ScriptHandlerState(virtualKeyMapping, GameAgent.SceneEngine.Current.GenerateScriptHandlerForVirtualKey()));
				if (virtualKeyMapping.IsRequiringKeyRelease)
				{
					GameAgent.Input.RegisterInputReleaseRequirement(command);
				}
			}
		}

		private bool IsExecutionBlocked(VirtualKeyMapping virtualKeyMapping)
		{
			if (GameAgent.Input.IsInputBlocked && !virtualKeyMapping.IgnoresInputBlocks)
			{
				return true;
			}

			if (GameAgent.Input.IsReleaseRequired(virtualKeyMapping.ID))
			{
				return true;
			}

			if (virtualKeyMapping.MutuallyExclusiveCommands.Count > 0)
			{
				// Blocked if any command that currently has a state is in this mapping's exclusive
				// list.
				foreach (KeyValuePair<int, ScriptHandlerState> pair in States)
				{
					if (virtualKeyMapping.MutuallyExclusiveCommands.Contains(pair.Key))
					{
						return true;
					}
				}
			}

			return false;
		}

		private void PumpScriptHandlers(TimeSpan interval, TimeSpan total)
		{
			if (States.Count > 0)
			{
				List<int> scriptsToRemove = new List<int>();
				foreach (KeyValuePair<int, ScriptHandlerState> pair in States)
				{
					ScriptHandlerState scriptHandlerState = pair.Value;
					if (scriptHandlerState.IsRunning)
					{
						scriptHandlerState.Update(interval, total);
					}

					// Checked again after the update, so a state that finished this frame is
					// removed now. Removal happens in a second loop because the dictionary cannot
					// change while it is enumerated.
					if (!scriptHandlerState.IsRunning)
					{
						scriptsToRemove.Add(pair.Key);
					}
				}

				for (int scriptIndex = 0; scriptIndex < scriptsToRemove.Count; scriptIndex++)
				{
					States.Remove(scriptsToRemove[scriptIndex]);
				}
			}
		}
	}
}
