/*
 * Thin wrappers that turn strings to and from UTF-8 bytes and read fixed-size numbers from a byte
 * array at an offset. BinaryPrimitives reads them little endian, so results do not depend on the
 * host's byte order. Each reader throws if fewer bytes than its size remain after startIndex.
 */
using System;
using System.Buffers.Binary;
using System.Text;

namespace Utility
{
    /// <summary>
    /// Strings as UTF-8; numbers little endian, as BinaryWriter writes them.
    /// </summary>
    public static class Converter
    {
        public static byte[] GetBytes(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }

        public static string GetString(byte[] value, int startIndex, int length)
        {
            return Encoding.UTF8.GetString(value, startIndex, length);
        }

        public static char GetChar(byte[] value, int startIndex)
        {
            // A char is one UTF-16 code unit of two bytes, low byte first: bytes 0x41 and 0x00
            // give 'A'.
            return (char)BinaryPrimitives.ReadUInt16LittleEndian(value.AsSpan(startIndex));
        }

        public static short GetInt16(byte[] value, int startIndex)
        {
            return BinaryPrimitives.ReadInt16LittleEndian(value.AsSpan(startIndex));
        }

        public static int GetInt32(byte[] value, int startIndex)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(value.AsSpan(startIndex));
        }

        public static long GetInt64(byte[] value, int startIndex)
        {
            return BinaryPrimitives.ReadInt64LittleEndian(value.AsSpan(startIndex));
        }

        public static float GetSingle(byte[] value, int startIndex)
        {
            return BinaryPrimitives.ReadSingleLittleEndian(value.AsSpan(startIndex));
        }

        public static double GetDouble(byte[] value, int startIndex)
        {
            return BinaryPrimitives.ReadDoubleLittleEndian(value.AsSpan(startIndex));
        }
    }
}
