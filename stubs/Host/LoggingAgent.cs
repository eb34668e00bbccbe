// Stand-in for the host program's logger. Headless: it writes each entry to standard error.
using System;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A logging agent that writes to standard error.
	/// </summary>
	public class LoggingAgent : ILoggingAgent
	{
		/// <summary>
		/// Writes an error and its exception.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <param name="message">An optional message.</param>
		public void Error(Exception exception, string message = default)
		{
			Console.Error.WriteLine(message == null ? $"error: {exception}" : $"error: {message}{Environment.NewLine}{exception}");
		}

		/// <summary>
		/// Writes an informational message.
		/// </summary>
		/// <param name="message">The message.</param>
		public void Information(string message = default)
		{
			Console.Error.WriteLine($"information: {message}");
		}

		/// <summary>
		/// Writes a warning.
		/// </summary>
		/// <param name="message">The message.</param>
		public void Warning(string message = default)
		{
			Console.Error.WriteLine($"warning: {message}");
		}
	}
}
