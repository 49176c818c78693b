/*
 * Packed sequential struct for a MIDI input device's capabilities, holding mid, pid, the driver
 * version, an inline 32-character name and a support word.
 */
using System.Runtime.InteropServices;

namespace Sanford.Multimedia.Midi
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MidiInCaps
	{
		public short mid;

		public short pid;

		public int driverVersion;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string name;

		public int support;
	}
}
