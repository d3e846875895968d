/*
 * Parses the school replies that the server sends over the game socket and keeps the most recent
 * one of each kind for other code to read. OnMessage switches on the sub-type and calls one
 * private handler per reply. Each handler creates its parse object the first time, fills it from
 * m_GameSocket.m_RecvCache through that object's Read, and then calls ReceiveTest.LockMsgMethod
 * with the matching ReceiveState. The parse objects live in public fields and are reused for later
 * replies, so their contents change in place. Each Read takes values from the cache in a fixed
 * order, and that order must match the server's layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class SchoolMessage 
{
    /// <summary>
    /// Set once in the constructor. Every handler reads its reply bytes from this socket's
    /// m_RecvCache.
    /// </summary>
    public GameSocket m_GameSocket = null;

    //---------------------------------------------------- 社团信息

    public OtherSchoolsList         m_OtherSchools = null;             //其他社团列表
    /// <summary>
    /// The apply reply and the cancel reply both write into this one object, so it holds whichever
    /// of the two arrived last.
    /// </summary>
    public ApplyInSchool            m_ApplyInSchool = null;            //申请加入社团返回
    public CreateSchool             m_CreateSchool = null;             //创建社团返回
    public MySchoolInfo             m_MySchoolInfo = null;             //国民学院信息
    public SchoolMemberList         m_MemberList = null;               //社团成员列表
    public ApplyInSchoolList        m_ApplyList = null;                //社团申请列表
    public OkApplyInfo              m_OkApplyInfo = null;              //同意申请
    public RefuseApplyInfo          m_RefuseApplyInfo = null;          //拒绝申请
    public EixtSchool               m_EixtSchool = null;               //退出社团
    public KickOutSchool            m_KickOutSchool = null;            //踢出社团
    /// <summary>
    /// Filled only by SucceedIntoSchoolReturn. The kicked-out reply has its own instance in
    /// m_BeKickOutSchool, so the two replies never overwrite each other.
    /// </summary>
    public SucceedIntoSchool        m_SucceedIntoSchool = null;        //成功加入社团//被拒绝加入社团
    /// <summary>
    /// This field uses the SucceedIntoSchool type because the kicked-out reply has the same layout:
    /// an int id followed by a string name.
    /// </summary>
    public SucceedIntoSchool       m_BeKickOutSchool = null;          //被踢出社团
    public SchoolPositionDetail     m_SchoolPositionDetail = null;     //查看职位详细
    public PositionMemberList       m_PositionMemberList = null;      //职位成员列表
    public SetPosition              m_SetPosition = null;              //设置职位
    public ChangePositionName       m_ChangePositionName = null;       //修改职位名称
    public ChangePositionNotice     m_ChangePositionNotice = null;     //修改职位宣言
    public SchoolDonate             m_SchoolDonate = null;             //社团捐献
    public SchoolBuildingUpgrade    m_SchoolBuildingUpgrade = null;    //社团建筑物升级
    public ClearBuildingCD          m_ClearBuildingCD = null;          //清除建筑CD
    public SchoolShopBuy            m_SchoolShopBuy = null;            //社团商店购买
    public ShowSchoolHandle         m_ShowSchoolHandle = null;         //社团显示
    public GuildRenameNode		    m_GuildRenameNode = null;		   //社团重命名


    /**
     * 主入口
     */
    public void OnMessage(int nSub)
    {
        // A sub-type with no case here does nothing. Nothing is read from the cache and
        // LockMsgMethod is not called.
        switch (nSub)
        {
            case (int)School_SubType.Sub_School_ListReturn:
                {
                    SchoolListReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_ApplyInReturn:
                {
                    ApplyInReturn();
                    break;
                }
            // The cancel reply is parsed into the same ApplyInSchool object as the apply reply.
            // Only the ReceiveState passed afterwards tells the two apart.
            case (int)School_SubType.Sub_School_ApplyCancelReturn:
                {
                    ApplyInCancelReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_CreateReturn:
                {
                    CreateSchoolReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_InfoReturn:
                {
                    SchoolInfoReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_MemberListReturn:
                {
                    SchoolMemberListReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_ApplyListReturn:
                {
                    ApplyListReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_OkApplyReturn:
                {
                    OkApplyReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_RefuseApplyReturn:
                {
                    RefuseApplyReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_EixtSchoolReturn:
                {
                    EixtSchoolReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_KickOutSchoolReturn:
                {
                    KickOutSchoolReturn();
                    break;
                }

            case (int)School_SubType.Sub_School_SucceedIntoSchool:
                {
                    SucceedIntoSchoolReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_BeKickOutSchool:
                {
                    BeKickOutSchoolReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_LookPositionReturn:
                {
                    LookPositionReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_PositionMemberListReturn:
                {
                    PositionMemberListReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_SetPositionReturn:
                {
                    SetPositionReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_ChangePositionNameReturn:
                {
                    ChangePositionNameReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_ChangePositionNoticeReturn:
                {
                    ChangePositionNoticeReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_DonateMoneyReturn:
                {
                    DonateMoneyReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_UpgradeSchoolReturn:
                {
                    UpgradeSchoolReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_ClearCDReturn:
                {
                    ClearCDReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_SchoolShopBuyReturn:
                {
                    SchoolShopBuyReturn();
                    break;
                }
            case (int)School_SubType.Sub_School_ShowSchoolReturn:
                {
                    ShowSchoolReturn();
                    break;
                }
        // This case differs from the others in one way: its handler also writes a debug log line
        // before parsing.
        case (int)School_SubType.Sub_School_GuildRenameEvent:
                {
                    GuildRenameEvent();
                    break;
                }          
        }
    }

    public SchoolMessage()
    {
        // The constructor copies the socket reference from MainScript once. If
        // MainScript.m_GameSocket is replaced later, this instance still reads from the socket it
        // got here.
        m_GameSocket = MainScript.m_GameSocket;
    }

    ///<summary>
    ///社团列表
    /// </summary>
    private void SchoolListReturn()
    {
        // The object is created lazily and then kept, so any code that holds a reference to
        // m_OtherSchools sees the new list after each reply.
        if (m_OtherSchools == null)
        {
            m_OtherSchools = new OtherSchoolsList();
        }
        // Read runs before LockMsgMethod, so the field already holds the parsed reply when that
        // call is made. Every handler below keeps this same order.
        m_OtherSchools.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolList); 
    }

    /// <summary>
    /// 申请加入社团返回
    /// </summary>
    private void ApplyInReturn()
    {
        if (m_ApplyInSchool == null)
        {
            m_ApplyInSchool = new ApplyInSchool();
        }
        m_ApplyInSchool.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolApplyIn); 
    }

    /// <summary>
    /// 取消申请加入社团
    /// </summary>
    private void ApplyInCancelReturn()
    {
        if (m_ApplyInSchool == null)
        {
            m_ApplyInSchool = new ApplyInSchool();
        }
        // A cancel overwrites the schoolId and resultCode left by an earlier apply reply, because
        // both handlers share m_ApplyInSchool.
        m_ApplyInSchool.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolApplyInCancel);
    }

    /// <summary>
    /// 创建社团
    /// </summary>
    private void CreateSchoolReturn()
    {
        if (m_CreateSchool == null)
        {
            m_CreateSchool = new CreateSchool();
        }
        // CreateSchool reads its two values in a different order from ApplyInSchool (result first,
        // then id). The handlers therefore cannot share one parse class.
        m_CreateSchool.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.CreateSchool);
    }

    /// <summary>
    /// 社团信息返回
    /// </summary>
    private void SchoolInfoReturn()
    {
        if (m_MySchoolInfo == null)
        {
            m_MySchoolInfo = new MySchoolInfo();
        }
        // This replaces the money, contribution, position, building levels and building cooldown
        // all at once. The level list is cleared inside Read.
        m_MySchoolInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.questSchoolInfo);
       
    }

    /// <summary>
    /// 社团成员列表
    /// </summary>
    private void SchoolMemberListReturn()
    {
        if (m_MemberList == null)
        {
            m_MemberList = new SchoolMemberList();
        }
        // The member list is stored in the order it arrives from the server. Its own-first
        // grouping happens only when sortOrderHandle is called separately.
        m_MemberList.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.questSchoolMenberList);
    }

    /// <summary>
    /// 社团申请列表
    /// </summary>
    private void ApplyListReturn()
    {
        if (m_ApplyList == null)
        {
            m_ApplyList = new ApplyInSchoolList();
        }
        // The ApplyInSchoolList parse class holds each applicant in a MemberInfo, but fills only
        // id, name, level, career and power.
        m_ApplyList.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolApplyList);
    }

    /// <summary>
    /// 同意申请
    /// </summary>
    private void OkApplyReturn()
    {
        if (m_OkApplyInfo == null)
        {
            m_OkApplyInfo = new OkApplyInfo();
        }
        // OkApplyInfo reuses a single MemberInfo instance, so a reference taken from an earlier
        // reply will show the newest values.
        m_OkApplyInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolOkApply);
    }

    /// <summary>
    /// 拒绝申请
    /// </summary>
    private void RefuseApplyReturn()
    {
        if (m_RefuseApplyInfo == null)
        {
            m_RefuseApplyInfo = new RefuseApplyInfo();
        }
        m_RefuseApplyInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolRefuseApply);
    }

    /// <summary>
    /// 退出社团
    /// </summary>
    private void EixtSchoolReturn()
    {
        if (m_EixtSchool == null)
        {
            m_EixtSchool = new EixtSchool();
        }
        // EixtSchool reads a 4-byte int result, while the other result replies read a short.
        m_EixtSchool.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.EixtSchool);
       
    }

    /// <summary>
    /// 踢出社团
    /// </summary>
    private void KickOutSchoolReturn()
    {
        if (m_KickOutSchool == null)
        {
            m_KickOutSchool = new KickOutSchool();
        }

        // The kick reply can carry several int entries. The list is cleared before refilling, so
        // only the latest reply's entries remain.
        m_KickOutSchool.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.KickOutSchool);
    }

    /// <summary>
    /// 成功加入社团//被拒绝加入社团
    /// </summary>
    private void SucceedIntoSchoolReturn()
    {
        if (m_SucceedIntoSchool == null)
        {
            m_SucceedIntoSchool = new SucceedIntoSchool();
        }

        // This sub-type covers both joining and being refused, by its own summary. The payload is
        // the same id-and-name pair in both cases.
        m_SucceedIntoSchool.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SucceedIntoSchool);

    }

    /// <summary>
    /// 被踢出社团
    /// </summary>
    private void BeKickOutSchoolReturn()
    {
        if (m_BeKickOutSchool == null)
        {
            m_BeKickOutSchool = new SucceedIntoSchool();
        }

        // Uses a separate SucceedIntoSchool instance from SucceedIntoSchoolReturn, so a kick reply
        // leaves the last join data untouched.
        m_BeKickOutSchool.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.BeKickOutSchool);
    }

    /// <summary>
    /// 查看职位详细
    /// </summary>
    private void LookPositionReturn()
    {
        if (m_SchoolPositionDetail == null)
        {
            m_SchoolPositionDetail = new SchoolPositionDetail();
        }

        // The position detail list comes back already sorted by position number, because the sort
        // happens inside SchoolPositionDetail.Read.
        m_SchoolPositionDetail.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.questSchoolPosition);
    }

    /// <summary>
    /// 该职位的成员列表
    /// </summary>
    private void PositionMemberListReturn()
    {
        if (m_PositionMemberList == null)
        {
            m_PositionMemberList = new PositionMemberList();
        }

        m_PositionMemberList.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.PositionMemberList);
    }

    /// <summary>
    /// 设置职位
    /// </summary>
    private void SetPositionReturn()
    {
        if (m_SetPosition == null)
        {
            m_SetPosition = new SetPosition();
        }

        // SetPosition carries a list of members, and Read clears the previous list first.
        m_SetPosition.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolSetPosition);
    }

    /// <summary>
    /// 修改职位名称
    /// </summary>
    private void ChangePositionNameReturn()
    {
        if (m_ChangePositionName == null)
        {
            m_ChangePositionName = new ChangePositionName();
        }

        m_ChangePositionName.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.ChangePositionName);
    }

    /// <summary>
    /// 修改职位宣言
    /// </summary>
    private void ChangePositionNoticeReturn()
    {
        if (m_ChangePositionNotice == null)
        {
            m_ChangePositionNotice = new ChangePositionNotice();
        }

        m_ChangePositionNotice.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.ChangePositionNotice);
    }

    /// <summary>
    /// 社团捐献
    /// </summary>
    private void DonateMoneyReturn()
    {
        if (m_SchoolDonate == null)
        {
            m_SchoolDonate = new SchoolDonate();
        }

        m_SchoolDonate.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.DonateMoney);
    }

    /// <summary>
    /// 社团建筑物升级
    /// </summary>
    private void UpgradeSchoolReturn()
    {
        if (m_SchoolBuildingUpgrade == null)
        {
            m_SchoolBuildingUpgrade = new SchoolBuildingUpgrade();
        }

        // Only a short result code is kept here. The building levels themselves come through the
        // school info reply.
        m_SchoolBuildingUpgrade.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.UpgradeSchool);
    }

    /// <summary>
    /// 清除CD
    /// </summary>
    private void ClearCDReturn()
    {
        if (m_ClearBuildingCD == null)
        {
            m_ClearBuildingCD = new ClearBuildingCD();
        }

        // ClearBuildingCD holds a single int cooldown value, which is separate from
        // MySchoolInfo.buildingCd.
        m_ClearBuildingCD.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.questClearSchoolCD);
    }

    /// <summary>
    /// 社团商店购买
    /// </summary>
    private void SchoolShopBuyReturn()
    {
        if (m_SchoolShopBuy == null)
        {
            m_SchoolShopBuy = new SchoolShopBuy();
        }

        // After a shop purchase, only an int donation value is read.
        m_SchoolShopBuy.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolShopBuy);
    }

    /// <summary>
    /// 社团显示
    /// </summary>
    private void ShowSchoolReturn()
    {
        if (m_ShowSchoolHandle == null)
        {
            m_ShowSchoolHandle = new ShowSchoolHandle();
        }

        m_ShowSchoolHandle.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.ShowSchool);
    }



    /// <summary>
    /// 社团重命名
    /// </summary>
    private void GuildRenameEvent()
    {
        // This log line is written for every rename reply, before the cache is read.
        Debug.Log("GuildRenameEvent");
        if (m_GuildRenameNode == null)
        {
            m_GuildRenameNode = new GuildRenameNode();
        }
        m_GuildRenameNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.GuildRename);
    }
}


    /// <summary>
    /// Holds the school list reply: a byte flag, a short count, then that many school records.
    /// </summary>
    public class OtherSchoolsList
    {
        public void Read(Cache cache)
        {
            // This byte is read before the count, and the order matters. Reading the count first
            // would shift every later field.
            m_applyYet = cache.ReadByte();
            // The loop runs while a short index is below this count. If the count is zero or
            // negative, no records are read and the list stays empty.
            m_numLenght = cache.ReadShort();
            // Clearing first makes each reply replace the previous list instead of adding to it.
            SchoolsList.Clear();
            OtherSchoolInfo OtUnit = null;
            for (short i = 0; i < m_numLenght; i++)
            {
                OtUnit = new OtherSchoolInfo();
                OtUnit.schoolId = cache.ReadInt();
                OtUnit.schoolName = cache.ReadString();
                OtUnit.schoolLv = cache.ReadShort();
                OtUnit.masterName = cache.ReadString();
                OtUnit.curNum = cache.ReadShort();
                // Only the exact value 1 sets isAdd to true. For example, 0, 2 or -1 all give
                // false.
                short nAdd = cache.ReadShort();
                if (nAdd == 1)
                {
                    OtUnit.isAdd = true;
                }
                else
                {
                    OtUnit.isAdd = false;
                }
                SchoolsList.Add(OtUnit);

            }
            //这里加入的顺序排序
            SchoolsList.Sort(delegate(OtherSchoolInfo x, OtherSchoolInfo y)
            {
                // The comparison is reversed (y against x), so schools are ordered by curNum from
                // largest to smallest. For example, curNum values 5, 12, 8 become 12, 8, 5.
                // List.Sort is not stable, so schools with equal curNum may come out in any order.
                return y.curNum.CompareTo(x.curNum);
            });
        }
        public class OtherSchoolInfo
        {
            public int schoolId;
            public string schoolName;
            public short schoolLv;
            public string masterName;
            public short curNum;
            public bool isAdd;
        }
        public short m_numLenght = 0;
        public byte m_applyYet;
        /// <summary>
        /// Created in the constructor and never reassigned, so outside references to this list stay
        /// valid across replies.
        /// </summary>
        public List<OtherSchoolInfo> SchoolsList;

        public OtherSchoolsList()
        {
            m_numLenght = 0;
            SchoolsList = new List<OtherSchoolInfo>();
        }
            
    }

    /// <summary>
    /// 申请加入社团返回
    /// </summary>
    public class ApplyInSchool
    {
        public int schoolId;
        public short resultCode;


        public void Read(Cache cache)
        {
            schoolId = cache.ReadInt();
            resultCode = cache.ReadShort();
        }
    }

    /// <summary>
    /// 创建社团
    /// </summary>
    public class CreateSchool
    {
        public int schoolId;
        public short resultCode;

        public void Read(Cache cache)
        {
            resultCode = cache.ReadShort();
            schoolId = cache.ReadInt();
        }
    }

    /// <summary>
    /// 国民学院信息
    /// </summary>
    public class MySchoolInfo
    {
        /// <summary>
        /// Fields are filled in this order: money, contribution and position, then six building
        /// levels, then the cooldown.
        /// </summary>
        public int schoolMomey;
        public int myContribution;
        public short myPosition;

        public List<short> buildingLvList;

        public int buildingCd;

        public MySchoolInfo()
        {
            buildingLvList = new List<short>();
            // The cooldown is -1 until the first Read, which lets callers tell "no data yet" apart
            // from a value the server sent.
            buildingCd = -1;
        }

        public void Read(Cache cache)
        {
            // The list is cleared before adding, so it holds exactly six levels after each Read
            // and does not grow with repeated replies.
            buildingLvList.Clear();
            schoolMomey = cache.ReadInt();
            myContribution = cache.ReadInt();
            myPosition = cache.ReadShort();
            // The loop count is fixed at six rather than read from the cache, so the reply must
            // contain exactly six shorts at this point.
            for (int i=0; i<6; i++)
            {
                buildingLvList.Add(cache.ReadShort());
            }
            buildingCd = cache.ReadInt();
        }
    }

    /// <summary>
    /// 社团成员列表
    /// </summary>
    public class SchoolMemberList
    {
        public void Read(Cache cache)
        {
            // Three shorts come first, in this order: maximum, applicant count, then the number of
            // member records that follow.
            m_MaxNum = cache.ReadShort();
            m_ApplyNum = cache.ReadShort();
            m_numLenght = cache.ReadShort();
            MembersList.Clear();
            MemberInfo MeUnit = null;
            for (short i = 0; i < m_numLenght; i++)
            {
                MeUnit = new MemberInfo();
                MeUnit.memberId = cache.ReadInt();
                MeUnit.memberName = cache.ReadString();
                MeUnit.position = cache.ReadShort();
                MeUnit.positionName = cache.ReadString();
                MeUnit.lv = cache.ReadShort();
                // Career is declared as int but read as a short. The value is widened, so the
                // reply spends only two bytes on it.
                MeUnit.career = cache.ReadShort();
                MeUnit.power = cache.ReadInt();
                MeUnit.lastTime = cache.ReadInt();
                MeUnit.curDonate = cache.ReadInt();
                MeUnit.totalDonate = cache.ReadInt();

                MembersList.Add(MeUnit);
            }
        }
        /// <summary>
        /// Reorders MembersList in place. The list becomes: the local role's own entry, then
        /// non-position-0 members with lastTime of 0 or below (sorted by position), then position-0
        /// members with lastTime of 0 or below (sorted by power, highest first), then
        /// non-position-0 members with lastTime above 0 (sorted by position), then position-0
        /// members with lastTime above 0 (sorted by power, highest first).
        /// </summary>
        public void sortOrderHandle()
        {
            // The local role id comes from the role message on the shared socket, so the role info
            // must already be loaded before this call.
            int myId = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
            //提取自己
            MemberInfo ownUnit = MembersList.Find(delegate(MemberInfo item)
            {
                // If no member has this id, Find returns null. Remove then removes nothing, and
                // Insert later puts a null entry at index 0.
                return item.memberId == myId;
            });

            MembersList.Remove(ownUnit);
            //成员列表里除自己之外，提取并移除在线的成员
            List<MemberInfo> OnLineList = MembersList.FindAll(delegate(MemberInfo item)
            {
                // This lastTime > 0 test, and the RemoveAll below it, split the list into two
                // disjoint groups. After this point MembersList holds only entries with lastTime
                // of 0 or below.
                return item.lastTime > 0;
            });

            MembersList.RemoveAll(delegate(MemberInfo item)
            {
                return item.lastTime > 0;
            });

            //成员列表里除自己之外，在线的成员提取并移除军团长
            List<MemberInfo> OnLine_Leader = OnLineList.FindAll(delegate(MemberInfo item)
            {
                // Position 0 is pulled out of each group, so the position-ordered sorts below run
                // only on members whose position is not 0.
                return item.position == 0;
            });

            OnLineList.RemoveAll(delegate(MemberInfo item)
            {
                return item.position == 0;
            });
            //成员列表里除自己之外，不在线的成员提取并移除军团长
            List<MemberInfo> _Leader = MembersList.FindAll(delegate(MemberInfo item)
            {
                return item.position == 0;
            });

            MembersList.RemoveAll(delegate(MemberInfo item)
            {
                return item.position == 0;
            });

            //按照位置排序
            MembersList.Sort(delegate(MemberInfo x, MemberInfo y)
            {
                // This sorts by position in ascending order. For example, positions 3, 1, 2 become
                // 1, 2, 3.
                return x.position.CompareTo(y.position);
            });
            _Leader.Sort(delegate(MemberInfo x, MemberInfo y)
            {
                // The comparison is reversed, so position-0 members are ordered by power from
                // highest to lowest.
                return y.power.CompareTo(x.power);
            });
            OnLineList.Sort(delegate(MemberInfo x, MemberInfo y)
            {
                return x.position.CompareTo(y.position);
            });
            OnLine_Leader.Sort(delegate(MemberInfo x, MemberInfo y)
            {
                return y.power.CompareTo(x.power);
            });
            
            //最后的排序方式 自己 —> 离线 —> 在线
            MembersList.AddRange(_Leader.ToArray());
            // The groups are appended in order after the remaining low-lastTime members.
            MembersList.AddRange(OnLineList.ToArray());
            MembersList.AddRange(OnLine_Leader.ToArray());
            // The own entry is inserted last, at index 0, so it ends up ahead of every group.
            MembersList.Insert(0, ownUnit);
        }
        /// <summary>
        /// This record type is shared by the apply, accept, position-detail, position-member and
        /// set-position replies. Each of those fills only the fields its reply carries, and the
        /// rest keep their defaults (0 or null).
        /// </summary>
        public class MemberInfo
        {
            public int memberId;
            public string memberName;
            public short position;
            public string positionName;
            public short lv;
            public int career;
            public int power;
            public int lastTime;
            public int curDonate;
            public int totalDonate;
        }

        public short m_MaxNum = 0;
        public short m_ApplyNum = 0;
        public short m_numLenght = 0;
        public List<MemberInfo> MembersList;

        public SchoolMemberList()
        {
            m_numLenght = 0;
            MembersList = new List<MemberInfo>();
        }

    }

    /// <summary>
    /// 社团申请列表
    /// </summary>
    public class ApplyInSchoolList
    {
        /// <summary>
        /// Each applicant record holds only id, name, level, career and power. The position,
        /// positionName, lastTime and donation fields stay at their defaults.
        /// </summary>
        public void Read(Cache cache)
        {
            // The list is cleared before the count is read, so each Read replaces the previous
            // list instead of adding to it.
            ApplysList.Clear();
            m_numLenght = cache.ReadShort();
            SchoolMemberList.MemberInfo item = null;
            for (short i = 0; i < m_numLenght; i++)
            {
                item = new SchoolMemberList.MemberInfo();
                item.memberId = cache.ReadInt();
                item.memberName = cache.ReadString();
                item.lv = cache.ReadShort();
                item.career = cache.ReadShort();
                item.power = cache.ReadInt();
                ApplysList.Add(item);
            }
        }

        public short m_numLenght;
        public List<SchoolMemberList.MemberInfo> ApplysList;

        public ApplyInSchoolList()
        {
            ApplysList = new List<SchoolMemberList.MemberInfo>();
        }
    }

    /// <summary>
    /// 同意申请返回
    /// </summary>
    public class OkApplyInfo
    {
        public SchoolMemberList.MemberInfo okApplyInfo;
        public OkApplyInfo()
        {
            // The single record is created once here and overwritten field by field on each Read,
            // rather than replaced.
            okApplyInfo = new SchoolMemberList.MemberInfo();
        }
        public void Read(Cache cache)
        {
            // The accepted member's record has no donation fields. curDonate and totalDonate keep
            // the values they had before this Read.
            okApplyInfo.memberId = cache.ReadInt();
            okApplyInfo.memberName = cache.ReadString();
            okApplyInfo.position = cache.ReadShort();
            okApplyInfo.positionName = cache.ReadString();
            okApplyInfo.lv = cache.ReadShort();
            okApplyInfo.career = cache.ReadShort();
            okApplyInfo.power = cache.ReadInt();
            okApplyInfo.lastTime = cache.ReadInt();
        }

       
    }

    /// <summary>
    /// 拒绝申请
    /// </summary>
    public class RefuseApplyInfo
    {
        public int refuseId;

        public void Read(Cache cache)
        {
            // The reply is a single int.
            refuseId = cache.ReadInt();
        }
    }

    /// <summary>
    /// 退出社团
    /// </summary>
    public class EixtSchool
    {
        public int resultCode;

        public void Read(Cache cache)
        {
            // The result is read as a 4-byte int here, unlike the short results in CreateSchool
            // and ApplyInSchool.
            resultCode = cache.ReadInt();
        }
    }

    /// <summary>
    /// 踢出社团
    /// </summary>
    public class KickOutSchool
    {
        public short m_numLenght;
        public List<int> kickOutList;
        public KickOutSchool()
        {
            kickOutList = new List<int>();
        }
        public void Read(Cache cache)
        {
            // The count comes first, and then exactly that many ints follow. A count of zero or
            // below leaves the list empty.
            m_numLenght = cache.ReadShort();

            kickOutList.Clear();

            for (short i = 0; i < m_numLenght; i++)
            {
                kickOutList.Add(cache.ReadInt());
            }
        }

        
    }

    /// <summary>
    /// 成员通过申请加入社团
    /// </summary>
    public class SucceedIntoSchool
    {
        /// <summary>
        /// The int id must come before the string name. Both the join reply and the kick reply use
        /// this same layout.
        /// </summary>
        public void Read(Cache cache)
        {
            schoolId = cache.ReadInt();
            schoolName = cache.ReadString();
        }

        public int schoolId;
        public string schoolName;
    }


    /// <summary>
    /// 查看职位详细
    /// </summary>
    public class SchoolPositionDetail
    {
        public void Read(Cache cache)
        {
            // The header is level, position and notice. The member count and records follow it,
            // and each record omits power, so power stays 0.
            schoolLv = cache.ReadShort();
            position = cache.ReadShort();
            notice = cache.ReadString();

            PositionList.Clear();
            m_numLenght = cache.ReadShort();
            SchoolMemberList.MemberInfo MeUnit = null;
            for (short i = 0; i < m_numLenght; i++)
            {
                MeUnit = new SchoolMemberList.MemberInfo();
                MeUnit.memberId = cache.ReadInt();
                MeUnit.memberName = cache.ReadString();
                MeUnit.position = cache.ReadShort();
                MeUnit.positionName = cache.ReadString();
                MeUnit.lv = cache.ReadShort();
                MeUnit.career = cache.ReadShort();
                PositionList.Add(MeUnit);
            }
            // Records are sorted by position in ascending order after parsing, so the server's
            // order is not kept.
            PositionList.Sort(delegate(SchoolMemberList.MemberInfo x, SchoolMemberList.MemberInfo y)
            {
                return x.position.CompareTo(y.position);
            });
        }

        public short schoolLv;
        public short position;
        public string notice;
        public short m_numLenght = 0;
        public List<SchoolMemberList.MemberInfo> PositionList;

        public SchoolPositionDetail()
        {
            PositionList = new List<SchoolMemberList.MemberInfo>();
        }
    }

    /// <summary>
    /// 该职位的成员列表
    /// </summary>
    public class PositionMemberList
    {
        /// <summary>
        /// Same record layout as SetPosition: id, name, position, position name, level, career and
        /// power.
        /// </summary>
        public void Read(Cache cache)
        {
            positionMemberList.Clear();

            m_numLenght = cache.ReadShort();
            SchoolMemberList.MemberInfo MeUnit = null;
            for (short i = 0; i < m_numLenght; i++)
            {
                MeUnit = new SchoolMemberList.MemberInfo();
                MeUnit.memberId = cache.ReadInt();
                MeUnit.memberName = cache.ReadString();
                MeUnit.position = cache.ReadShort();
                MeUnit.positionName = cache.ReadString();
                MeUnit.lv = cache.ReadShort();
                MeUnit.career = cache.ReadShort();
                MeUnit.power = cache.ReadInt();
                positionMemberList.Add(MeUnit);
            }
        }

        public short m_numLenght;
        public List<SchoolMemberList.MemberInfo> positionMemberList;
        public PositionMemberList()
        {
            positionMemberList = new List<SchoolMemberList.MemberInfo>();
        }
    }

    /// <summary>
    ///  设置职位
    /// </summary>
    public class SetPosition
    {
        /// <summary>
        /// The list is cleared and then refilled from the count that follows, so only the members
        /// in this reply remain.
        /// </summary>
        public void Read(Cache cache)
        {
            positionChangeList.Clear();
            m_numLenght = cache.ReadShort();
            SchoolMemberList.MemberInfo nodeMe = null;
            for (short i = 0; i < m_numLenght; i++)
            {
                nodeMe = new SchoolMemberList.MemberInfo();
                nodeMe.memberId = cache.ReadInt();
                nodeMe.memberName = cache.ReadString();
                nodeMe.position = cache.ReadShort();
                nodeMe.positionName = cache.ReadString();
                nodeMe.lv = cache.ReadShort();
                nodeMe.career = cache.ReadShort();
                nodeMe.power = cache.ReadInt();
                positionChangeList.Add(nodeMe);
            }
        }

        public short m_numLenght;
        public List<SchoolMemberList.MemberInfo> positionChangeList;
        public SetPosition()
        {
            positionChangeList = new List<SchoolMemberList.MemberInfo>();
        }
    }

    /// <summary>
    /// 修改职位名称
    /// </summary>
    public class ChangePositionName
    {
        public void Read(Cache cache)
        {
            // Position is read before the name, so the new name is tied to the position number
            // read just before it.
            position = cache.ReadShort();
            positionName = cache.ReadString();
        }
        public short position;
        public string positionName;
    }

    /// <summary>
    /// 修改职位公告
    /// </summary>
    public class ChangePositionNotice
    {
        public void Read(Cache cache)
        {
            // The reply holds a single string notice.
            notice = cache.ReadString();
        }

        public string notice;
    }

    /// <summary>
    /// 社团捐献
    /// </summary>
    public class SchoolDonate
    {
        /// <summary>
        /// Reads three ints in order: the school's money, then this role's donation value, then its
        /// history value.
        /// </summary>
        public void Read(Cache cache)
        {
            schoolMoney = cache.ReadInt();
            myDonate = cache.ReadInt();
            myHistory = cache.ReadInt();
        }
        public int schoolMoney;
        public int myDonate;
        public int myHistory;
    }

    /// <summary>
    /// 社团建筑物升级
    /// </summary>
    public class SchoolBuildingUpgrade
    {
        public short resultCode;
        public void Read(Cache cache)
        {
            // Only a short result is read, and the rest of the reply carries no data.
            resultCode = cache.ReadShort();
        }
    }

    /// <summary>
    /// 清除建筑CD
    /// </summary>
    public class ClearBuildingCD
    {
        public int BuildingCD;
        public void Read(Cache cache)
        {
            // The cooldown value is an int.
            BuildingCD = cache.ReadInt();
        }
    }

    /// <summary>
    /// 社团商店购买
    /// </summary>
    public class SchoolShopBuy
    {
        public int myDonate;
        public void Read(Cache cache)
        {
            // Only one int is read. It is stored as myDonate.
            myDonate = cache.ReadInt();
        }
    }

    /// <summary>
    /// 社团显示
    /// </summary>
    public class ShowSchoolHandle 
    {
        public short isShow;
        public void Read(Cache cache)
        {
            // The value is stored as a short, not a bool, so callers compare the raw number
            // themselves.
            isShow = cache.ReadShort();
        }
    }

    /// <summary>
    /// 社团重命名
    /// </summary>
    public class GuildRenameNode
    {
        public short sResult;
        public void Read(Cache cache)
        {
            // The rename reply carries only this short result.
            sResult = cache.ReadShort();
        }
    }
