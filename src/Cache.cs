/*
 * Keeps a fixed-size byte buffer that both builds outgoing messages and parses incoming ones.
 * Integers are written big-endian through IPAddress.HostToNetworkOrder and read back with
 * NetworkToHostOrder. Unread bytes occupy m_Buffer from m_nHead for m_nCount bytes, and m_nReadPos
 * walks through them. Incoming data goes through IsPacket to check a whole message is held,
 * BeginRead to take its 12-byte header, typed Read calls for the body, then ReadEnd and Make to
 * drop the message and slide the rest to the front. Outgoing data goes through BeginWrite, then
 * typed Write calls, then EndWrite, with m_nWriteCount totalling the body bytes.
 */
using UnityEngine;

/// <summary>
/// 简易流处理
/// </summary>
public class Cache{

	/// <summary>
	/// Backing storage; its length is m_nMax, fixed at construction, and no write grows it.
	/// </summary>
	public byte[]	m_Buffer;
	public int		m_nMax;

	/// <summary>
	/// Number of held bytes starting at m_nHead; writers also use it as the next write index, which
	/// matches the end of held data only while m_nHead is 0.
	/// </summary>
	public int		m_nCount;
	/// <summary>
	/// Offset of the first unconsumed byte; ReadEnd moves it forward and Make returns it to 0.
	/// </summary>
	public int		m_nHead;
	/// <summary>
	/// Absolute index of the next byte to read; every reader refuses to move it past m_nHead +
	/// m_nCount.
	/// </summary>
	public int		m_nReadPos;

    /// <summary>
    /// Set by BeginWrite to the offset just past the header it wrote.
    /// </summary>
    private int     m_nWriteLengthPos;
    /// <summary>
    /// Bytes added through the public Write methods since the last BeginWrite; header ints from
    /// BeginWrite go through _WriteInt and are not counted.
    /// </summary>
    public int      m_nWriteCount;
    /// <summary>
    /// All cursors start at 0, the same state ReSet restores.
    /// </summary>
    public Cache(int nMax)
	{

		m_Buffer		=	new byte[nMax];

		m_nMax			=	nMax;

		m_nCount		=	0;
		m_nHead			=	0;
		m_nReadPos		=	0;

        m_nWriteLengthPos = 0;
        m_nWriteCount = 0;
    }

	/// <summary>
	/// Empties the buffer logically by zeroing every cursor; the bytes stay in place until later
	/// writes overwrite them.
	/// </summary>
	public	void ReSet()
	{

		m_nCount		=	0;
		m_nHead			=	0;
		m_nReadPos		=	0;


        m_nWriteLengthPos = 0;
        m_nWriteCount = 0;
    }



	//	将m_Buffer中数据向前挪
	public	void Make()
	{

		// When nothing is held, just rewind all cursors so the whole buffer is free.
		if (m_nCount == 0)
		{

			m_nHead			=	0;
			m_nReadPos		=	0;


            m_nWriteLengthPos = 0;
            m_nWriteCount = 0;
        }
		else if (m_nHead > 0)
		{

			// Copies forward one byte at a time and zeroes the source; the destination i is always
			// below the source m_nHead + i, so no unread byte is overwritten before it is copied.
			// With m_nHead 10 and m_nCount 5, bytes 10..14 move to 0..4. m_nReadPos is not shifted
			// here.
			for (int i = 0; i < m_nCount; i++)
			{

				m_Buffer[i]					=	m_Buffer[m_nHead + i];
				m_Buffer[m_nHead + i]		=	0;
			}

			m_nHead			=	0;
		}

	}



    /// <summary>
    /// Produces an 8-byte header of main and sub command only, unlike the 12-byte length-first
    /// layout that BeginRead parses.
    /// </summary>
    public void BeginWrite( int nMainCmd, int nSubCmd )
    {
        m_nWriteCount   =   0;

        _WriteInt(nMainCmd);
        _WriteInt(nSubCmd);
        m_nWriteLengthPos = m_nCount;
    }

    /// <summary>
    /// Writes the 12-byte header (length, main command, sub command) in the order BeginRead reads
    /// it back; the caller supplies the length up front.
    /// </summary>
    public void BeginWrite(int nLenght ,int nMainCmd, int nSubCmd )
    {
        m_nWriteCount   =   0;

        _WriteInt(nLenght);
        _WriteInt(nMainCmd);
        _WriteInt(nSubCmd);
        m_nWriteLengthPos = m_nCount;
    }


    /// <summary>
    /// Adds a fourth header int after the sub command, giving 16 header bytes.
    /// </summary>
    public void BeginWrite(int nLenght, int nMainCmd, int nSubCmd, int num)
    {
        m_nWriteCount = 0;

        _WriteInt(nLenght);
        _WriteInt(nMainCmd);
        _WriteInt(nSubCmd);
        _WriteInt(num);

        m_nWriteLengthPos = m_nCount;
    }

    /// <summary>
    /// On overflow it logs and writes nothing, but the public WriteLong still adds 8 to
    /// m_nWriteCount.
    /// </summary>
    private void _WriteLong(long n)
    {
        if (m_nCount + 8 > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }

        // Swaps to big-endian first so that copying BitConverter's bytes in index order puts the
        // most significant byte first, e.g. 1 becomes 00 00 00 00 00 00 00 01.
        n = System.Net.IPAddress.HostToNetworkOrder(n);
        byte[] lenBuf = System.BitConverter.GetBytes(n);
        for (int i = 0; i < 8; i++)
        {
            m_Buffer[m_nCount] = lenBuf[i];
            m_nCount++;
        }
    }

    /// <summary>
    /// 写入long
    /// </summary>
    public void WriteLong(long n)
    {
        _WriteLong(n);
        m_nWriteCount += 8;
    }


    private void _WriteInt(int n)
    {
        if (m_nCount + 4 > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }

        // Same big-endian step as _WriteLong; 258 (0x102) is stored as 00 00 01 02.
        n = System.Net.IPAddress.HostToNetworkOrder(n);
        byte[] lenBuf = System.BitConverter.GetBytes(n);
        for (int i = 0; i < 4; i++)
        {
            m_Buffer[m_nCount] = lenBuf[i];
            m_nCount++;
        }
    }


    /// <summary>
    /// 写入int
    /// </summary>
    public void WriteInt(int n)
    {
        _WriteInt(n);
        m_nWriteCount += 4;
    }

    void _WriteUInt( uint n )
    {
        if (m_nCount + 4 > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }

        // The uint goes through the int overload because HostToNetworkOrder has no unsigned
        // version; in the default unchecked context the cast keeps the bit pattern.
        n               =   ( uint )System.Net.IPAddress.HostToNetworkOrder(( int )n);
        byte[] lenBuf   =   System.BitConverter.GetBytes(n);
        for (int i = 0; i < 4; i++)
        {
            m_Buffer[m_nCount]      = lenBuf[i];
            m_nCount++;
        }
    }


    /// <summary>
    /// 写入uint
    /// </summary>
    public void WriteUInt( uint n )
    {
        _WriteUInt( n );
        m_nWriteCount += 4;
    }


    //  写入float
    void _WriteFloat( float n )
    {
        if (m_nCount + 4 > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }

        // Float bytes are copied with no byte-order swap, and ReadFloat likewise does none.
        byte[] lenBuf   =   System.BitConverter.GetBytes(n);
        for (int i = 0; i < 4; i++)
        {
            m_Buffer[m_nCount] = lenBuf[i];
            m_nCount++;
        }
    }

    /// <summary>
    /// 写浮点数
    /// </summary>
    public void WriteFloat(float n)
    {
        _WriteFloat(n);
        m_nWriteCount += 4;
    }


    /// <summary>
    /// Writes a 2-byte length, then exactly len bytes of UTF-8: longer strings are cut at len bytes
    /// and shorter ones padded with zeros, so "ab" with len 4 gives 00 04 61 62 00 00.
    /// </summary>
    void _WriteString(string str, short len)
    {
        if (m_nCount + len > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }

        WriteShort(len);

        byte[] strbuf = System.Text.Encoding.UTF8.GetBytes(str);

        for (int i = 0; i < len; i++)
        {
            if (i < strbuf.Length)
                m_Buffer[m_nCount] = strbuf[i];
            else
                m_Buffer[m_nCount] = 0;
            m_nCount++;
        }
    }

    /// <summary>
    /// m_nWriteCount grows by 4 * len here, plus the 4 that WriteInt adds for the length prefix.
    /// </summary>
    public void WriteIntArray( int[] array, int len )
    {
        _WriteIntArray(array, len);
        m_nWriteCount += 4 * len;
    }

    void _WriteIntArray( int[] array, int len )
    {
        // The space check covers the 4-byte count plus 4 bytes per element; array must hold at
        // least len items.
        if (m_nCount + 4 * len + 4 > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }

        WriteInt(len);
        
        for (int j = 0; j < len; j++)
        {
            int tmp = System.Net.IPAddress.HostToNetworkOrder(array[j]);
            byte[] lenBuf = System.BitConverter.GetBytes(tmp);

            for (int i = 0; i < 4; i++)
            {
                if (i < lenBuf.Length)
                    m_Buffer[m_nCount] = lenBuf[i];
                else
                    m_Buffer[m_nCount] = 0;
                m_nCount++;
            }
        }
    }


    /// <summary>
    /// This overload is chosen when len is typed short: the count prefix is 2 bytes via WriteShort,
    /// which adds 2 to m_nWriteCount on top of the 4 * len added here.
    /// </summary>
    public void WriteIntArray(int[] array, short len)
    {
        _WriteIntArray(array, len);
        m_nWriteCount += 4 * len;
    }

    void _WriteIntArray(int[] array, short len)
    {
        if (m_nCount + 4 * len + 2 > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }

        WriteShort(len);

        for (int j = 0; j < len; j++)
        {
            int tmp = System.Net.IPAddress.HostToNetworkOrder(array[j]);
            byte[] lenBuf = System.BitConverter.GetBytes(tmp);

            for (int i = 0; i < 4; i++)
            {
                if (i < lenBuf.Length)
                    m_Buffer[m_nCount] = lenBuf[i];
                else
                    m_Buffer[m_nCount] = 0;
                m_nCount++;
            }
        }
    }



    // 读取数组
    public int[] ReadIntArray()
    {
        // Reads an int count, then that many big-endian ints, the format _WriteIntArray(int[],
        // int) produces.
        int len             = ReadInt();
        // The long cast keeps len * 4 from overflowing int for a large count; a negative or
        // too-large count returns an empty array, with the read position left just past the count.
        if (len < 0 || m_nReadPos + (long)len * 4 > m_nHead + m_nCount)
        {
            Debug.Log("m_nReadPos:" + m_nReadPos + "m_nHead:" + m_nHead + "m_nCount:" + m_nCount + "len:" + len);
            Debug.LogError("ReadIntArray读数据过界");
            return new int[0];
        }
        int[] dataArray     = new int[len];
        if (m_nReadPos + len * 4 <= m_nHead + m_nCount)
                    {
            for (int i = 0; i < len; ++i)    // 根据数组大小注意判断越界
            {
                int iret = System.BitConverter.ToInt32(m_Buffer, m_nReadPos);
                iret            = System.Net.IPAddress.NetworkToHostOrder(iret);
                m_nReadPos      += 4;
                dataArray[i]    = iret;
            }
        }
        else
        {
            Debug.Log("m_nReadPos:" + m_nReadPos + "m_nHead:" + m_nHead + "m_nCount:" + m_nCount);
            Debug.LogError("ReadIntArray读数据过界");
            return dataArray;
        }
        return dataArray;
    }

    //写入string
    public void WriteString( string str, short len )
    {
        // m_nWriteCount counts only the len payload bytes here; the 2-byte prefix is counted by
        // WriteShort.
        _WriteString(str, len);
        m_nWriteCount += len;
    }

//	写入byte[]
	void _WriteBytes( byte[] buf, int len )
	{
		// Copies exactly len bytes, zero-filling past the end of buf, so len may exceed
		// buf.Length.
		if (m_nCount + len > m_nMax)
		{
			Debug.LogError("写数据超出范围");
			return;
		}

		for (int i = 0; i < len; i++)
		{
			if (i < buf.Length)
				m_Buffer[m_nCount] = buf[i];
			else
				m_Buffer[m_nCount] = 0;
			m_nCount++;
		}
	}

	public void WriteBytes( byte[] buf, int len )
	{
		_WriteBytes( buf, len );
		m_nWriteCount += len;
	}

    /// <summary>
    /// Writes a single byte with no byte-order step; the public WriteByte counts 1.
    /// </summary>
    void _WriteByte(byte s)
    {
        if (m_nCount + 1 > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }


        m_Buffer[m_nCount] = s;
        m_nCount++;
    }

    public void WriteByte( byte s )
    {
        _WriteByte(s);
        m_nWriteCount++;
    }

    void _WriteShort(short s)
    {
        if (m_nCount + 4 > m_nMax)
        {
            Debug.LogError("写数据超出范围");
            return;
        }

        // Converts to the big-endian 2-byte form, so 5 becomes 00 05.
        s = System.Net.IPAddress.HostToNetworkOrder(s);
        byte[] lenBuf = System.BitConverter.GetBytes(s);
        for (int i = 0; i < 2; i++)
        {
            m_Buffer[m_nCount] = lenBuf[i];
            m_nCount++;
        }
    }

    public void WriteShort(short s)
    {
        _WriteShort(s);
        m_nWriteCount += 2;
    }

    /// <summary>
    /// Does nothing; the message bytes are already in m_Buffer up to m_nCount.
    /// </summary>
    public void EndWrite()
    {
    }


    /// <summary>
    /// 校验这一段，是否是一个消息包
    /// </summary>
    /// <returns></returns>
    public bool IsPacket()
    {

        // The first header int is the body length, and a full message needs the 12-byte header
        // plus that many bytes, so a length of 20 needs m_nCount of at least 32.
        int nLength = System.Net.IPAddress.NetworkToHostOrder(System.BitConverter.ToInt32(this.m_Buffer, this.m_nHead));

        if (m_nCount >= 8+4+nLength)
            return true;

        return false;
    }


    //	读取开始，从消息头中，返回读取长度
    public	void BeginRead(out int nMainCmd, out int nSubCmd, out int nLength)
	{

        // Resets the read cursor to the start of the oldest held message, so BeginRead can be
        // called again to re-parse it; nLength is the body length as IsPacket treats it, without
        // the 12 header bytes.
        m_nReadPos = m_nHead;
        nLength = ReadInt();
        nMainCmd = ReadInt();
        nSubCmd = ReadInt();

	}



    public long ReadLong()
    {
        // Every reader checks against m_nHead + m_nCount, the end of held data; on overrun it logs
        // and returns a zero-like value without moving m_nReadPos, so a caller cannot tell a real
        // 0 from a failed read.
        if (m_nReadPos + 8 <= m_nHead + m_nCount)
        {
            long iret = System.BitConverter.ToInt64(m_Buffer, m_nReadPos);
            iret = System.Net.IPAddress.NetworkToHostOrder(iret);
            m_nReadPos += 8;
            return iret;
        }
        Debug.Log("m_nReadPos:" + m_nReadPos + "m_nHead:" + m_nHead + "m_nCount:" + m_nCount);
        Debug.LogError("ReadInt读数据过界");
        return 0;
    }
    /// <summary>
    /// 读取int
    /// </summary>
    public int ReadInt()
    {
        // Bytes 00 00 01 02 at m_nReadPos give 258.
        if (m_nReadPos + 4 <= m_nHead + m_nCount)
        {
            int iret = System.BitConverter.ToInt32(m_Buffer, m_nReadPos);
            iret = System.Net.IPAddress.NetworkToHostOrder(iret);
            m_nReadPos += 4;
            return iret;
        }
        Debug.Log("m_nReadPos:" + m_nReadPos+ "m_nHead:" + m_nHead+ "m_nCount:" + m_nCount);
        Debug.LogError("ReadInt读数据过界");
        return 0;
    }

    /// <summary>
    /// 读取uint
    /// </summary>
    public uint ReadUInt()
    {
        if (m_nReadPos + 4 <= m_nHead + m_nCount)
        {
            // Reads the raw bits as uint, then swaps them through the int overload, mirroring
            // _WriteUInt.
            uint iret = System.BitConverter.ToUInt32(m_Buffer, m_nReadPos);
            iret    = ( uint )System.Net.IPAddress.NetworkToHostOrder(( int )iret);
            m_nReadPos += 4;
            return iret;
        }
        Debug.LogError("ReadUInt读数据过界");
        return 0;
    }

    /// <summary>
    /// 读取float
    /// </summary>
    public float ReadFloat()
    {
        if (m_nReadPos + 4 <= m_nHead + m_nCount)
        {
            float fret = System.BitConverter.ToSingle(m_Buffer, m_nReadPos);
            m_nReadPos += 4;
            return fret;
        }
        Debug.LogError("ReadFloat读数据过界, m_nReadPos = " + m_nReadPos + ", m_nHead = " + m_nHead + ", m_nCount = " + m_nCount);
        return 0.0f;
    }



    /// <summary>
    /// 读取字符串
    /// </summary>
    public string ReadString()
    {
        // Reads a 2-byte length, then that many UTF-8 bytes, the layout _WriteString writes; zero
        // padding is decoded as NUL characters, not trimmed. On overrun it returns null and leaves
        // m_nReadPos after the length.
        short nLength   =   ReadShort();
        if (m_nReadPos + nLength <= m_nHead + m_nCount)
        {
            string sret     = System.Text.Encoding.UTF8.GetString(m_Buffer, m_nReadPos, (int)nLength);
            m_nReadPos      += nLength;
            return sret;
        }

        Debug.LogError("ReadString读数据过界==m_nReadPos=" + m_nReadPos + "=nLength=" + nLength + "=m_nHead=" + m_nHead + "=m_nCount=" + m_nCount );
        return null;
    }

    /// <summary>
    /// Decodes the same way, but the caller gives the length, so no prefix is consumed.
    /// </summary>
    public  string  ReadString( short nLength )
    {
        if (m_nReadPos + nLength <= m_nHead + m_nCount)
        {
            string sret     = System.Text.Encoding.UTF8.GetString(m_Buffer, m_nReadPos, (int)nLength);
            m_nReadPos      += nLength;
            return sret;
        }

        Debug.LogError("ReadString读数据过界==m_nReadPos=" + m_nReadPos + "=nLength=" + nLength + "=m_nHead=" + m_nHead + "=m_nCount=" + m_nCount);
        return null;
    }

    // 读取Short
    public short ReadShort()
    {
        if (m_nReadPos + 2 <= m_nHead + m_nCount)
        {
            short iRet = System.BitConverter.ToInt16(m_Buffer, m_nReadPos);
            iRet            = System.Net.IPAddress.NetworkToHostOrder(iRet);
            m_nReadPos      += 2;

            return iRet;
        }

        Debug.Log("m_nReadPos:" + m_nReadPos + "m_nHead:" + m_nHead + "m_nCount:" + m_nCount);
        Debug.LogError("Short读数据过界");
        return 0;
    }

    public short[] ReadShortGroup()
    {
        // 首先读一个数组大小
        short nLen = ReadShort();
        // A negative count yields an empty array; elements past the held data each come back as 0
        // from ReadShort, with an error logged for each.
        if (nLen < 0)
        {
            Debug.LogError("ReadShortGroup数组长度错误: " + nLen);
            return new short[0];
        }
        short[] data = new short[nLen];

        for (int i = 0; i < nLen; ++i)
        {
            data[i] = ReadShort();
        }
        return data;
    }

    /// <summary>
    /// 读取int[]
    /// </summary>
    public int[] ReadIntGroud()
    {
        // 首先读一个数组大小
        short nLen = ReadShort();
        if (nLen < 0)
        {
            Debug.LogError("ReadIntGroud数组长度错误: " + nLen);
            return new int[0];
        }
        // Expects a 2-byte count, matching WriteIntArray(int[], short), not the 4-byte count
        // ReadIntArray takes.
        int[] data = new int[nLen];

        for (int i = 0; i < nLen; ++i)
        {
            data[i] = ReadInt();
        }
        return data;
    }

    // 读取byte型
    public byte ReadByte()
    {
        
        // Returns the byte as stored, since a single byte needs no order conversion.
        if (m_nReadPos + 1 <= m_nHead + m_nCount)
        {
            byte bRet = m_Buffer[m_nReadPos];
            m_nReadPos++;
            return bRet;
        }
        Debug.Log("m_nReadPos:" + m_nReadPos + "m_nHead:" + m_nHead + "m_nCount:" + m_nCount);
        Debug.LogError("ReadByte读数据过界");
        return 0;
    }


	//	读取结束，
	public	void ReadEnd( int nLength )
	{
        // Drops nLength bytes from the front of held data; for a message parsed by BeginRead that
        // is 12 plus its nLength, or the next message starts at the wrong offset. m_nReadPos is
        // left as is, and Make reclaims the freed space.
        m_nHead     +=  nLength;
        m_nCount    -=  nLength;

        Debug.Log("读数据结束 Head = " + m_nHead + " Count = " + m_nCount + " Length = " + nLength );
	}
}
