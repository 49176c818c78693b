namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// Specifies Channel commands.
	/// </summary>
	public enum ChannelCommand
	{
		/// <summary>
		/// Note off command.
		/// </summary>
		NoteOff = 0x80,

		/// <summary>
		/// Note on command.
		/// </summary>
		NoteOn = 0x90,

		/// <summary>
		/// Poly pressure command.
		/// </summary>
		PolyPressure = 0xA0,

		/// <summary>
		/// Controller command.
		/// </summary>
		Controller = 0xB0,

		/// <summary>
		/// Program change command.
		/// </summary>
		ProgramChange = 0xC0,

		/// <summary>
		/// Channel pressure command.
		/// </summary>
		ChannelPressure = 0xD0,

		/// <summary>
		/// Pitch wheel command.
		/// </summary>
		PitchWheel = 0xE0
	}
}
