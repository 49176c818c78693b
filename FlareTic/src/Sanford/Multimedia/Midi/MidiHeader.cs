/*
 * Packed sequential struct laid out as a MIDI buffer header for native calls, holding a data
 * pointer, lengths, user and flag words, a next pointer and four inline reserved ints.
 */
using System;
using System.Runtime.InteropServices;

namespace Sanford.Multimedia.Midi
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	internal struct MidiHeader
	{
		public IntPtr data;
		public int bufferLength;
		public int bytesRecorded;
		public int user;
		public int flags;
		public IntPtr next;
		public int reserved;
		public int offset;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] reservedArray;
	}
}
