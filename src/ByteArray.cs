using System;
using System.Text;

/// <summary>
/// Reads the binary tables that LocalStaticData parses: ints and longs big-endian, strings as a
/// 16-bit big-endian byte length followed by that many UTF-8 bytes.
/// </summary>
public class ByteArray
{
    private readonly byte[] buffer;
    private int position;

    public ByteArray(byte[] bytes)
    {
        buffer = bytes;
    }

    private long readBigEndian(int size)
    {
        // Reading past the end throws, as a truncated file cannot be parsed further.
        if (position + size > buffer.Length)
        {
            throw new IndexOutOfRangeException("ByteArray: " + size + " bytes needed at " + position + " of " + buffer.Length);
        }
        long value = 0;
        for (int i = 0; i < size; i++)
        {
            value = (value << 8) | buffer[position++];
        }
        return value;
    }

    public int readInt()
    {
        return (int)readBigEndian(4);
    }

    public long readLong()
    {
        return readBigEndian(8);
    }

    public string readUTF()
    {
        int length = (int)readBigEndian(2);
        if (position + length > buffer.Length)
        {
            throw new IndexOutOfRangeException("ByteArray: " + length + " bytes needed at " + position + " of " + buffer.Length);
        }
        string s = Encoding.UTF8.GetString(buffer, position, length);
        position += length;
        return s;
    }
}
