/// <summary>
/// A read cursor over a byte buffer, ending at m_End. Reads are big-endian, matching IFFWriter. A
/// read past the end gives 0 and leaves the cursor at the end.
/// </summary>
public class MEMFile
{
    private byte[] m_Buffer;
    private uint m_End;
    private uint m_Position;

    public MEMFile(byte[] buffer, uint end, uint position)
    {
        m_Buffer = buffer;
        m_End = (end > (uint)buffer.Length) ? (uint)buffer.Length : end;
        m_Position = position;
    }

    public int GetFilePointer()
    {
        return (int)m_Position;
    }

    private uint ReadByte()
    {
        if (m_Position >= m_End)
        {
            return 0;
        }
        return m_Buffer[m_Position++];
    }

    public uint ReadU32()
    {
        uint v = ReadByte() << 24;
        v |= ReadByte() << 16;
        v |= ReadByte() << 8;
        return v | ReadByte();
    }

    public float ReadR32()
    {
        return System.BitConverter.Int32BitsToSingle((int)ReadU32());
    }

    public sbyte ReadS8()
    {
        return (sbyte)ReadByte();
    }

    /// <summary>
    /// Reads up to the NUL (which is consumed) or maxChars characters.
    /// </summary>
    public void ReadString(out string s, int maxChars)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        while (sb.Length < maxChars && m_Position < m_End)
        {
            uint c = ReadByte();
            if (c == 0)
            {
                break;
            }
            sb.Append((char)c);
        }
        s = sb.ToString();
    }
}
