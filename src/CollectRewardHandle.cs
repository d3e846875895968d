/*
 * Runs a timed gather progress bar that the player cancels by moving. OpenCollectWindow picks a
 * label and duration by type, shows the panel, records the player's local position and starts a
 * repeating updateCollectWindow tick. Each tick adds 1% to the bar, and a position change closes
 * the panel; for SCHOOL_WEAPON it also sends a cancel through the school fight handler. A full bar
 * closes the panel and then acts by type. ATTACK_FLAG shows a -1 tip, ACTIVE_REWARD sends a reward
 * request and stops there, and otherwise box m_boxID is requested when on a school lesson map.
 */
using UnityEngine;

public class CollectRewardHandle : MonoBehaviour
{
	private const int DEFAULT_TIME = 5;

	public const int DEFAULT 		= 0;
	public const int NIANSHOU		= 1;
	public const int SCHOOL_WEAPON	= 2;		//校内副本里面使用武器
	public const int ATTACK_FLAG	= 3;		//攻击旗帜
	public const int ACTIVE_REWARD	= 4;		//显示假面舞会奖励的包

	/// <summary>
	/// Further panel types, numbered on from the constants above.
	/// </summary>
	public enum CollectRewardType
	{
		SIGN_PANEL = 5,		//既领面板
	}
	
	private GameObject m_CollectWindow		  = null;


	public int m_boxID 						  = 0;
	
	private int m_type;
	
	/// <summary>
	/// Seconds the bar takes to fill; each tick adds 1%, so the tick interval is collectTime / 100.
	/// </summary>
	private float collectTime 		 	= 5;
	
	public GameSocket m_GameSocket 	 = MainScript.m_GameSocket;
	
	private Vector3 m_playerPos 	 = Vector3.zero;	//初始当前玩家位置
	
	public void OpenCollectWindow(int type = 0)
	{
		GameObject mask = GameObject.Find("CollectItemPanel(Clone)");
		
		// An already active panel means a gather is in progress, so a second open is ignored.
		if (mask != null && mask.active)
		{
			return;
		}
		else
		{
			if (null == m_CollectWindow)
			{
				m_CollectWindow = LoadResources.GetResourceObject("Windows/QuestPanel/CollectItemPanel",MainScript.GetAnchor.transform);
			}
			
			m_type = type;
			// NIANSHOU and ACTIVE_REWARD set no label or time here, so they use whatever
			// collectTime holds, which SetCollectTime can change.
			if(type == DEFAULT)
			{
				SetLabelText("采集中。。。");
				collectTime = DEFAULT_TIME;
			}
			else if(type == SCHOOL_WEAPON)
			{
				SetLabelText("采集中。。。");
				collectTime = 3;
			}
			else if(type == ATTACK_FLAG)
			{
				collectTime = 4;
				SetLabelText("攻击旗阵中。。。");
			}
	
			m_CollectWindow.SetActiveRecursively(true);
			m_CollectWindow.transform.localPosition = new Vector3(0f,0f,20);
			
			// For ATTACK_FLAG the interval is 4 / 100 = 0.04 s, so 100 ticks fill the bar in about
			// 4 seconds.
			InvokeRepeating("updateCollectWindow", 0f, collectTime / 100);
			
			// 记录当前位置
			GameObject player = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
			if(player != null)
			{
				m_playerPos.x = player.transform.localPosition.x;
				m_playerPos.y = player.transform.localPosition.y;
				m_playerPos.z = player.transform.localPosition.z;
			}
		}
	}
	
	public void CloseCollectWindow()
	{
		CancelInvoke("updateCollectWindow");
		// The bar is emptied here because OpenCollectWindow does not reset it itself.
		m_CollectWindow.transform.FindChild("CollectItemPanel_Bar").GetComponent<UIFilledSprite>().fillAmount = 0.0f;
		m_CollectWindow.SetActiveRecursively(false);
	}
	
	public void updateCollectWindow()
	{
		if(m_CollectWindow == null)
		{
			return;
		}
		
		GameObject item = m_CollectWindow.transform.FindChild("CollectItemPanel_Bar").gameObject;
		
		item.GetComponent<UIFilledSprite>().fillAmount += 0.01f;
		
		// 如果位置变化，停止采集
		GameObject player = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
		
		// Any change in the recorded local position, compared component by component, cancels the
		// gather.
		if(player != null && !m_playerPos.Equals(player.transform.localPosition))
		{
			CloseCollectWindow();
			// Only SCHOOL_WEAPON tells the server the gather was cancelled.
			if(m_type == SCHOOL_WEAPON)
			{
				MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().SendCancelCollect();
			}
			
			return;
		}
		
		if(item.GetComponent<UIFilledSprite>().fillAmount >= 1.0f)
		{
			CancelInvoke("updateCollectWindow");
			// Restores 5 seconds so a later open for a type that sets no time of its own starts
			// from the default.
			SetTimeDefault();
			CloseCollectWindow();
			
			if(this.m_type == ATTACK_FLAG)
			{
				//在这儿开出输了的经验
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("-1",new Vector3(0.2f,0f,-0.1f),Color.red);
			}
				
			if(m_type == ACTIVE_REWARD)
			{
				SendGetReward();
				return;
			}
			
			//给服务端发送校内副本宝箱信息
			bool isLesson = MainScript.GetAnchor.GetComponent<UISchoolLesson>().IsSchoolLessonMap();
			if(isLesson)
			{
				MainScript.GetAnchor.GetComponent<SchoolLessonHandle>().SendGetSchoolLenssonBox(m_boxID);
			}
			
			// Cleared so a later gather does not send the old box id; the ACTIVE_REWARD path
			// returns before reaching this.
			m_boxID = 0;
		}
	}
	
	public void SetCollectTime(float time)
	{
		if(time < 0)
		{
			collectTime = 0;
			return;
		}
		
		collectTime = time;
	}
	
	private void SetTimeDefault()
	{
		collectTime = DEFAULT_TIME;
	}

	//自定义设置Lable文字
	public void SetLabelText(string text)
	{
		if (m_CollectWindow == null)
			return;
		
		Transform tran = m_CollectWindow.transform.FindChild("CollectItemPanel_Label");
		if(tran != null)
		{
			tran.GetComponent<UILabel>().text = text;
		}
	}
	
	public void SendGetReward()
	{
		// Sends a header-only request: main and sub codes with no payload between BeginWrite and
		// EndWrite.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(),(int)MAIN_T.RAID_S_MESSAGE,(int)SUB_T_GC_RAID_ACTIVE.SUB_GC_GET_SUCCESS);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
}
