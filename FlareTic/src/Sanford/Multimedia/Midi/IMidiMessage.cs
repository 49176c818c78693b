namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// Specifies MIDI message types.
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// Indicates a Channel message.
		/// </summary>
		Channel,

		/// <summary>
		/// Indicates a System Exclusive message.
		/// </summary>
		SystemExclusive,

		/// <summary>
		/// Indicates a System Common message.
		/// </summary>
		SystemCommon,

		/// <summary>
		/// Indicates a System Realtime message.
		/// </summary>
		SystemRealtime,

		/// <summary>
		/// Indicates a Meta message.
		/// </summary>
		Meta
	}

	/// <summary>
	/// Defines a MIDI message.
	/// </summary>
	public interface IMidiMessage
	{
		/// <summary>
		/// Gets the status value for the MIDI message.
		/// </summary>
		int Status { get; }

		/// <summary>
		/// Gets all the bytes that make up the message.
		/// </summary>
		/// <returns>All the bytes that make up the message.</returns>
		byte[] GetBytes();

		/// <summary>
		/// Gets the MessageType associated with this message.
		/// </summary>
		MessageType MessageType { get; }
	}
}
