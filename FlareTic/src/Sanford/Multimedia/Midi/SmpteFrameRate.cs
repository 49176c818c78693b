namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// Values equal frames per second; 29.97 drop-frame is stored as 29.
	/// </summary>
	public enum SmpteFrameRate
	{
		/// <summary>
		/// 24 frames per second.
		/// </summary>
		Smpte24 = 24,

		/// <summary>
		/// 25 frames per second.
		/// </summary>
		Smpte25 = 25,

		/// <summary>
		/// 29.97 frames per second.
		/// </summary>
		Smpte30Drop = 29,

		/// <summary>
		/// 30 frames per second.
		/// </summary>
		Smpte30 = 30,
	}
}
