/*
 * Writes a big-endian chunked file under Application.persistentDataPath. The writer tracks its own
 * position and the highest position reached next to the FileStream. BeginChunk writes an ID and a
 * size of zero and pushes where the data starts. EndChunk pops that entry, pads the data with zero
 * bytes to a 4-byte boundary, seeks back to write the real size, and then returns to the end.
 * Because entries live on a stack, chunks can nest, and each BeginChunk must be closed by one
 * EndChunk in reverse order. Open must succeed before any write, and the WriteC* helpers wrap one
 * value in a chunk of its own.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class IFFWriter
{
	private struct sChunkInfo
	{
		public uint chunkID;
		public int startOffset;
	}

    private bool        m_bflagOpen;
    private FileStream  m_file ;
    private int         m_nFilePosition;
    private int         m_nFileLength;
    /// <summary>
    /// Each entry is the data offset of a chunk that has been begun but not yet ended, with the
    /// innermost chunk last.
    /// </summary>
    private List<sChunkInfo> m_aChunkStack = new List<sChunkInfo>(); 
    public  IFFWriter()
    {
        m_file = null;
        m_bflagOpen = false;
        m_nFilePosition = 0;
        m_nFileLength = 0;
    }
    //--------------------------------------------------
    public bool Open(string fileName)
    {
        m_bflagOpen = false;
        m_nFilePosition = 0;
        m_nFileLength = 0;
        m_file = null;
        string PATH = Application.persistentDataPath + "/";
        try
        {
            // FileMode.Create replaces an existing file with an empty one. On any exception, Open
            // returns false and m_file stays null.
            m_file = new FileStream(PATH + fileName, FileMode.Create);
            m_bflagOpen = true;
        }
        catch (System.Exception )
        {
        }
        return m_bflagOpen;
    }
    //--------------------------------------------------
	public void Close()
    {
		m_file.Close();
    }
    //--------------------------------------------------
    public bool isOpen() 
    { 
        return m_bflagOpen; 
    }
    //--------------------------------------------------
    public int GetFileLength()
    {
        return m_nFileLength;
    }
    //--------------------------------------------------
    public int GetPosition()
    {
        return m_nFilePosition;
    }
    //--------------------------------------------------
    public void SetPosition(int nPosition)
    {
		// Moves the stream and the tracked position together, so later writes and GetPosition
		// agree.
		m_file.Seek(nPosition, SeekOrigin.Begin);
        m_nFilePosition = nPosition;
    }
    //--------------------------------------------------
    public void WriteU8(byte data)
    {
		m_file.WriteByte(data);
		m_nFilePosition ++;
		// Keeps the largest position reached. Seeking back to write a chunk size therefore does
		// not shrink the reported length.
		m_nFileLength =  (m_nFilePosition > m_nFileLength)?m_nFilePosition:m_nFileLength ;
    }
    //--------------------------------------------------
    public void WriteU16(ushort data)
    {
		// High byte first. For example, 0x1234 is written as 12 34.
		m_file.WriteByte( (byte)((data>>8)&0xff));
		m_file.WriteByte( (byte)((data)&0xff));
		m_nFilePosition += 2;
		m_nFileLength =  (m_nFilePosition > m_nFileLength)?m_nFilePosition:m_nFileLength ;
    }
    //--------------------------------------------------
    public void WriteU32(uint data)
    {
		m_file.WriteByte( (byte)((data>>24)&0xff));
		m_file.WriteByte( (byte)((data>>16)&0xff));
		m_file.WriteByte( (byte)((data>> 8)&0xff));
		m_file.WriteByte( (byte)((data    )&0xff));
		m_nFilePosition +=4;
		m_nFileLength =  (m_nFilePosition > m_nFileLength)?m_nFilePosition:m_nFileLength ;
    }
    //--------------------------------------------------
    public void WriteU64(ulong data)
    {
		m_file.WriteByte( (byte)((data>>56)&0xff));
		m_file.WriteByte( (byte)((data>>48)&0xff));
		m_file.WriteByte( (byte)((data>>40)&0xff));
		m_file.WriteByte( (byte)((data>>32)&0xff));
		m_file.WriteByte( (byte)((data>>24)&0xff));
		m_file.WriteByte( (byte)((data>>16)&0xff));
		m_file.WriteByte( (byte)((data>> 8)&0xff));
		m_file.WriteByte( (byte)((data    )&0xff));
		m_nFilePosition +=8;
		m_nFileLength =  (m_nFilePosition > m_nFileLength)?m_nFilePosition:m_nFileLength ;
    }
    //--------------------------------------------------
    public void WriteR64(double data)
    {
        // Stores data in m_float and writes the m_int value of the same FloatBits64 as eight
        // big-endian bytes.
        FloatBits64 fdata;
        fdata = new FloatBits64();
        fdata.m_float = data;
        WriteU64(fdata.m_int);
    }

    public bool BeginChunk(uint chunkID)
    {
        if(isOpen())
        {
            WriteU32(chunkID);
            // This zero is a placeholder that EndChunk overwrites with the real size.
            WriteU32(0);

            sChunkInfo chunkInfo;
            chunkInfo = new sChunkInfo();
            chunkInfo.chunkID = chunkID;
            // Recorded after the 8-byte header, so it is the offset of the chunk's first data
            // byte.
            chunkInfo.startOffset = GetPosition();

            m_aChunkStack.Add(chunkInfo);
		}
		// Returns true even when the file is not open. In that case nothing is written or pushed.
		return true;
    }
    //--------------------------------------------------
    public bool EndChunk()
    {
        if( isOpen() && (m_aChunkStack.Count > 0) )
        {
            sChunkInfo chunkInfo = m_aChunkStack[m_aChunkStack.Count -1];
            m_aChunkStack.RemoveAt(m_aChunkStack.Count-1);

            // Rounds up to a multiple of 4. For example, position 13 becomes 16, and a start of 8
            // gives size 8. The padding is written as zero bytes, so the file holds the whole
            // declared size.
            int nFilePosition = (GetPosition()+3)&(~3);
            while (GetPosition() < nFilePosition) { this.WriteU8(0); }
            // The size covers the padding. A reader that skips this many bytes therefore lands on
            // the next header.
            int nChunkSize = (nFilePosition - chunkInfo.startOffset);

            // The size field is the 4 bytes just before the data start. For a chunk whose data
            // starts at 8, the size goes at offset 4.
            this.SetPosition(chunkInfo.startOffset-4);

            this.WriteU32((uint)nChunkSize);
            // Goes back to the padded end, so the next write follows this chunk.
            this.SetPosition(nFilePosition);
        }
		return true;
    }
    //--------------------------------------------------
    public void WriteCU32(uint chunkiD, uint data)
    {
        this.BeginChunk(chunkiD);
        this.WriteU32(data);
        this.EndChunk();
    }
    //--------------------------------------------------
    public void WriteCU64(uint chunkiD,ulong data)
    {
        this.BeginChunk(chunkiD);
        this.WriteU64(data);
        this.EndChunk();
    }
    //--------------------------------------------------
    public void WriteCR64(uint chunkiD, double data)
    {
        this.BeginChunk(chunkiD);
        this.WriteR64(data);
        this.EndChunk();
    }

    //--------------------------------------------------
    public void WriteString(uint chunkID, string pString)
    {
        this.BeginChunk(chunkID);
        for(int i = 0; i < pString.Length; i++)
        {
            // Only the low 8 bits of each char are written. For example, "AB" becomes 41 42
            // followed by the terminating 00, which is 3 bytes and is padded to 4 by EndChunk.
            this.WriteU8((byte)pString[i]);
        }
        this.WriteU8(0);
        this.EndChunk();
    }
};
