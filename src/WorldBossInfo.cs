/*
 * Decodes server replies about a world boss and a Nian beast from a Cache. Each Read takes its
 * fields in a fixed order with ReadShort, ReadInt or ReadByte. The three CmdNode subclasses pass
 * two command bytes to the base constructor. Every class except WorldBossBonusesNode logs the
 * decoded values.
 */
using UnityEngine;

//世界boss结算数据
public class WorldBossSettle
{
    public short settleRank;
    public int exp;
    public int nSliver;
    public int targetRew;
    public int lastHitRew;
    
    public WorldBossSettle()
    {
    }
    public void Read(Cache cache)
    {
        // settleRank is the only short, read before four ints. The read order must match the byte
        // order of the reply, or every later field shifts.
        settleRank = cache.ReadShort();
        exp = cache.ReadInt();
        nSliver = cache.ReadInt();
        targetRew = cache.ReadInt();
        lastHitRew = cache.ReadInt();
        Debug.Log("settleRank:" + settleRank + "exp:" + exp + "nSliver:" + nSliver + "targetRew:" + targetRew + "lastHitRew:" + lastHitRew);
    }
}

public class ActiveBossInfo
{
    public int bossId;
    public int curHealth;
    public int totalHealth;
    public int leftTime;

    public ActiveBossInfo()
    {
    }
	public void Read(Cache cache)
	{
        bossId = cache.ReadInt();
        // The current and total health are read as they arrive, with no check that the current
        // value stays within the total.
        curHealth = cache.ReadInt();
        totalHealth = cache.ReadInt();
        leftTime = cache.ReadInt();
        Debug.Log("BossInfo id:" + bossId + " cur:" + curHealth + " all:" + totalHealth + " leftTime:" + leftTime);
    }
}

/// <summary>
/// Class: NianShouInfo
/// Description: IPB_BASE_NIAN_INFO	查询年兽的状态返回年兽的详细信息
/// </summary>
public class NianShouInfo : CmdNode
{
    public int nBlood;//年兽当前血量
    public int nAllBlood;
    public int nLeftTime;//计划结束时间(以被攻打后的时间为起始时间)
    public NianShouInfo()
        : base((byte)0x1A, (byte)0x0b)
	{
        nBlood = 0;
        nAllBlood = 0;
        nLeftTime = 0;
	}

	public void Read(Cache cache)
	{
        nBlood = cache.ReadInt();
        nAllBlood = cache.ReadInt();
        nLeftTime = cache.ReadInt();
        Debug.Log("血量:"+nBlood + " all blood:" + nAllBlood + " nLeftTime:" + nLeftTime);
	}
}

/// <summary>
/// Class: NianShouAttack
/// Description: IPF_BASE_ATTACK_NIAN攻击年兽返回 攻击结果
/// </summary>
public class NianShouAttack : CmdNode
{
    public byte bResult; //攻击结果
    public byte bCDTime;//CD时间
    public byte bType;//攻击类型
	public NianShouAttack()
        : base((byte)0x1A, (byte)0x0C)
    {
       // bResult holds 5 until Read overwrites it with the value from the server.
       bResult = 5;
       bCDTime = 0;
       bType = 0;
	}

	public void Read(Cache cache)
	{
        bResult = cache.ReadByte();
        bCDTime = cache.ReadByte();
        bType = cache.ReadByte();
        Debug.Log("攻击年兽：" + bResult + " cd:" + bCDTime + " byte:" + bType);
	}
}

/// <summary>
/// Class: WorldBossBonusesNode
/// Description: 查询BUFF剩余时间
/// </summary>
public class WorldBossBonusesNode : CmdNode
{
    public byte bResult;// 结果:失败:0,成功:1
    public byte bBuffTime;//BUFF剩余时间（小时）
	public WorldBossBonusesNode()
		: base((byte)0x1A, (byte)0x07)
	{
        // Before Read, bResult holds 0xff, which is neither of the documented results 0 and 1.
        bResult = 0xff;
        bBuffTime=0;
	}

	public void Read(Cache cache)
	{
        bResult = cache.ReadByte();
        bBuffTime = cache.ReadByte();
	}
}
