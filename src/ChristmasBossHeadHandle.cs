/*
 * Shows and updates a head panel for the active world boss, filling it from the monster table
 * entry for the boss id in the socket's world boss message. ShowBossHeadWindow builds the panel
 * once under the main window's M_MiddleRight child, then sets the portrait, level, name and which
 * bars are visible; it does nothing while the main window is null. UpdateBossInfo is the
 * per-update entry point: a bossId of 0 tears the panel down. Otherwise it makes sure the panel
 * exists, spreads current health over three filled bars, writes the hp label and restarts the
 * one-second countdown. HideChristmasBossView destroys the panel, stops the countdown and moves
 * the icons back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChristmasBossHeadHandle : MonoBehaviour 
{
	private const int MAX_HP_BAR = 4;						//圣诞BOSS的血量层数
	
	private const int BLOOD_BAR_NUM = 3;					//玩家看见的BOSS血条
	
	public GameObject mainPanel; 
	private GameObject m_BossHeadWindow = null;
	
	public GameSocket m_GameSocket = null;
	
	public GameObject BOSSHead 		= null;
	public GameObject BOSSLevel 	= null;
	public GameObject BOSSName 		= null;
	public GameObject LastTimeValue = null;
	
	private GameObject OutTheRaid	= null;					//离开弗尔雷格副本提示
	private UILabel BossHpLabel				= null;
	
	public bool isChristmasBoss = false;
	
	/// <summary>
	/// Seeded from leftTime by UpdateBossInfo and lowered by one each second by SetBossLastTime,
	/// never going below 0.
	/// </summary>
	public int m_bossLastTime = 9999;							//boss属性界面显示时间
	
	void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
	}
	
	//圣诞老头BOSS头像界面
	public void ShowBossHeadWindow()
	{
		if(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow!=null)
		{
			isChristmasBoss = true ;
			// The panel is loaded and parented only once; later calls reuse it and only refill its
			// widgets.
			if(m_BossHeadWindow == null)
			{
				m_BossHeadWindow = LoadResources.GetResourceObject("Windows/Raid/BossHeadPanel",MainScript.GetAnchor.transform);
				mainPanel= MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
				m_BossHeadWindow.transform.parent = mainPanel.transform.FindChild("M_MiddleRight");
				m_BossHeadWindow.transform.localPosition = new Vector3(-730f,0,-1);
			}
			
			ActiveBossInfo activeBossInfo = m_GameSocket.m_WorldBossMessage.m_activeBossInfo;
			
			BaseMonsterTemplate bossInfo = MainScript.GetDataBase.monster[activeBossInfo.bossId] as BaseMonsterTemplate;
			if(bossInfo!=null)
			{
				BOSSHead   		= m_BossHeadWindow.transform.FindChild("BOSSHead").gameObject;
				BOSSLevel  		= m_BossHeadWindow.transform.FindChild("BOSSLevel").gameObject;
				BOSSName   		= m_BossHeadWindow.transform.FindChild("BOSSName").gameObject;
				LastTimeValue 	= m_BossHeadWindow.transform.FindChild("LastTimeValue").gameObject;
				
				// Bars from index m_nHptier up to 3 are hidden, so a boss with m_nHptier 2 keeps
				// bars 0 and 1 visible.
				for(int i = bossInfo.m_nHptier ; i < MAX_HP_BAR ; i++)
				{
					Transform bloodbar = m_BossHeadWindow.transform.FindChild("Current_BloodValue" + i);
					if(bloodbar != null)
					{
						bloodbar.gameObject.SetActive(false);
					}
				}
				
				BossHpLabel = m_BossHeadWindow.transform.Find("BossHpLabel").GetComponent<UILabel>();
				m_BossHeadWindow.transform.Find("BossHpLabel").gameObject.SetActive(true);
				BossHpLabel.text = string.Empty;
				
				OutTheRaid		= m_BossHeadWindow.transform.FindChild("OutTheRaid").gameObject;
				OutTheRaid.SetActive(false);
				
				BOSSHead.GetComponent<UISprite>().spriteName 	= bossInfo.m_strHead;
				BOSSHead.GetComponent<UISprite>().MakePixelPerfect();
				BOSSLevel.GetComponent<UILabel>().text 		= bossInfo.m_nLevel.ToString();
				BOSSName.GetComponent<UILabel>().text 		= bossInfo.m_strName;
			}
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
		}
	}
	
	public void UpdateBossInfo()
	{
		ActiveBossInfo activeBossInfo = m_GameSocket.m_WorldBossMessage.m_activeBossInfo;
		
		if(activeBossInfo.bossId == 0)
		{
			HideChristmasBossView();
			return;
		}
		
		if(m_BossHeadWindow == null)
		{
			ShowBossHeadWindow();
		}
		
		// ShowBossHeadWindow leaves the panel null while the main window is absent, so the check
		// is repeated after calling it.
		if(m_BossHeadWindow != null && m_GameSocket != null && m_GameSocket.m_WorldBossMessage.m_activeBossInfo != null)
		{
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
            m_BossHeadWindow.transform.localPosition = new Vector3(-730f, 0, -1);
			int total = activeBossInfo.totalHealth;
			int current = activeBossInfo.curHealth;
			m_bossLastTime = activeBossInfo.leftTime;

			// Stopping first keeps repeated updates from running several countdowns at once, and
			// starting by name is what lets the name-based StopCoroutine reach it.
			StopCoroutine("SetBossLastTime");
			StartCoroutine("SetBossLastTime");
			
			UIFilledSprite sprite = null;
			// Each bar covers a third of total health. With total 900 and current 700, bar 0 is
			// full (700 > 300) and bar 1 is full (700 > 600). Bar 2 gets (700 - 600) / 300 =
			// 0.333.
			float num = 1f / BLOOD_BAR_NUM;
			for(int i = 0 ; i < BLOOD_BAR_NUM ; i ++)
			{
				sprite = m_BossHeadWindow.transform.FindChild("Current_BloodValue" + i).GetComponent<UIFilledSprite>();
				if(current > num * (i + 1)  * total)
				{
					sprite.fillAmount = 1;
				}
				else
				{
					sprite.fillAmount = (current - num * i * total)/ (total * num);
				}
			}
			BossHpLabel.text = current + "/" + total;
			Debug.Log("current:" + current);
		}
	}
	
	//BOSS剩余时间倒计时
	private System.Collections.IEnumerator SetBossLastTime()
	{
		if(m_BossHeadWindow != null)
		{
			m_bossLastTime--;
			if(m_bossLastTime <= 0)
			{
				m_bossLastTime = 0;
				yield break;
			}
			// Shows minutes and seconds of the part below one hour, so 125 gives 02:05 and 3725
			// also gives 02:05; the first value shown is leftTime minus one.
			LastTimeValue.GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}",(m_bossLastTime % 3600) / 60, (m_bossLastTime % 3600) % 60);
			yield return new WaitForSeconds(1);
			// The coroutine restarts itself by name after each second, so the string-based
			// StopCoroutine calls can end the chain.
			StartCoroutine("SetBossLastTime");
		}
	}
	
	public void HideChristmasBossView()
	{
		if(m_BossHeadWindow != null)
		{
			isChristmasBoss = false ;
			StopCoroutine("SetBossLastTime");
			
			Destroy(m_BossHeadWindow);
			m_BossHeadWindow = null;

			Resources.UnloadUnusedAssets();
			System.GC.Collect();

			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveInIcon();
		}
	}
	
	public bool IsBossHeadShow()
	{
		return m_BossHeadWindow != null;
	}
}
