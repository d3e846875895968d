/*
 * Holds online idle reward data, read as a byte, two ints, a byte and an int, in that order.
 */
using UnityEngine;

/// <summary>
/// Online type.
/// </summary>
#region OnlineType
public class OnlineType
{
	public byte onlineTime; //当前在线挂机时间，单位分钟
	public int onlineExp; //当期在线挂机奖励经验
	public int onlineCul; //当期在线挂机奖励修为
	public byte itemCount; //现在没有道具，将来会用到
    public int itemId;      //现在没有道具，将来会用到
	public OnlineType ()
	{
	}
	
	public void Read(Cache cache)
	{
		onlineTime = cache.ReadByte();
		onlineExp = cache.ReadInt();
		onlineCul = cache.ReadInt();
		itemCount = cache.ReadByte();
        itemId = cache.ReadInt();
		Debug.Log("onlineTime:"+onlineTime+"onlineExp:"+onlineExp+"onlineCul:"+onlineCul+"itemCount:"+itemCount+"itemId:"+itemId);
	}
    
    /// <summary>
    /// Fills in fixed sample values without reading any cache, leaving the object as if a reply had
    /// been read.
    /// </summary>
    public void ReadTest()
    {
        onlineTime = 1;
        onlineExp = 10000;
        onlineCul = 100000;
        itemCount = 1;
        itemId = 60002;
    }
}
#endregion
