/*
 * Loads a whole file or a supplied array into memory and walks it as chunks, each an 8-byte header
 * (a big-endian 4-byte ID and then a 4-byte size) followed by data that is padded to an even
 * offset. One read cursor is shared by every method: GetChunkHeader advances it, ParseFile resets
 * it to zero, and FindU32/FindR32 scan from zero and then put it back. Call OpenFile or
 * OpenFromMemory before parsing or searching. ParseFile passes what it reads to virtual hooks,
 * which subclasses override to accept the file and handle each chunk.
 */
using System.IO;
using UnityEngine;

public class IFFReader
{
	private byte [] m_Buffer;
	private int m_iCursor;
	private int m_FileSize;
    public IFFReader()
	{
		m_iCursor = 0;
		m_FileSize = 0;
	}

	/// <summary>
	/// Reads eight bytes at the cursor and moves the cursor past them. For example, bytes 46 4F 52
	/// 4D give the ID 0x464F524D. It always returns true.
	/// </summary>
	protected bool GetChunkHeader(out uint chunkID, out uint chunkSize)
	{
		uint v1 = m_Buffer[m_iCursor]; m_iCursor++;
		uint v2 = m_Buffer[m_iCursor]; m_iCursor++;
		uint v3 = m_Buffer[m_iCursor]; m_iCursor++;
		uint v4 = m_Buffer[m_iCursor]; m_iCursor++;

		uint v5 = m_Buffer[m_iCursor]; m_iCursor++;
		uint v6 = m_Buffer[m_iCursor]; m_iCursor++;
		uint v7 = m_Buffer[m_iCursor]; m_iCursor++;
		uint v8 = m_Buffer[m_iCursor]; m_iCursor++;

		chunkID = ((v1 << 24) | (v2 << 16) | (v3 << 8) | (v4));
		chunkSize = (v5 << 24) | (v6 << 16) | (v7 << 8) | (v8);
		return true;
	}

	protected int GetCursor()
	{
		return m_iCursor;
	}

	protected void SetCursor (int iCursor)
	{
		m_iCursor = iCursor;
	}
    public void GetPascalString(out string pstrDest, int maxChars)
	{
		int pos;
		pos = m_iCursor;
		pstrDest = string.Empty;
		// Stops at the end of the data, the first byte below 32 or after maxChars bytes. The cursor
		// is never advanced, so repeated calls read the same text.
		while(pos < m_FileSize && m_Buffer[pos] >= 32 && (--maxChars >= 0))
		{
			pstrDest += (char)m_Buffer[pos];
			pos++;
		}
	}



	/// <summary>
	/// Uses numBytes, not the array length, as the end of the data. The cursor is left where it
	/// was, and ParseFile resets it itself.
	/// </summary>
	public bool OpenFromMemory(byte [] aMemory,int numBytes)
	{
		if(null == aMemory ){return false;}
		m_Buffer = aMemory;
		m_FileSize = numBytes;
		return true;
	}

    public bool OpenFile(string pszFileName)
	{
		m_iCursor = 0;

        // A name that starts with '/' is used as an absolute path. Any other name is taken
        // relative to Application.persistentDataPath.
        string PATH = (pszFileName[0] == '/') ? string.Empty : Application.persistentDataPath + "/";
        try {
			FileStream itemFS = new FileStream(PATH + pszFileName, FileMode.Open);

			m_FileSize = (int)itemFS.Length;
			m_Buffer = new byte [m_FileSize];
			itemFS.Read(m_Buffer,0,m_FileSize);
			itemFS.Close();

			return true;
        } catch (System.Exception  )
		{
		}
		// Any exception from opening or reading the file ends up here and returns false.
		return false;
	}

	/// <summary>
	/// Scans chunk headers from offset 0 to the end of the data and restores the caller's cursor
	/// afterwards; false when the tag is absent.
	/// </summary>
	public bool FindU32(uint chunkID, out uint rValue)
	{
		bool bfound = false;
		int iStart = m_iCursor;
		m_iCursor = 0;
		rValue = 0;
		while(!bfound && (m_iCursor < m_FileSize))
		{
			uint chunkId,chunkSize;
			this.GetChunkHeader(out chunkId,out chunkSize);
			if ( chunkID == chunkId)
			{
				// The MEMFile starts at the chunk's data, just past the header. Its limit is the
				// end of the whole buffer, not the end of the chunk.
				MEMFile rFile = new MEMFile(m_Buffer, (uint)m_FileSize,(uint)m_iCursor);
				rValue = rFile.ReadU32();
				bfound = true;
				break;
			}
			else
			{
				// Skips the chunk and its odd-byte padding, as ParseFile does.
				m_iCursor += (int)chunkSize;
				m_iCursor += (m_iCursor & 1);
			}
		}
		m_iCursor = iStart;
		return bfound;
	}

	/// <summary>
	/// Works like FindU32, but reads the chunk's first value with ReadR32.
	/// </summary>
	public bool FindR32(uint chunkID, out float rValue)
	{
		bool bfound = false;
		int iStart = m_iCursor;
		m_iCursor = 0;
		rValue = 0;
		while(!bfound && (m_iCursor < m_FileSize))
		{
			uint chunkId,chunkSize;
			this.GetChunkHeader(out chunkId,out chunkSize);
			if ( chunkID == chunkId)
			{
				MEMFile rFile = new MEMFile(m_Buffer, (uint)m_FileSize,(uint)m_iCursor);
				rValue = rFile.ReadR32();
				bfound = true;
				break;
			}
			else
			{
				m_iCursor += (int)chunkSize;
				m_iCursor += (m_iCursor & 1);
			}
		}
		m_iCursor = iStart;
		return bfound;
	}

	public virtual bool ParseFile()
	{
		uint chunkId,chunkSize;

		m_iCursor = 0;
		if ( true == this.isStandardIFF())
		{
			// This branch reads only the outer header and the 4-byte form type. No chunk is passed
			// to OnChunck.
			this.GetChunkHeader(out chunkId,out chunkSize);

			uint v1 = m_Buffer[m_iCursor]; m_iCursor++;
			uint v2 = m_Buffer[m_iCursor]; m_iCursor++;
			uint v3 = m_Buffer[m_iCursor]; m_iCursor++;
			uint v4 = m_Buffer[m_iCursor]; m_iCursor++;
			uint typeID = ((v1 << 24) | (v2 << 16) | (v3 << 8) | (v4));

			bool st = this.OnSetFileType(typeID);
			return st && (chunkId == 0x464F524Du /* 'FORM' */);
		}
		else
		{
			// OnVerifyFile may read a prefix through rFile. Chunk scanning then starts wherever
			// that MEMFile's pointer stops.
			MEMFile rFile = new MEMFile(m_Buffer, (uint)m_FileSize,(uint)m_iCursor);
			if(false == this.OnVerifyFile(rFile))
			{
				return false;
			}
			m_iCursor = rFile.GetFilePointer();
			bool bResult = true;
			while(bResult && ((m_iCursor) < m_FileSize))		// It is possible to pad the file past its actual length.
			{
				if(this.GetChunkHeader(out chunkId,out chunkSize))
				{
					// The limit passed here is the chunk's end offset, cursor plus size. For
					// example, a header at offset 0 with size 5 gives data from 8 to 13, and the
					// cursor then moves to 13 and is padded to 14.
					MEMFile chunkData = new MEMFile(m_Buffer, (uint)(m_iCursor + (long)chunkSize),(uint)m_iCursor);
					// A false return stops the loop, but OnFileEnd is still called and its result
					// is returned.
					bResult = this.OnChunck(chunkId ,chunkSize,chunkData );
					m_iCursor += (int)chunkSize;
					if(0 != (m_iCursor & 1))
					{
						m_iCursor += 1;		// Bump to the next 16 bit alignment if thats the case.
					}
				}
			}
			return this.OnFileEnd();
		}
	}

	/// <summary>
	/// The default hooks accept every file, type and chunk. The default OnChunck has a FORM case
	/// that does nothing.
	/// </summary>
	public virtual bool OnVerifyFile(MEMFile rFile)
	{
		return true;
	}
	public virtual bool OnSetFileType(uint typeID)
	{
		return true;
	}
	public virtual bool OnChunck(uint chunkID, uint size, MEMFile rFile)
	{

		switch(chunkID)
		{
			case 0x464F524Du: // 'FORM'
				break;
		}
		return true;
	}
	public virtual bool OnFileEnd()
	{
		return true;
	}
	public virtual bool isStandardIFF()
	{
		return true;
	}
}
