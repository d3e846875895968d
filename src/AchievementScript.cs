/*
 * Decodes achievement sub-messages from the game socket's receive cache into message objects and
 * passes each one to ReceiveTest.LockDataMethod. It keeps the full title and achievement lists in
 * one long-lived AchievementAllInfo. OnMessage chooses the reader by sub-command. A successful
 * title upgrade rewrites the stored title list before that message is dispatched. m_GameSocket
 * must be assigned before the first message arrives.
 */
using System;
using Assets.Script.Lib.Log;

public class AchievementMessage
{
    public GameSocket m_GameSocket;    
    public AchievementAllInfo m_allInfo;

    public AchievementMessage()
    {
        // The same instance is refilled by every full-info message instead of being replaced, so
        // GetIDCanLevelup and IsFinish read whatever was received last.
        m_allInfo = new AchievementAllInfo();        
    }

    public void OnMessage(int nSub)
    {
        // Sub-commands other than 1, 2, 4 and 5 are ignored and nothing is read from the cache.
        switch (nSub)
        {

            case 1: //全部信息
                {
                    GetAllInfo_Event();
                    break;
                }
            case 2: //新成就
                {
                    NewAchievement_Event();
                    break;
                }
            case 4: //装备称号
                {
                    Equip_Event();
                    break;
                }
            case 5: //升级称号
                {
                    Levelup_Event();
                    break;
                }
            default:
                break;
        }
    }
    private void GetAllInfo_Event()  //全部称号
    {
        m_allInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_allInfo);
    }

    private void NewAchievement_Event()  //新成就
    {
        UnityEngine.Debug.Log("新成就信息");
        AchievementNewInfo newInfo = new AchievementNewInfo();
        newInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(newInfo);
        // Set after dispatch, so it records the newest achievement id for the achievement UI.
        UIGameAchievementHandle.s_openAchieveID = newInfo.nAchieveID;
    }

    private void Equip_Event()  //装备称号
    {
        AchievementEquip equip = new AchievementEquip();
        equip.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(equip);
    }

    private void Levelup_Event()  //升级称号
    {
        AchievementLevelup levelup = new AchievementLevelup();
        levelup.Read(m_GameSocket.m_RecvCache);
        // Only a zero result updates the stored title list. The update comes before dispatch, so
        // handlers that read m_allInfo already see the new id.
        if (levelup.sResult == 0)
        {
            SetIDCanLevelup(levelup.nTitleID);            
        }

        ReceiveTest.LockDataMethod(levelup);
    }

    /// <summary>
    /// Returns the first stored title id whose decimal form starts with '1'. For example, [20003,
    /// 11002, 13001] gives 11002. Negative ids start with '-' and never match. An empty list or no
    /// match returns 11001.
    /// </summary>
    public int GetIDCanLevelup()  //获得称号里可升级的id
    {
        int showTitleID = 0;
        for (int i = 0; i < m_allInfo.arrTitleID.Count; i++)
        {
            int titleID = m_allInfo.arrTitleID[i];            
            string str = titleID.ToString();
            if (str.Length > 0 && str[0] == '1')
            {
                showTitleID = titleID;
                break;
            }
        }
        if (showTitleID == 0)
        {
            showTitleID = 11001;
        }
        return showTitleID;
    }

    /// <summary>
    /// Overwrites the first id whose decimal form starts with '1', which is the slot
    /// GetIDCanLevelup reads, so its next call returns titleID. If no entry matches, the list stays
    /// unchanged.
    /// </summary>
    public void SetIDCanLevelup(int titleID)
    {
        for (int i = 0; i < m_allInfo.arrTitleID.Count; i++)
        {
            int tempID = m_allInfo.arrTitleID[i];
            string str = tempID.ToString();
            if (str.Length > 0 && str[0] == '1')
            {
                m_allInfo.arrTitleID[i] = titleID;
                break;
            }
        }
    }
}
/// <summary>
/// 成就所有信息
/// </summary>
public class AchievementAllInfo : CmdNode  //27 1
{
    public short sTitleNum; //称号个数
    public System.Collections.Generic.List<int> arrTitleID;

    public short sAchieveNum;
    public System.Collections.Generic.List<int> arrAchieveID;

    public AchievementAllInfo()
        : base(BaseCmd.AchievementCmd, (short)AchievementSubCmd.GetAllInfo)
    {
        sTitleNum = 0;
        arrTitleID = new System.Collections.Generic.List<int>();
        
        sAchieveNum = 0;
        arrAchieveID = new System.Collections.Generic.List<int>();
    }

    /// <summary>
    /// Wire layout is a short title count, that many int ids, then a short achievement count and
    /// that many int ids, and the reads must follow this order. Lists are cleared first so a
    /// repeated message replaces them, and a zero or negative count leaves a list empty.
    /// </summary>
    public void Read(Cache cache)
    {
        sTitleNum = cache.ReadShort();
        UnityEngine.Debug.Log("称号个数:" + sTitleNum);
        arrTitleID.Clear();
        for (short i = 0; i < sTitleNum; i++)
        {
            int titleID = cache.ReadInt();
            arrTitleID.Add(titleID);
            UnityEngine.Debug.Log("称号id:" + titleID);
        }
                
        sAchieveNum = cache.ReadShort();
        UnityEngine.Debug.Log("已领成就个数:" + sAchieveNum);
        arrAchieveID.Clear();
        for (short i = 0; i < sAchieveNum; i++)
        {
            int id = cache.ReadInt();
            arrAchieveID.Add(id);
            UnityEngine.Debug.Log("成就id:" + id);
        }
    }

    /// <summary>
    /// Linear search over the received achievement ids. It returns false for every id until a
    /// full-info message has been read.
    /// </summary>
    public bool IsFinish(int achieveID)
    {
        if (arrAchieveID.Contains(achieveID))
        {
            return true;
        }

        return false;
    }    
}
/// <summary>
/// 新成就 27 2 
/// </summary>

public class AchievementNewInfo : CmdNode
{    
    public int nAchieveID;

    public AchievementNewInfo()
        : base(BaseCmd.AchievementCmd, (short)AchievementSubCmd.NewAchievePush)
    {        
        nAchieveID = 0;
        
    }

    public void Read(Cache cache)
    {
        nAchieveID = cache.ReadInt();
        UnityEngine.Debug.Log("获得新成就:" + nAchieveID);
    }
}
/// <summary>
/// 装备称号 27 4
/// </summary>
public class AchievementEquip : CmdNode
{    
    public short sResult;
    public int nTitleID;

    public AchievementEquip()
        : base(BaseCmd.AchievementCmd, (short)AchievementSubCmd.EquipTitle)
    {
        // Starts at -1, while AchievementLevelup starts its result at 0.
        sResult = -1;
        nTitleID = 0;
    }

    public void Read(Cache cache)
    {         
        // Reads a short result and then an int title id, the same layout AchievementLevelup.Read
        // uses.
        sResult = cache.ReadShort();
        nTitleID = cache.ReadInt();
        UnityEngine.Debug.Log("装备成就结果:" + sResult + " nid:" + nTitleID);
    }
}
/// <summary>
/// 升级称号  27 5
/// </summary>
public class AchievementLevelup : CmdNode
{    
    public short sResult;
    public int nTitleID;

    public AchievementLevelup()
        : base(BaseCmd.AchievementCmd, (short)AchievementSubCmd.UpgradeTitle)
    {
        sResult = 0;
        nTitleID = 0;
    }

    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        nTitleID = cache.ReadInt();
        UnityEngine.Debug.Log("升级称号结果:" + sResult + " id" + nTitleID);
    }
}
