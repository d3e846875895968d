/*
 * Runs a guild draw window: it opens and closes the window, sends requests and animates each drawn
 * prize across twenty numbered item slots. OpenWorshipWindow loads the window once and sends an
 * empty request with codes 45 and 26; OpenWorshipResponse then shows used and allowed draws and
 * enables the button only while draws remain. A click sends sub code 27 and disables the button,
 * StartWorshipResponse maps the prize ID to a random matching slot, and the WorshipEffect
 * coroutine ends by sending the collect request, sub code 28, and refreshing the counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildWorshipHandle : MonoBehaviour {
	GameSocket m_GameSocket;
	
	DataBase m_DataBase;
	
	public GameObject	m_WorshipWindow;
    public GameObject   thisTipPanel;

    public GameObject runEffect;
    public GameObject ItemList;

    public int[] itemList = { 
    1,5,
    2,6,
    8,1,
    10,3,
    5,8,
    2,4,

    5,6,
    7,8,
    1,9,
    5,10 };

    /// <summary>
    /// Maps each prize ID to the board slots showing it; each slot from 1 to 20 appears under
    /// exactly one ID.
    /// </summary>
    Dictionary<int, int[]> IdToPos = new Dictionary<int, int[]>();

	/// <summary>
	/// Every request and response below uses the socket and database cached here.
	/// </summary>
	void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
		m_DataBase 	= MainScript.GetDataBase;
        intiPos();
	}

    void intiPos()
    {
        IdToPos.Add(1, new int[]{1,6,17});
        IdToPos.Add(2, new int[] {3,11 });
        IdToPos.Add(3, new int[] { 8 });
        IdToPos.Add(4, new int[] {12});
        IdToPos.Add(5, new int[] { 2, 9, 13, 19 });
        IdToPos.Add(6, new int[] {4,14});
        IdToPos.Add(7, new int[] {15});
        IdToPos.Add(8, new int[] { 5, 10, 16 });
        IdToPos.Add(9, new int[] { 18 });
        IdToPos.Add(10, new int[] { 7, 20 });
       
    }

    #region 祭祖窗口的打开关闭
    /// <summary>
    /// 打开祭祖窗口
    /// </summary>
    public void OpenWorshipWindow()
    {
        Debug.Log("祭拜祖师-打开窗口");

        // The window and its child references are built once; later calls only resend the request.
        if (m_WorshipWindow == null)
        {
            m_WorshipWindow = LoadResources.GetResourceObject("Windows/GuildWorship/GuildWorshipPanel", MainScript.GetAnchor.transform);
            m_WorshipWindow.transform.localPosition = new Vector3(0, 0,-50);

            thisTipPanel = m_WorshipWindow.transform.FindChild("TipPanel").gameObject;
            runEffect = m_WorshipWindow.transform.FindChild("runEffect").gameObject;
            ItemList = m_WorshipWindow.transform.FindChild("ItemList").gameObject;
        }

        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 45, 26);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
    }

    /// <summary>
    /// 祭祖窗口打开请求返回
    /// </summary> 
    public void OpenWorshipResponse()
    {
        Debug.Log("打开祭祖界面返回");

        // Needs the window to exist; it also runs after each draw animation with the locally
        // raised count.
        WorshipOpenNode worshipOpenNode = m_GameSocket.m_GuildWorshipMessage.m_WorshipOpenNode;

        int count = worshipOpenNode.count;
        int limitCount = worshipOpenNode.limitCount;
        Debug.Log("当前次数：" + count + "  上限 ： " + limitCount);

        GameObject start = m_WorshipWindow.transform.FindChild("Start").gameObject;

        start.transform.FindChild("value1").GetComponent<UILabel>().text =  count + "/" + limitCount;

        int lv = GetGuildBuildingLv();

        Debug.Log("当前祖师殿等级为  ： " + lv);
        string nextTimes = "";
        // The next level's draw allowance is 5 + 2 × level, e.g. level 3 gives 11; the -1 from
        // GetGuildBuildingLv gives 3, and the fixed 23 at level 10 or above equals the formula at
        // level 9.
        if (lv < 10)
        {
            start.transform.FindChild("des2").GetComponent<UILabel>().text = "下次祖师殿升级可抽奖次数";
            nextTimes = (5 + lv * 2).ToString();
        }
        else
        {
            start.transform.FindChild("des2").GetComponent<UILabel>().text = "祖师殿已经满级可抽奖次数";
            nextTimes = "23";
        }
        start.transform.FindChild("value3").GetComponent<UILabel>().text = nextTimes;
        if (count >= limitCount)
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }
    }

    /// <summary>
    /// 祖师殿等级 
    /// </summary>
    int GetGuildBuildingLv()
    {
        MySchoolInfo School = m_GameSocket.m_SchoolMessage.m_MySchoolInfo;
        int lv = 0;
        // The level comes from index 1, but only when the list holds more than five entries;
        // otherwise -1 is returned.
        if (School != null && School.buildingLvList != null)
        {
            if (School.buildingLvList.Count > 5)
            {
                lv = School.buildingLvList[1];
                return lv;
            }
        }
        return -1;
    }


    /// <summary>
    /// 关闭祭祖窗口
    /// </summary>
    public void CloseWorshipWindow()
    {
        CloseWorshipTipPanel();
        // Sent before coroutines stop, so a draw whose animation is cut short still gets the
        // collect request WorshipEffect would have sent.
        WorshipGet_Request();
        StopAllCoroutines();
        if (m_WorshipWindow != null)
        {
            GameObject.Destroy(m_WorshipWindow);
            m_WorshipWindow = null;
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion


    #region 开始抽奖
    /// <summary>
    /// 点击开始游戏的事件
    /// </summary>
    public void ClickWorship_Event()
    {
        Debug.Log("点击抽奖");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 45, 27);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
        // Re-enabled only when OpenWorshipResponse runs at the end of the animation, which blocks
        // repeat clicks mid-draw.
        SetButtonStatus(false);
    }


    public void StartWorshipResponse()
    {
        

        WorshipStartNode worshipStartNode = m_GameSocket.m_GuildWorshipMessage.m_WorshipStartNode;
        // Counted locally so the refresh at the end of WorshipEffect shows the new total without
        // another open request.
        m_GameSocket.m_GuildWorshipMessage.m_WorshipOpenNode.count++;


        int id = worshipStartNode.id;
        Debug.Log("抽奖的id为  ：" + id);
        // An ID outside 1 to 10 throws KeyNotFoundException; ID 5, for example, lands on one of
        // slots 2, 9, 13 or 19 at random.
        int[] pos = IdToPos[id];

        System.Random rd = new System.Random();
        int finalPos = pos[rd.Next(pos.Length)];

        Debug.Log("最终位置随机为 ： " + finalPos);
        StartCoroutine(WorshipEffect(finalPos, id));
    }

    public IEnumerator WorshipEffect(int finalPos,int id)
    {
        Debug.Log("final : " + finalPos + " id : " + id);
        intitRunEffect();
        GameObject OnEffect = runEffect.transform.FindChild("effect_16002").gameObject;

        GameObject  FinalEffect = runEffect.transform.FindChild("effect_16004").gameObject;
        FinalEffect.SetActive(false);
        OnEffect.SetActiveRecursively(true);
        yield return new WaitForSeconds(0.6f);
        // Turning the effect off and on makes its components receive OnDisable and OnEnable again
        // after the timings change.
        OnEffect.SetActive(false); 
        OnEffect.SetActive(true);

        yield return new WaitForSeconds(0.7f);

        float delayMinus = 0;
        // Farther slots get smaller steps to bound the run: the wait below is step × (n − 1) × n /
        // 2 for slot n, so slot 5 takes 1.2 s, slot 12 takes 5.28 s and slot 20 takes 7.6 s.
        if (finalPos  < 6)
        {
            delayMinus = 0.12f;
        }
        else if(finalPos >=6 && finalPos <13)
        {
            delayMinus = 0.08f;
        }else{
            delayMinus = 0.04f;
        }


        float lastdelayTime = 0;
        // Light i+1 starts i steps after the previous one, so the gaps grow and the run slows; for
        // slot 4 at 0.12 s the starts are 0, 0.12, 0.36 and 0.72. Lights beyond the slot are
        // hidden and add nothing to the wait.
        for (int i = 0; i < OnEffect.transform.childCount; i++)
        {
            GameObject child = OnEffect.transform.FindChild((i + 1).ToString()).gameObject;
            child.GetComponent<NcCurveAnimation>().m_Save_DelayTime = lastdelayTime + i * delayMinus;
            child.GetComponent<NcCurveAnimation>().m_fDurationTime = 0.3f;

            if (i + 1 <= finalPos)
            {
                child.SetActive(true);
                lastdelayTime += i * delayMinus;
            }
            else
            {
                child.SetActive(false);
            }
        }
        OnEffect.SetActive(false);
        OnEffect.SetActive(true);
        yield return new WaitForSeconds(lastdelayTime);

        OnEffect.SetActiveRecursively(false);


        // Marks the chosen slot's item, 10 units nearer on z.
        FinalEffect.transform.localPosition = ItemList.transform.FindChild("Item" + finalPos).localPosition + new Vector3(0, 0, -10);
        FinalEffect.SetActive(true);

        // Claims the prize, then refreshes the counts and button state.
        WorshipGet_Request();
        OpenWorshipResponse();
    }

    /// <summary>
    /// Gives the lights short, evenly spaced timings (0.03 s apart, 0.1 s long) for the opening
    /// sweep; WorshipEffect later overwrites the saved delays and durations.
    /// </summary>
    private void intitRunEffect()
    {
        GameObject OnEffect = runEffect.transform.FindChild("effect_16002").gameObject;
        for (int i = 0; i < OnEffect.transform.childCount; i++)
        {
            GameObject child = OnEffect.transform.FindChild((i + 1).ToString()).gameObject;
            child.GetComponent<NcCurveAnimation>().m_fDelayTime = i * 0.03f;
            child.GetComponent<NcCurveAnimation>().m_Save_DelayTime = i * 0.03f;
            child.GetComponent<NcCurveAnimation>().m_fDurationTime = 0.1f;
        }
    }
    #endregion

    #region 领取物品
    /// <summary>
    /// 领取物品
    /// </summary>
    public void WorshipGet_Request()
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 45, 28);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
    }



    #endregion


    #region 物品详细信息
    public void ShowWorshipTips(int id)
    {
        Debug.Log("点击物品的id为 ： " + id); 
        // The panel is brought on screen only while the window exists; its text and icon come from
        // the database entry for the clicked ID.
        if (m_WorshipWindow != null)
        {
            thisTipPanel.transform.localPosition = new Vector3(0, 0, -50);
        }

        thisTipPanel.transform.FindChild("name").GetComponent<UILabel>().text = m_DataBase.jzs[id].m_sName;
        thisTipPanel.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = m_DataBase.jzs[id].m_sIcon;
        thisTipPanel.transform.FindChild("des").GetComponent<UILabel>().text = ConversionState.GetTextWithNewLine(m_DataBase.jzs[id].m_sTips);
    }

    public void CloseWorshipTipPanel()
    {
        if (m_WorshipWindow != null)
        {
            // Hidden by moving it far up rather than deactivating it.
            thisTipPanel.transform.localPosition = new Vector3(0, 20000, -50);
        } 
    }
    #endregion 

    /// <summary>
    /// 设置两个按钮是否可按
    /// </summary>
    private void SetButtonStatus(bool canPress)
    {
        // Without the collider the button takes no clicks; the sprite shows the state.
        GameObject btn = m_WorshipWindow.transform.FindChild("Start/Button").gameObject;
        if (canPress)
        {
            btn.GetComponent<BoxCollider>().enabled = true;
            btn.GetComponentInChildren<UISprite>().spriteName = "btns_01";
        }
        else
        {
            btn.GetComponent<BoxCollider>().enabled = false; 
            btn.GetComponentInChildren<UISprite>().spriteName = "btns_02";
        }

    }

	public void ReceiveData(ReceiveState state)
	{
		switch(state)
		{
        case ReceiveState.WorshipOpen:
            {
                OpenWorshipResponse();
				break;
            }
        case ReceiveState.WorshipStart:
            {
                StartWorshipResponse();
                break;
            }
            case ReceiveState.WorshipGet:
            {
                break;
            }

		default:
			break;
		}
	}

}
