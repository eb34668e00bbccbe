using System;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// An agent that logs various timed events.
	/// </summary>
	public interface ILoggingAgent
	{
		/// <summary>
		/// Examines an <paramref name="exception"/>.
		/// </summary>
		/// <param name="exception">An exception to examine.</param>
		/// <param name="message">An optional message to supply with <paramref name="exception"/>.</param>
		void Error(Exception exception, string? message = default);

		/// <summary>
		/// Examines an informational message.
		/// </summary>
		/// <param name="message">An optional message to supply.</param>
		void Information(string? message = default);

		/// <summary>
		/// Examines a warning message.
		/// </summary>
		/// <param name="message">An optional message to supply.</param>
		void Warning(string? message = default);
	}
}
