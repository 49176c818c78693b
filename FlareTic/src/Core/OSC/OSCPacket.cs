/*
 * Decodes OSC 1.0 packets from bytes. Unpack wraps the data in an OSCReader and uses its first
 * byte to hand it to the bundle or message reader, which pull big-endian atoms in order. Each
 * reader moves a position forward through a fixed range, and bundle elements get sub-readers
 * bounded to their declared size, so a nested packet cannot read into the next one. Every read
 * checks the remaining length first and throws FormatException rather than read past the range.
 */
using System;
using System.Text;

namespace FlareTic.Core.OSC
{
    /// <summary>
    /// An OSC 1.0 packet: an OSCMessage or an OSCBundle.
    /// </summary>
    public abstract class OSCPacket
    {
        /// <summary>
        /// Decodes one packet: a bundle when the data starts with "#bundle", a message otherwise.
        /// Throws FormatException when the data is truncated or malformed.
        /// </summary>
        public static OSCPacket Unpack(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            return Unpack(new OSCReader(data, 0, data.Length));
        }

        internal static OSCPacket Unpack(OSCReader reader)
        {
            // Empty input fails here with FormatException, through PeekByte's length check.
            if (reader.PeekByte() == (byte)'#')
                return OSCBundle.Read(reader);
            return OSCMessage.Read(reader);
        }
    }

    /// <summary>
    /// Reads big-endian OSC atoms from a range of a byte array; strings and blobs are padded to 4
    /// bytes.
    /// </summary>
    internal class OSCReader
    {
        private readonly byte[] data;
        private readonly int end;
        private int position;

        public OSCReader(byte[] data, int start, int end)
        {
            this.data = data;
            this.position = start;
            this.end = end;
        }

        public bool AtEnd
        {
            get { return position >= end; }
        }

        public byte PeekByte()
        {
            Require(1);
            return data[position];
        }

        public int ReadInt32()
        {
            Require(4);
            // Most significant byte first: bytes 0, 0, 1, 2 give 258.
            int value = (data[position] << 24) | (data[position + 1] << 16) | (data[position + 2] << 8) | data[position + 3];
            position += 4;
            return value;
        }

        public long ReadInt64()
        {
            // The cast through uint stops sign extension; a low word of -1 would otherwise set all
            // 64 bits when or-ed in.
            long high = (uint)ReadInt32();
            long low = (uint)ReadInt32();
            return (high << 32) | low;
        }

        public float ReadFloat()
        {
            // GetBytes and ToSingle use the same machine byte order, so the int's bits pass
            // unchanged into the float.
            return BitConverter.ToSingle(BitConverter.GetBytes(ReadInt32()), 0);
        }

        public double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble(ReadInt64());
        }

        public string ReadString()
        {
            int terminator = Array.IndexOf(data, (byte)0, position, end - position);
            if (terminator < 0)
                throw new FormatException("OSC string is not terminated");
            string value = Encoding.UTF8.GetString(data, position, terminator - position);
            // Skips the text, its zero terminator and the padding to a multiple of 4: "abc" takes
            // 4 bytes and "abcd" takes 8, and missing padding throws.
            Skip(Padded(terminator - position + 1));
            return value;
        }

        public byte[] ReadBlob()
        {
            int length = ReadInt32();
            if (length < 0)
                throw new FormatException("OSC blob has a negative size");
            Require(length);
            var blob = new byte[length];
            Buffer.BlockCopy(data, position, blob, 0, length);
            Skip(Padded(length));
            return blob;
        }

        /// <summary>
        /// Returns a reader over the next count bytes and moves past them.
        /// </summary>
        public OSCReader ReadElement(int count)
        {
            if (count < 0)
                throw new FormatException("OSC bundle element has a negative size");
            Require(count);
            // The sub-reader shares the array but ends after count bytes, while this reader jumps
            // past the whole element.
            var element = new OSCReader(data, position, position + count);
            position += count;
            return element;
        }

        private void Skip(int count)
        {
            Require(count);
            position += count;
        }

        private void Require(int count)
        {
            // Compares count with the bytes left rather than position + count, which stays correct
            // even for a very large count.
            if (count > end - position)
                throw new FormatException("OSC packet is truncated");
        }

        private static int Padded(int length)
        {
            // Rounds up to a multiple of 4: 5 gives 8, while 8 and 0 stay unchanged.
            return (length + 3) & ~3;
        }
    }
}
