/*
 * Runs the idle auto-battle panel: it opens the panel, shows a reward sub-panel for one of three
 * tiers, and sends start and stop requests through OnlineHandle. Server replies come back through
 * ReceiveData, which calls OnlineRunHandle for start/stop results and UpdateOnline for each reward
 * tick. The methods share the ifrun and ifMin flags, the reward totals, the reward item list and
 * the progress counter. OpenOnlineWindow must run before OpenOnlinePlayWindow, because it assigns
 * m_OnlinePlayWindow. OpenOnlinePlayWindow in turn assigns OnlinePlayRew and m_Plan, which Init,
 * ClearHandle, UpdateOnline and PlanHandle read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System ;
public class UIOnline : MonoBehaviour
{
	/// <summary>
	/// Cached from MainScript in Start, so every method that reads it assumes Start has already
	/// run.
	/// </summary>
	private GameSocket m_GameSocket;
	public GameObject m_OnlineWindow;//在线挂机面板
	public GameObject m_OnlinePlayWindow;//挂机奖励面板
	public GameObject OnlinePlayRew ;
	public GameObject m_Plan;//挂机进度条父对象
	public GameObject m_HeadPlan;//头顶进度条
	
	public int allExp;//挂机总经验
	public int allCul;//挂机总货币
	/// <summary>
	/// Counts half-second ticks of PlayPlan; PlanHandle takes planCount % 4 to choose a progress
	/// step.
	/// </summary>
	private int planCount = 0;//进度条计数
	public bool ifrun = false;//是否挂机中
	/// <summary>
	/// True while MinOnline has moved the panel offscreen instead of destroying it.
	/// </summary>
	public bool ifMin = false;//是否最小化
	private GameObject playOnlineEffect;//挂机特效
	private string headStr = string.Empty;//头顶字符串
	/// <summary>
	/// Holds the reward items created in UpdateOnline. StopRunning, ClearHandle and
	/// CloseOnlinePlayWindow destroy them before clearing. OpenOnlineWindow and the null-panel
	/// branch of OnlineRunHandle only clear the list.
	/// </summary>
	private List<GameObject> rewItemList = new List<GameObject>();//奖励的物品列表
	/// <summary>
	/// Set true only when CloseOnlinePlayWindow asks to stop, and reset in InitOnlinePlayWindow and
	/// OnlinePlayButtonHandle.
	/// </summary>
	public bool ifCloseOnlinePlay = false;
	
	void Start ()
	{
		m_GameSocket = MainScript.m_GameSocket;
	}
	
	//打开挂机大界面
	public void OpenOnlineWindow()
	{
		
		// The guards run in order: the black-and-white check, then the auto-play stop, then the
		// map check. Each returns before any panel work is done.
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite()) {
			return;
		}
		
				
		if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
		{
			MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
			return ;
		}
		
		//检查是否在活动地图，如果在活动地图不能挂机
		int nmapID =			MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(m_GameSocket.m_roleMessage.m_roleInfoNode);
		// Map ids above 12 count as event maps; for example, id 13 shows the prompt and returns.
		if(nmapID > 12 )
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("活动地图不能挂机");
			return;
		}
		
		//如果上一次挂机时是最小化的话，打开时就恢复挂机
		if(ifMin)
		{
			// Only restores the panel position, so the running state, totals and reward items are
			// kept.
			RevocerOnline();
			return;
		}
		
		// Stops daily movement and clears task pathfinding before the panel appears.
		MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
		//任务自动寻路取消
		MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1.0f);
		//显示挂机界面
		if (m_OnlineWindow == null)
		{
			// The panel is loaded once under MainPanel(Clone) at z -10 and reused while
			// m_OnlineWindow is not null.
			m_OnlineWindow = LoadResources.GetResourceObject("Windows/OnlinePanel", MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)"));
			m_OnlineWindow.transform.localPosition = new Vector3(0, 0, -10);
			MainScript.SetCurOpenUI(null);		
		}
		
		// The reward sub-panel stays hidden until a tier is chosen through OpenOnlinePlayWindow.
		m_OnlinePlayWindow = m_OnlineWindow.transform.FindChild("OnlinePlay").gameObject;
		m_OnlinePlayWindow.SetActive(false);
		
		Transform onlineCase = m_OnlineWindow.transform.Find("OnLineList");
		int lv = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
		
		// Enables one go button by level: 30–45 uses OnlineCase0, 46–60 uses OnlineCase1, and
		// 61–120 uses OnlineCase2. For example, level 50 enables OnlineCase1, and levels under 30
		// or over 120 enable none.
		if(lv >= 30 && lv <= 45)		  
		{
			Debug.Log("符合等级");
			Transform transForm = onlineCase.transform.Find("OnlineCase0/RewItem/OnlineGoToButton");
			transForm.GetComponentInChildren<UISprite>().spriteName = "btns_01";
			transForm.GetComponentInChildren<BoxCollider>().enabled = true;

		}else if(lv >= 46 && lv <= 60)
		{
			Transform transForm = onlineCase.transform.Find("OnlineCase1/RewItem/OnlineGoToButton");
			transForm.GetComponentInChildren<UISprite>().spriteName = "btns_01";
			transForm.GetComponentInChildren<BoxCollider>().enabled = true;

		}else if( lv >= 61 && lv <= 120)
		{
			Transform transForm = onlineCase.transform.Find("OnlineCase2/RewItem/OnlineGoToButton");
			transForm.GetComponentInChildren<UISprite>().spriteName = "btns_01";
			transForm.GetComponentInChildren<BoxCollider>().enabled = true;

		}
		
		ifrun = false;
		rewItemList.Clear();
	}
	
//打开挂机奖励界面
	public void OpenOnlinePlayWindow(int index)
	{
		//打开挂机奖励界面，刷新内部数据
		m_OnlinePlayWindow.SetActive(true);
		// Caches the sub-panel children and the progress bar above the player's head, under
		// shadow(Clone)/Online/plan, for later use.
		OnlinePlayRew = m_OnlinePlayWindow.transform.FindChild("OnlinePlayRew").gameObject;
		
		m_Plan = m_OnlinePlayWindow.transform.Find("OnlinePlayTitlePanel/Plan").gameObject;
		m_HeadPlan = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform.Find("shadow(Clone)/Online/plan").gameObject;

		InitOnlinePlayWindow(index);
	}
	
	
	/// <summary>
	/// Resets the totals, labels and item list, then fills in the tier texts. Indices other than
	/// 1–3 leave the previous texts and headStr in place. The call at the end means that choosing a
	/// tier also sends the start request.
	/// </summary>
	public void InitOnlinePlayWindow( int index)
	{
		OnlinePlayRew.transform.Find("OnlineDrag").GetComponent<BoxCollider>().enabled = false;
		ifCloseOnlinePlay = false;
		rewItemList.Clear();
		allExp = 0;
		allCul = 0;
		
		m_OnlinePlayWindow.transform.Find("OnlinePlayTitlePanel/OnlinePlayTitleCount").GetComponent<UILabel>().text = "1"; //挂机时间
		OnlinePlayRew.transform.Find("OnlinePlayRewCul").GetComponent<UILabel>().text = "0"; 	//挂机货币
		OnlinePlayRew.transform.Find("OnlinePlayRewExp").GetComponent<UILabel>().text = "0";	//挂机经验
		
		UILabel onlinePlayNameLabel = m_OnlinePlayWindow.transform.Find("OnlinePlayBg/OnlinePlayName").GetComponent<UILabel>();	
		UILabel onlinePlayInfoLabel = m_OnlinePlayWindow.transform.Find("OnlinePlayTitlePanel/OnlinePlayInfo").GetComponent<UILabel>();
		
		switch(index)
		{
			case 1:
				onlinePlayNameLabel.text = "普通惩奸";
				onlinePlayInfoLabel.text = "随机掉落物品：钱袋(小)、侠义丹材料";
				// headStr becomes the label above the player's head in StartRun.
				headStr = "普通惩奸中";
				break;
			case 2:
				onlinePlayNameLabel.text = "中级惩奸";
				onlinePlayInfoLabel.text = "随机掉落物品：钱袋(中)、侠义丹材料、玄铁令";
				headStr = "中级惩奸中";
				break;
			case 3:
				onlinePlayNameLabel.text = "高级惩奸";
				onlinePlayInfoLabel.text = "随机掉落物品：钱袋(大)、侠义丹材料、玄铁令、五彩石";
				headStr = "高级惩奸中";
				break;
			default:
				break;	
				
		}
		OnlinePlayButtonHandle();
	}		
	//挂机按钮点击处理
	public void OnlinePlayButtonHandle()
	{
		
		ifCloseOnlinePlay = false;
		
		// While running, the confirm dialog calls StopOnlineRun by name; otherwise it sends
		// SendOnlineHandle(0).
		if (ifrun)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否停止惩奸", "StopOnlineRun", false);
			
		}
		else 
		{
			//点击按钮可能是开始，可能是停止挂机
			MainScript.GetAnchor.GetComponent<OnlineHandle>().SendOnlineHandle(0);
		}
		
	}

	//"是否停止惩奸"界面的确认按钮默认调用的函数
	public void StopOnlineRun()
	{
		// Sends SendOnlineHandle(1), the value used for every stop request in this class.
		MainScript.GetAnchor.GetComponent<OnlineHandle>().SendOnlineHandle(1);
	}

	//结束惩奸请求
	public void SendStopOnline()
	{
		Debug.Log("发送停止在线挂机操作请求");
		// BeginWrite, WriteShort, EndWrite and Send must run in this order to build and send one
		// packet with header values 41 and 0 and a single short payload of 1.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), 41, 0);
		MainScript.m_GameSocket.m_SendCache.WriteShort(1);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	
	//停止在线挂机
	public void StopRunning()
	{
		// Destroys the reward items and hides the sub-panel once a stop succeeds.
		ifrun = false;
		
		for(int i=0; i<rewItemList.Count; i++)
		{
			Destroy(rewItemList[i]);
		}
		rewItemList.Clear();
		m_OnlinePlayWindow.SetActive(false);
		
	}
	
	//加载挂机特效
	GameObject LoadEffect( string effectName , Transform fatherObj)
	{
		// Loads from Resources/Effects and returns null when the prefab is missing. That is why
		// playOnlineEffect is null-checked before Destroy.
		GameObject prefabObj =Resources.Load("Effects/"+effectName)as GameObject;
        
        if (null == prefabObj)
		{
			Debug.LogError("特效加载失败: " + effectName);
			return null;
		}
        
        // Parents the effect at z -20 with scale 1. The UI layer is set on the root and its direct
        // children only.
        GameObject obj = Instantiate(prefabObj) as GameObject;
        

		obj.transform.parent = fatherObj.transform;
		obj.transform.localPosition = new Vector3(0,0,-20);
		obj.transform.localScale  = new Vector3(1,1,1);
        obj.layer = LayerMask.NameToLayer("UI");
        
        for (int i = 0; i < obj.transform.childCount; ++i)
        {
        	obj.transform.GetChild (i).gameObject.layer = LayerMask.NameToLayer("UI");
        }		
		
		return obj;
		
	}
	//挂机特效
	public void PlayOnlineEffect()
	{
		Transform effectTrans = m_OnlinePlayWindow.transform.Find("OnlinePlayEffect");
		playOnlineEffect = LoadEffect("effect_40042",  effectTrans );
	}
	
	
	//挂机开始或者停止
	public void OnlineRunHandle()
	{
		// If the panel is already destroyed, the reply only resets the local state.
		if(m_OnlineWindow == null)
		{
			ifrun = false;
			rewItemList.Clear();
			return;
		}
		
		// Reads the last server reply. A successful open starts the run, clears the totals and
		// plays the effect. A successful close stops the run, removes the effect, closes a
		// minimized panel and hides the head display. A failure shows a tip.
		if(m_GameSocket.m_OnlineMessage._openOrClose &&  m_GameSocket.m_OnlineMessage._result)
		{
			//打开挂机	
			ifrun = true;
			StartRun();
			ClearHandle();
			PlayOnlineEffect();
				
		}else if(!m_GameSocket.m_OnlineMessage._openOrClose && m_GameSocket.m_OnlineMessage._result)
		{
			//关闭挂机
			ifrun = false;
			StopRunning();
			
			//如果上一次挂机时是最小化的话，关闭时就关闭界面
			if( playOnlineEffect != null )	
				Destroy(playOnlineEffect);
			if(ifMin)
			{

				ifMin = false;
				CloseOnlineWindow();	
			}
			
			MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform.Find("shadow(Clone)/Online").gameObject.SetActive(false);
			
		}else if(!m_GameSocket.m_OnlineMessage._result)
		{
			Debug.LogError(m_GameSocket.m_OnlineMessage._openOrClose ? "开始挂机失败！" :"停止挂机失败！" );
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(m_GameSocket.m_OnlineMessage._openOrClose ? "开始挂机失败！" :"停止挂机失败！" , new Vector3(0,0,-1));
		}
	}
	//清除缓存
	public void ClearHandle()
	{
		allExp = 0;
		allCul = 0;
		
		m_OnlinePlayWindow.transform.Find("OnlinePlayTitlePanel/OnlinePlayTitleCount").GetComponent<UILabel>().text = "1";//挂机时间
		OnlinePlayRew.transform.Find("OnlinePlayRewCul").GetComponent<UILabel>().text = "0";//挂机货币
		OnlinePlayRew.transform.Find("OnlinePlayRewExp").GetComponent<UILabel>().text = "0";//挂机经验
		
		for(int i=0; i<rewItemList.Count; i++)
		{
			Destroy(rewItemList[i]);
		}
		rewItemList.Clear();
	}
	
	public void StartRun()
	{
		planCount = 0;
		// Resets the progress count and shows the head display. The coroutine starts only if the
		// sub-panel is active.
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform.Find("shadow(Clone)/Online").active = true;
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform.Find("shadow(Clone)/Online/OnlineLabel").GetComponent<UILabel>().text = headStr;
		

		
		if( m_OnlinePlayWindow.active == true)
			StartCoroutine( PlayPlan() );

	}
	
	//进度条
	IEnumerator PlayPlan()
	{
		// Ends once the panel is destroyed, hidden or stopped. Otherwise it ticks every 0.5 s by
		// starting a new coroutine.
		if( m_OnlineWindow == null || !m_OnlinePlayWindow.active || ifrun == false )
			yield break;
		
		PlanHandle();
		
		planCount ++;
		
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(PlayPlan());
	}
	
	
	//挂机奖励信息
	public void UpdateOnline()
	{

		

		// A reward arriving after the panel is destroyed triggers a stop request.
		if(m_OnlineWindow == null)	
		{
			Debug.LogWarning("挂机界面已经关闭");
			MainScript.GetAnchor.GetComponent<OnlineHandle>().SendOnlineHandle(1);
			return;
		}
		
		if(!m_OnlinePlayWindow.active)
			return;
		
		OnlineType onlineInfo = m_GameSocket.m_OnlineMessage.onlineInfo;
		// Totals add up across messages until ClearHandle or Init resets them; the time label
		// shows the server value directly.
		allExp += onlineInfo.onlineExp;
		allCul += onlineInfo.onlineCul;
		
		
		m_OnlinePlayWindow.transform.Find("OnlinePlayTitlePanel/OnlinePlayTitleCount").GetComponent<UILabel>().text = onlineInfo.onlineTime.ToString(); //挂机时间
		
		Debug.Log("wwwww"+onlineInfo.onlineTime.ToString());
		
		OnlinePlayRew.transform.Find("OnlinePlayRewExp").GetComponent<UILabel>().text = allExp.ToString();//挂机经验
		OnlinePlayRew.transform.FindChild("OnlinePlayRewCul").GetComponent<UILabel>().text = allCul.ToString();	//挂机货币
		
		
		//奖励物品列表
		Transform onlinePlayGrid = OnlinePlayRew.transform.Find("OnlineDrag/OnlineMove");
		// Only an itemCount of exactly 1 adds an item. An unknown item id returns before the drag
		// toggle below runs. itemCount is zeroed on the message so the same item is not added
		// twice.
		if(onlineInfo.itemCount == 1)
		{
			if (!MainScript.GetDataBase.item.ContainsKey (onlineInfo.itemId)) {
				return ;
			}
			BaseItemTemplate item = MainScript.GetDataBase.item [onlineInfo.itemId]; //物品信息
			
			GameObject prefabObj = LoadResources.GetResourceObject("Windows/OnlinePlayRewItem", onlinePlayGrid);
			rewItemList.Add(prefabObj);
			prefabObj.GetComponentInChildren<UISprite>().spriteName = item.m_strIcon;
			prefabObj.GetComponentInChildren<UILabel>().text = item.m_strName ;
			onlinePlayGrid.GetComponent<UIGrid>().Reposition();
			onlineInfo.itemCount = 0;
		}
		
		// More than four items enable dragging and the drag hint; for example, the fifth item
		// turns them on.
		if(rewItemList.Count > 4)
		{
			
				OnlinePlayRew.transform.Find("OnlineDrag").GetComponent<BoxCollider>().enabled = true;
			
			m_OnlinePlayWindow.transform.Find("DragFlag").active = true;
			
		}
		else
		{
			OnlinePlayRew.transform.Find("OnlineDrag").GetComponent<BoxCollider>().enabled = false;

			m_OnlinePlayWindow.transform.Find("DragFlag").active = false;
		
		}
						
	}
	
	
	public void PlanHandle()
	{
		GameObject PlayerMine =  MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
		if(!PlayerMine)
			return;
		
		
		// Looks up the head bar again if it was destroyed, for example when the player object was
		// rebuilt.
		if(!m_HeadPlan)
			m_HeadPlan = PlayerMine.transform.Find("shadow(Clone)/Online/plan").gameObject;
		
		// Ticks 0, 1, 2 and 3 hide all bars, then show plan1, plan2 and plan3, on both the panel
		// bar and the head bar. So the bars fill over 1.5 s and reset at 2 s, and missing children
		// are skipped.
		int flag = planCount%4;
		Transform obj1 = m_Plan.transform.FindChild("plan1");
		Transform obj2 = m_Plan.transform.FindChild("plan2");
		Transform obj3 = m_Plan.transform.FindChild("plan3");
		
		Transform hobj1 = m_HeadPlan.transform.FindChild("plan1");
		Transform hobj2 = m_HeadPlan.transform.FindChild("plan2");
		Transform hobj3 = m_HeadPlan.transform.FindChild("plan3");
		
		switch(flag)
		{
			case 0:
				if(obj1)obj1.active = false;
				if(obj2)obj2.active = false;
				if(obj3)obj3.active = false;
			
				if(hobj1)hobj1.gameObject.SetActive(false);
				if(hobj2)hobj2.gameObject.SetActive(false);
				if(hobj3)hobj3.gameObject.SetActive(false);
				break;
			case 1:
				if(obj1)obj1.active = true;
				if(hobj1)hobj1.gameObject.SetActive(true);
				break;
			case 2:
				if(obj2)obj2.active = true;
				if(hobj2)hobj2.gameObject.SetActive(true);
				break;
			case 3:
				if(obj3)obj3.active = true;
				if(hobj3)hobj3.gameObject.SetActive(true);
				break;
				
		}
	}
	
	public void CloseOnlineWindow()
	{
		// Destroys the panel, unloads unused assets, forces a garbage collection and plays the
		// close sound.
		Destroy(m_OnlineWindow);
		m_OnlineWindow = null;
		Resources.UnloadUnusedAssets();
        System.GC.Collect();
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1.0f);
	}
	
	//总的挂机打开面板的关闭方法
	public void CloseOnlinePlayWindow()
	{
		// While running, closing only asks for confirmation; the sub-panel is hidden later by
		// StopRunning when the stop reply arrives.
		if (ifrun)
		{
			ifCloseOnlinePlay = true;
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否停止惩奸", "StopOnlineRun", false);
		}
		else 
		{
			for(int i=0; i<rewItemList.Count; i++)
			{
				Destroy(rewItemList[i]);
			}
			rewItemList.Clear();
			m_OnlinePlayWindow.SetActive(false);
		}
		
		// A minimized panel is destroyed right away here, whether or not the run is active.
		if(ifMin)
		{
			Destroy(m_OnlineWindow);
			m_OnlineWindow = null;
			ifMin = false;
			Resources.UnloadUnusedAssets();
        	System.GC.Collect();
		}
	}
	
	public void CheckCloseOnlinePlayWindow()
	{
			Debug.Log("guangbi guaji jiemian le ");
		// An idle panel is closed and a running one is minimized; an already minimized or missing
		// panel is left alone.
		if ( m_OnlineWindow != null && !ifrun  && !ifMin)
		{
			CloseOnlineWindow();	
		}
		else if ( m_OnlineWindow != null && ifrun && !ifMin)
		{
			MinOnline();		
		}
	}
	
	
	
	public void MinOnline()
	{
		if(m_OnlineWindow != null)
		{
			// Moving the panel to x 3000 keeps it active, so PlayPlan and UpdateOnline keep
			// working while it is minimized.
			m_OnlineWindow.transform.localPosition = new Vector3(3000, 0, 0);
			ifMin = true;
		}
	}
	
	public void RevocerOnline()
	{
		if(m_OnlineWindow != null)
		{
			// Restores the same position that OpenOnlineWindow uses.
			m_OnlineWindow.transform.localPosition = new Vector3(0, 0, -10);
			ifMin = false;
		}
	}
	
	//挂机奖励移动
	//移动操作
	public void OnlineMove()
	{
		// Confirming the dialog calls OnlineMoveSelete by name, which goes on to StopOnlineRun.
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否停止挂机?", "OnlineMoveSelete", false);
		return;
	}
	
	public void OnlineMoveSelete()
	{
		StopOnlineRun();
		return;
	}
	
	
	public void ReceiveData(ReceiveState state)
	{

		// Routes each server reply type to its handler; other states are ignored.
		switch(state)
		{
		case ReceiveState.OnlineRew:
			UpdateOnline();
			break;
		case ReceiveState.OnlineHandle:
			OnlineRunHandle();
			break;
		default :break;
			
		}
		
	}
	
}
