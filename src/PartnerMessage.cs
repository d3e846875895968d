/*
 * Routes partner replies by sub-id. Each handler parses the socket's receive cache into a node and
 * hands it to ReceiveTest.LockDataMethod. The list handler refills the one shared
 * m_partnerInfoNode, and every other handler builds a new node for each reply, so a node handed
 * out earlier is never overwritten. The train handler also stores its new node in
 * m_trainPartnerNode. The unlock handler also records the new partner's template id in a static on
 * UIGamePartnerHandle. m_GameSocket is not set here and must be assigned before OnMessage runs.
 */
using UnityEngine;
//伙伴
public class PartnerMessage
{
    /// <summary>
    /// This single instance is refilled by every list reply and passed to LockDataMethod each time,
    /// so anyone holding it sees later list replies.
    /// </summary>
    public PartnerInfoNode m_partnerInfoNode;
    public PartnerNode m_unlockPartnerNode;
    public PartnerInvitedNode m_invitedPartnerNode;
    public PartnerIntimacyNode m_intimacyPartnerNode;
    public PartnerTrainNode m_trainPartnerNode;
    public PartnerSaveNode m_savePartnerNode;
    public PartnerInheritNode m_inheritPartnerNode;
    public PartnerActiveSkillNode m_activeSkillNode;
    public PartnerBattleNode m_battlePartnerNode;
    public PartnerRestNode m_restPartnerNode;
    public PartnerMakeDrugNode m_makeDrugNode;

    public GameSocket m_GameSocket;					//socket
    public PartnerMessage()
    {
        m_partnerInfoNode = new PartnerInfoNode();
        m_unlockPartnerNode = new PartnerNode();
        m_invitedPartnerNode = new PartnerInvitedNode();
        m_intimacyPartnerNode = new PartnerIntimacyNode();
        m_trainPartnerNode = new PartnerTrainNode();
        m_savePartnerNode = new PartnerSaveNode();
        m_inheritPartnerNode = new PartnerInheritNode();
        m_activeSkillNode = new PartnerActiveSkillNode();
        m_battlePartnerNode = new PartnerBattleNode();
        m_restPartnerNode = new PartnerRestNode();
        m_makeDrugNode = new PartnerMakeDrugNode();
    }
    //事件处理--------------------------------------------
    public void OnMessage(int nSub)
    {
        // Each case number equals the second base-constructor argument of the node it parses; for
        // example, case 6 reads a PartnerInheritNode built with base(24,6). An unknown sub-id
        // reads nothing.
        switch (nSub)
        {
            case 0:			//返回伙伴列表         
                GetPartnerInfo_Event();
                break;
            case 1:             //解锁伙伴  
                UnlockPartner_Event();
                break;
            case 2:             //邀请伙伴
                InvitePartner_Event();
                break;
            case 3:           //提升亲密度
                IntimacyLevelup_Event();
                break;
            case 4:              //伙伴培养
                TrainPartner_Event();
                break;
            case 5:              //保留伙伴
                SavePartner_Event();
                break;
            case 6:            //传承伙伴
                InheritPartner_Event();
                break;
            case 7:               //伙伴功能招式
                ActiveSkill_Event();
                break;
            case 8:                //伙伴出战
                GotoBattle_Event();
                break;
            case 9:                  //伙伴休息
                HaveRest_Event();
                break;
            case 10:                  //合成侠义丹
                MakeDrug_Event();
                break;
        }
        return;
    }
    //获取伙伴列表-----------------------------------------------
    private void GetPartnerInfo_Event()
    {
        UnityEngine.Debug.Log("get 获取伙伴列表");
        m_partnerInfoNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_partnerInfoNode);
    }
    //解锁伙伴-----------------------------------------------
    private void UnlockPartner_Event()
    {
        // A new PartnerNode is built here rather than refilling m_unlockPartnerNode, so each
        // unlock reply gets its own object.
        PartnerNode partnerNode = new PartnerNode();
        partnerNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(partnerNode);
        // The static is written after LockDataMethod returns, so it holds the new template id only
        // from that point on.
        UIGamePartnerHandle.s_newPartnerID = partnerNode.nTemplateID;
    }
    //邀请伙伴------------------------------------------------
    private void InvitePartner_Event()
    {
        PartnerInvitedNode invitedPartner = new PartnerInvitedNode();
        invitedPartner.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(invitedPartner);
    }
    //提升伙伴亲密度---------------------------------------------
    private void IntimacyLevelup_Event()
    {
        PartnerIntimacyNode intimacyNode = new PartnerIntimacyNode();
        intimacyNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(intimacyNode);
    }
    //培养伙伴--------------------------------------------------
    private void TrainPartner_Event()
    {
        // Training reads each reply into a new node, so a later training reply does not
        // overwrite the data already handed over.
        PartnerTrainNode trainNode = new PartnerTrainNode();
        trainNode.Read(m_GameSocket.m_RecvCache);
        // The field now points at the latest train reply, while node objects handed out earlier
        // stay as they were.
        m_trainPartnerNode = trainNode;
		ReceiveTest.LockDataMethod(trainNode);
    }
    //保存伙伴--------------------------------------------------
    private void SavePartner_Event()
    {
        PartnerSaveNode saveNode = new PartnerSaveNode();
        saveNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(saveNode);
    }
    //传承伙伴--------------------------------------------------
    private void InheritPartner_Event()
    {
        // Because the node is new, a failed inheritance result leaves all its id and attribute
        // fields at the constructor's zeros.
        PartnerInheritNode inheritNode = new PartnerInheritNode();
        inheritNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(inheritNode);
    }
    //招式升级--------------------------------------------------
    private void ActiveSkill_Event()
    {
        PartnerActiveSkillNode newNode = new PartnerActiveSkillNode();
        newNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(newNode);
    }
    //伙伴出战--------------------------------------------------
    private void GotoBattle_Event()
    {
        PartnerBattleNode battleNode = new PartnerBattleNode();
        battleNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(battleNode);
    }
    //伙伴休息--------------------------------------------------
    private void HaveRest_Event()
    {
        PartnerRestNode restNode = new PartnerRestNode();
        restNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(restNode);
    }
    //侠义丹--------------------------------------------------
    private void MakeDrug_Event()
    {
        PartnerMakeDrugNode makeDrugNode = new PartnerMakeDrugNode();
        makeDrugNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(makeDrugNode);
    }
}
