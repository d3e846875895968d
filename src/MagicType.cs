/*
 * Stores the citta level and time plus two fixed-size level tables, with 14 skill-root slots and 7
 * body-training slots, all zero at construction. Read fills them from a reply, and ReadTest fills
 * fixed sample values without a cache.
 */
using Assets.Script.Lib.Log;
using UnityEngine;
public class MagicType
{    

    public short m_nCittaLevel;    //入定等级
    public int m_nCittaTime;    //入定时间
    public short[] m_nSpiritLevel;    //1-14慧根类型
    public short[] m_nPhysiqueLevel;    //1-7练体类型


    public MagicType()
    {
        this.m_nSpiritLevel = new short[14];
        this.m_nPhysiqueLevel = new short[7];
        for (int i = 0; i < this.m_nSpiritLevel.Length; i++)
        {
            this.m_nSpiritLevel[i] = 0;
        }
        for (int i = 0; i < this.m_nPhysiqueLevel.Length; i++)
        {
            this.m_nPhysiqueLevel[i] = 0;
        }
    }


    public void Read(Cache cache)
    {
        m_nCittaLevel = cache.ReadShort();
        m_nCittaTime = cache.ReadInt();
        Debug.Log("m_nCittaLevel:" + m_nCittaLevel + "m_nCittaTime:" + m_nCittaTime);

        //慧根信息
        int SpiritLen = cache.ReadShort();
        Debug.Log("SpiritLen:" + SpiritLen);
        string info = string.Empty;
        for (int i = 0; i < SpiritLen; i++)
        {
            short nIndex = cache.ReadShort();
            short nLevel = cache.ReadShort();
            // The index from the stream is used as the array position, so it must be 0..13; for
            // example, the pair (3, 5) sets slot 3 to level 5.
            this.m_nSpiritLevel[nIndex] = nLevel;

            info = info + nIndex + ":" + this.m_nSpiritLevel[nIndex];
        }
        Debug.Log("慧根等级:" + info);


        int PhysiqueLen = cache.ReadShort();
        for (int k = 0; k < PhysiqueLen; k++)
        {
            short nIndex = cache.ReadShort();
            short nLevel = cache.ReadShort();
            // Body-training indices must be 0..6 for the same reason.
            this.m_nPhysiqueLevel[nIndex] = nLevel;

            info = info + nIndex + ":" + this.m_nPhysiqueLevel[nIndex] + "--";
        }
        Debug.Log("练体等级:" + info);

    }


    /// <summary>
    /// 测试数据
    /// </summary>
    public void ReadTest()
    {
        this.m_nCittaLevel = 50;
        this.m_nCittaTime = 0;
        for (int i = 0; i < this.m_nSpiritLevel.Length; i++)
        {
            this.m_nSpiritLevel[i] = 1;
        }
        for (int i = 0; i < this.m_nPhysiqueLevel.Length; i++)
        {
            this.m_nPhysiqueLevel[i] = 1;
        }

    }


}
