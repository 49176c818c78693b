namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// Continuation uses 0xF7, the value the summary calls End Of Exclusive.
	/// </summary>
	public enum SysExType
	{
		/// <summary>
		/// System Exclusive.
		/// </summary>
		Start = 0xF0,

		/// <summary>
		/// End Of Exclusive.
		/// </summary>
		Continuation = 0xF7
	}
}
