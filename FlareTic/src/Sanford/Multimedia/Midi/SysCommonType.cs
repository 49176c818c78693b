namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// Members without a value count up: SongPositionPointer is 0xF2 and SongSelect is 0xF3.
	/// </summary>
	public enum SysCommonType
	{
		/// <summary>
		/// MIDI time code quarter frame.
		/// </summary>
		MidiTimeCode = 0xF1,

		/// <summary>
		/// Song position pointer.
		/// </summary>
		SongPositionPointer,

		/// <summary>
		/// Song select.
		/// </summary>
		SongSelect,

		/// <summary>
		/// Tune request.
		/// </summary>
		TuneRequest = 0xF6
	}
}
