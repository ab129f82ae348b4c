/*
 * Reads a fixed-size block from a stream and decodes big-endian unsigned integers of up to four
 * bytes from byte arrays. An offset moves past each decoded value, so callers can parse
 * consecutive fields in order.
 */
using System;
using System.IO;

public class CStreamHelper
{
	public CStreamHelper()
    {
    }

    public static byte[] ReadStream(Stream stream, uint count)
    {
        // The buffer has exactly count bytes. Read is called until they are all filled or the
        // stream ends, and any bytes past the end stay zero.
        byte[] buffer = new byte[count];
        try
        {
            int read = 0, got;
            while (read < (int)count && (got = stream.Read(buffer, read, (int)count - read)) > 0)
                read += got;
        }
        catch (IOException)
        {
            throw;
        }
        return buffer;
    }

    public static uint ParseUint(byte[] buffer, int uintLengthInBytes)
    {
        int offset = 0;
        return ParseUint(buffer, uintLengthInBytes, ref offset);
    }

    public static uint ParseUint(byte[] buffer, int uintLengthInBytes, ref int offset)
    {
        uint value = 0;

        if (uintLengthInBytes > sizeof(uint))
        {
            throw new ArgumentException(String.Format("Function can only be used to parse up to {0} bytes from the buffer", sizeof(uint))); 
        }

        if ((buffer.Length - offset) < uintLengthInBytes)
        {
            throw new ArgumentException(String.Format("buffer is not long enough to extract {0} bytes at offset {1}", sizeof(uint), offset)); 
        }

        // Big-endian: the last byte gets shift 0. With bytes 0x01,0x02 and length 2 the result is
        // 0x0102 (258) and offset moves on by 2. A length of 0 returns 0 and leaves offset
        // unchanged.
        for (int index = offset + uintLengthInBytes - 1, shift = 0; index >= offset; --index, ++shift)
        {
            value |= ((uint)(buffer[index] << (8 * shift)));
        }

        offset += uintLengthInBytes;

        return value;
    }
}
