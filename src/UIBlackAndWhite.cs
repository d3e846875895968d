/*
 * Drives the panel for a timed two-side match mode: it loads the panel under the main UI, runs a
 * countdown, and shows side counts, scores, personal wins, a challenge list and a settlement view.
 * All of this is filled from the shared message object on the game socket. ReceiveData sends each
 * incoming sub-command to an update method, and several of those wait a second in a coroutine
 * before reading the shared data. Two coroutines restart themselves to poll: one finishes ended
 * battles that have no battle UI, the other sends join or leave requests as the player crosses a
 * fixed rectangle. LoadBlackAndWhite must run before the update methods because they use the
 * transforms it caches, and CloseBlackAndWhite destroys the panel and restores the main UI layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;
public class UIBlackAndWhite : MonoBehaviour {
	/// <summary>
	/// Taken from MainScript in Start; its m_BlackAndWhiteMessage holds m_bwInfo and m_bwSettle,
	/// which every update method reads.
	/// </summary>
	private GameSocket m_GameSocket;
	public GameObject m_blackAndWhitePanel;
	public Transform blackAndWhiteXuanZhan;		//宣战界面
	public Transform blackAndWhiteInfoPanel;	//决斗中的信息层
	public Transform blackAndWhiteLabel;		//信息标签
	public Transform blackAndWhiteMyInfoPanel;	//我的信息面板
	public Transform blackAndWhiteSettle;		//结算面板
	public Transform mappingLabel;
	public List<GameObject> playerList = new List<GameObject>();		//宣战玩家列表;
	public UILabel SurTimeObj;
	public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIBlackAndWhite));
	/// <summary>
	/// Keeps the CheckMapping loop alive; it is set back to false only in CloseBlackAndWhite, which
	/// lets the loop end on its next pass.
	/// </summary>
	public bool startFlag = false;								//更新时间
	/// <summary>
	/// Gates the position check inside CheckMapping; the loop keeps running while this is false but
	/// does nothing.
	/// </summary>
	public bool checkFlag = false;								//检查匹配
	public bool xuanzhanShow = false;							//宣战界面
	/// <summary>
	/// True while a join request (value 1) is outstanding, so each crossing of the rectangle border
	/// sends exactly one message.
	/// </summary>
	public bool mappingFlag = false;							//匹配处理
	public Transform mainPanel;
	public bool timeFlag = false;
	/// <summary>
	/// Remaining seconds, decremented once per UpdateTime tick and reset from the server's surTime.
	/// </summary>
	public int nResidue;
	/// <summary>
	/// Guards BlackCheackBattle so that only one polling loop is started.
	/// </summary>
	public bool blackFlag = false;
	void Start () 
	{
		m_GameSocket = MainScript.m_GameSocket;
	}

	/// <summary>
	/// 人物头像下移 即将头像位置移到主界面右下角
	/// </summary>
	public void MoveOutIcon()
	{
		// An x of 20000 places the top-right block far outside the visible area without
		// deactivating it.
		Vector3 temp = new Vector3(20000,-80,0);
		mainPanel.Find("M_TopRight").localPosition = temp;
		//任务按钮
		mainPanel.Find("M_TopLeft/MainPanel_QuestShow").localPosition = new Vector3(-60,12,0);
		//任务提示按钮
		mainPanel.Find("M_TopLeft/MainPanel_TaskZoom").transform.localPosition = new Vector3(-75,-359,0);
		//防沉迷按钮
		mainPanel.Find("M_TopLeft/AntiAddiction").transform.localPosition = new Vector3(-300,-290,0);
	}

	/// <summary>
	/// 人物头像上移 即将人物头像回到原位
	/// </summary>
	public void MoveInIcon()
	{
		//头像显示
		mainPanel.FindChild("M_TopRight").localPosition = new Vector3(UIGameMainInterfaceHandle.m_uiWidth/2,UIGameMainInterfaceHandle.m_uiHeight/2,0);
		//任务按钮
		mainPanel.Find("M_TopLeft/MainPanel_QuestShow").localPosition = new Vector3(251,12,0);
		//任务提示按钮
		mainPanel.Find("M_TopLeft/MainPanel_TaskZoom").transform.localPosition = new Vector3(243,-359,0);
		//防沉迷按钮
		mainPanel.Find("M_TopLeft/AntiAddiction").transform.localPosition = new Vector3(111,-482,0);
	}

	/// <summary>
	/// The flag check stops a second loop from starting; the string name must match the one passed
	/// to StopCoroutine in StopBlackCheackBattle.
	/// </summary>
	public void StartBlackCheackBattle()
	{
		if(!blackFlag)
		{
			blackFlag = true;
			StartCoroutine("BlackCheackBattle");
		}
	}
	public void StopBlackCheackBattle()
	{
		if(blackFlag)
		{
			StopCoroutine("BlackCheackBattle");
			blackFlag = false;
		}
	}

	/// <summary>
	/// Every two seconds, if the current map is this mode's map and the battle has ended but no
	/// battle UI object exists, BattleHandle is told to run its end handling.
	/// </summary>
	IEnumerator BlackCheackBattle()
	{
		yield return new WaitForSeconds(2);
		log.Debug("黑白决战斗检查");
		if(MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap())
		{
			if(BattleHandle.m_bEndBattle)
			{
				if(MainScript.GetAnchor.GetComponent<BattleHandle>().m_gBattleUI == null)
				{
					MainScript.GetAnchor.GetComponent<BattleHandle>().BlackBattleEndHandle();
				}
			}
		}
		// The coroutine restarts itself by name rather than looping, so
		// StopCoroutine("BlackCheackBattle") can still cancel the pending run.
		StartCoroutine("BlackCheackBattle");
	}

	/// <summary>
	/// On a second call, while the panel already exists, only the main icons are hidden again and
	/// checking is re-armed, so the cached transforms and the running timer are kept.
	/// </summary>
	public void LoadBlackAndWhite()
	{
		mainPanel = MainScript.GetAnchor.transform.Find("MainPanel(Clone)");

		//开启战斗状态监控 解决偶发不显示战斗结算的问题
		StartBlackCheackBattle();

		if(m_blackAndWhitePanel == null)
		{
			m_blackAndWhitePanel = LoadResources.GetResourceObject("Windows/DayPanel/BlackAndWhitePanel", MainScript.GetAnchor.transform);
			
			// State 2 is the same value that makes UpdateAllWait call StartBlackAndWhite, so
			// position checking is enabled at once.
			if(m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo.state == 2)
			{
				checkFlag = true;
			}
		}
		else
		{
			log.Error("黑白决界面已经存在");
			MoveOutIcon();
			if(m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo.state == 2)
			{
				checkFlag = true;
			}
			return;
		}
		// These cached transforms are used by every later update method; UpdateAllWaitOr retries
		// until blackAndWhiteLabel is set here.
		SurTimeObj = m_blackAndWhitePanel.transform.Find("BlackAndWhiteInfoPanel/BlackAndWhiteInfo/SurTime").GetComponent<UILabel>();
		blackAndWhiteXuanZhan = m_blackAndWhitePanel.transform.Find("BlackAndWhiteXuanZhanPanel");
		blackAndWhiteInfoPanel = m_blackAndWhitePanel.transform.Find("BlackAndWhiteInfoPanel");
		blackAndWhiteMyInfoPanel = blackAndWhiteInfoPanel.transform.Find("BlackAndWhitemyInfo");
		blackAndWhiteSettle = m_blackAndWhitePanel.transform.Find("BlackAndWhiteSettle");

		blackAndWhiteLabel = blackAndWhiteInfoPanel.transform.Find("BlackAndWhiteInfo");
		mappingLabel = m_blackAndWhitePanel.transform.Find("mappingLabel");
		blackAndWhiteXuanZhan.localPosition = new Vector3(0,2000,0);

		nResidue = m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo.surTime;
		
		xuanzhanShow = false;
		MoveOutIcon();

		timeFlag = true;
		// CloseBlackAndWhite does not cancel the repeating call, so cancelling first stops a
		// reload from running two timers and making the count drop by two each second.
		CancelInvoke("UpdateTime");
		InvokeRepeating("UpdateTime",0,1);
		
		blackAndWhiteInfoPanel.localPosition = new Vector3(UIGameMainInterfaceHandle.m_uiWidth/2,UIGameMainInterfaceHandle.m_uiHeight/2,0);
		blackAndWhiteXuanZhan.localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth/2 + 90,UIGameMainInterfaceHandle.m_uiHeight/2-384, 0);
		// The challenge list starts at y 2000, the same hidden position that XuanzhanBtHandle uses
		// when it toggles the list off.
		blackAndWhiteXuanZhan.localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth/2 + 90,2000, 0);
		m_blackAndWhitePanel.transform.Find("BlackAndWhiteXuanZhanButton").localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth/2 + 90,UIGameMainInterfaceHandle.m_uiHeight/2-200,0);
		// Reparenting first and then zeroing the local position places the panel at the main
		// panel's origin.
		m_blackAndWhitePanel.transform.parent = mainPanel;
		m_blackAndWhitePanel.transform.localPosition = new Vector3(0,0,0);
		
	}

	public void StartBlackAndWhite()
	{
		checkFlag = true;
		mappingFlag = false;
		startFlag = true;
		StartCoroutine("CheckMapping");
		blackAndWhiteLabel.FindChild("TimeTips").GetComponent<UILabel>().text = "剩余时间";
		blackAndWhiteLabel.Find("WhitePlayerNum").active = true;
		blackAndWhiteLabel.Find("BlackPlayerNum").active = true;
	}

	private void UpdateTime()
	{
		if(timeFlag)
		{
			// The hours are dropped. For example, 3725 gives 3725 % 3600 = 125, which shows as
			// 02:05.
			string strResidue = string.Format("{0:00}:{1:00}" , (nResidue %3600)/60 ,(nResidue %3600)%60);
			if(SurTimeObj)
			{
				SurTimeObj.text = strResidue;
			}
				
			// Once the count reaches zero or below, each tick overwrites the label with 00:00, so
			// the negative values formatted above never stay on screen.
			nResidue--;
			if((nResidue <= 0) && ((SurTimeObj)))
			{
				SurTimeObj.text = "00:00";
			}
		}
	}
	/// <summary>
	/// If the player object is not loaded yet, the coroutine starts a fresh run and exits.
	/// Otherwise it compares the world x in 703..1696 and y in 5025..5618. For example, at
	/// (1000,5300) with mappingFlag false it sends 1; later, at (1800,5300), it sends 0.
	/// </summary>
	IEnumerator CheckMapping()
	{
		yield return new WaitForSeconds(0.5f);
		if(startFlag)
		{
			if(checkFlag)
			{
				Vector3 pos = Vector3.zero;
				if(MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine != null)
				{
					pos = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform.position;
				}
				else
				{
					log.Error("人物还没加载出来");
					StartCoroutine("CheckMapping");
					yield break;
				}
				
				
				if(mappingFlag == false)
				{
					if((pos.x >= 703 && pos.x <= 1696) && (pos.y >= 5025 && pos.y <= 5618))
					{
						
						mappingLabel.gameObject.SetActive(true);
						mappingFlag = true;
						log.Warn("----------------------发送匹配消息");
						MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().SendBlackAndWhiteChange(1);
						//设置进入类型为黑白之域
						MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.BLACKANDWHITE;
					}
				}
				else
				{
					if(!((pos.x >= 703 && pos.x <= 1696) && (pos.y >= 5025 && pos.y <= 5618)))
					{
						mappingLabel.gameObject.SetActive(false);
						mappingFlag = false;
						log.Warn("----------------------取消匹配消息");
						MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().SendBlackAndWhiteChange(0);
					}
				}
			}
			// The loop continues only while startFlag is true, and it re-checks every half second.
			StartCoroutine("CheckMapping");
		}
	}
	
	
	///负责结束处理包括发送消息给服务器
	public void BlackAndWhiteExitHandle()
	{
		// Both loops were started by string name, so these calls stop them; clearing timeFlag
		// turns any tick already queued into a no-op.
		StopCoroutine("CheckMapping");
		CancelInvoke("UpdateTime");
		timeFlag = false;
	}
	
	
	
	///战斗胜利处理细节
	public void BattleEndWin()
	{
		log.Warn("胜利处理");
		StartCoroutine(BattleWinEnd());
	}
	
	/// <summary>
	/// After a win, position checks resume two seconds later; mappingFlag is left as it is.
	/// </summary>
	IEnumerator BattleWinEnd()
	{
		yield return new WaitForSeconds(2);
		checkFlag = true;
	}
	
	///战斗失败处理细节
	public void BattleEndFail()
	{
		log.Warn("失败处理");
		StartCoroutine(BattleFailEnd());
	}
	
	/// <summary>
	/// The label is hidden at once, and mappingFlag is cleared after one second, so a player still
	/// inside the rectangle sends a new join request on the next check.
	/// </summary>
	IEnumerator BattleFailEnd()
	{
		mappingLabel.active = false;
		yield return new WaitForSeconds(1);
		mappingFlag = false;
		checkFlag = true;
	}
	//宣战界面
	public void XuanzhanBtHandle()
	{
		// Toggles the challenge list between the hidden y of 2000 and its visible spot near the
		// left edge.
		if(xuanzhanShow)
		{
			blackAndWhiteXuanZhan.localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth/2 + 90,2000,0);
			xuanzhanShow = false;
		}
		else
		{
			blackAndWhiteXuanZhan.localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth/2 + 90,UIGameMainInterfaceHandle.m_uiHeight/2-384, 0);
			xuanzhanShow = true;
		}
	}
	
	/// <summary>
	/// Rebuilds the list from scratch. The drag collider is enabled only when there are enemies,
	/// and rows are spaced 72 units apart: three enemies land at y 0, -72 and -144. Each button's
	/// index holds the enemy's playerId.
	/// </summary>
	public void UpdateXuanZhan()
	{
		DelateXuanZhan();
		BlackAndWhiteType temp = m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo;
		if(temp.playerEnemy.Length>0)
		{
			blackAndWhiteXuanZhan.Find("BlackAndWhiteXuanZhanMove").GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			blackAndWhiteXuanZhan.Find("BlackAndWhiteXuanZhanMove").GetComponent<BoxCollider>().enabled= false;
		}
		var dragTrans = blackAndWhiteXuanZhan.Find("BlackAndWhiteXuanZhanMove/BlackAndWhiteXuanZhanDrag");
		for(int i=0;i<temp.playerEnemy.Length;i++)
		{
			GameObject _go = LoadResources.GetResourceObject("Windows/DayPanel/BlackAndWhiteXuanZhanPlayer",dragTrans);
			playerList.Add(_go);
			_go.transform.localPosition = new Vector3(0,i * -72,-3);
			_go.transform.Find("PlayerButton").GetComponent<UIGameButtonMessage>().index = temp.playerEnemy[i].playerId;
			UISprite _playerHead = _go.transform.Find("PlayerHead").GetComponent<UISprite>();
			_playerHead.spriteName = "head"+temp.playerEnemy[i].playCareer+"001";
			_go.transform.Find("PlayerLv").GetComponent<UILabel>().text = "LV."+temp.playerEnemy[i].playLevel.ToString();
			_go.transform.Find("PlayerName").GetComponent<UILabel>().text = temp.playerEnemy[i].playName;
		}
	}
	
	
	/// <summary>
	/// Destroys every row and empties the list, so the next rebuild does not stack rows on old
	/// ones.
	/// </summary>
	public void DelateXuanZhan()
	{
		foreach(GameObject _go in playerList)
		{
			GameObject.Destroy(_go);
		}
		playerList.Clear();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Returns early when the panel is not loaded, because the label transforms would not exist.
	/// </summary>
	public void UpdatePlayerNum()
	{
		if(m_blackAndWhitePanel == null)
		{
			return;
		}
		BlackAndWhiteType temp = m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo;
		//j数量
		blackAndWhiteLabel.Find("WhitePlayerNum").GetComponent<UILabel>().text = temp.whiteNum.ToString();
		blackAndWhiteLabel.Find("BlackPlayerNum").GetComponent<UILabel>().text = temp.blackNum.ToString();
	}
	
	
	public void UpdateNum()
	{
		// Waits one second before reading the counts from the shared info.
		StartCoroutine(updateNum());
	}
	
	IEnumerator updateNum()
	{
		yield return new WaitForSeconds(1);
		UpdatePlayerNum();
	}
	
	
	
	
	
	/// <summary>
	/// Refreshes the scores and the side colour now, then the player counts after one second.
	/// </summary>
	public void UpdatePlayerJifen()
	{
		if(m_blackAndWhitePanel == null)
		{
			return;
		}
		BlackAndWhiteType temp = m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo;
		//积分
		blackAndWhiteLabel.Find("WhiteJifen").GetComponent<UILabel>().text = temp.whiteJifen.ToString();
		blackAndWhiteLabel.Find("BlackJifen").GetComponent<UILabel>().text = temp.blackJifen.ToString();
		UpdateColor(temp);
		UpdateNum();
	}
	
	public void UpdateMyWin()
	{
		BlackAndWhiteType temp = m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo;
		//我的信息面板
		blackAndWhiteMyInfoPanel.Find("myWin").GetComponent<UILabel>().text = temp.myWin.ToString();
		blackAndWhiteMyInfoPanel.Find("doubleWin").GetComponent<UILabel>().text = temp.doubleWin.ToString();
	}
	
	/// <summary>
	/// Resetting nResidue makes the next UpdateTime tick show the server's remaining time.
	/// </summary>
	public void UpdateTim()
	{
		BlackAndWhiteType temp = m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo;
		//时间
		nResidue = temp.surTime;
		//状态
		UpdateColor(temp);
	}
	
	/// <summary>
	/// A colour of 1 sets the black title and moves the flag to y -75; any other value sets the
	/// white title and y -118.
	/// </summary>
	public void UpdateColor(BlackAndWhiteType blackAndWhiteInfo)
	{
		if(m_blackAndWhitePanel == null)
		{
			return;
		}
		var tipImg = blackAndWhiteMyInfoPanel.Find("FlagLogo");
		if(blackAndWhiteInfo.color == 1)
		{
			blackAndWhiteXuanZhan.Find("BlackAndWhiteXuanZhanTitle").GetComponent<UILabel>().text = "黑方宣战高手";
			tipImg.localPosition = new Vector3(-385, -75, 0);
		}
		else
		{
			blackAndWhiteXuanZhan.Find("BlackAndWhiteXuanZhanTitle").GetComponent<UILabel>().text = "白方宣战高手";
			tipImg.localPosition = new Vector3(-385, -118, 0);
		}
	}

	public void UpdateTimeWait()
	{
		StartCoroutine(updateTime());
	}
	
	IEnumerator updateTime()
	{
		yield return new WaitForSeconds(1);
		UpdateTim();
	}


	public void UpdateAll()
	{
		StartCoroutine(UpdateAllWaitOr());
	}
	
	/// <summary>
	/// If the panel is not loaded, the coroutine waits 0.5 s and starts a fresh run, which waits
	/// another 1.5 s, so it retries every two seconds until the label exists.
	/// </summary>
	IEnumerator UpdateAllWaitOr()
	{
		yield return new WaitForSeconds(1.5f);
		if(blackAndWhiteLabel == null)
		{
			log.Error("黑白决界面还没加载完成");
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(UpdateAllWaitOr());
			yield break;
		}
		UpdateAllWait();
	}


	/// <summary>
	/// Writes every value in one pass; a state of 2 also starts the match loop.
	/// </summary>
	public void UpdateAllWait()
	{
		BlackAndWhiteType temp = m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo;
		blackAndWhiteLabel.Find("WhitePlayerNum").GetComponent<UILabel>().text = temp.whiteNum.ToString();
		blackAndWhiteLabel.Find("BlackPlayerNum").GetComponent<UILabel>().text = temp.blackNum.ToString();
		blackAndWhiteLabel.Find("WhiteJifen").GetComponent<UILabel>().text = temp.whiteJifen.ToString();
		blackAndWhiteLabel.Find("BlackJifen").GetComponent<UILabel>().text = temp.blackJifen.ToString();
		blackAndWhiteMyInfoPanel.Find("myWin").GetComponent<UILabel>().text = temp.myWin.ToString();
		blackAndWhiteMyInfoPanel.Find("doubleWin").GetComponent<UILabel>().text = temp.doubleWin.ToString();
		nResidue = temp.surTime;
		if(temp.state == 2)
		{
			blackAndWhiteLabel.Find("WhitePlayerNum").active = true;
			blackAndWhiteLabel.Find("BlackPlayerNum").active = true;
			StartBlackAndWhite();
		}
		UpdateColor(temp);
	}
	
	/// <summary>
	/// Shows the settlement view at z -5. A win value of 0 names the black side, 1 the white side
	/// and 2 a draw.
	/// </summary>
	public void UISettle()
	{
		if(blackAndWhiteLabel == null)
		{
			log.Error("黑白决界面还没加载完成");
			return;
		}
		BlackAndWhiteSettle temp = m_GameSocket.m_BlackAndWhiteMessage.m_bwSettle;
		blackAndWhiteSettle.localPosition = new Vector3(0,0,-5);
		var _speObj = blackAndWhiteSettle.FindChild("SettleLabel");
		string _str = string.Empty;
		switch(temp.win)
		{
		case 0:
			_str = "黑方";
			break;
		case 1:
			_str = "白方";
			break;
		case 2:
			_str = "平局";
			break;
		}
		_speObj.FindChild("WinLabel").GetComponent<UILabel>().text = "胜利方:" + _str;
		_speObj.FindChild("yueli").GetComponent<UILabel>().text = temp.yueli.ToString();
		_speObj.FindChild("yinliang").GetComponent<UILabel>().text = temp.yinliang.ToString();
		_speObj.FindChild("heibai").GetComponent<UILabel>().text = temp.heibai.ToString();
	}
	
	/// <summary>
	/// Stops the battle poll even when no panel exists; clearing startFlag ends CheckMapping on its
	/// next pass.
	/// </summary>
	public void CloseBlackAndWhite()
	{
		StopBlackCheackBattle();
		if(m_blackAndWhitePanel == null)
		{
			return;
		}
		Destroy(m_blackAndWhitePanel);
		m_blackAndWhitePanel = null;
		startFlag = false;
		MoveInIcon();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

	}

	//黑白决退出
	public void ExitBlackAndWhite()
	{
		//通知服务器玩家退出决斗
		MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().SendBlackAndWhiteExit();
		// Only the local loops and the timer stop here; the panel stays until CloseBlackAndWhite
		// runs.
		BlackAndWhiteExitHandle();
	}
	
	/// <summary>
	///如果场景Id是黑白决场景则返回true 
	/// </summary>
	/// <returns><c>true</c>, if the scene is a black and white map, <c>false</c> otherwise.</returns>
	public bool IfInBlackAndWhiteMap(int sceneId)
	{
		// Scene ids 20 through 22 inclusive count as this mode's maps.
		if((sceneId >= 20) && (sceneId <= 22))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sub-commands not listed here are ignored. Most handlers read m_bwInfo, which the socket
	/// fills before this is called.
	/// </summary>
	public void ReceiveData(CmdNode cmdNode)
	{
		switch(cmdNode.subCmd)
		{
		case DefineNetCmd.CMD_BLACKANDWHITE_SYN_GOTTIMEINFO:
			UpdateTimeWait();
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_SYN_COLOR:
			BlackAndWhiteType temp = MainScript.m_GameSocket.m_BlackAndWhiteMessage.m_bwInfo;
			UpdateColor(temp);
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_SYN_MYWIN:
			UpdateMyWin();
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_STATE:
			UpdateTimeWait();
			// The time refresh is delayed one second, but StartBlackAndWhite runs immediately.
			StartBlackAndWhite();
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_NOTICE_ENEMY:
			UpdateXuanZhan();
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_SYN_STATE:
			UpdatePlayerJifen();
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_SYN_GETMAPPLAYER:
			UpdateNum();
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_DULIGAME_END:
			UpdatePlayerJifen();
			// Zeroing the count makes the next tick show 00:00.
			nResidue = 0;
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_GET_MYINFO:
			UpdateMyWin();
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_UPDATEALL:
			UpdateAll();
			break;
		case DefineNetCmd.CMD_BLACKANDWHITE_SYN_SETTIEL:
			UISettle();
			break;
		case DefineNetCmd.CMD_FIXED_DAILY_TIME_ON:
			// The other component's coroutine runs on this object, so it stops if this object is
			// disabled.
			StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().DailyOn_Event());
			break;
		}
	}
}
