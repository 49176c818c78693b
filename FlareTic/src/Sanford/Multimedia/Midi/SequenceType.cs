namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// Ppqn is 0 and therefore the default; Smpte is 1.
	/// </summary>
	public enum SequenceType
	{
		/// <summary>
		/// Pulses Per Quarter Note format.
		/// </summary>
		Ppqn,

		/// <summary>
		/// Simple Music Production Table format.
		/// </summary>
		Smpte
	}
}
