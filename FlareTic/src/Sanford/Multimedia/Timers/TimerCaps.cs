/*
 * Packed struct that receives a timer's minimum and maximum period.
 */
using System.Runtime.InteropServices;

namespace Sanford.Multimedia.Timers
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
	public struct TimerCaps
	{
		public int periodMin;

		public int periodMax;
	}
}
