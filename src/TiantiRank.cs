/*
 * Parses the ladder ranking reply: the player's own rank and score, an entry count, and then that
 * many entries, which go into an array that is newly allocated on every read.
 */
using UnityEngine;

public class TiantiRank
{
    public int nMyRank;  //我的名次
    public int myScore;
    public short arrayLength;
    public RankData[] rankData;

    public struct RankData
    {
        public short rank;
        public int ID;
        public string name;
        public short job;
        public short level;
        public int score;
        public int totalCount;
        public int successCount;
    }
    public void Read(Cache cache)
    {
        nMyRank = cache.ReadInt();
        myScore = cache.ReadInt();
        arrayLength = cache.ReadShort();
        // Each read makes a new array, so a caller still holding the old array keeps the old data;
        // a negative count throws OverflowException here.
        rankData = new RankData[arrayLength];  //读取到rankData结构体数组
        for (int i = 0; i < arrayLength; i++)
        {
            rankData[i] = new RankData();
            // Array elements are variables, so assigning through rankData[i] edits the stored
            // struct in place, which would not happen if the struct were first copied into a
            // local.
            rankData[i].rank = cache.ReadShort();
            rankData[i].ID = cache.ReadInt();
            rankData[i].name = cache.ReadString();
            rankData[i].job = cache.ReadShort();
            rankData[i].level = cache.ReadShort();
            rankData[i].score = cache.ReadInt();
            rankData[i].totalCount = cache.ReadInt();
            rankData[i].successCount = cache.ReadInt();
        }
    }
}
