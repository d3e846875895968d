/*
 * Receives friend replies: OnMessage maps sub codes 1–6 and 8–11 to handlers that read the receive
 * cache into a node held here, then pass the matching state to ReceiveTest.LockMsgMethod; other
 * codes are ignored. Most nodes are reused and overwritten, but applications are kept per user ID
 * and every friend chat message gets its own node in a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class HaoYouMessage {

	/// <summary>
	/// Not set by the constructor; every handler reads its receive cache, so it must be assigned
	/// first.
	/// </summary>
	public GameSocket m_GameSocket; 
	public FriendNode m_frienndNode;
	public FriendRandomContainer m_FriendRandomContainerNode;
	public FriendDeleteNode m_FriendDeleteNode;
	public PullBlacklistNode m_PullBlacklistNode;
	public RemoveBlackNode m_RemoveBlackNode;
	public RefreshFriendNode m_RefreshFriendNode;
	public FriendChatNode m_FriendChatNode;
	public StrengChatNode m_StrengChatNode;
    public CApplyAddFriendNode m_CApplyAddFriendNode;
    public COkChanelAddFriendNode m_COkChanelAddFriendNode;

    /// <summary>
    /// All friend chat messages received, in arrival order; nothing here removes them.
    /// </summary>
    public List<FriendChatNode> m_listNode = new List<FriendChatNode>();
    /// <summary>
    /// Applications keyed by applicant user ID.
    /// </summary>
    public Dictionary<int, CApplyAddFriendNode> m_dicFriendNode = new Dictionary<int, CApplyAddFriendNode>();

	public HaoYouMessage()
	{
		m_frienndNode = new FriendNode();
		m_FriendRandomContainerNode = new FriendRandomContainer();
		m_FriendDeleteNode = new FriendDeleteNode();
		m_PullBlacklistNode = new PullBlacklistNode();
		m_RemoveBlackNode = new RemoveBlackNode();
		m_RefreshFriendNode = new RefreshFriendNode();
		m_FriendChatNode = new FriendChatNode();
		m_StrengChatNode = new StrengChatNode();
        m_CApplyAddFriendNode = new CApplyAddFriendNode();
        m_COkChanelAddFriendNode = new COkChanelAddFriendNode();
	}
	public void OnMessage(int nSub)
	{
		switch(nSub)
		{
			case 1:
			{
				HaoYouInit_Event();
				break;
			}
			case 2:
			{
				AddHaoYou_Event();
				break;
			}
			case 3:
			{
				Agree_refuse_Event();
				break;
			}
			case 4:
			{
				Delete_HaoYou_Event();
				break;
			}
			case 5:
			{
				PullIn_BlackList_Event();
				break;
			}
			case 6:
			{
				Out_BlackList_Event();
				break;
			}
			case 8:
			{
				Random_HaoYou_Event();
				break;
			}
			case 9:
			{
				Refurbish_HaoYou_Event();
				break;
			}
			case 10:
			{
				FriendChat();
				break;
			}
			case 11:
			{
				StrangerChat();
				break;
			}
			default:
				break;
		}
	}

	public void HaoYouInit_Event()
	{
		// Replaces only the dictionary for the list type the message carries.
		m_frienndNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.HaoYouInit);
	}
	public void Agree_refuse_Event()
	{
        m_COkChanelAddFriendNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.Agree_refuse);
	}
	public void AddHaoYou_Event()
	{
        m_CApplyAddFriendNode.Read(m_GameSocket.m_RecvCache);
        // Only a user's first application is stored; later ones are still parsed and still raise
        // both states.
        if (!m_dicFriendNode.ContainsKey(m_CApplyAddFriendNode.m_nUserId))
        {
            // Stores a new node built from the parsed one, not the parsed node that the next
            // application is read into.
            CApplyAddFriendNode itemNode = new CApplyAddFriendNode(m_CApplyAddFriendNode);
            m_dicFriendNode.Add(itemNode.m_nUserId, itemNode);
        }
	
        ReceiveTest.LockMsgMethod(ReceiveState.Apply_Haoyou);
        ReceiveTest.LockMsgMethod(ReceiveState.NewFriend);
	}
	public void Random_HaoYou_Event()
	{
		m_FriendRandomContainerNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.Random_HaoYou);
	}
	public void Delete_HaoYou_Event()
	{
		m_FriendDeleteNode.Read(m_GameSocket.m_RecvCache);	
		ReceiveTest.LockMsgMethod(ReceiveState.Delete_HaoYou);	
	}
	public void PullIn_BlackList_Event()
	{
		m_PullBlacklistNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.PullIn_BlackList);
	}
	public void Out_BlackList_Event()
	{
		m_RemoveBlackNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.Out_BlackList);
	}
	public void Refurbish_HaoYou_Event()
	{
		m_RefreshFriendNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.Refurbish_HaoYou);
	}
    


	public void FriendChat()
	{		
		// A fresh node each time, so nodes already in m_listNode are not overwritten.
		m_FriendChatNode = new FriendChatNode();
		m_FriendChatNode.Read(m_GameSocket.m_RecvCache);
		m_listNode.Add(m_FriendChatNode);

        ReceiveTest.LockMsgMethod(ReceiveState.ChatTip);
	}

	public void StrangerChat()
	{
		// Unlike friend chat, this overwrites the single node and keeps no history.
		m_StrengChatNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.StrangerChat);
	}
}
