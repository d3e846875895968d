/*
 * Drives the daily Huangjinwu window: it asks the server for the day's data, loads and shows the
 * window, fills its labels from the socket's cached daily, role and money data, and sends a use
 * request from the OK button. OpenHuangjinwuWindow sends the data request and then loads and shows
 * the window. The labels are filled only when ShowHuangjinwuData is called, and ShowUseData
 * handles the result codes of a use request. Every method shares m_HuangjinwuWindow and
 * m_GameSocket, so Start must run before anything that sends or reads data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

class UIDailyHuangjinwuHandle : MonoBehaviour
{
	/// <summary>
	/// One logger shared by every instance of this handler.
	/// </summary>
	public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIDailyHuangjinwuHandle));


	/// <summary>
	/// Copied from MainScript in Start; the send and display methods all read through it.
	/// </summary>
	public GameSocket m_GameSocket = null;
	/// <summary>
	/// Null until Huangjinwu_Open_Event loads it, and set back to null on close so the next open
	/// loads a fresh instance.
	/// </summary>
	public GameObject m_HuangjinwuWindow = null;

	void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
	}

	/// <summary>
	/// The request goes out first, but the counts are shown only once ShowHuangjinwuData runs on
	/// the cached reply.
	/// </summary>
	public void OpenHuangjinwuWindow()
	{
		log.Debug("发送黄金屋请求");

		SendHuangjinwuData();
		Huangjinwu_Open_Event();
		ShowHuangjinwu();
	}

	private void Huangjinwu_Close_Event()
	{
		// Destroy takes effect at the end of the frame, so the window is moved off-screen first to
		// hide it until then.
		m_HuangjinwuWindow.transform.localPosition = new Vector3(2000f, 0f, 0f);
		UnityEngine.Object.Destroy(m_HuangjinwuWindow);
		m_HuangjinwuWindow = null;
		Resources.UnloadUnusedAssets();
		GC.Collect();		
	}

	//打开
	private void ShowHuangjinwu()
	{
		// Assumes Huangjinwu_Open_Event has already loaded the window.
		if(!m_HuangjinwuWindow.activeSelf)
		{
			m_HuangjinwuWindow.SetActive(true);
		}
		
		m_HuangjinwuWindow.transform.localPosition = new Vector3(0f, 0f, -1f);

		HuangjinwuUseBtn(true);
	}

	/// <summary>
	/// Also swaps the background sprite, btns_02 when disabled and btns_01 when enabled, so the
	/// look matches the collider state.
	/// </summary>
	private void HuangjinwuUseBtn(bool bEnable)
	{
		if(m_HuangjinwuWindow == null)
		{
			return;
		}

		GameObject OKButton = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanel/OKButton").gameObject;
		OKButton.GetComponent<BoxCollider>().enabled = bEnable;
		if(bEnable == false)
		{
			OKButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btns_02";
		}
		else
		{
			OKButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btns_01";
		}
	}

	//打开黄金屋
	public void Huangjinwu_Open_Event()
	{
		if(null == m_HuangjinwuWindow)
		{
			// Loads the prefab under the main anchor only when none exists, so repeated opens
			// reuse the same window.
			m_HuangjinwuWindow = LoadResources.GetResourceObject("Windows/DayPanel/HuangjinwuPanel", MainScript.GetAnchor.transform);
		}

		MainScript.SetCurOpenUI(m_HuangjinwuWindow);
	}
	
	//使用
	private void Huangjinwu_Use_Event()
	{
		log.Debug("发送黄金屋消息");

		// Only the collider is disabled, which blocks double sends until ShowUseData re-enables
		// it.
		Transform OKButtonBt = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanel/OKButton");
		OKButtonBt.GetComponent<BoxCollider>().enabled = false;

		SendHuangjinwuUse();
	}

	/// <summary>
	/// Totals of 0 tell the full overload to read gold and silver from the cached money map.
	/// </summary>
	private void ShowDataInfo(int nCanUseCount, int nUseCount, int nSilver, int sGold, int nVip)
	{
		ShowDataInfo(nCanUseCount, nUseCount, nSilver, sGold, nVip, 0, 0);
	}

	private void ShowDataInfo(int nCanUseCount, int nUseCount, int nSilver, int sGold, int nVip, int allSilver, int allGold)
	{
		GameObject SilverEarn = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/writeaccessNum").gameObject;
		GameObject CountCanUse = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/writecanNum").gameObject;
		GameObject CountUsed = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/writecantNum").gameObject;
		GameObject GoldResume = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/writeconsumptionNum").gameObject;
		GameObject CanUseVip = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/writeVip").gameObject;
		GameObject CanUseVipNum = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/writeVipUseNum").gameObject;
		GameObject AllMyGold = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/allGold").gameObject;
		GameObject AllMySilver = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/allSilver").gameObject;
		if(SilverEarn == null
		   || CountCanUse == null
		   || CountUsed == null
		   || GoldResume == null
		   || CanUseVip == null
		   || CanUseVipNum == null
		   || AllMyGold == null
		   || AllMySilver == null)
		{
			log.Error("find HuangjinwuPanel date is null");
			return;
		}
		CountCanUse.GetComponent<UILabel>().text = nCanUseCount.ToString();
		CountUsed.GetComponent<UILabel>().text = nUseCount.ToString();
		SilverEarn.GetComponent<UILabel>().text = nSilver.ToString();
		GoldResume.GetComponent<UILabel>().text = sGold.ToString();

		// Below VIP 10 the next level and its allowance are shown. For example, nVip 3 gives
		// "VIP4" and CalcUseNum(4) followed by "次". From 10 up the hint objects are hidden.
		if(nVip < 10)
		{
			CanUseVip.GetComponent<UILabel>().text = "VIP" + (nVip+1).ToString();
			CanUseVipNum.GetComponent<UILabel>().text = CalcUseNum(nVip + 1) + "次";
		}
		else
		{
			m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelFixed/world_vip").gameObject.SetActive(false);
			m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/writeVip").gameObject.SetActive(false);
			m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanelChange/writeVipUseNum").gameObject.SetActive(false);
		}

		//自己当前金钱
		if(allGold == 0)
		{
			int gold = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
			AllMyGold.GetComponent<UILabel>().text = gold.ToString();
		}
		else
		{
			AllMyGold.GetComponent<UILabel>().text = allGold.ToString();
			m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] = allGold;
		}

		if(allSilver == 0)
		{
			int Silver = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
			// Silver is formatted through RegularizationValue, while gold is shown as a plain
			// number.
			AllMySilver.GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(Silver);
		}
		else
		{
			AllMySilver.GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(allSilver);
			m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN] = allSilver;
		}

	}
	
	/// <summary>
	/// Returns the m_nGoldHouse allowance for the level, or 0 when the VIP table has no entry for
	/// it.
	/// </summary>
	private int CalcUseNum(int vipLevel)
	{
		int m_HuangjinMaxNum = 0;
		if (MainScript.GetDataBase.vip.ContainsKey(vipLevel))
		{
			m_HuangjinMaxNum = MainScript.GetDataBase.vip[vipLevel].m_nGoldHouse;
		}

		return m_HuangjinMaxNum;
	}

	//收到主面获取的数据
	public void ShowHuangjinwuData()
	{
		// Data that arrives while no window is loaded is ignored.
		if(m_HuangjinwuWindow == null)
		{
			return;
		}

		log.Debug("ShowHuangjinwuData");

		StartCoroutine(SetEffect(new Vector3(-1800f, -236f, 0f)));

		ShowHuangjinwu();
		
		HuangjinwuData m_HuangjinwuData = m_GameSocket.m_dailyMessage.m_huangjinwuData;
		// For example, sMaxCount 5 and sCurCount 5 give 0 uses left, which disables the OK button
		// below.
		short canUseCount = (short)(m_HuangjinwuData.sMaxCount - m_HuangjinwuData.sCurCount);
		short useCount = m_HuangjinwuData.sCurCount;
		int goldNum = m_HuangjinwuData.sGoldConsume;
		int nVipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
		log.Debug("我的vip等级:" + nVipLevel);

		ShowDataInfo((int)m_HuangjinwuData.sMaxCount, (int)useCount, m_HuangjinwuData.nSilverAcquire, goldNum, nVipLevel);
		
		// The collider is enabled here, then HuangjinwuUseBtn sets the final state from the
		// remaining count.
		Transform OKButtonBt = m_HuangjinwuWindow.transform.FindChild("HuangjinwuPanel/OKButton");
		OKButtonBt.GetComponent<BoxCollider>().enabled = true;

		HuangjinwuUseBtn(canUseCount == 0 ? false : true);
	}

	//使用成功
	public void ShowUseData(CmdNode cmdNode)
	{
		// Result codes: 1 means the limit has been reached, 2 opens the payment chooser, and 0
		// means success. Any other value only re-enables the button.
		HuangjinwuUse m_HuangjinwuUse = cmdNode as HuangjinwuUse;
		int nType = m_HuangjinwuUse.sResult;
		// Runs for every result, so the button is active again even on failure codes 1 and 2.
		HuangjinwuUseBtn(true);
		
		log.Debug("hunagjinwu Use  nType:" + nType);
		
		if(nType == 1) //已达到使用上限
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("已达到使用次数上限", new Vector3(0f, 0f, -0.1f));
			return;
		}
		else if(nType == 2) 	//元宝购买
		{
			MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
			return;
		}
		else if(nType == 0)
		{
			StartCoroutine(SetEffect(new Vector3(-210f, -236f, 0f)));

			HuangjinwuData tempData = m_GameSocket.m_dailyMessage.m_huangjinwuData;
			short canUseCount = (short)(tempData.sMaxCount - tempData.sCurCount);
			int nSilverEarn = tempData.nSilverAcquire;
			// The totals come from the same money map they would be written back to, so this
			// refreshes the labels from the cache.
			int nAllSilver = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];						//自己当前金钱
			int nGoldUse = tempData.sGoldConsume;
			int nAllGold = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];					//自己当前金钱
			short useCount = tempData.sCurCount;
			int nVipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;

			ShowDataInfo((int)tempData.sMaxCount, (int)useCount, nSilverEarn, nGoldUse, nVipLevel, nAllSilver, nAllGold);

			HuangjinwuUseBtn(canUseCount == 0 ? false : true);
		}
	}

	/// <summary>
	/// Moves the effect child into view and enables it, then after one second parks it at x -1000
	/// and disables it. The null check covers a window destroyed during the wait.
	/// </summary>
	private IEnumerator SetEffect(Vector3 pos)
	{
		Transform tf =  m_HuangjinwuWindow.transform.FindChild("effect_50010");
		tf.localPosition = pos;
		tf.GetComponent<EffectHandler>().enabled = true;
		
		yield return new WaitForSeconds(1f);
		
		if(tf != null)
		{
			tf.localPosition = new Vector3(-1000f, 0f, 0f);
			tf.GetComponent<EffectHandler>().enabled = false;
		}
	}

	//向服务器请求数据
	private void SendHuangjinwuData()
	{
		// Header with length, level one and command, then the role id. EndWrite must finish the
		// packet before Send.
		m_GameSocket.m_SendCache.BeginWrite((ushort)m_GameSocket.GetByteLenght(1), (byte)AppProtocol.MsgLevelType.LEVEL_ONE, (byte)AppProtocol.SubEvent_One.CMD_HUANGJIN); 		
		m_GameSocket.m_SendCache.WriteInt(m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}		

	//使用元宝
	private void SendHuangjinwuUse()
	{
		// Same layout as SendHuangjinwuData, but with the use command.
		m_GameSocket.m_SendCache.BeginWrite((ushort)m_GameSocket.GetByteLenght(1), (byte)AppProtocol.MsgLevelType.LEVEL_ONE, (byte)AppProtocol.SubEvent_One.CMD_USEHUANGJIN); 		
		m_GameSocket.m_SendCache.WriteInt(m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}

		
}
