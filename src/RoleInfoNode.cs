/// <summary>
/// 角色信息节点
/// </summary>
public class RoleInfoNode : CmdNode
{
    /// <summary>
    /// Role.MOVE1_Update compares this with a Role's m_nID to find the local player's character.
    /// </summary>
    public int nRoleID;					//角色ID
    public string sRoleName;			//角色名字  
    public short sProfession;			//角色职业
    public int nSceneID;				//场景ID
    public short sPosX;					//角色位置.X
    public short sPosY;					//角色位置.Y
    public short sLevel;				//角色等级
    public int nExp;					//当前经验
    public int nMaxExp;
    public int nBlood;					//角色血量
    public int nMaxBlood;				//角色最大血量
    public int nRates;					//角色怒气
    public int nMaxRates;				//角色最大怒气

    public int nBone;					//筋骨
    public int nPhysique;				//体魄
    public int nForce;					//力量
    public int nEndurance;				//耐力
    public int nComprehension;			//领悟

    public int nAttack;					//攻击
    public int nDefense;				//防御
    public int nScore;					//评分
    public int nEvade;					//闪躲
    public int nCritical;				//暴击
    public int nParry;					//抵挡
    public int nPierce;					//穿透
    public int nTenacity;				//坚韧
    public int nStartShow;				//起手方阵
    public int nWinShow;				//胜利方阵
    public int nTitleID;				//称谓ID

    public short sPlayerIdentity;		//玩家身份
    public short sVipLevel;				//VIP等级
    public int nFighting;				//玩家身战斗力

    public int nWeaponID;				//武器模型
    public int nClothID;				//服饰模型

    public string schoolName;          //帮派名称
    public short schoolLv;
    public short schoolPosition;
    public string positionName;
    public byte isShowSchool;
    public int SchoolId;

    public int HorseId = 0;				//当前坐骑
    public int SpeedAdd = 0;			//速度加成

    /// <summary>
    /// Only nRoleID is set here; every other field keeps its type default until Read runs.
    /// </summary>
    public RoleInfoNode()
        : base(13, 1)
    {
        nRoleID = 0;
    }

    /// <summary>
    /// The fields are read strictly in wire order, so adding, removing or reordering one read
    /// shifts every later field.
    /// </summary>
    public void Read(Cache cache)
    {
        nRoleID = cache.ReadInt();
        // The name is length-prefixed by a short read just before it. schoolName and positionName
        // use the parameterless ReadString, whose format lies in Cache.
        sRoleName = cache.ReadString(cache.ReadShort());
        sProfession = cache.ReadShort();
        nSceneID = cache.ReadInt();
        sPosX = cache.ReadShort();
        sPosY = cache.ReadShort();
        sLevel = cache.ReadShort();
        nExp = cache.ReadInt();
        nMaxExp = cache.ReadInt();
        nBlood = cache.ReadInt();
        nMaxBlood = cache.ReadInt();
        nRates = cache.ReadInt();
        nMaxRates = cache.ReadInt();
        nBone = cache.ReadInt();
        nPhysique = cache.ReadInt();
        nForce = cache.ReadInt();
        nEndurance = cache.ReadInt();
        nComprehension = cache.ReadInt();
        nAttack = cache.ReadInt();
        nDefense = cache.ReadInt();
        nScore = cache.ReadInt();
        nEvade = cache.ReadInt();
        nCritical = cache.ReadInt();
        nParry = cache.ReadInt();
        nPierce = cache.ReadInt();
        nTenacity = cache.ReadInt();
        nStartShow = cache.ReadInt();
        nWinShow = cache.ReadInt();
        nTitleID = cache.ReadInt();
        sPlayerIdentity = cache.ReadShort();
        sVipLevel = cache.ReadShort();
        nFighting = cache.ReadInt();
        nWeaponID = cache.ReadInt();
        nClothID = cache.ReadInt();
        schoolName = cache.ReadString();
        schoolLv = cache.ReadShort();
        schoolPosition = cache.ReadShort();
        positionName = cache.ReadString();
        // A single byte, unlike the other numeric fields, so it takes one byte of the stream.
        isShowSchool = cache.ReadByte();
        SchoolId = cache.ReadInt();
        // HorseId and SpeedAdd start at 0 but are always overwritten here, so those initial values
        // matter only before the first Read.
        HorseId = cache.ReadInt();
        SpeedAdd = cache.ReadInt();
        UnityEngine.Debug.Log("roleID:" + nRoleID + " sceneID:" + nSceneID);
    }
}
