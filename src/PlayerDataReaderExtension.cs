/*
 * Reads typed values from a byte array at a cursor passed by ref, advancing it by each value's
 * size so calls can be chained field by field. Ints and lengths use 7-bit variable-length encoding
 * except in the Normal variants, which read a fixed four bytes; fixed-width numbers go through
 * Converter. Two readers work on a BinaryReader instead, and WriteString writes a fixed four-byte
 * length prefix, the layout ReadStringNormal reads back.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Utility;

public static class PlayerDataReaderExtension
{
    #region System.IO.BinaryReader Extensions

    public static float ReadSingle(this byte[] dataRowBytes, ref int startIndex)
    {
        float v = Converter.GetSingle(dataRowBytes, startIndex);
        startIndex += 4;
        return v;
    }

    public static int ReadInt32(this byte[] dataRowBytes, ref int startIndex)
    {
        // Reads the variable-length form, 1 to 5 bytes; data written with BinaryWriter.Write(int)
        // must be read with ReadInt32Normal instead, as WeaponData does.
        return Read7BitEncodedInt32(dataRowBytes, ref startIndex);
    }
    public static int ReadInt32Normal(this byte[] dataRowBytes, ref int startIndex)
    {
        int v = Converter.GetInt32(dataRowBytes, startIndex);
        startIndex += 4;
        return v;
    }
    public static long ReadInt64(this byte[] dataRowBytes, ref int startIndex)
    {
        long v = Converter.GetInt64(dataRowBytes, startIndex);
        startIndex += 8;
        return v;
    }

    public static Int16 ReadShort(this byte[] dataRowBytes, ref int startIndex)
    {
        Int16 v = Converter.GetInt16(dataRowBytes, startIndex);
        startIndex += 2;
        return v;
    }

    public static byte ReadByte(this byte[] dataRowBytes, ref int startIndex)
    {
        // Indexing past the end throws, which DefaultPlayerDataHelper.Load catches as a failed
        // load.
        byte v = dataRowBytes[startIndex];
        startIndex++;
        return v;
    }

    public static char ReadChar(this byte[] dataRowBytes, ref int startIndex)
    {
        char v = Converter.GetChar(dataRowBytes, startIndex);
        startIndex += 2;
        return v;
    }

    public static double ReadDouble(this byte[] dataRowBytes, ref int startIndex)
    {
        double v = Converter.GetDouble(dataRowBytes, startIndex);
        startIndex += 8;
        return v;
    }

    public static float[] ReadSingleArray(this byte[] dataRowBytes, ref int startIndex)
    {
        // The length prefix is variable-length, but each element is a fixed four-byte float.
        int length = Read7BitEncodedInt32(dataRowBytes, ref startIndex);
        float[] floatArray = new float[length];
        for (int i = 0; i < length; i++)
        {
            floatArray[i] = Converter.GetSingle(dataRowBytes, startIndex);
            startIndex += 4;
        }
        return floatArray;
    }

    public static int[] ReadInt32Array(this byte[] dataRowBytes, ref int startIndex)
    {
        // Both the count and every element use the variable-length encoding.
        int length = Read7BitEncodedInt32(dataRowBytes, ref startIndex);
        int[] intArray = new int[length];
        for (int i = 0; i < length; i++)
        {
            intArray[i] = Read7BitEncodedInt32(dataRowBytes, ref startIndex);
        }
        return intArray;
    }

    public static string[] ReadStringArray(this byte[] dataRowBytes, ref int startIndex)
    {
        int length = Read7BitEncodedInt32(dataRowBytes, ref startIndex);
        string[] stringArray = new string[length];
        for (int i = 0; i < length; i++)
        {
            // Each string carries its own variable-length byte count, so the cursor moves by
            // bytes, not characters.
            int stringLength = Read7BitEncodedInt32(dataRowBytes, ref startIndex);
            stringArray[i] = Converter.GetString(dataRowBytes, startIndex, stringLength);
            startIndex += stringLength;
        }
        return stringArray;
    }

    public static Color32 ReadColor32(this byte[] dataRowBytes, ref int startIndex)
    {
        // Bytes are taken in r, g, b, a order.
        Color32 value = new Color32(dataRowBytes[startIndex], dataRowBytes[startIndex + 1], dataRowBytes[startIndex + 2], dataRowBytes[startIndex + 3]);
        startIndex += 4;
        return value;
    }

    /// <summary>
    /// Reads eight bytes of ticks from the BinaryReader, not from a byte array.
    /// </summary>
    public static DateTime ReadDateTime(this BinaryReader binaryReader)
    {
        return new DateTime(binaryReader.ReadInt64());
    }

    public static Quaternion ReadQuaternion(this byte[] dataRowBytes, ref int startIndex)
    {
        // Components are read in x, y, z, w order from four consecutive floats.
        Quaternion value = new Quaternion(Converter.GetSingle(dataRowBytes, startIndex), Converter.GetSingle(dataRowBytes, startIndex + 4), Converter.GetSingle(dataRowBytes, startIndex + 8), Converter.GetSingle(dataRowBytes, startIndex + 12));
        startIndex += 16;
        return value;
    }

    public static Rect ReadRect(this BinaryReader binaryReader)
    {
        return new Rect(binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle());
    }

    public static Vector2 ReadVector2(this byte[] dataRowBytes, ref int startIndex)
    {
        Vector2 value = new Vector2(Converter.GetSingle(dataRowBytes, startIndex), Converter.GetSingle(dataRowBytes, startIndex + 4));
        startIndex += 8;
        return value;
    }

    public static Vector3 ReadVector3(this byte[] dataRowBytes, ref int startIndex)
    {
        Vector3 value = new Vector3(Converter.GetSingle(dataRowBytes, startIndex), Converter.GetSingle(dataRowBytes, startIndex + 4), Converter.GetSingle(dataRowBytes, startIndex + 8));
        startIndex += 12;
        return value;
    }

    public static Vector4 ReadVector4(this byte[] dataRowBytes, ref int startIndex)
    {
        Vector4 value = new Vector4(Converter.GetSingle(dataRowBytes, startIndex), Converter.GetSingle(dataRowBytes, startIndex + 4), Converter.GetSingle(dataRowBytes, startIndex + 8), Converter.GetSingle(dataRowBytes, startIndex + 12));
        startIndex += 16;
        return value;
    }

    public static string ReadString(this byte[] dataRowBytes, ref int startIndex)
    {
        int length = Read7BitEncodedInt32(dataRowBytes, ref startIndex);
        string value = Converter.GetString(dataRowBytes, startIndex, length);
        startIndex += length;
        return value;
    }
    public static string ReadStringNormal(this byte[] dataRowBytes, ref int startIndex)
    {
        int length = ReadInt32Normal(dataRowBytes, ref startIndex);
        string value = Converter.GetString(dataRowBytes, startIndex, length);
        startIndex += length;
        return value;
    }
    public static void WriteString(this BinaryWriter bw, string value)
    {
        byte[] strBytes = Converter.GetBytes(value);
        bw.Write(strBytes.Length);
        bw.Write(strBytes);
    }

    #endregion

    #region Helper Functions
    /// <summary>
    /// Little-endian base-128: each byte adds its low seven bits at the next 7-bit offset, and a
    /// set high bit means another byte follows. E.g. bytes 0xAC 0x02 give 0x2C | (0x02 &lt;&lt; 7)
    /// = 44 + 256 = 300 and advance the cursor by 2.
    /// </summary>
    public static int Read7BitEncodedInt32(this byte[] dataRowBytes, ref int startIndex)
    {
        int value = 0;
        int bitsRead = 0;
        byte currentByte;
        do
        {
            // An int must be complete after five bytes (35 bits), so a sixth continuation byte is
            // rejected.
            if (bitsRead >= 5 * 7)
            {
                throw new Exception("7 bit encoded int is invalid.");
            }

            currentByte = dataRowBytes[startIndex];
            value |= (currentByte & 0x7f) << bitsRead;

            bitsRead += 7;
            startIndex++;
        } while ((currentByte & 0x80) != 0);

        return value;
    }

    #endregion
}
