using System;

namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// Defines a MIDI clock.
	/// </summary>
	public interface IClock
	{
		/// <summary>
		/// Occurs when the clock raises a tick.
		/// </summary>
		event EventHandler Tick;

		/// <summary>
		/// Occurs when the clock starts.
		/// </summary>
		event EventHandler Started;

		/// <summary>
		/// Occurs when the clock continues.
		/// </summary>
		event EventHandler Continued;

		/// <summary>
		/// Occurs when the clock stops.
		/// </summary>
		event EventHandler Stopped;

		/// <summary>
		/// Gets a value indicating whether the clock is running or not.
		/// </summary>
		bool IsRunning { get; }

		/// <summary>
		/// Gets the number of ticks that have occurred since the clock started
		/// running.
		/// </summary>
		int Ticks { get; }
	}
}
