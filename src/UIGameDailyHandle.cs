/*
 * Runs the daily-activity panel. It loads the panel under the anchor and builds one grid cell for
 * each activity in the server's daily message. Cell text and icons come from the static daily
 * table. It also shows a liveness bar with four reward boxes. Activities the server reports are
 * placed first; then the activities it did not report are added as locked cells in rank order,
 * using a rank buffer refilled from rankList before each build. Every cell is tracked in
 * m_nQuestList, and its slot number both positions it and is appended to its child names, so
 * DeleteQuestNode must run before any rebuild. Clicks arrive through the public handlers, which
 * route to other anchor components by daily id, and server replies arrive through ReceiveData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

using System;

public class UIGameDailyHandle : MonoBehaviour
{
    /// <summary>
    /// Set once in Start from MainScript. Every read of the daily message, role info and task list
    /// goes through it, so the public methods assume Start has already run.
    /// </summary>
    private GameSocket m_GameSocket;
    
    /// <summary>
    /// Null means the panel is closed. The open methods load the prefab only when this is null, and
    /// Day_CloseBt_Event sets it back to null after destroying it.
    /// </summary>
    public GameObject m_DayWindow;              //打卡面板
    public GameObject m_DayMove;
    
    public int activePin;
    public int activeLen;
    /// <summary>
    /// The last daily data copied from the socket. DayActionItemShow reads finishNum, maxNum and
    /// state from it by row index, so each build reassigns it before filling any cell.
    /// </summary>
    public DailyInfoNode dailyInfo;

	/// <summary>
	/// Loaded on first use by ThuggeryButtonHandle and destroyed and cleared by
	/// AccepThuggeryQuestFinsih once the quest request has been sent.
	/// </summary>
	public GameObject m_ThuggeryEffect;

	//键盘按钮相关日常对象
	public GameObject m_DayActionPromptWindow; 			//强提示	

	/// <summary>
	/// Found under m_DayMove in OpenDailyWindow and cloned for every opened-activity cell.
	/// OpenDaily does not look it up, so builds use whatever OpenDailyWindow stored last.
	/// </summary>
	private UnityEngine.GameObject DayPanelTemplate;

    /// <summary>
    /// Daily id that gets the guide hint in its cell. It is reset to 0 on every refresh, and 0
    /// means no cell shows the hint.
    /// </summary>
    private int dayGuideId;

    /// <summary>
    /// Used for the error logs below, such as a missing panel, a missing player object or a bad
    /// reward index.
    /// </summary>
    private Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameDailyHandle));

    /// <summary>
    /// Holds every cell created by InstantiateQuest and UnOpenQuest, in slot order. Both methods
    /// index the list with the slot count right after adding, so the list length must equal the
    /// count passed in. That holds only if the list was cleared before the build and slots are
    /// passed as 0, 1, 2 and so on.
    /// </summary>
    private List<GameObject> m_nQuestList = new List<GameObject>();       //存储任务列表
	/// <summary>
	/// Working copy of rankList, indexed by rank from 1 to dailyNum. Each build zeroes the entry of
	/// every activity it has already drawn, so the entries still non-zero afterwards are the ids to
	/// show as locked.
	/// </summary>
	public int[] dailyRank = new int[dailyNum+1];
	/// <summary>
	/// Maps a rank to a daily id. Index 0 is set to 0 and never read by the build loops.
	/// </summary>
	public int[] rankList = new int[dailyNum+1];

    /// <summary>
    /// Static initialization finishes before any instance field initializer runs, so both arrays
    /// above are sized from the table count, plus one so ranks can index them directly.
    /// </summary>
    static private int dailyNum = MainScript.GetDataBase.daily.Count;

    void Start()
    {   
        m_GameSocket = MainScript.m_GameSocket;
        // Builds the rank-to-id map once per component. It is not rebuilt later, so table rank
        // changes after Start are not picked up.
        DailyRankList();   
    }
    /// <summary>
    /// 日常玩法排序
    /// </summary>
    public void DailyRankList()
    {
        // Reads the table entries keyed 2 through dailyNum+1 and stores each key at its rank's
        // slot. Example with dailyNum 3, keys 2, 3 and 4, and ranks 2, 1 and 3: rankList becomes
        // [0, 3, 2, 4]. Two entries with the same rank leave only the later key. A rank above
        // dailyNum or below 0 throws IndexOutOfRangeException.
        rankList[0] = 0;
        for (int i = 1; i <= dailyNum; i++)
        {
            int s = MainScript.GetDataBase.daily[i + 1].m_nRank;
            rankList[s] = i + 1;
        }
    }
    public void SetDailyRank()
    {
        // Restores the working buffer before a build, because the build zeroes entries and would
        // otherwise lose the ordering for the next build.
        for (int i = 0; i < rankList.Length; i++)
        {
            dailyRank[i] = rankList[i];
        }
    }

    /// <summary>
    /// 开启日常界面
    /// </summary>
    public void OpenDailyWindow(int index)
    {
        // Clears the previous cells before anything else, so slot numbering starts again at 0.
        DeleteQuestNode();
        if (null == m_DayWindow)
        {
            // Loaded only when no panel exists, so a second open reuses the same window and its
            // current children.
            m_DayWindow = LoadResources.GetResourceObject("Windows/DayPanel/DayPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_DayWindow); 
        }
        m_DayMove = m_DayWindow.transform.Find("DayPanemMove/DayPanelMove").gameObject;
        m_DayWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Only asks the server for the daily data. Cells are filled later by ShowDayDate, which
        // ReceiveData calls for subCmd 1.
        MainScript.GetAnchor.GetComponent<DailyHandle>().SendOpenDaily();

        DayPanelTemplate = m_DayMove.transform.FindChild("DayPanelTemplate").gameObject;
    }
    /// <summary>
    ///对日常界面赋值
    /// </summary>
    public void OpenDaily()
    {
        // Same window setup as OpenDailyWindow, but it fills the cells from the socket data
        // already held instead of sending a request.
        DeleteQuestNode();
        if (null == m_DayWindow)
        {
            m_DayWindow = LoadResources.GetResourceObject("Windows/DayPanel/DayPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_DayWindow);             
        }
        m_DayMove = m_DayWindow.transform.FindChild("DayPanemMove/DayPanelMove").gameObject;
        m_DayWindow.transform.localPosition = new Vector3(0f, 0f, 0f);

        ShowDayDate();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Day_CloseBt_Event(int index)
    {
        // Cells are destroyed before their parent window so the list is empty for the next open.
        // Nulling the field makes the next open load the prefab again.
        DeleteQuestNode();
        Destroy(m_DayWindow);
        m_DayWindow = null;
        // Unloads unused assets and forces a garbage collection after the window is gone, then
        // plays the close sound.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }
    /// <summary>
    /// 显示日常界面数据
    /// </summary>
    public void ShowDayDate()
    {
        // Returns without doing anything when the panel is not open, so server replies that arrive
        // after closing are ignored here.
        if(m_DayWindow==null)
        {       
            return;
        }

        // The guide id must be computed before the cells are built, because DayActionItemShow
        // compares each cell's id with dayGuideId.
        dayGuideIdHandle();
        DailyChangeAll();
        ShowDayLiveness();
        
    }
    /// <summary>
    /// 实例化Template日常模板
    /// </summary>
    private void InstantiateQuest(int count,GameObject fatherObj,GameObject DayPanelTemplate)
    {        
		// The clone is activated and added to the list before it is positioned. The lookup below
		// relies on the list already holding it at index count.
		GameObject m_temple = Instantiate(DayPanelTemplate) as GameObject;
		m_temple.SetActive(true);
        m_nQuestList.Add(m_temple);
        m_temple.transform.parent = fatherObj.transform;
        m_temple.transform.localScale = new Vector3(1f, 1f, 1f);
		// Three columns 325 apart, with rows 114 lower each time. Example: slot 4 is column 1, row
		// 1, so it sits at (325, -114).
		m_temple.transform.localPosition = new Vector3(((float)(count % 3) * 325),(float)(count/3) * -114, 0f);
        // Appends the slot number to the root and to every child name, giving names such as
        // "DayPanelTemplate(Clone)4" and "DayIcon4". Every lookup in DayActionItemShow builds
        // these paths from the same count.
        foreach (Transform trans in m_nQuestList[count].GetComponentsInChildren<Transform>())
        {
            trans.name += count;
        }
    }
	/// <summary>
	/// 显示每个的模板信息
	/// </summary>
	/// <param name="count">Count.</param>
	/// <param name="fatherObj">Father object.</param>
	private void DayActionItemShow(int count, GameObject fatherObj,int dailyId,int i)
	{
        // count selects the slot path, dailyId selects the table entry, and i selects the server
        // row. This assumes the row at i carries the same id as dailyId.
        BaseDailyTemplate dailyRew = MainScript.GetDataBase.daily[dailyId];

		fatherObj.transform.FindChild("DayPanelTemplate(Clone)" + count + "/DayIcon" + count).GetComponent<UISprite>().spriteName = dailyRew.m_nIcon;
        string show=string.Empty;
        // Ids 10 to 15 show only their name. Every other id gets "finished/max" appended in the
        // color-tagged label.
        if (dailyId != 10&&dailyId!=11&&dailyId!=12&&dailyId!=13&&dailyId!=14&&dailyId!=15)
        {
            show = "  [ffe600]" + dailyInfo.dailyInfo[i].finishNum + "/" + dailyInfo.dailyInfo[i].maxNum;        
        }
		fatherObj.transform.FindChild ("DayPanelTemplate(Clone)" + count + "/DayInfo" + count).GetComponent<UILabel> ().text = dailyRew.m_strName+show;	
		fatherObj.transform.FindChild ("DayPanelTemplate(Clone)" + count + "/dailyTime" + count).GetComponent<UILabel> ().text = dailyRew.m_nTimeDes;
		
		
        Transform box = fatherObj.transform.FindChild("DayPanelTemplate(Clone)" + count + "/DayGetButton" + count);

        // The get button carries the daily id as its index, so the click handler receives the id
        // and not the slot.
        box.GetComponent<UIGameButtonMessage>().index = dailyId;

        // State 0 sets no stamp and leaves the button collider on. Only the cell whose id equals
        // dayGuideId turns on its guide hint, and then the method returns.
        if (dailyInfo.dailyInfo[i].state == 0)//未激活
        {
            if (dailyId == dayGuideId)
            {
                Transform dayG = fatherObj.transform.FindChild("DayPanelTemplate(Clone)" + count + "/dayGuide");
                Transform help = dayG.FindChild("help");
                dayG.active = true;
                Transform bzBox=dayG.FindChild("box");
                // Converts the hint box position into the anchor's local space. A local x of 300
                // or more mirrors the bubble, moves its label, and tweens from -462 to -432
                // instead of the prefab's own tween values.
                Vector3 ve = MainScript.GetAnchor.transform.InverseTransformPoint(bzBox.position);
                if (ve.x >= 300)
                {
                    help.FindChild("helpBg").localRotation = Quaternion.Euler(0, 180, 0);
                    help.FindChild("Label").localPosition = new Vector3(-103, 214, -2);                 
                    TweenPosition tp=help.GetComponent<TweenPosition>();
                    tp.from = new Vector3(-462,0,0);
                    tp.to = new Vector3(-432,0,0);
                    tp.enabled = true;
                }
                else
                {
                    TweenPosition tp = help.GetComponent<TweenPosition>();
                    tp.enabled = true;
                }

            }
            return;
        }
        else if (dailyInfo.dailyInfo[i].state == 1&&dailyId != 10)//已激活
        {
            fatherObj.transform.Find("DayPanelTemplate(Clone)" + count + "/DailyFinish").active=true;
            if (dailyRew.m_nDown == 2)
            {
                box.GetComponent<BoxCollider>().enabled = false;
            }

        }
        else if (dailyInfo.dailyInfo[i].state == 3 && dailyId != 10)//已完成
        {
            Transform sprClose = fatherObj.transform.Find("DayPanelTemplate(Clone)" + count + "/DailyFinish");
            sprClose.GetComponent<UISprite>().spriteName = "stamp_over";
            sprClose.gameObject.SetActive(true);
            if (dailyRew.m_nDown == 2)
            {
                box.GetComponent<BoxCollider>().enabled = false;
            }
        }
	}
	


   /// <summary>
   /// 显示日常活跃度
   /// </summary>
    public void ShowDayLiveness()
    {
        // Needs the panel both present and active. Otherwise it logs and returns before reading
        // any data.
        if (m_DayWindow == null || !m_DayWindow.active)
        {
            log.Error("m_DayWindow找不到");
            return;
        }

        Transform rew = m_DayWindow.transform.Find("DayRew");
        // Refreshes the shared field. The local below shadows the activePin field, so the field
        // itself is not updated.
        dailyInfo = m_GameSocket.m_dailyMessage.dailyinfo;
        int activePin = dailyInfo.activePin;
        // Global lookup by object name, so it finds the first active object named "activePin"
        // anywhere in the scene, not only under this panel.
        GameObject.Find("activePin").GetComponent<UILabel>().text = activePin.ToString();
        Transform dayBar = rew.FindChild("Progress/Bar");
        Transform dayProgressNum = rew.FindChild("Progress/ProgressNum");
        // The bar scale is fixed at 80 points. Example: 50 points gives a fill of 0.625 and the
        // label "50/80".
        dayBar.GetComponent<UISprite>().fillAmount = (float)activePin / (float)80;
        dayProgressNum.GetComponent<UILabel>().text = activePin + "/" + 80;

        // There are four boxes, and box i unlocks at i*20 points. rewList[i-1] set to 0 means
        // reached but not claimed: the box shows box_02 with its effect and can be clicked. Any
        // other value shows box_03 with the collider off. Example: at 45 points boxes 1 and 2 take
        // this branch, while boxes 3 and 4 show box_01.
        int count = 4;
        for (int i = 1; i <= count; i++)
        {
            int s=dailyInfo.rewList[i-1];
            if (dailyInfo.activePin >= i * 20)
            {
                if (s == 0)
                {
                    rew.Find("Reward" + i + "/RewIcon").GetComponent<UISprite>().spriteName = "box_02";
                    rew.Find("Reward" + i + "/RewIcon").GetComponent<BoxCollider>().enabled = true;
                    rew.FindChild("Reward" + i + "/effect_40042").active=true;


                    Debug.LogError("fffffffffffffff");
                }
                else
                {
                    rew.Find("Reward" + i + "/RewIcon").GetComponent<UISprite>().spriteName = "box_03";
                    rew.Find("Reward" + i + "/RewIcon").GetComponent<BoxCollider>().enabled = false;
                    rew.FindChild("Reward" + i + "/effect_40042").active=false;

                }

                // Only boxes 2 to 4 have a flag between segments that is recolored. Reward1's flag
                // is never changed.
                if (i > 1)
                {
                    rew.Find("Reward" + i + "/RewFlag").GetComponent<UISprite>().spriteName = "barr_cen";
                }
            }
            else
            {
                rew.Find("Reward" + i + "/RewIcon").GetComponent<UISprite>().spriteName = "box_01";
                // Boxes not yet reached stay clickable, so a click reaches GetRew, which only
                // shows the reward preview below the threshold.
                rew.Find("Reward" + i + "/RewIcon").GetComponent<BoxCollider>().enabled = true;
                if (i > 1)
                {
                    rew.Find("Reward" + i + "/RewFlag").GetComponent<UISprite>().spriteName = "barr_bg";
                }
            }
        }
    }


    public void DeleteQuestNode()
    {
        // Destroy takes effect at the end of the frame, so the objects still exist until then.
        // Their roots lose the slot names first, so path lookups in the same frame miss them.
        int _nCount = m_nQuestList.Count;
		for (int n = 0; n < _nCount; n++) 
		{ 
			// Entries Unity has already destroyed compare equal to null and are only passed to
			// Destroy again.
			if (m_nQuestList[n] != null)
			{
				m_nQuestList[n].name = string.Empty;
			}
			Destroy(m_nQuestList[n]);
		} 
		// Emptying the list restores the rule that list length equals the next slot number.
		m_nQuestList.Clear();
       
    }
    /// <summary>
    /// 全切换（显示与隐藏）
    /// </summary>
    public void DailyChangeAll()
    {
        // Reads fresh socket data and restores the rank buffer, then lays out the cells in two
        // passes.
        dailyInfo = m_GameSocket.m_dailyMessage.dailyinfo;

        int count = 0;
		SetDailyRank ();

		// First pass: one cell per server row, in server order, and that activity's rank slot is
		// zeroed. Example with rankList [0, 3, 2, 4] and server rows for ids 2 and 4 at ranks 2
		// and 3: dailyRank becomes [0, 3, 0, 0].
		for (int i = 0; i < dailyInfo.dailyLen; i++) {
			int k=dailyInfo.dailyInfo[i].id;
			BaseDailyTemplate daily=MainScript.GetDataBase.daily[k];
			InstantiateQuest(count,m_DayMove,DayPanelTemplate);
			DayActionItemShow (count, m_DayMove, dailyInfo.dailyInfo [i].id, i);
			count++;
			dailyRank[daily.m_nRank]=0;
		}
		// Second pass: the ranks still non-zero become locked cells in rank order, continuing the
		// slot count. In the example above, id 3 gets a locked cell in slot 2.
		for (int kk = 1; kk <= dailyNum; kk++) {
			if(dailyRank[kk]!=0){
				BaseDailyTemplate daily=MainScript.GetDataBase.daily[dailyRank[kk]];
				UnOpenQuest(count,m_DayMove,"Windows/DayPanel/DayPanelTemplate",daily);
				count++;
			}
		}
    }

	private void UnOpenQuest(int count,GameObject fatherObj,string name,BaseDailyTemplate daily)
	{
        // Loads a new template instance from resources instead of cloning DayPanelTemplate, so it
        // does not depend on OpenDailyWindow having run.
        GameObject gameObj = LoadResources.GetResourceObject(name, fatherObj.transform);
        // These lookups use the plain child names and must happen before the suffix loop below
        // renames them.
        gameObj.transform.FindChild("dailyTime").gameObject.SetActive(false);
        gameObj.transform.FindChild("DayInfo").gameObject.SetActive(false);
		gameObj.transform.FindChild ("DayIcon").GetComponent<UISprite> ().spriteName = daily.m_nIcon;

        Transform waitObj = gameObj.transform.FindChild("WaitOpen");
        waitObj.gameObject.SetActive(true);

		// Replaces the cell text with the level at which the activity opens, and the get button's
		// collider is switched off.
		waitObj.Find ("Label").GetComponent<UILabel> ().text = "LV." + daily.m_nLv + "[FFFFFF] 自动开启";

		gameObj.transform.Find ("DayGetButton").GetComponent<BoxCollider> ().enabled = false;

		// Added before indexing with count, which keeps the list index equal to the slot.
		m_nQuestList.Add (gameObj);

        m_nQuestList[count].transform.parent = fatherObj.transform;

        m_nQuestList[count].transform.localPosition =new Vector3(((float)(count % 3) * 325),(float)(count/3) * -114, 0f);

		// The suffix makes locked cells follow the same naming as opened ones, and DeleteQuestNode
		// blanks the root name the same way.
		foreach (Transform trans in m_nQuestList[count].GetComponentsInChildren<Transform>()) 
		{
			trans.name += count;
		}
             
	}
    
	/// <summary>
	/// Filter values 1 to 4 select the table flags m_nType1 to m_nType4. The result is true only
	/// when that flag is 1. Any other index returns false, so DailyScreen with such a value places
	/// no cells.
	/// </summary>
	public bool checkShowDaliy(int index, BaseDailyTemplate daily)
	{
		bool flag=false;
		switch (index)
		{
		case 1:
			if(daily.m_nType1==1)
			{
				flag=true;
			}
			break;
		case 2:
			if(daily.m_nType2==1)
			{
				flag=true;
			}
			break;
		case 3:
			if(daily.m_nType3==1)
			{
				flag=true;
			}
			break;
		case 4:
			if(daily.m_nType4==1)
			{
				flag=true;
			}
			break;
		}
		return flag;
	}

	public void DailyScreen(int checkType)
	{
		// Same two-pass layout as DailyChangeAll, but each activity must also pass checkShowDaliy.
		dailyInfo = m_GameSocket.m_dailyMessage.dailyinfo;
		
		int count = 0;
		SetDailyRank ();
		
		for (int i = 0; i < dailyInfo.dailyLen; i++) {
			int k=dailyInfo.dailyInfo[i].id;
			BaseDailyTemplate daily=MainScript.GetDataBase.daily[k];
			// Skipped rows leave their rank slot non-zero. The second pass applies the same filter
			// to them again, so they are not redrawn as locked.
			if(!checkShowDaliy(checkType, daily))
			{
				continue;
			}
			InstantiateQuest(count,m_DayMove,DayPanelTemplate);
			DayActionItemShow (count, m_DayMove, dailyInfo.dailyInfo [i].id, i);
			count++;
			dailyRank[daily.m_nRank]=0;
		}
		for (int kk = 1; kk <= dailyNum; kk++) {
			if(dailyRank[kk]!=0){
				BaseDailyTemplate daily=MainScript.GetDataBase.daily[dailyRank[kk]];
				if(!checkShowDaliy(checkType, daily))
				{
					continue;
				}
				UnOpenQuest(count,m_DayMove,"Windows/DayPanel/DayPanelTemplate",daily);
				count++;
			}
		}
	}


	public void DailyChangeExp()
	{
		// Uses a fixed set of daily ids. The first pass places rows with button type 1 and state
		// 0. The second pass then places every row whose id is in the set, continuing the same
		// slot count. It does not restore the rank buffer and adds no locked cells.
		dailyInfo = m_GameSocket.m_dailyMessage.dailyinfo;
		int count = 0;
		for (int i = 0; i < dailyInfo.dailyLen; i++) {
			int k=dailyInfo.dailyInfo[i].id;
			switch(k)
			{
			case 3:
			case 5:
			case 6:
			case 4:
			case 8:
			case 9:
			case 12:
			case 13:

			BaseDailyTemplate daily=MainScript.GetDataBase.daily[dailyInfo.dailyInfo[i].id];
			
				if(daily.m_nButtontype==1&&dailyInfo.dailyInfo[i].state==0)
				{
					InstantiateQuest(count,m_DayMove,DayPanelTemplate);
					DayActionItemShow (count, m_DayMove, dailyInfo.dailyInfo [i].id, i);
					count++;
				}

				break;
			default:break;
			}

		}
		for (int i = 0; i < dailyInfo.dailyLen; i++) {
			int k=dailyInfo.dailyInfo[i].id;
			switch(k)
			{
			case 3:
			case 5:
			case 6:
			case 4:
			case 8:
			case 9:
			case 12:
			case 13:
				InstantiateQuest(count,m_DayMove,DayPanelTemplate);
				DayActionItemShow (count, m_DayMove, dailyInfo.dailyInfo [i].id, i);
				count++;
				break;
			default:break;
			}
			
		}
	}

	public void DailyChangeExperience()
	{
		// Same two-pass pattern as DailyChangeExp, with a different fixed id set. It reads the
		// table entry in both passes, though only the first pass uses it.
		dailyInfo = m_GameSocket.m_dailyMessage.dailyinfo;
		int count = 0;
		for (int i = 0; i < dailyInfo.dailyLen; i++) {
			int k=dailyInfo.dailyInfo[i].id;
			
			switch(k)
			{
			case 0:
			case 4:
			case 5:
			case 9:
			case 10:
			BaseDailyTemplate daily=MainScript.GetDataBase.daily[dailyInfo.dailyInfo[i].id];
			
				if(daily.m_nButtontype==1&&dailyInfo.dailyInfo[i].state==0)
				{
					InstantiateQuest(count,m_DayMove,DayPanelTemplate);
					DayActionItemShow (count, m_DayMove, dailyInfo.dailyInfo [i].id, i);
					count++;
				}
				break;
			default:break;
			}
		}
		
		for (int i = 0; i < dailyInfo.dailyLen; i++) {
			int k=dailyInfo.dailyInfo[i].id;
			switch(k)
			{
			case 0:
			case 4:
			case 5:
			case 9:
			case 10:
			BaseDailyTemplate daily=MainScript.GetDataBase.daily[dailyInfo.dailyInfo[i].id];
			
				InstantiateQuest(count,m_DayMove,DayPanelTemplate);
				DayActionItemShow (count, m_DayMove, dailyInfo.dailyInfo [i].id, i);
				count++;
				break;
			default:break;
			}
		}	
	}

	public void DailyChangeGoods()
	{
		// Same two-pass pattern again, with its own fixed id set. In the first pass, only rows
		// with button type 1 and state 0 are placed.
		dailyInfo = m_GameSocket.m_dailyMessage.dailyinfo;
		int count = 0;
		for (int i = 0; i < dailyInfo.dailyLen; i++) {
			int k=dailyInfo.dailyInfo[i].id;
			
			switch(k)
			{
			case 0:
			case 3:
			case 5:
			case 6:
			case 8:
			case 10:
			case 11:
				
				BaseDailyTemplate daily=MainScript.GetDataBase.daily[dailyInfo.dailyInfo[i].id];
				if(daily.m_nButtontype==1&&dailyInfo.dailyInfo[i].state==0)
				{
					InstantiateQuest(count,m_DayMove,DayPanelTemplate);
					DayActionItemShow (count, m_DayMove, dailyInfo.dailyInfo [i].id, i);
					count++;
				}
				break;
			default:break;
			}
		}
		
		for (int i = 0; i < dailyInfo.dailyLen; i++) {
			int k=dailyInfo.dailyInfo[i].id;
			switch(k)
			{
			case 0:
			case 3:
			case 5:
			case 6:
			case 8:
			case 10:
			case 11:			
				InstantiateQuest(count,m_DayMove,DayPanelTemplate);
				DayActionItemShow (count, m_DayMove, dailyInfo.dailyInfo [i].id, i);
				count++;
				break;
			default:break;
			}
		}	
	}
	public void DailyChange(int index)
	{
		// Blanks and destroys the old cells first. The rebuild then runs in a coroutine after 0.1
		// s, once the deferred destroys have taken effect.
		DeleteQuestNode();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
        Debug.Log("index" + index);
        StartCoroutine(Wait(index));
	}
	IEnumerator Wait(int index)
	{
		yield return new WaitForSeconds(0.1f);
		// 0 rebuilds everything and 1 to 4 rebuild with that type filter. Any other index builds
		// nothing, but the scroll reset below still runs.
		switch (index)
		{
		case 0:
			DailyChangeAll();
			break;
		case 1:
			DailyScreen(1);
			break;
		case 2:
			DailyScreen(2);
			break;
		case 3:
			DailyScreen(3);
			break;
		case 4:
			DailyScreen(4);
			break;
		}
		// Returns the scroll content to its origin and resets the clip rectangle, so the rebuilt
		// list is shown from the first row.
		m_DayMove.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_DayMove.GetComponent<UIPanel> ().clipRange = new Vector4(-9.5f,93.0f,990.0f,345.0f);
	}
    /// <summary>
    /// 领取活跃度奖励
    /// </summary>
    public void Day_GetRewardBt_Event()
    {
    }

    /// <summary>
    /// index is a daily id, not a slot. Three checks run first and return early: the idle-hang
    /// state asks to stop it, the auto-play flag is stopped through UITask, and scene ids above 12
    /// only show a prompt.
    /// </summary>
    public void Day_EnterBt_Event(int index)      //打开日常玩法 
    {
        
    	if(MainScript.GetAnchor.GetComponent<UIOnline>().ifMin){
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否停止挂机？","OnlineMoveSelete", false);
            return;
		}
		
		if(MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag){
			MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
			return;
		}
        
        //如果处在活动地图需要作提示
        int nCurSceneId = this.m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID;
        if (nCurSceneId > 12)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("活动地图中无法进行日常玩法");
            return;
        } 
        // An open daily panel is closed before the activity's own window opens.
        if (m_DayWindow != null && m_DayWindow.active)
        {
            Day_CloseBt_Event(0);
        }

        switch (index)
        {
            case 2:                     //黄金屋
                Debug.Log("黄金屋" + index);
			MainScript.GetAnchor.GetComponent<UIDailyHuangjinwuHandle>().OpenHuangjinwuWindow();

                break;
            case 3:                     //密函
                Debug.Log("密函任务" + index);
				// Below level 41 only a floating tip is shown. The break still leads on to the
				// music check after the switch.
				if(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel < 41){
					MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("密函任务未解锁！",new Vector3(0, 0, -1));
					break;
				}
				
                //任务中：入口处于任务状态 含义：任务开启
                if (m_GameSocket.taskCon.taskList[3].nState == QUESTSTATUS.ACCEPTED)                      
				{ 		
					MainScript.GetAnchor.GetComponent<UITask>().OpenThuggeryStartPanel();
				}
                else            //未开始：该点击事件 ：刀光（密函任务）
                {
					ThuggeryButtonHandle();
				}
                break;
            case 4:                            //循环任务
                Debug.Log("循环任务" + index);
                // Slot 4 not yet accepted sends an accept request. Once accepted, the click opens
                // the task window on tab 1.
                if (m_GameSocket.taskCon.taskList[4].nState != QUESTSTATUS.ACCEPTED)
                {
                    MainScript.GetAnchor.GetComponent<TaskHandle>().AcceptCYCTask();
                }
                else{
                   MainScript.GetAnchor.GetComponent<UITask>().Open_TaskWindow(1);
                }
                break;
            case 5:                                    //通缉
                Debug.Log("通缉任务" + index);
                MainScript.GetAnchor.GetComponent<UITask>().OpenWantedWindow();
                break;
            case 6:                                   //江湖 
                Debug.Log("江湖挑战" + index);
                // Adds the challenge handler to the anchor on first use, so the request always has
                // a component to run on.
                if (MainScript.GetAnchor.GetComponent<JiangHuChallengeHandle>() == null)
                {
                    MainScript.GetAnchor.AddComponent<JiangHuChallengeHandle>();
                }
                MainScript.GetAnchor.GetComponent<JiangHuChallengeHandle>().JiangHuInitRequest();
				break;
            case 7:                                   //漕运

                Debug.Log("漕运任务" + index);
                MainScript.GetAnchor.GetComponent<UIShipGame>().ShipCarry_OpenHandler();
                break;
            case 8:		 //小李飞刀
			{
				Debug.Log("小李飞刀"+ index);
				MainScript.GetAnchor.GetComponent<UIDailyKnifeHandle>().OpenKnifeWindow();  
				StopMove();		
				break;
			}              
            case 9:                                   //华山论剑
                Debug.Log("华山论剑" + index);
                MainScript.GetAnchor.GetComponent<UIHuaShan>().HuaShan_OpenHandler();
                break;
            case 10:                                   //古洞奇遇
                Debug.Log("古洞奇遇" + index);
                MainScript.GetAnchor.GetComponent<HoleAdventureHandle>().HoldAdventure_Open_Event();
                break;
            case 11:                                  //黑白决
                {
                    Debug.Log("黑白决" + index);
                    int nSceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(this.m_GameSocket.m_roleMessage.m_roleInfoNode);
                    // Scene ids 20 to 22 return at once, skipping the entry request and the music.
                    if (nSceneId >= 20 && nSceneId <= 22)
                        return;
                    
                    StopMove();
                    MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
                    MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().SendBlackAndWhiteInto();
                    break;
                }

			case 12:                                  //西门吹雪
			{
				Debug.Log("西门吹雪"+ index);
				StopMove();
				MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
				// The boss id sent is also stored in the world-boss message, so later world-boss
				// data can be checked against the boss entered.
				MainScript.GetAnchor.GetComponent<WorldBossHandle>().SendWorldBossInto(1054001);
				this.m_GameSocket.m_WorldBossMessage.worldBossInfo.BossId = 1054001;
				break;
			}
				
			case 13:                                  //独孤求败
			{
				Debug.Log("独孤求败"+ index);
				StopMove();
				MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
				MainScript.GetAnchor.GetComponent<WorldBossHandle>().SendWorldBossInto(1054002);
				this.m_GameSocket.m_WorldBossMessage.worldBossInfo.BossId = 1054002;
				break;
			}
			case 14:                                  //江湖大逃杀
			{
				Debug.Log("江湖大逃杀"+ index);
				StopMove();
				MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
				MainScript.GetAnchor.GetComponent<UIHuntingHandle>().ShowHuntingTips();
				break;
			}
			case 15:
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow(
					"1.每天16:15-18:00期间，每隔10分钟会出现流窜的江湖大盗\n2.击杀大盗会有宝物掉落，只有对大盗造成伤害的大侠才可以拾取，最多5个人拾取");
				break;
        }

		// Only ids present in the daily table can start music. A music value of "0" means no
		// track, and any other value is played looped.
		if (!MainScript.GetDataBase.daily.ContainsKey(index)) 
		{
			return;
		}
        string str = MainScript.GetDataBase.daily[index].m_strMusic;
        if (str != "0")
        {
            MainScript.GetAnchor.GetComponent<MusicManager>().Play(str, true);
        }

    }

	//stop move
	public void StopMove(){
		// Clears the task target and click state, then paths the player to its own current
		// position to cancel any path in progress. Without a player object it logs and stops after
		// hiding the click effect.
		MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().clickType = GameRoleInfoHandle.ClickType.NONE;
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().HideClickEffect();
		if (MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine == null)
		{
			log.Error("主角还没创建出来");
			return;
		}
		
		Vector3 targetPos = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform.position;
		GameObject player = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
		
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(player, targetPos);
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().DisableMoveEffect();
	}

    /// <summary>
    /// 按钮刀光处理（ThuggeryPanel）
    /// </summary>
    public void ThuggeryButtonHandle()            
    {
		// The effect is loaded once and moved in front at z -10. iTween slides the knife to x 0
		// over 0.3 s, then calls AcceptThuggeryQuest on this object by name, so renaming that
		// method breaks the callback.
		if (null == m_ThuggeryEffect)
		{
            m_ThuggeryEffect = LoadResources.GetResourceObject("Windows/ThuggeryPanelEffect", MainScript.GetAnchor.transform);
		}
		m_ThuggeryEffect.transform.localPosition = new Vector3(0, 0, -10);
		iTween.MoveTo(GameObject.Find("ThuggeryPanel/Knife"), iTween.Hash("x", 0, "time", 0.3, "onComplete", "AcceptThuggeryQuest", "onCompleteTarget", gameObject));
    }

	/// <summary>
	/// 刀光飞完触发的事件
	/// </summary>
	public void AcceptThuggeryQuest()
	{
		StartCoroutine(AccepThuggeryQuestFinsih());
	}
	
	IEnumerator AccepThuggeryQuestFinsih()
	{
		// Waits another 0.5 s after the knife lands, sends the accept request, then destroys the
		// effect and releases assets.
		yield return new WaitForSeconds(0.5f);
		MainScript.GetAnchor.GetComponent<TaskHandle>().AcceptThuggeryTask();  
		Destroy(m_ThuggeryEffect);
		m_ThuggeryEffect = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
		
	

	/// <summary>
    /// 打开日常玩法界面提示窗口
	/// </summary>
	/// <param name="cmdNode"></param>
	public void OpenDayActionWindow(CmdNode cmdNode)
	{
		// The table lookup runs before the single-prompt check, so an id missing from the table
		// throws even when a prompt is already showing.
		NewDailyInfo taskData = cmdNode as NewDailyInfo;
		int nDailyID= taskData.dailyID;

		BaseDailyTemplate dailyTemplate = MainScript.GetDataBase.daily[nDailyID];
		
		if (null == m_DayActionPromptWindow)
		{
			m_DayActionPromptWindow = LoadResources.GetResourceObject("Windows/DayPanel/DayActionPanel", MainScript.GetAnchor.transform);
		}
		else
		{
			return;
		}
		
		m_DayActionPromptWindow.transform.Find("DayActionPanelIcon").GetComponent<UISprite>().spriteName = dailyTemplate.m_nIcon;
		m_DayActionPromptWindow.transform.Find("DayActionInfo/DayActionPanelInfo").GetComponent<UILabel>().text = dailyTemplate.m_strName;
		m_DayActionPromptWindow.transform.localPosition = new Vector3(0, 0, -10);
		
		// The prompt removes itself, so no close click is needed.
		StartCoroutine(CloseDayActonWindow(m_DayActionPromptWindow));
	}
	
	IEnumerator CloseDayActonWindow(GameObject m_DayActionPromptWindow)
	{
		// After 2 s the text is removed and the icon is moved under the main panel's top-right
		// group. It tweens from (-639, -404) to daily button 2's local position, at z -10.
		yield return new WaitForSeconds(2);
		Destroy(m_DayActionPromptWindow.transform.Find("DayActionInfo").gameObject);
		GameObject dayIcon = m_DayActionPromptWindow.transform.Find("DayActionPanelIcon").gameObject;
		Transform daily=MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_2");
		Vector3 dailyPos=daily.localPosition;
		Vector3 pos=new Vector3(dailyPos.x,dailyPos.y,-10);
		
		dayIcon.transform.parent=MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight");
		dayIcon.AddComponent<UIGameTweenPosition>();
		dayIcon.GetComponent<UIGameTweenPosition>().enabled=false;
		dayIcon.GetComponent<UIGameTweenPosition>().from=new Vector3(-639,-404,-10);
		dayIcon.GetComponent<UIGameTweenPosition>().to=pos;
		dayIcon.GetComponent<UIGameTweenPosition>().Play(true);

		// One second later the icon and the prompt are destroyed and the field is cleared, so the
		// next prompt can be shown.
		yield return new WaitForSeconds(1.0f);
		Destroy(dayIcon);
		dayIcon=null;
		Destroy(m_DayActionPromptWindow);
		m_DayActionPromptWindow = null;
		LoadResources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// 关闭日常玩法提示，窗口
	/// </summary>
	public void DayAction_CloseBt_Event()
	{
		// Clears the field even when it was already null, so OpenDayActionWindow can load a new
		// prompt afterwards.
		if (m_DayActionPromptWindow != null)
		{
			Destroy(m_DayActionPromptWindow);
		}
		m_DayActionPromptWindow = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

    /// <summary>
    /// 检测是否开启过世界boss或者黑白限时活动，如果开启显示 按钮
    /// </summary>
    /// <returns></returns>
    public IEnumerator DailyOn_Event()          
    {
       
        // Polls until the main window exists. Each miss waits 0.2 s and starts a fresh copy of
        // this coroutine, then the current one ends.
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow != null)
        {
            Debug.LogWarning("开始处理世界boss或者黑白的限时开启！");
            DailyOnNode node=m_GameSocket.m_BlackAndWhiteMessage.m_DailyOn;
            int type=node.type;
            int state=node.state;
            Debug.LogWarning("当前活动为（11黑白觉12西门吹雪13独孤求败）  ： " + type + "    状态为（0开启  1关闭）  ： " +state);
            // Type 13 needs level 40 and every other type needs level 35. Below that the button is
            // left unchanged.
            if (type == 13)
            {
                if (m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel < 40)
                {
                    yield break;
                }
            }else{
                if (m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel < 35)
                {
                    yield break;
                }
            }
           
            

            GameObject mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;           
            GameObject dailyButton = mainPanel.transform.FindChild("M_TopRight/MainPanel_Top_btn_6").gameObject;
            // Type 15 uses button 11. Every other type uses button 6.
            if (type == 15)
            {
                dailyButton = mainPanel.transform.FindChild("M_TopRight/MainPanel_Top_btn_11").gameObject;
            }
            // State 0 shows the button with the icon for types 11 to 15 and stores the type as its
            // index. That index is later passed to DailyOn_Click and used as a daily id. Any other
            // state hides the button.
            if(state==0)
            {
                dailyButton.SetActiveRecursively(true);
                if (type == 11)
                {
                    dailyButton.GetComponent<UISprite>().spriteName = "act_icn_04";
                }
                if (type == 12)
                {
                    dailyButton.GetComponent<UISprite>().spriteName = "act_icn_05";
                }
                if (type == 13)
                {
                    dailyButton.GetComponent<UISprite>().spriteName = "act_icn_06";
                }
                if (type == 14)
                {
                    dailyButton.GetComponent<UISprite>().spriteName = "act_icn_08";
                }
                if (type == 15)
                {
                    dailyButton.GetComponent<UISprite>().spriteName = "act_icns_04";
                }
                dailyButton.GetComponent<UIGameButtonMessage>().index = type;
            }else{
                dailyButton.SetActiveRecursively(false);
            }

	        // The top buttons are repositioned after every show or hide, so the row closes any
	        // gaps.
	        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
            

            yield break;
        }
        
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(DailyOn_Event());
    }
    private UnityEngine.GameObject LackTipsObj;
    /// <summary>
    /// 缺少道具的统一提示
    /// </summary>
    /// <param name="title"></param>道具
    /// <param name="lackType"></param> 属性
    /// <param name="fathor"></param>挂点
    public void LackTips(string title, LackType lackType, Transform fathor)
    {
        // Loaded under the given parent only on first use. Later calls reuse the existing object
        // and ignore fathor.
        if (LackTipsObj == null)
        {
            LackTipsObj = LoadResources.GetResourceObject("Windows/DayPanel/LackTips", fathor);
        }
        LackTipsObj.transform.localPosition = new Vector3(0, 0, -20);
        LackTipsObj.transform.Find("tipsTitle").GetComponent<UILabel>().text = title;
        string lackTypeStr = string.Empty;
         // Only silver and the black-white token list activities. Every other type shows its name
         // with an empty source list.
         int[] dailyId = new int[0];
        switch (lackType)
        {
            case LackType.GOLD:
                lackTypeStr = "元宝";
                break;
            case LackType.SLIVER:
                lackTypeStr = "银两";
                dailyId = new int[] { 2,8};
                break;
            case LackType.CULTURE:
                lackTypeStr = "修为";
                break;
            case LackType.EXPERIENCE:
                lackTypeStr = "历练";
                break;
            case LackType.TOKEN:
                lackTypeStr = "江湖令";
                break;
            case LackType.PRACTICE:
                lackTypeStr = "阅历";
                break;
            case LackType.BLOODSTONE:
                lackTypeStr = "血玉";
                break;
            case LackType.REPUTATION:
                lackTypeStr = "声望";
                break;
            case LackType.EXP:
                lackTypeStr = "经验";
                break;
            case LackType.BW:
                lackTypeStr = "黑白令";
                dailyId = new int[] { 11, 14};
                break;
        }
        LackTipsObj.transform.Find("tipsLabel").GetComponent<UILabel>().text = "可在下列玩法获得"+lackTypeStr;
        Transform dayListFather = LackTipsObj.transform.Find("dayList");
        int level = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
        int showCount = 0;
        // Counts the listed activities whose table level is at or below the player's level.
        for (int n = 0; n < dailyId.Length; n++) {
            BaseDailyTemplate mark=MainScript.GetDataBase.daily[dailyId[n]];
            if (level >= mark.m_nLv)
            {
                showCount++;
            }
        }
        
            // RoadTipsItem draws the first showCount entries of dailyId.
            if (showCount != 0)
            {
                //日常模板
                RoadTipsItem(showCount,dailyId,dayListFather);
            }       
    }

    public void RoadTipsItem(int count,int[] dailyid,Transform tran) 
    {
        // Spreads the items evenly across 568 units, centered on 0. With 2 items the spacing is
        // 568/3, about 189.3, so the items sit near -94.7 and 94.7.
        float imteDistanc = 568.0f / (count+1);
        for (int n = 0; n < count; n++) {
            BaseDailyTemplate temple = MainScript.GetDataBase.daily[dailyid[n]];
            GameObject road = LoadResources.GetResourceObject("Windows/DayPanel/dayTipsItem", tran);
            road.transform.GetComponentInChildren<UISprite>().spriteName = temple.m_nIcon;
            road.transform.GetComponentInChildren<UILabel>().text = temple.m_strName;
            road.transform.localPosition = new Vector3(-284 + imteDistanc * (n + 1), 0, 0);
            // Each item carries its daily id as its button index.
            road.GetComponent<UIGameButtonMessage>().index=dailyid[n];
        
        }

    }

    public void CloseLackTips()
    {
        // Does nothing when no tip window exists. Otherwise it destroys the window and releases
        // assets.
        if (LackTipsObj != null)
        {
            Destroy(LackTipsObj);
            LackTipsObj = null;
            LoadResources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Checks the ifrun hang flag, while Day_EnterBt_Event checks ifMin. After that the type is
    /// passed on as the daily id.
    /// </summary>
    public void DailyOn_Click(int type)
    {
        Debug.Log("点击活动按钮   ，类型为 （1是世界boss2是黑白）： " + type);
        //玩家调用相关接口时，挂机状态并未取消，有时候影响玩家正常参加活动（如左上角“西门吹雪”活动）
        if (MainScript.GetAnchor.GetComponent<UIOnline>().ifrun) 
        {
            //取消风语挂机
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否停止挂机？", "OnlineMoveSelete", false);
            return;
        }
        Day_EnterBt_Event(type);
    }
    /// <summary>
    /// 领取活跃度奖励
    /// </summary>
    /// <param name="index"></param>
    public void GetRew(int index)
    {
		int curActivePin = this.m_GameSocket.m_dailyMessage.dailyinfo.activePin;
        // Boxes 1 to 4 need 20, 40, 60 and 80 points. Below the threshold the click only shows the
        // reward preview. At or above it, a claim request is sent. Example: 45 points on box 3
        // shows the preview. Any other index is logged.
        switch(index){
            case 1:
                if (curActivePin < 20)
                {
                    showRew(1);
                }
                else
                {
                    MainScript.GetAnchor.GetComponent<DailyHandle>().SendGetRew(index);
                }
                break;
            case 2:
                if (curActivePin < 40)
                {
                    showRew(2);
                }
                else
                {
                    MainScript.GetAnchor.GetComponent<DailyHandle>().SendGetRew(index);
                }
                break;
            case 3:
                if (curActivePin < 60)
                {
                    showRew(3);
                }
                else
                {
                    MainScript.GetAnchor.GetComponent<DailyHandle>().SendGetRew(index);
                }
                break;
            case 4:
                if (curActivePin < 80)
                {
                    showRew(4);
                }
                else
                {
                    MainScript.GetAnchor.GetComponent<DailyHandle>().SendGetRew(index);
                }
                break;
            default:
                log.Error("wrong index:" + index);
                break;
        }

    }

    public void showRew(int index)
    {
        // Needs the panel open. Reward lines fill labels 0, 1, 2 and so on in a fixed order, with
        // one label per non-zero currency and then up to two items.
        int count = 0;
        m_DayWindow.transform.FindChild("DayRewTips").active = true;
        Transform parent = m_DayWindow.transform.FindChild("DayRewTips/rewValue");
        BaseDailyBox box = MainScript.GetDataBase.dailyBox[index];//宝箱的奖励
        if (box.m_nGold > 0)
        {
            parent.FindChild("rewValueLabel" + count).GetComponent<UILabel>().text = "元宝 x [ffe600]" + box.m_nGold;
            count++;
        }
        if (box.m_nSilver > 0)
        {
            parent.FindChild("rewValueLabel" + count).GetComponent<UILabel>().text = "银两 x [ffe600]" + box.m_nSilver;
            count++;
        }
        if (box.m_nCulture > 0)
        {
            parent.FindChild("rewValueLabel" + count).GetComponent<UILabel>().text = "修为 x [ffe600]" + box.m_nCulture;
            count++;
        }
        if (box.m_nExperience > 0)
        {
            parent.FindChild("rewValueLabel" + count).GetComponent<UILabel>().text = "历练 x [ffe600]" + box.m_nExperience;
            count++;
        }
        if (box.m_nToken > 0)
        {
            parent.FindChild("rewValueLabel" + count).GetComponent<UILabel>().text = "江湖令 x [ffe600]" + box.m_nToken;
            count++;
        }
        if (box.m_nPractice > 0)
        {
            parent.FindChild("rewValueLabel" + count).GetComponent<UILabel>().text = "阅历 x [ffe600]" + box.m_nPractice;
            count++;
        }
        // Each item field parses to {item id, amount}. Only a positive amount adds a line, and at
        // least two parts are needed or reading index 1 throws.
        int[] arr1 = stringToIntGround(box.m_nItem1);
        if (arr1[1] > 0)
        {
            BaseItemTemplate item1 = MainScript.GetDataBase.item[arr1[0]];
            string label = item1.m_strName + " x [ffe600]" + arr1[1];
            parent.FindChild("rewValueLabel" + count).GetComponent<UILabel>().text = label;
            count++;
        }
        int[] arr2 = stringToIntGround(box.m_nItem2);
        if (arr2[1] > 0)
        {
            BaseItemTemplate item2 = MainScript.GetDataBase.item[arr2[0]];
            string label = item2.m_strName + " x [ffe600]" + arr2[1];
            parent.FindChild("rewValueLabel" + count).GetComponent<UILabel>().text = label;
            count++;
        }
        // Labels from count up to 2 are blanked, so text from an earlier box does not remain.
        if (count < 3)
        {
            for (int n = count; n < 3; n++)
            {
                parent.FindChild("rewValueLabel" + n).GetComponent<UILabel>().text = string.Empty;
            }
        }
       
    }
    public void CloseRewTips()
    {
        // Blanks the same three labels that showRew fills, then hides the tip.
        Transform parent = m_DayWindow.transform.FindChild("DayRewTips/rewValue");
        for (int n = 0; n < 3; n++)
        {
            parent.FindChild("rewValueLabel" + n).GetComponent<UILabel>().text = string.Empty;
        }
        m_DayWindow.transform.FindChild("DayRewTips").active = false;
        Debug.LogWarning("关闭");
    }

    public int[] stringToIntGround(string str)//将两个宝箱中得到的东西分开
    {
        // Removes the square brackets and splits on the full-width comma, not the ASCII one.
        // Example: "[1001，2]" becomes {1001, 2}. A part that is not a whole number makes int.Parse
        // throw FormatException.
        string dealStr = str.Replace("[", string.Empty).Replace("]", string.Empty);
        string[] strArr = dealStr.Split('，');
        int[] arr = new int[strArr.Length];
        for (int n = 0; n < strArr.Length; n++)
        {
            arr[n] = int.Parse(strArr[n]);
        }
        return arr;
    }

    public void TipsHandle()
    {
        Tips tips = m_GameSocket.m_dailyMessage.tips;
        // Floating tips are shown in green, and a gold shortage opens the payment chooser. Other
        // tip types are ignored.
        switch (tips.tipsType)
        {
            case Tips.TipsType.FloatTip:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(tips.tipsStr, new Vector3(0, 0, -1), Color.green);
                break;
            case Tips.TipsType.GoldLack:
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
                break;
        }
        
    }


	//点击按钮的光效，找到第一个未完成的活动
	private int[] dailyGuideIds={4,3,5,8};
	/// <summary>
	/// Runs only when the UITask flag UnTaskLevel is set. It checks ids 4, 3, 5 and 8 in that order
	/// and picks the first one the server reports in state 0. A server list that repeats an id
	/// makes Dictionary.Add throw.
	/// </summary>
	public void dayGuideIdHandle()
	{
        dayGuideId = 0;
        ActivityGuideIdHandle();      //新加活动的引导ID处理
        if (MainScript.GetAnchor.GetComponent<UITask>().UnTaskLevel)
        {
			DailyInfoNode tempDailyInfo=m_GameSocket.m_dailyMessage.dailyinfo;
			Dictionary<int,DailyInfoNode.DailyInfo> dict=new Dictionary<int, DailyInfoNode.DailyInfo>();
            dict.Clear();
			for(int i=0;i<tempDailyInfo.dailyInfo.Length;i++){
				dict.Add((int)tempDailyInfo.dailyInfo[i].id,tempDailyInfo.dailyInfo[i]);
			}
			for(int i=0;i<dailyGuideIds.Length;i++){
				int id=dailyGuideIds[i];
				if(dict.ContainsKey(id)){
					if(dict[id].state==0){
						dayGuideId=id;
						break;
					}
				}
			}
        }

	}
    private Dictionary<int, DailyInfoNode.DailyInfo> activityInfoDic = new Dictionary<int, DailyInfoNode.DailyInfo>();
    /// <summary>
    /// Rebuilt on every refresh and keyed by row position starting at 1, not by daily id. Clearing
    /// it first keeps repeated calls from throwing on existing keys.
    /// </summary>
    public void ActivityGuideIdHandle()
    {
        DailyInfoNode tempDailyInfo = m_GameSocket.m_dailyMessage.dailyinfo;
        activityInfoDic.Clear();
        for (int i = 0; i < tempDailyInfo.dailyInfo.Length; i++)
        {
            activityInfoDic.Add(i + 1, tempDailyInfo.dailyInfo[i]);
        }
    }
    private void CreateActivityIntroduce(int activityID)
	{
		string temp = string.Empty;

        // Only ids 11 to 13 have text. Any other id shows the prompt with an empty string.
        switch (activityID)//静态表ID
		{
		case 11:
            temp = "1.每天20:20开始报名，20:25活动正式开始，活动开始后无法再进入战场" + 
		"\n2.站在台上可进行匹配，战胜对手可获得积分，10连胜可进入宣战，宣战成功可获得大量阅历和积分";
			break;
		case 12:
			temp = "1.每天16:00，世界BOSS西门吹血将现身江湖，可提前10分钟进入场景"+
                    "\n2.对世界BOSS造成伤害达到一定量可获得3个阶段的奖励，总伤害量前3和完成最后一击的有额外的银两奖励";
			break;
		case 13:
			temp = "1.每天21:00，世界BOSS孤独求败将现身江湖，可提前10分钟进入场景"+
                    "\n2.对世界BOSS造成伤害达到一定量可获得3个阶段的奖励，总伤害量前3和完成最后一击的有额外的银两奖励";
			break;

		}
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow(temp);
	}

    public void ReceiveData(CmdNode cmdNode)
    {

        // subCmd 1 refreshes the whole panel and 2 refreshes only the liveness bar. 3 does
        // nothing, while 20 and 21 pass to the gold-house handler.
        switch (cmdNode.subCmd)
        {
            case 1:
                ShowDayDate();
                break;
            case 2:
                ShowDayLiveness();
                break;
            case 3:
                break;
            case 20:
                //黄金屋弹窗数据初始化
                MainScript.GetAnchor.GetComponent<UIDailyHuangjinwuHandle>().ShowHuangjinwuData();
                break;
            case 21:
                //黄金屋 领取道具数量，消除弹窗
                MainScript.GetAnchor.GetComponent<UIDailyHuangjinwuHandle>().ShowUseData(cmdNode);
                break;
        }
    }

    /// <summary>
    /// Values 1 to 10 are explicit. LackTips has a case for every member.
    /// </summary>
    public enum LackType
    {
        GOLD = 1,
        SLIVER = 2,
        CULTURE = 3,
        EXPERIENCE = 4,
        TOKEN = 5,
        PRACTICE = 6,
        BLOODSTONE = 7,
        REPUTATION = 8,
        EXP = 9,
        BW = 10,
    }

}
