/*
 * Reads fixed-size numbers, booleans and zero-padded UTF-8 strings from a byte array through a
 * shared cursor, and offers bit helpers on uint values. Each Read method copies its bytes,
 * converts them with BitConverter (so byte order is the host's), then advances startIndex by the
 * matching size constant. Fields must be read in the same order they were written. If the array is
 * too short, indexing throws before the cursor moves.
 */
using System;
using System.Text;

public static class ByteUtil {

    public const int BYTE_LEN = 1;
    public const int USHORT_LEN = 2;
    public const int UINT_LEN = 4;
    public const int LONG_LEN = 8;
    public const int FLOAT_LEN = 4;
    public const int INT_LEN = 4;
    public const int SHORT_LEN = 2;

    public static bool GetBit(uint value, int index) {
        // ORing in the bit leaves the value unchanged only if that bit was already set; e.g. value
        // 5, index 2: 5|4 = 5 gives true, while index 1: 5|2 = 7 gives false.
        return (value | 1u << index) == value;
    }

    public static uint SetBit(uint value, int index, bool boolean) {
        uint setValue;
        if (boolean)
        {
            // uint | int promotes to long, so the cast back to uint is needed; the low 32 bits
            // still hold value with the bit set.
            setValue = (uint)(value | (1 << index));
        }
        else
        {
            setValue = value & ~(1u << index);
        }
        return setValue;
    }

    /// <summary>
    /// Bits come out least significant first; e.g. value 6, length 3 gives [false, true, true].
    /// Lengths past 32 just yield trailing false.
    /// </summary>
    public static bool[] ToBitArray(uint value, int length) {
        bool[] arr = new bool[length];
        for (int i = 0; i < length; i++) {
            arr[i] = (value & 1) == 1;
            value = value >> 1;
        }
        return arr;
    }

    public static int ReadSignedInt(byte[] bytes, ref int startIndex)
    {
        byte[] retBytes = new byte[INT_LEN];
        for (int i = 0; i < INT_LEN; i++)
        {
            retBytes[i] = bytes[startIndex + i];
        }
        startIndex += INT_LEN;

        return BitConverter.ToInt32(retBytes, 0);
    }

    public static byte ReadUnsignedByte(byte[] bytes, ref int startIndex)
    {
        byte retBytes = bytes[startIndex];
        startIndex += BYTE_LEN;
        return retBytes;
    }

    public static bool ReadBoolean(byte[] bytes, ref int startIndex)
    {
        byte retBytes = bytes[startIndex];
        startIndex += BYTE_LEN;
        return Convert.ToBoolean(retBytes);
    }

    public static uint ReadUnsignedShort(byte[] bytes, ref int startIndex)
    {
        byte[] retBytes = new byte[USHORT_LEN];
        for (int i = 0; i < USHORT_LEN; i++)
        {
            retBytes[i] = bytes[startIndex + i];
        }
        startIndex += USHORT_LEN;
        // The 16-bit result is widened to uint, but only two bytes are consumed.
        return BitConverter.ToUInt16(retBytes, 0);

    }

    public static uint ReadUnsignedInt(byte[] bytes, ref int startIndex) {
        byte[] retBytes = new byte[UINT_LEN];
        for (int i = 0; i < UINT_LEN; i++) {
            retBytes[i] = bytes[startIndex + i];
        }
        startIndex += UINT_LEN;
        return BitConverter.ToUInt32(retBytes, 0);
    }

    public static int ReadSignedShort(byte[] bytes, ref int startIndex)
    {
        byte[] retBytes = new byte[SHORT_LEN];
        for (int i = 0; i < SHORT_LEN; i++)
        {
            retBytes[i] = bytes[startIndex + i];
        }
        startIndex += SHORT_LEN;
        return BitConverter.ToInt16(retBytes, 0);
    }

    public static float ReadFloat(byte[] bytes, ref int startIndex)
    {
        byte[] retBytes = new byte[FLOAT_LEN];
        for (int i = 0; i < FLOAT_LEN; i++)
        {
            retBytes[i] = bytes[startIndex+i];
        }
        startIndex += FLOAT_LEN;

        return BitConverter.ToSingle(retBytes,0);
        
    }

    /// <summary>
    /// Reads a fixed-width field of length bytes and drops only trailing zero bytes, keeping any
    /// zero in the middle; e.g. "abc" plus five zeros with length 8 gives "abc" and advances the
    /// cursor by 8. An all-zero field yields an empty string.
    /// </summary>
    public static string ReadUTFByte(byte[] bytes, int length, ref int startIndex) {
        byte[] retBytes = new byte[length];
        for (int i = 0; i < length; i++) {
            retBytes[i] = bytes[startIndex + i];
        }
        //去掉后面的空值
        int space = 0;
        for (int i = retBytes.Length - 1; i >= 0; i--) {
            if (retBytes[i] == 0) {
                space++;
            }
            else {
                break;
            }
        }
        startIndex += length;
        return Encoding.UTF8.GetString(retBytes, 0, retBytes.Length-space);
    }
}
