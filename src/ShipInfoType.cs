/*
 * Holds the ship-task state and fills it either from a receive cache or with fixed values.
 * Read(Cache) consumes, in the sender's order, two shorts, a byte, a short, five ints and two
 * shorts, then the list entries. Moving any line shifts every later field.
 */
using UnityEngine;

public class ShipInfoType 
{
	public short count;
	public short ifRun;
	public byte ifBaiJi;
	public short rewMultiple;
	public int surTime;
	public int rewSilver;
	public int rewExp;
	public int addSilver;
	public int addExp;
	public short nJiBaiCount;
	public short tingzhangNum;
	
	public TingZhang[] tingzhang;
	
	/// <summary>
	/// TingZhang is a struct, so an assignment through tingzhang[i] writes straight into the array
	/// element, whereas a copied local would leave the array unchanged.
	/// </summary>
	public struct TingZhang
	{
		public string name;
		public short career; 
	}
	
	
	
	public void Read(Cache cache)
	{
		
		count = cache.ReadShort();
		ifRun = cache.ReadShort();
		ifBaiJi = cache.ReadByte();
		rewMultiple = cache.ReadShort();
		surTime = cache.ReadInt();
		rewSilver = cache.ReadInt();
		rewExp = cache.ReadInt();
		addSilver = cache.ReadInt();
		
		
		addExp = cache.ReadInt();
		nJiBaiCount = cache.ReadShort();
		tingzhangNum = cache.ReadShort();
        Debug.Log("count:" + count + "ifRun:" + ifRun + "ifBaiJi:" + ifBaiJi + "rewMultiple:" + rewMultiple + "surTime:" + surTime + "rewSilver:" + rewSilver + "rewExp:" + rewExp + "addSilver:" + addExp + "nSacrificeCount" + nJiBaiCount + "tingzhangNum" + tingzhangNum);
        // The list is rebuilt with tingzhangNum entries. Each entry is a short length, a string of
        // that length and a short career; a count of zero gives an empty array.
        tingzhang = new TingZhang[tingzhangNum];
		for(int i = 0; i < tingzhangNum; ++i)  
		{       
			
            Debug.Log("==============" + i + 1);
			tingzhang[i] = new TingZhang();
				
			short len = cache.ReadShort();
            Debug.Log("len" + len);
			tingzhang[i].name = cache.ReadString(len);
			tingzhang[i].career = cache.ReadShort();
            Debug.Log("name:" + tingzhang[i].name + "career:" + tingzhang[i].career);
		}
		
	}
	
	
	/// <summary>
	/// Sets every field to constants without reading any cache, giving six entries named aaa with
	/// career 3.
	/// </summary>
	public void  Read()
	{
		
		count = 4;
		ifRun = 0;
		ifBaiJi = 1;
		rewMultiple = 4;
		surTime = 600;
		rewSilver = 123;
		rewExp = 333;
		addSilver = 222;
		addExp = 341;
		nJiBaiCount = 10;
		tingzhangNum = 6;
		
		tingzhang = new TingZhang[tingzhangNum]; 
		for(int i = 0; i < tingzhangNum; ++i)  
		{       
			tingzhang[i] = new TingZhang();
			tingzhang[i].name = "aaa";
			tingzhang[i].career = 3;
		}
	}
}
