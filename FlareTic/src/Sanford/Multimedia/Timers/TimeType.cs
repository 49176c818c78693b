namespace Sanford.Multimedia.Timers
{
	/// <summary>
	/// Each value is one bit; none is 0, so default(TimeType) matches no member.
	/// </summary>
	public enum TimeType
	{
		/// <summary>
		/// Milliseconds.
		/// </summary>
		Milliseconds = 0x0001,

		/// <summary>
		/// Samples.
		/// </summary>
		Samples = 0x0002,

		/// <summary>
		/// Bytes.
		/// </summary>
		Bytes = 0x0004,

		/// <summary>
		/// SMPTE.
		/// </summary>
		Smpte = 0x0008,

		/// <summary>
		/// MIDI.
		/// </summary>
		Midi = 0x0010,

		/// <summary>
		/// Ticks.
		/// </summary>
		Ticks = 0x0020
	}
}
