namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// Implicit values: Tick 0xF9, Start 0xFA, Continue 0xFB, Stop 0xFC, Reset 0xFF.
	/// </summary>
	public enum SysRealtimeType
	{
		/// <summary>
		/// Timing clock.
		/// </summary>
		Clock = 0xF8,

		/// <summary>
		/// Undefined.
		/// </summary>
		Tick,

		/// <summary>
		/// Start.
		/// </summary>
		Start,

		/// <summary>
		/// Continue.
		/// </summary>
		Continue,

		/// <summary>
		/// Stop.
		/// </summary>
		Stop,

		/// <summary>
		/// Undefined.
		/// </summary>
		ActiveSense = 0xFE,

		/// <summary>
		/// System reset.
		/// </summary>
		Reset
	}
}
