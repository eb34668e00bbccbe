using System;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// An agent that contains various time-based statistical information.
	/// </summary>
	public static class TimingAgent
	{
		/// <summary>
		/// Records the most recent logic interval.
		/// </summary>
		/// <param name="interval">The time interval, including the <see cref="GameTime"/> but also including System rendering and logic state.</param>
		public static void UpdateLogic(TimeSpan interval)
		{
			LastLogicInterval = interval;
		}

		/// <summary>
		/// Calculates the new state of the frames per second.
		/// </summary>
		/// <param name="interval">The time interval, including the <see cref="GameTime"/> but also including System rendering and logic state.</param>
		public static void UpdateRender(TimeSpan interval)
		{
			LastRenderInterval = interval;

			// Frame rate calculation. After X ticks, average the data structure.
			SampleSum -= Samples[SampleIndex];
			// Samples is a ring of MaximumSamples intervals, and SampleSum tracks its total. The
			// slot's old value was just subtracted, so adding the new one keeps the sum exact
			// without re-summing. FPS divides by all 100 slots even before they fill, so early
			// readings run high: one 16 ms frame alone averages 0.16 ms, giving 6250 FPS. Once the
			// ring is full, 100 frames of 16.667 ms give 60.
			Samples[SampleIndex] = interval; // Update latest data element with latest data.
			SampleSum += Samples[SampleIndex];

			// Increment index for the processed data.
			SampleIndex = (SampleIndex + 1) % MaximumSamples;

			// Update the FPS recording.
			FPS = (int) Math.Max(0, 1 / (SampleSum.TotalSeconds / MaximumSamples));
		}

		/// <summary>
		/// Calculates the total time spent in the game.
		/// </summary>
		/// <param name="total">The total time spent in the game.</param>
		public static void UpdateTotal(TimeSpan total)
		{
			TotalTime = total;
		}

		/// <summary>
		/// The frames per second.
		/// </summary>
		public static int FPS
		{
			get;
			private set;
		}

		/// <summary>
		/// The maximum number of slots for storing sample data.
		/// </summary>
		private const int MaximumSamples = 100;

		/// <summary>
		/// The data processing storage.
		/// </summary>
		private static TimeSpan[] Samples = new TimeSpan[MaximumSamples];

		/// <summary>
		/// The index for the next element in the sample storage to modify.
		/// </summary>
		private static int SampleIndex = 0;

		/// <summary>
		/// The summation of the data storage for calculation purposes, persisting between updates.
		/// </summary>
		private static TimeSpan SampleSum = TimeSpan.Zero;

		/// <summary>
		/// The most recent logic interval.
		/// </summary>
		public static TimeSpan LastLogicInterval
		{
			get;
			private set;
		}

		/// <summary>
		/// The most recent rendering interval.
		/// </summary>
		public static TimeSpan LastRenderInterval
		{
			get;
			private set;
		}

		/// <summary>
		/// The accumulative total time spent in the game.
		/// </summary>
		public static TimeSpan TotalTime
		{
			get;
			private set;
		}
	}
}
