/*
 * Runs a board-game style minigame window: the player throws a die or picks a cell to jump to, the
 * role moves along a 12-cell main route or a 6-cell side route, and the event on the landing cell
 * grants a reward, starts a battle, opens a slot machine or enters the side route. Each action is
 * sent as a request through the shared game socket; the server's reply comes back through
 * ReceiveData, and the handler reads the matching node on m_GameSocket.m_holeAdventureMessage.
 * Replies drive chains of coroutines for the dice, movement, effects and the event itself. The
 * static isDealWith flag blocks new throws until an event has resolved, and m_isInChildMap picks
 * between main-route and side-route operations. InitHoleData must run before each open, because it
 * stops every coroutine and empties the route tables that SetAllEvent fills with Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hole adventure handle.
/// 古洞奇遇系统
/// </summary>
public class HoleAdventureHandle : MonoBehaviour
{
    /// <summary>
    /// 事件
    /// </summary>
    private Dictionary<int, int> listEdisonEvent = new Dictionary<int, int>();
    /// <summary>
    /// Maps each side-route cell index (0-5) to its event id (6-10 in PopEvents_Child).
    /// SetChildEvent replaces the whole dictionary; PopEvents_Child and SetAllChildEventIcons read
    /// it.
    /// </summary>
    private Dictionary<int, int> listEdisonEvent_Child = new Dictionary<int, int>();

    /// <summary>
    /// 投掷色子的位置
    /// </summary>
    private Vector3[] vSaiZiPos;
    /// <summary>
    /// 剩余的色子数量
    /// </summary>
    private int m_nChooseNum;
    /// <summary>
    /// Countdown in seconds. SetTime lowers it once per second, shows the StopTime widget when it
    /// reaches 0 and changes no widget once it is negative, so setting it to -1 freezes the
    /// display.
    /// </summary>
    private int nCountdownTime;
    private int nAvailableNumber;
    /// <summary>
    /// Static; true from a jump request until a failure reply or the first SetRotation tick.
    /// HoleAdventure_ShowEdisonButton_Event ignores cell clicks while it is set.
    /// </summary>
    public static bool isSpaceWalk;
    /// <summary>
    /// Slot-machine state: false while the numbers spin. The DoubleReward coroutine checks it on
    /// every 0.1 s tick and shows the real amounts once it becomes true.
    /// </summary>
    private bool isStop;
    /// <summary>
    /// Double-reward toggle set by ClickDouble. DoubleRewardGet sends it as 2 when true and 1 when
    /// false, and DoubleReward doubles the shown amounts when it is set.
    /// </summary>
    private bool isDouble;
    private bool isBuyTop;
    /// <summary>
    /// Static input gate: a throw or jump is requested only while it is true. It is cleared when a
    /// request is sent and set again by PopEvents, PopEvents_Child, any failed throw reply, or
    /// InitHoleData.
    /// </summary>
    public static bool isDealWith = true;

    //角色位置信息
    private int m_nRoleLocation;

    ///////////  Server Message  /////////
    private GameSocket m_GameSocket;
    private DataBase m_DataBase;
    /// <summary>
    /// True while the role stands on the side route. The die button then sends operation 3 instead
    /// of 1. Event_Five_Dispose sets it and Event_Five_Finsh clears it.
    /// </summary>
    private bool m_isInChildMap;
    /// <summary>
    /// Window instance. ShowHoldAdventureDate creates it on first use, and the close handlers
    /// destroy it and set it to null. Several coroutines check it for null after a wait so they
    /// stop cleanly once the window is gone.
    /// </summary>
    public GameObject m_HoldAdventureWindow;
    /// <summary>
    /// Event id (0-10) to cell sprite name. It covers every id used by both routes, and
    /// SetAllEventIcons indexes it directly, so an unknown id throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, string> listEventIcons = new Dictionary<int, string>();
    /// <summary>
    /// monsterId (1-6) to head texture name under Resources UI/Head/. PopEvents case 1 indexes it
    /// directly.
    /// </summary>
    private Dictionary<int, string> NpcListIcon = new Dictionary<int, string>();
    /// <summary>
    /// Set once StartCollaborative has started the SetTime chain, so repeated UpdateDate calls
    /// start only one countdown per opening. InitHoleData clears it.
    /// </summary>
    public bool isCollaborative;
    /// <summary>
    /// NPC names keyed by monsterId 1-6. strListNameDescribe must hold the same keys, because
    /// SetHoldAdventurePanelAwardShowsPanel checks only this dictionary before reading both.
    /// </summary>
    private Dictionary<int, string> strListName = new Dictionary<int, string>();
    private Dictionary<int, string> strListNameDescribe = new Dictionary<int, string>();
    private Dictionary<int, int> MonsterList = new Dictionary<int, int>();
    /// <summary>
    /// Highlight effect shown before the doubled slot amounts appear. ShowHoldAdventureDate looks
    /// it up again each time the window is built.
    /// </summary>
    public GameObject m_DoubleEffect;

    /// <summary>
    /// Unity calls this once per component. The Add calls below throw on duplicate keys, so the
    /// tables are filled only here.
    /// </summary>
    void Start()
    {
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;
        // One local Euler rotation per die face. Index = rolled number - 1, so a roll of 4 uses
        // entry 3; SetSaiZiPlay applies it when the spin animation stops.
        vSaiZiPos = new Vector3[6]
        {
            new Vector3(35f,100f,190f),
            new Vector3(-8f,180f,140f),
            new Vector3(145f,260f,70f),
            new Vector3(8f,4f,140f),
            new Vector3(43f,-260f,105f),
            new Vector3(45f,-100f,160f)
        };
        // Keys 1-6 match the monsterId sent by the server for the reward event (case 1).
        strListName.Add(1, "欧阳锋");
        strListName.Add(2, "段正淳");
        strListName.Add(3, "乔峰");
        strListName.Add(4, "洪七公");
        strListName.Add(5, "黄药师");
        strListName.Add(6, "王重阳");
        strListNameDescribe.Add(1, "想不到小子你还算有些许的天分可言，那我就稍微指点你一下\t");
        strListNameDescribe.Add(2, "少侠骨骼精奇，气脉顺畅，显然已经进入了高手之列，前途无量啊");
        strListNameDescribe.Add(3, "我是个粗人，不懂什么指点武功的，些许阅历，还望少侠收下");
        strListNameDescribe.Add(4, "哈哈，蓉儿的叫花鸡做得真是地道，想想都嘴馋");
        strListNameDescribe.Add(5, "哼，你也算是还能再造一下的材料，勤加练习，必成大器");
        strListNameDescribe.Add(6, "天之道，损有余而补不足，少侠拳脚虽快，却少武功而不得");
        // Head textures used in the reward panel, keyed by the same monsterId as the names above.
        NpcListIcon.Add(1, "bhead0012_2");
        NpcListIcon.Add(2, "bhead0016_2");
        NpcListIcon.Add(3, "phead0018_2");
        NpcListIcon.Add(4, "nhead0015_2");
        NpcListIcon.Add(5, "mhead0024_2");
        NpcListIcon.Add(6, "nhead0017_2");
        // Fills the event-icon table that both route sprite setters depend on.
        initAllEventIcons();
    }

    #region 数据初始化    
    /// <summary>
    /// Fills the main route from the first 12 database entries. listEdisonEvent must be empty
    /// first, as Add throws on an existing key; InitHoleData and ResetMapResponse clear it. Fewer
    /// than 12 entries throws IndexOutOfRangeException, and a non-numeric entry throws
    /// FormatException.
    /// </summary>
    public void SetAllEvent()
    {
        string[] getListArr = getRouteList();
        for (int i = 0; i < 12; i++)
        {
            listEdisonEvent.Add(i, int.Parse(getListArr[i]));
        }
    }

    /// <summary>
    /// Reads routeId from the last init node; ResetMapResponse overwrites it after a reset. It
    /// takes that cave row's position string, drops the square brackets and splits on the
    /// full-width comma, so "[3，0，5]" becomes {"3","0","5"}.
    /// </summary>
    public string[] getRouteList()
    {
        string[] _listArr;
        HoleAdventureNode holeRes = m_GameSocket.m_holeAdventureMessage.m_HoleAdventure;
        string m_getRouteList = m_DataBase.cave[holeRes.routeId].m_strPos;
        Debug.Log("路线id为  ： " + holeRes.routeId);
        m_getRouteList = m_getRouteList.Replace("[", string.Empty);
        m_getRouteList = m_getRouteList.Replace("]", string.Empty);
        Debug.Log("获得路线路线列表   " + m_getRouteList);
        _listArr = m_getRouteList.Split('，');
        return _listArr;
    }
    /// <summary>
    /// Builds a fresh dictionary, so stale entries cannot stay behind. Only the first six entries
    /// are used, one per side-route cell.
    /// </summary>
    public void SetChildEvent(int id)
    {
        string[] getListArr = GetChileRouteList(id);
        listEdisonEvent_Child = new Dictionary<int, int>();
        for (int i = 0; i < 6; i++)
        {
            listEdisonEvent_Child.Add(i, int.Parse(getListArr[i]));
        }
    }

    /// <summary>
    /// Same parsing as getRouteList, but keyed by the side-route cave id passed in. That id is the
    /// throw reply's monsterId, or childId when resuming on open.
    /// </summary>
    public string[] GetChileRouteList(int id)
    {
        string[] _listArr;
        string m_getRouteList = m_DataBase.cave[id].m_strPos;
        m_getRouteList = m_getRouteList.Replace("[", string.Empty);
        m_getRouteList = m_getRouteList.Replace("]", string.Empty);
        Debug.Log("获得 子 路线路线列表   " + m_getRouteList);
        _listArr = m_getRouteList.Split('，');
        return _listArr;
    }

    /// <summary>
    /// Inits all event.
    /// </summary>
    public void initAllEventIcons()
    {
        // Keys 0-10 match the event ids in the PopEvents and PopEvents_Child switches.
        listEventIcons.Add(0, "goods_00");
        listEventIcons.Add(1, "goods_01");
        listEventIcons.Add(2, "goods_02");
        listEventIcons.Add(3, "goods_03");
        listEventIcons.Add(4, "goods_04");
        listEventIcons.Add(5, "goods_05");
        listEventIcons.Add(6, "goods_06");
        listEventIcons.Add(7, "goods_07");
        listEventIcons.Add(8, "goods_08");
        listEventIcons.Add(9, "goods_09");
        listEventIcons.Add(10, "goods_10");

    }
    #endregion

    #region 按钮事件
    /// <summary>
    /// Hides the parent of the clicked button, so one handler closes whichever sub-panel the button
    /// sits in.
    /// </summary>
    private void HoleAdventure_CloseButton_Event(GameObject gObject)
    {
        gObject.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭按钮触发事件
    /// </summary>
    private void HoleAdventure_CloseMainUI_Event()
    {
        // Restores the scene's own music by looking up the current scene id. Then InitHoleData
        // stops every coroutine here, including the countdown and any pending event, before the
        // window is destroyed.
        int m_nIndex = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
        BaseSceneTemplate temp = MainScript.GetDataBase.scene[m_nIndex];
        MainScript.GetAnchor.GetComponent<MusicManager>().Play(temp.m_strMusic, true);
        InitHoleData();
        m_HoldAdventureWindow.SetActive(false);
        GameObject.Destroy(m_HoldAdventureWindow);
        m_HoldAdventureWindow = null;
        // Runs after the window reference is dropped, so its assets become unreferenced and can be
        // released.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1f);
    }

    /// <summary>
    /// 点击掷色子 投掷事件
    /// </summary>
    /// <param name="gObject"></param>
    private void HoleAdventure_UseEdisionSaiZi_Event(GameObject gObject)
    {
        // Ignores clicks while an earlier throw is still resolving. Operation 1 throws on the main
        // route, 3 on the side route; -1 means no target cell.
        if (isDealWith)
        {
            isDealWith = false;
            if (!m_isInChildMap)
            {
                Plug_Request_Event(1, -1);
            }
            else
            {
                Plug_Request_Event(3, -1);
            }
            // Hides the click layer until PopEvents or PopEvents_Child turns it back on after the
            // event.
            m_HoldAdventureWindow.transform.FindChild("BG/ClickBg").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 使用凌波微步
    /// </summary>
    /// <param name="gObject"></param>
    private void HoleAdventure_UseEdisonButton_Event(GameObject gObject)
    {
        // The VIP check (level 2 or above) is made here before anything is sent. The server can
        // still refuse, replying with nType 3 or 4. m_nChooseNum holds the cell last picked in
        // HoleAdventure_ShowEdisonButton_Event.
        if (isDealWith)
        {
            if (m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel >= 2)
            {
                isDealWith = false;
                isSpaceWalk = true;
                Plug_Request_Event(2, m_nChooseNum);
            }
            else
            {
                string[] tipInfo ={ "Vip大于等于2才能使用凌波微步" };
                StartCoroutine(SetWorldMoveTip(tipInfo, m_HoldAdventureWindow.transform));
            }

        }
    }

    /// <summary>
    /// 显示凌波微步介绍
    /// </summary>
    /// <param name="gObject"></param>
    private void HoleAdventure_ShowEdisonButton_Event(GameObject gObject)
    {
        // Cell buttons are named by their index, so Convert.ToInt32 parses the target cell; a
        // non-numeric name throws FormatException.
        if (isDealWith && !isSpaceWalk)
        {
            int m_nIndex = Convert.ToInt32(gObject.name);
            // Cell 0 only shows caveReward entry 0 as a floating tip; it is never stored as a jump
            // target.
            if (m_nIndex == 0)
            {
                string[] tipInfo = { m_DataBase.caveReward[m_nIndex].m_strReward };
                StartCoroutine(SetWorldMoveTip(tipInfo, m_HoldAdventureWindow.transform));
            }
            else
            {
                // Cells under Event_Child cannot be jump targets; a floating tip is shown instead.
                if (gObject.transform.parent.name == "Event_Child")
                {
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("此处地势狭窄，无法施展[凌波微步]", new Vector3(0,0,-0.1f));
                    return;
                }
                m_nChooseNum = m_nIndex;
                // Picking the cell the role already stands on stores the choice but opens no
                // panel. Otherwise the panel shows the reward text of the event on that cell.
                if (m_nChooseNum != m_nRoleLocation)
                {
                    GameObject m_gReward = ShowInstruction(true).transform.FindChild("Reward").gameObject;
                    int _nIndex = listEdisonEvent[m_nIndex];
                    string _strReward = string.Empty;
                    _strReward = ConversionState.GetTextWithNewLine(m_DataBase.caveReward[_nIndex].m_strReward);
                    m_gReward.GetComponent<UILabel>().text = _strReward;
                }
            }
        }
    }

    /// <summary>
    /// 关闭或打开 介绍
    /// </summary>
    public GameObject ShowInstruction(bool isShow)
    {
        // SetActiveRecursively also switches every child of the instruction panel.
        GameObject m_GameObject = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelInstructions").gameObject;
        m_GameObject.SetActiveRecursively(isShow);
        return m_GameObject;
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    private void UpdateDate(int nUseNum, int nTime)
    {
        // The throw count updates the label. A time of 0 leaves the running countdown unchanged.
        // StartCollaborative starts the timer only on the first call after InitHoleData.
        Debug.Log("isCollaborative:" + isCollaborative);
        UpdateUseNum(nUseNum);
        if (nTime != 0)
        {
            nCountdownTime = nTime;
        }
        nAvailableNumber = nUseNum;
        StartCollaborative();
    }

    /// <summary>
    /// Sets the time.
    /// </summary>
    /// <returns>The time.</returns>
    private IEnumerator SetTime(UILabel uText)
    {
        // Ticks once per second. Each tick starts a new copy of itself instead of looping, so the
        // chain ends only when the window is gone or StopAllCoroutines runs.
        if (m_HoldAdventureWindow == null)
        {
            yield break;
        }
        if (nCountdownTime == 0)
        {
            m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(false);
            m_HoldAdventureWindow.transform.FindChild("strTime").gameObject.SetActive(false);
            m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(true);
        }
        else if (nCountdownTime > 0)
        {
            // Example: 125 seconds gives a TimeSpan of 2 minutes 5 seconds, shown with minute and
            // second suffixes.
            TimeSpan ts = new TimeSpan(0, 0, nCountdownTime);
            uText.text = ts.Minutes + "分" + ts.Seconds + "秒";
            m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(true);
        }
        // Lowered on every tick, even at 0 or below. The 0 branch therefore fires once, and
        // negative values leave the widgets as they are.
        nCountdownTime--;
        yield return new WaitForSeconds(1f);
        StartCoroutine(SetTime(uText));
    }

    /// <summary>
    /// Updates the date.
    /// </summary>
    private void UpdateUseNum(int nUseNum)
    {
        // GameObject.Find searches the whole scene by name and finds only active objects, so the
        // label must be active when this runs.
        GameObject.Find("HoldAdventureUseNum").GetComponent<UILabel>().text = nUseNum.ToString();
    }

    /// <summary>
    /// Waits 0.5 s before switching panels. VIP 0 or 1 shows the non-VIP panel. Higher levels show
    /// the jumps used against a daily cap: 1 for VIP 2, 3 for VIP 3, 5 for VIP 4 and above. For
    /// example, use 2 at VIP 3 shows "2/3".
    /// </summary>
    IEnumerator UpdateVIPDate(int use)
    {
        yield return new WaitForSeconds(0.5f);
        int nvip = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
        Debug.Log("vip:" + nvip);
        if (nvip == 0 || nvip == 1)
        {
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelNotVip").gameObject.SetActiveRecursively(true);
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelVip").gameObject.SetActiveRecursively(false);
        }
        else
        {
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelNotVip").gameObject.SetActiveRecursively(false);
            GameObject gv = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelVip").gameObject;
            gv.SetActiveRecursively(true);
            string sNum = use.ToString() + "/1";
            if (nvip == 2)
            {
                 sNum = use.ToString() + "/1" ;
            }
            else if (nvip == 3)
            {
                sNum = use.ToString() + "/3" ;
            }
            else {
                sNum = use.ToString() + "/5" ;
            }
            gv.transform.FindChild("Num").GetComponent<UILabel>().text = sNum;
            gv.transform.FindChild("vip").GetComponent<UILabel>().text = "Vip" + nvip.ToString();
            
        }
    }
    #endregion

    #region 角色与事件
    /// <summary>
    /// Operations 1 (throw) and 2 (jump) resolve on the main route, 3 on the side route. If the
    /// landing cell is not in the table, only an error is logged; no event coroutine starts, so
    /// isDealWith stays false until InitHoleData resets it.
    /// </summary>
    private void Triggerevents(short nRoleLocation, float fTime, short[] nPath, int operation)
    {
        if (operation == 1 || operation == 2)
        {
            if (listEdisonEvent.ContainsKey(nRoleLocation))
            {
                StartCoroutine(PopEvents(nRoleLocation, fTime, nPath, operation));
            }
            else
            {
                Debug.LogError("主地图触发事件错误:nRoleLocation" + nRoleLocation);
            }
        }
        if (operation == 3)
        {
            if (listEdisonEvent_Child.ContainsKey(nRoleLocation))
            {
                StartCoroutine(PopEvents_Child(nRoleLocation, fTime, nPath, operation));
            }
            else
            {
                Debug.LogError("子地图触发事件错误:nRoleLocation" + nRoleLocation);
            }
        }
    }

    /// <summary>
    /// Pops the events.
    /// </summary>
    /// <returns>The events.</returns>
    /// <param name="nNum">N number.</param>
    /// <param name="fTime">F time.</param>
    private IEnumerator PopEvents(short nNum, float fTime, short[] nPath, int operation)
    {
        // fTime comes from Plug_Response_Sucess, so the landing effect plays only after the
        // movement coroutines have finished. PlayEffect is awaited before the event is handled.
        yield return new WaitForSeconds(fTime);
        yield return StartCoroutine(PlayEffect(nPath, operation));
        // When the route passed cell 0, ResetMapResponse has already copied the reset's monster,
        // resource and item data into this node, so the cases below read the result for the new
        // route.
        HoleAdventureThrowReqNode throwNode = m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow;
        m_HoldAdventureWindow.transform.FindChild("BG/ClickBg").gameObject.SetActive(true);
        Debug.Log("动画播放完成后， 停止的格子为（0-11） ：" + nNum + "  对应事件  ： " + listEdisonEvent[nNum]);
        switch (listEdisonEvent[nNum])
        {
            // Landing on the reset cell sends reward request 0. A count of 24 or more sets the
            // countdown to 0, so the next SetTime tick shows StopTime.
            case 0:   //重置
                Debug.Log("重置所有地图");
                Debug.Log("重置地图成功后   可以投掷的次数为  ： " + m_GameSocket.m_holeAdventureMessage.m_HoleAdventureOrigin.sCount);
                UpdateUseNum(m_GameSocket.m_holeAdventureMessage.m_HoleAdventureOrigin.sCount);
                GetRewardRequest(0, 1);
                if (m_GameSocket.m_holeAdventureMessage.m_HoleAdventureOrigin.sCount >= 24)
                {
                    nCountdownTime = 0;
                }
                break;
            // The reward amount is shown only when the reply carries exactly one resource. The NPC
            // head is picked by monsterId; an id outside 1-6 throws KeyNotFoundException.
            case 1:    //奖励1
                Debug.Log("获得大量阅历");
                GameObject gAwardShows1 = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelAwardShowsPanel").gameObject;
                gAwardShows1.SetActiveRecursively(true);
                SetHoldAdventurePanelAwardShowsPanel(nNum);
                if (throwNode.sResourceLen == 1)
                {
                    gAwardShows1.transform.FindChild("Award/num").GetComponent<UILabel>().text = throwNode.resourceList[0].nResourceNum.ToString();
                }
                int nNpc = throwNode.monsterId;
                Debug.Log("投掷之后获得的名师id为  ： " + nNpc);
                ReplaceImages(gAwardShows1.transform.FindChild("Head"), NpcListIcon[nNpc]);
                GetRewardRequest((short)listEdisonEvent[nNum], 1);
                break;
            // Starts the battle, then closes and destroys the window. AfterHoleBattle reopens the
            // minigame through the daily menu once the battle ends.
            case 2:   //与名师对决
                Debug.Log("小试身手  战斗请求");
                int monsterId = throwNode.monsterId;
                Debug.Log("小试身手的怪物id为  ： " + monsterId);
                MainScript.GetAnchor.GetComponent<BattleHandle>().SendHoleBattleRequest(monsterId, BattleComeFormType.GUDONGQIYU);
                HoleAdventure_CloseMainUI_Event();
                break;
            // Opens the slot machine with only the Stop button active. The spinning labels later
            // settle on the amounts passed to SetDoubleReward.
            case 3:   //获得金币
                Debug.Log("韦爵爷的老虎机");
                GameObject gDoubleReward = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward").gameObject;
                gDoubleReward.SetActive(true);

                m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardGet").gameObject.SetActiveRecursively(false);
                m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStop").gameObject.SetActiveRecursively(true);
                gDoubleReward.transform.FindChild("DoubleRewardStop/Background").GetComponent<UISprite>().spriteName = "btns_01";
                // Slot 1 always gets the first resource amount, so resourceList must hold at least
                // one entry. With two items, their counts go to slots 2 and 3 in list order. A
                // single item with id 50026 goes to slot 2, any other single item to slot 3. With
                // no items, both slots show 0.
                if (throwNode.sItemLen == 2)
                {
                    SetDoubleReward(throwNode.resourceList[0].nResourceNum, throwNode.itemList[0].sItemNum, throwNode.itemList[1].sItemNum);
                }
                else if (throwNode.sItemLen == 1 && throwNode.itemList[0].nItemId == 50026)
                {
                    SetDoubleReward(throwNode.resourceList[0].nResourceNum, throwNode.itemList[0].sItemNum, 0);
                }
                else if (throwNode.sItemLen == 1)
                {
                    SetDoubleReward(throwNode.resourceList[0].nResourceNum, 0, throwNode.itemList[0].sItemNum);
                }
                else
                {
                    SetDoubleReward(throwNode.resourceList[0].nResourceNum, 0, 0);
                }
                
                ReplaceImages(gDoubleReward.transform.FindChild("Head"), "phead0016_2");
                break;
            case 4:  //奖励2
                Debug.Log("获得大量宝石");
                GetRewardRequest((short)listEdisonEvent[nNum], 1);
                break;
            // monsterId doubles as the side-route cave id here. A non-zero id enters that side
            // route at cell 0 and sends reward request 5. Zero reuses the reward panel to show an
            // empty-handed message, with no reward request.
            case 5:   //财宝密室
                Debug.Log("进入财宝密室");
                Debug.Log("子地图的id为  ： " + throwNode.monsterId);
                if (throwNode.monsterId != 0)
                {
                    StartCoroutine(Event_Five_Dispose(throwNode.monsterId, 0));
                    GetRewardRequest((short)listEdisonEvent[nNum], 1);
                }
                else
                {
                    GameObject Tip = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelAwardShowsPanel").gameObject;
                    Tip.SetActiveRecursively(true);
                    Tip.transform.FindChild("Award").gameObject.SetActiveRecursively(false);
                    Tip.transform.FindChild("Name1").GetComponent<UILabel>().text = string.Empty;
                    Tip.transform.FindChild("Name0").GetComponent<UILabel>().text = "乔峰";
                    Tip.transform.FindChild("strTitle").GetComponent<UILabel>().text = "原本以为能寻找到什么稀世珍宝啊、神兵利器啊、绝世武功啊、月光宝盒啊一类的好东西，想不到却是空手而回。";
                    ReplaceImages(Tip.transform.FindChild("Head"), "phead0018_2");
                }
                break;
        }
        // The short pause stops a click made in the same moment as the panel appearing from
        // starting another throw.
        yield return new WaitForSeconds(0.2f);
        isDealWith = true;
    }

    /// <summary>
    /// Same wait-then-effect order as PopEvents, but for side-route events 6-10. Only event 10
    /// changes state, by leaving the side route.
    /// </summary>
    private IEnumerator PopEvents_Child(short nNum, float fTime, short[] nPath, int operation)
    {
        yield return new WaitForSeconds(fTime);
        yield return StartCoroutine(PlayEffect(nPath, operation));
        m_HoldAdventureWindow.transform.FindChild("BG/ClickBg").gameObject.SetActive(true);
        Debug.Log("动画播放完成后， 停止的格子为（0-11） ：" + nNum + "  对应事件  ： " + listEdisonEvent_Child[nNum]);
        switch (listEdisonEvent_Child[nNum])
        {
            case 6:
                Debug.Log("金山");
                break;
            case 7:
                Debug.Log("银山");
                break;
            case 8:
                Debug.Log("财宝堆");
                break;
            case 9:
                Debug.Log("财宝箱");
                break;
            case 10:
                Debug.Log("财宝密室出口");
                StartCoroutine(Event_Five_Finsh());
                break;
        }
        // Every side-route landing sends a reward request with its event id, exit included. Input
        // unlocks right away, without the 0.2 s pause used on the main route.
        GetRewardRequest((short)listEdisonEvent_Child[nNum], 1);
        isDealWith = true;
    }

    /// <summary>
    /// Sets the hold adventure panel award shows panel.
    /// </summary>
    /// <param name="nNum">N number.</param>
    private void SetHoldAdventurePanelAwardShowsPanel(int nNum)
    {
        // Uses the monsterId of the current throw node, not nNum. An unknown id leaves the panel's
        // previous texts in place.
        int m_nIndex = m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.monsterId;
        if (!strListName.ContainsKey(m_nIndex))
        {
            return;
        }
        string strName = strListName[m_nIndex];
        string strNameDescribe = strListNameDescribe[m_nIndex];
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelAwardShowsPanel/Name0").GetComponent<UILabel>().text = strName;
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelAwardShowsPanel/Name1").GetComponent<UILabel>().text = "奇遇" + strName + "获得奖励:";
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelAwardShowsPanel/strTitle").GetComponent<UILabel>().text = strNameDescribe;
    }

    /// <summary>
    /// Events the five dispose
    /// </summary>
    /// <returns>The five dispose.</returns>
    private IEnumerator Event_Five_Dispose(int id, int pos)
    {

        // Order matters: the flag and side-route table are set before anything animates. The main
        // and side panels then slide in together, and the 0.51 s wait lets them move before the
        // role is placed. The role jumps to (-430,-45) and tweens to cell pos, which is 0 after an
        // event-5 landing or childPos when resuming on open.
        Debug.Log("开始处理事件5   子地图的id为  ：  " + id);
        m_isInChildMap = true;
        listEdisonEvent_Child.Clear();
        SetChildEvent(id);
        SetAllChildEventIcons();
        Debug.Log("进入子地图 移动主地图");
        TweenPosition MainPosition = m_HoldAdventureWindow.transform.FindChild("Event").GetComponent<TweenPosition>();
        MainPosition.Play(true);
        Debug.Log("进入子地图 移动子地图");
        TweenPosition ChildPosition = m_HoldAdventureWindow.transform.FindChild("Event_Child").GetComponent<TweenPosition>();
        ChildPosition.Play(true);
        yield return new WaitForSeconds(0.51f);
        if (m_HoldAdventureWindow == null)
        {
            yield break;
        }
        Debug.Log("进入子地图 开始移动人物");
        TweenPosition RolePosition = m_HoldAdventureWindow.transform.FindChild("Role").GetComponent<TweenPosition>();
        RolePosition.enabled = true;
        RolePosition.transform.localPosition = new Vector3(-430, -45, 0);
        RolePosition.from = new Vector3(-430, -45, 0);
        RolePosition.to = m_HoldAdventureWindow.transform.FindChild("Event_Child/" + pos).transform.localPosition;
    }

    /// <summary>
    /// Reverses both panel tweens, then after 0.51 s sends the role from (0,-25) back to main cell
    /// m_nRoleLocation. Side-route moves never change that value. The flag is cleared only after
    /// the wait.
    /// </summary>
    private IEnumerator Event_Five_Finsh()
    {
        Debug.Log("离开子地图 移动主地图");
        TweenPosition MainPosition = m_HoldAdventureWindow.transform.FindChild("Event").GetComponent<TweenPosition>();
        MainPosition.Play(false);
        Debug.Log("离开子地图 移动子地图");
        TweenPosition ChildPosition = m_HoldAdventureWindow.transform.FindChild("Event_Child").GetComponent<TweenPosition>();
        ChildPosition.Play(false);
        yield return new WaitForSeconds(0.51f);
        if (m_HoldAdventureWindow == null)
        {
            yield break;
        }
        Debug.Log("离开子地图 开始移动人物");
        TweenPosition RolePosition = m_HoldAdventureWindow.transform.FindChild("Role").GetComponent<TweenPosition>();
        RolePosition.enabled = true;
        RolePosition.transform.localPosition = new Vector3(0, -25, 0);
        RolePosition.from = new Vector3(0, -25, 0);
        Debug.LogWarning("主地图的位置为 ： " + m_nRoleLocation);
        RolePosition.to = m_HoldAdventureWindow.transform.FindChild("Event/" + m_nRoleLocation).transform.localPosition;
        m_isInChildMap = false;
    }

    /// <summary>
    /// 战斗完成后
    /// </summary>
    public void AfterHoleBattle()
    {
        // Reopens the minigame through daily entry 10 and clears the battle-source marker, so
        // later battles are not treated as coming from here.
        Debug.Log("战斗结束处理!!!!");
        MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().Day_EnterBt_Event(10);
        MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.NONE;
    }

    /// <summary>
    /// Sets the double reward.
    /// </summary>
    /// <param name="item1">Item1.</param>
    /// <param name="item2">Item2.</param>
    /// <param name="item3">Item3.</param>
    private void SetDoubleReward(int item1, int item2, int item3)
    {
        // Hides the double tick mark but keeps its collider on, so ClickDouble still works. It
        // resets isStop and starts the spinning coroutine at time 0.
        UILabel u1 = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardList/1/Label").GetComponent<UILabel>();
        UILabel u2 = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardList/2/Label").GetComponent<UILabel>();
        UILabel u3 = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardList/3/Label").GetComponent<UILabel>();
        GameObject choose = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStr/Choose").gameObject;
        choose.GetComponent<UISprite>().enabled= false;
        choose.GetComponent<BoxCollider>().enabled = true;
        isStop = false;
        StartCoroutine(DoubleReward(0f, item1, item2, item3, u1, u2, u3));
    }

    /// <summary>
    /// Doubles the reward.
    /// </summary>
    /// <returns>The reward.</returns>
    /// <param name="fTime">F time.</param>
    private IEnumerator DoubleReward(float fTime, int item1, int item2, int item3, UILabel u1, UILabel u2, UILabel u3)
    {
        // Once isStop is true the real amounts are shown. When doubled, the single amounts appear
        // first, then after 1.2 s with the effect they turn into twice the amounts (x300 becomes
        // x600).
        if (isStop)
        {
            Debug.Log("停止转动的时候   是否是双倍 ： " + isDouble);
            if (!isDouble)
            {
                Debug.Log("不是双倍   3个道具个数为  ： " + item1 + "  ,  " + item2 + "  ,  " + item3);
                u1.text = "x" + item1;
                u2.text = "x" + item2;
                u3.text = "x" + item3;
            }
            else
            {
                Debug.Log("是双倍   3个道具个数为  ： " + item1 * 2 + "  ,  " + item2 * 2 + "  ,  " + item3 * 2);
                u1.text = "x" + item1;
                u2.text = "x" + item2;
                u3.text = "x" + item3;
                m_DoubleEffect.SetActiveRecursively(true);
                yield return new WaitForSeconds(1.2f);
                u1.text = "x" + (item1 * 2);
                u2.text = "x" + (item2 * 2);
                u3.text = "x" + (item3 * 2);

            }
            yield break;
        }
        // Every 0.1 s the labels show random values: Random.Range with ints excludes the upper
        // bound, so 0-20 for the first two slots and 0-3 for the third. Each tick then starts a
        // new copy of the coroutine.
        yield return new WaitForSeconds(0.1f);
        fTime += 0.1f;
        u1.text = "x" + UnityEngine.Random.Range(0, 21);
        u2.text = "x" + UnityEngine.Random.Range(0, 21);
        u3.text = "x" + UnityEngine.Random.Range(0, 4) ;
        StartCoroutine(DoubleReward(fTime, item1, item2, item3, u1, u2, u3));
    }

    /// <summary>
    /// Only the first stop swaps the Stop button for Get; later clicks just keep isStop true.
    /// </summary>
    private void DoubleRewardStop(GameObject gObject)
    {
        Debug.Log("老虎机滚动停止！！");
        if (!isStop)
        {
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStop").gameObject.SetActiveRecursively(false);
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardGet").gameObject.SetActiveRecursively(true);
        }
        isStop = true;
    }

    /// <summary>
    /// Sends slot-machine event 3 as doubled (2) or single (1). It then puts the buttons back in
    /// Stop state for the next opening and hides the panel.
    /// </summary>
    private void DoubleRewardGet()
    {
        if (isDouble)
        {
            GetRewardRequest(3, 2);
        }
        else
        {
            GetRewardRequest(3, 1);
        }
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardGet").gameObject.SetActiveRecursively(false);
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStop").gameObject.SetActiveRecursively(true);
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward").gameObject.SetActive(false);
    }
    /// <summary>
    /// Doubling needs at least 20 gold in the money map; with less, the payment view opens instead.
    /// The toggle changes only while the slots are still spinning.
    /// </summary>
    private void ClickDouble(GameObject gObject)
    {
        if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= 20)
        {
            if (!isStop)
            {
                isDouble = !isDouble;
                gObject.GetComponent<UISprite>().enabled = isDouble;
            }
        }
        else
        {
            MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
        }
        
    }

    /// <summary>
    /// VIP 4 and above may pay to clear the cooldown. Cost = countdown / 120 + 1 when that quotient
    /// is above 1, otherwise 1. For example, 600 s gives 5, so 6; 359 s gives 2, so 3; 200 s gives
    /// 1, so 1.
    /// </summary>
    private void ClickRemoveTime_Event()
    {
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel < 4)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("VIP4以上才能花费元宝\n消除冷却时间", 1);
            return;
        }

        GameObject _gTipInfo = m_HoldAdventureWindow.transform.FindChild("TipInfo").gameObject;
        _gTipInfo.SetActive(true);
        _gTipInfo.transform.FindChild("strText").GetComponent<UILabel>().text = "你愿意花费" + (nCountdownTime / 120 > 1 ? nCountdownTime / 120 + 1 : 1) + "元宝来消除冷却时间";
    }

    /// <summary>
    /// Both dialog buttons close it, but only the one named "buttonYes" sends the request, which
    /// has no body.
    /// </summary>
    private void RemoveTime_Request(GameObject o)
    {
        m_HoldAdventureWindow.transform.FindChild("TipInfo").gameObject.SetActive(false);
        if (o.name == "buttonYes")
        {
            Debug.Log("花费元宝消除时间请求");
            m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (byte)ModuleNumber.HOLEADVENTURE, (byte)DailyHoleAdventureSub.DH_REMOVETIME);
            m_GameSocket.m_SendCache.EndWrite();
            m_GameSocket.Send();
            Debug.Log("数据发送成功");
        }
    }

    /// <summary>
    /// Empty-bodied request telling the server the countdown has run out. The reply is handled by
    /// TimeEnd_Event.
    /// </summary>
    private void TimeEnd_Request()
    {
        Debug.Log("时间结束请求");
            m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (byte)ModuleNumber.HOLEADVENTURE, (byte)DailyHoleAdventureSub.DH_TIMEEND);
            m_GameSocket.m_SendCache.EndWrite();
            m_GameSocket.Send();
            Debug.Log("数据发送成功");
    }

    /// <summary>
    /// nType 0 is success. At 24 or more throws the timer stops: nCountdownTime is set to -1, so
    /// SetTime stops updating. Otherwise a positive returned time restarts the countdown at one
    /// less, so 300 becomes 299. Case 3 only decides whether the timer stays visible.
    /// </summary>
    public void   RemoveTime_Event()
    {
        HoleAdventureRemoveTimeReqNode holeadventureRemoveTimeReq = m_GameSocket.m_holeAdventureMessage.m_HoldAdventureRemoveTime;
        Debug.Log("nType:" + holeadventureRemoveTimeReq.nType);
        Debug.Log("可投掷次数  ： " + holeadventureRemoveTimeReq.nThrowCount);
        Debug.Log("返回的时间段为 ： " + holeadventureRemoveTimeReq.nAddCountTime);
        switch (holeadventureRemoveTimeReq.nType)
        {
            case 0:
                UpdateUseNum(holeadventureRemoveTimeReq.nThrowCount);
                if (holeadventureRemoveTimeReq.nThrowCount >= 24)
                {
                    m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(false);
                    m_HoldAdventureWindow.transform.FindChild("strTime").gameObject.SetActive(false);
                    m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(true);
                    nCountdownTime = -1;
                }
                else
                {
                    if (holeadventureRemoveTimeReq.nAddCountTime > 0)
                    {
                        nCountdownTime =  holeadventureRemoveTimeReq.nAddCountTime - 1;
                    }
                    m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(true);
                    m_HoldAdventureWindow.transform.FindChild("strTime").gameObject.SetActive(true);
                    m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(false);
                }
                break;
            case 1:
                Debug.Log("失败");
                break;
            case 2:
                Debug.Log("元宝不足");
                break;
            case 3:
                Debug.Log("购买次数已达上限");
                isBuyTop = true;
                if (holeadventureRemoveTimeReq.nThrowCount < 24)
                {
                    m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(true);
                }
                else
                {
                    m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(false);
                }
                break;
        }

    }

    /// <summary>
    /// Same success handling as RemoveTime_Event, except the capped case does not set
    /// nCountdownTime to -1. The reply is ignored when the window has not been built.
    /// </summary>
    public void TimeEnd_Event()
    {
        if (m_HoldAdventureWindow != null)
        {
            HoleAdventureTimeEndNode m_HoldAdventureTimeEnd = m_GameSocket.m_holeAdventureMessage.m_HoldAdventureTimeEnd;
            Debug.Log("nType:" + m_HoldAdventureTimeEnd.nType);
            Debug.Log("可投掷次数  ： " + m_HoldAdventureTimeEnd.nThrowCount);
            UpdateUseNum(m_HoldAdventureTimeEnd.nThrowCount);
            switch (m_HoldAdventureTimeEnd.nType)
            {
                case 0:
                    if (m_HoldAdventureTimeEnd.nThrowCount >= 24)
                    {
                        m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(false);
                        m_HoldAdventureWindow.transform.FindChild("strTime").gameObject.SetActive(false);
                        m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(true);
                    }
                    else
                    {
                        if (m_HoldAdventureTimeEnd.nAddCountTime > 0)
                        {
                            nCountdownTime = m_HoldAdventureTimeEnd.nAddCountTime - 1;
                        }
                        m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(true);
                        m_HoldAdventureWindow.transform.FindChild("strTime").gameObject.SetActive(true);
                        m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(false);
                    }
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
        }
        else
        {
            Debug.LogWarning("古洞界面还未打开");
        }
    }

    /// <summary>
    /// Sets the item texture.
    /// </summary>
    /// <param name="listItem">List item.</param>
    /// <param name="spriteName">Sprite name.</param>
    public void SetItemTexture(List<GameObject> listItem, string[] spriteName, string[] name)
    {
        if (listItem.Count < 0)
        {
            return;
        }
        for (int j = 0; j < listItem.Count; j++)
        {
            if (spriteName[j] == null)
            {
                UIAtlas _atlas = listItem[0].transform.FindChild("bg0").GetComponent<UISprite>().atlas;
                UISprite m_item = listItem[j].transform.FindChild("item").GetComponent<UISprite>();
                m_item.atlas = _atlas;
                m_item.spriteName = "icn_silver";

            }
            else
            {
                UISprite itemShow = listItem[j].transform.FindChild("item").GetComponent<UISprite>();
                itemShow.spriteName = spriteName[j];
            }
        }
        // Names are optional. An empty name hides the label, and name must not be longer than
        // listItem.
        if (name != null)
        {
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == string.Empty)
                {
                    listItem[i].transform.FindChild("name").GetComponent<UILabel>().enabled = false;
                }
                else
                {
                    listItem[i].transform.FindChild("name").GetComponent<UILabel>().text = name[i];
                }
            }
        }
    }

    /// <summary>
    /// Same as the three-argument form, without item names.
    /// </summary>
    public void SetItemTexture(List<GameObject> listItem, string[] spriteName)
    {
        SetItemTexture(listItem, spriteName, null);
    }
    #endregion

    #region 古洞奇遇发送数据区
    /// <summary>
    /// StopAllCoroutines ends every running chain on this component, including the countdown, the
    /// slot spin and pending events. The route tables are emptied so SetAllEvent can add to them
    /// again. isStop and m_nChooseNum are not reset here.
    /// </summary>
    public void InitHoleData()
    {
        StopAllCoroutines();
        listEdisonEvent.Clear();
        listEdisonEvent_Child.Clear();
        isCollaborative = false;
        isDealWith = true;
        isSpaceWalk = false;
        isDouble = false;
        m_isInChildMap = false;
    }
    /// <summary>
    /// 界面打开，发送请求
    /// </summary>
    public void HoldAdventure_Open_Event()
    {
        // Resets state first, then sends the empty-bodied init request; the reply arrives as
        // ReceiveState.HoleInit.
        InitHoleData();
        MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
        Debug.Log("古洞奇遇发送数据");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (byte)ModuleNumber.HOLEADVENTURE, (byte)DailyHoleAdventureSub.DH_INIT);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void HoldAdventure_Close_Event()
    {
        // Moving the window off screen hides it at once, since Unity runs Destroy only at the end
        // of the frame.
        m_HoldAdventureWindow.transform.localPosition = new Vector3(2000, 0, 0);
        GameObject.Destroy(m_HoldAdventureWindow);
        m_HoldAdventureWindow = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion

    #region 古洞奇遇响应数据区
    /// <summary>
    /// nType 0 builds the window; 1 shows a failure tip. Any other value does nothing.
    /// </summary>
    public void HoldAdventure_Open_Response()
    {
        HoleAdventureNode holeAdventure = m_GameSocket.m_holeAdventureMessage.m_HoleAdventure;
        Debug.Log("打开界面返回状态为  ： " + holeAdventure.nType);
        switch (holeAdventure.nType)
        {
            case 0:
                ShowHoldAdventureDate();
                break;
            case 1:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("古洞奇遇打开失败", new Vector3(0, 0, -0.1f));
                break;
        }
    }

    public void SetHoleMusic()
    {
        // Music name from daily entry 10, the same entry AfterHoleBattle uses to reopen the
        // minigame.
        string strMusicName = MainScript.GetDataBase.daily[10].m_strMusic;//获取古洞背景音乐名字
        MainScript.GetAnchor.GetComponent<MusicManager>().Play(strMusicName, true);//播放背景音乐
    }

    /// <summary>
    /// Order matters: the window must exist before any lookup, SetAllEvent needs routeId from the
    /// init node, SetAllEventIcons needs the filled table, and UpdateDate starts the countdown.
    /// UpdateVIPDate waits 0.5 s, so ShowHoldAdventure_Open hides the VIP panels first and this
    /// coroutine then shows the right one.
    /// </summary>
    public void ShowHoldAdventureDate()
    {
        Debug.Log("开始初始化古洞奇遇界面");

        if (m_HoldAdventureWindow == null)
        {
            m_HoldAdventureWindow = LoadResources.GetResourceObject("Windows/HoldAdventurePanel", MainScript.GetAnchor.transform);
        }
        MainScript.SetCurOpenUI(m_HoldAdventureWindow);
        ConversionState.MakeUIFull(m_HoldAdventureWindow.transform.FindChild("BG/MainBg"));
        m_DoubleEffect = m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleEffect").gameObject;
        SetHoleMusic();
        HoleAdventureNode holeRes = m_GameSocket.m_holeAdventureMessage.m_HoleAdventure;
        Debug.Log("初始化子物体");
        ShowHoldAdventure_Open();
        Debug.Log("初始化所有事件");
        SetAllEvent();
        SetAllEventIcons();
        Debug.Log("人物的位置   : " + holeRes.nRoleLocation + "   剩余的投掷次数为  ： " + holeRes.nThrowCount);
        Debug.Log("剩余的时间为 ： " + holeRes.nAddCountTime);
        UpdateDate(holeRes.nThrowCount, holeRes.nAddCountTime);
        StartCoroutine(UpdateVIPDate(holeRes.nWalkedCount));

        // 24 throws appears to be the point where the refill timer stops, so the countdown widgets
        // are hidden.
        if (holeRes.nThrowCount >= 24)
        {
            m_HoldAdventureWindow.transform.FindChild("strTime").gameObject.SetActive(false);
            m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(true);
            m_HoldAdventureWindow.transform.FindChild("ShowTime").gameObject.SetActive(false);
        }
        else
        {
            m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(false);
        }
        m_nRoleLocation = holeRes.nRoleLocation;
        int childId = holeRes.childId;
        int childPos = holeRes.childPos;
        Debug.Log("子地图id为  ： " + childId);
        // childId 0 means the role is on the main route and is placed at its cell's tween start.
        // Otherwise the side route is rebuilt and the role resumes at childPos.
        if (childId == 0)
        {
            m_HoldAdventureWindow.transform.FindChild("Role").localPosition = m_HoldAdventureWindow.transform.FindChild("Event/" + holeRes.nRoleLocation).GetComponent<TweenPosition>().from;
        }
        else
        {
            m_isInChildMap = true;
            StartCoroutine(Event_Five_Dispose(childId, childPos));
        }
    }

    /// <summary>
    /// Shows the hold adventure_ open.
    /// </summary>
    private void ShowHoldAdventure_Open()
    {
        // Hides every sub-panel, moves the landing effect off screen at x 2000, and flashes it
        // once through PlayEffectTest.
        m_HoldAdventureWindow.SetActive(true);
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelAwardShowsPanel").gameObject.SetActive(false);
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelInstructions").gameObject.SetActive(false);
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward").gameObject.SetActive(false);
        m_HoldAdventureWindow.transform.FindChild("TipInfo").gameObject.SetActive(false);
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelVip").gameObject.SetActive(false);
        m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelNotVip").gameObject.SetActive(false);
        m_HoldAdventureWindow.transform.FindChild("effect_40041").localPosition = new Vector3(2000, 0, 0);
        StartCoroutine(PlayEffectTest());
        m_HoldAdventureWindow.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
    }

    /// <summary>
    /// Sets all event icons.
    /// </summary>
    public void SetAllEventIcons()
    {
        // Cell objects under Event are named "0" to "11", matching the dictionary keys.
        for (int i = 0; i < listEdisonEvent.Count; i++)
        {
            m_HoldAdventureWindow.transform.FindChild("Event/" + i).GetComponent<UISprite>().spriteName = listEventIcons[listEdisonEvent[i]];
            m_HoldAdventureWindow.transform.FindChild("Event/" + i).GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    /// <summary>
    /// Sets the icons after a 0.1 s delay, then plays every cell's tween forward.
    /// </summary>
    public IEnumerator SetInitEventPos()
    {
        yield return new WaitForSeconds(0.1f);
        SetAllEventIcons();
        for (int i = 0; i < listEdisonEvent.Count; i++)
        {
            m_HoldAdventureWindow.transform.FindChild("Event/" + i).GetComponent<TweenPosition>().Play(true);
        }
    }

    /// <summary>
    /// Used after a reset: the cells tween away, the icons change after 0.51 s while they are
    /// moved, then the cells tween back.
    /// </summary>
    public IEnumerator SetAllEventPos()
    {
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < listEdisonEvent.Count; i++)
        {
            m_HoldAdventureWindow.transform.FindChild("Event/" + i).GetComponent<TweenPosition>().Play(true);
        }
        yield return new WaitForSeconds(0.51f);
        SetAllEventIcons();
        for (int i = 0; i < listEdisonEvent.Count; i++)
        {
            m_HoldAdventureWindow.transform.FindChild("Event/" + i).GetComponent<TweenPosition>().Play(false);
        }
    }

    /// <summary>
    /// Puts every main cell at (0,-25,0), the same point Event_Five_Finsh uses for the role.
    /// </summary>
    public void InitAllEventPos()
    {
        for (int i = 0; i < listEdisonEvent.Count; i++)
        {
            m_HoldAdventureWindow.transform.FindChild("Event/" + i).transform.localPosition = new Vector3(0,-25,0);
        }
    }

    /// <summary>
    /// Side-route cells are named "0" to "5" under Event_Child. Unlike the main route,
    /// MakePixelPerfect is not called.
    /// </summary>
    public void SetAllChildEventIcons()
    {
        for (int i = 0; i < listEdisonEvent_Child.Count; i++)
        {
            m_HoldAdventureWindow.transform.FindChild("Event_Child/" + i).GetComponent<UISprite>().spriteName = listEventIcons[listEdisonEvent_Child[i]];
        }
    }

    /// <summary>
    /// Body is two shorts: the operation (1 throw, 2 jump, 3 side-route throw) and the target cell,
    /// with -1 when there is none.
    /// </summary>
    public void Plug_Request_Event(int nOperateReq, int nWalkedLocatione)
    {
        Debug.Log("开始发送投掷请求   请求的操作为(1.投掷  2.凌波  3.子地图投掷)  ： " + (short)nOperateReq);
        Debug.Log("指定的地点为  ： " + (short)nWalkedLocatione);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2, 0), (byte)ModuleNumber.HOLEADVENTURE, (byte)DailyHoleAdventureSub.DH_THROW);
        m_GameSocket.m_SendCache.WriteShort((short)nOperateReq);
        m_GameSocket.m_SendCache.WriteShort((short)nWalkedLocatione);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
    }

    /// <summary>
    /// Any reply closes the instruction panel. Every failure type unlocks input and clears
    /// isSpaceWalk so the player can try again. Type 3 picks its message from the VIP level.
    /// </summary>
    public void Plug_Response_Event()
    {
        HoleAdventureThrowReqNode holeadventureThrowReq = m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow;
        Debug.Log("nType:" + (int)holeadventureThrowReq.nType);
        ShowInstruction(false);
        switch (holeadventureThrowReq.nType)
        {
            case 0:
                Plug_Response_Sucess();
                break;
            case 1:
                Debug.Log("摇色子失败");
                isDealWith = true;
                isSpaceWalk = false;
                break;
            case 2:
                isDealWith = true;
                isSpaceWalk = false;
                Debug.Log("投掷次数不够 VIP可获更多次数");
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("投掷次数不够 VIP可获更多次数", new Vector3(0, 0, -0.1f));
                break;
            case 3:
                int nVipLev = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
                string[] tipInfo = { "成为VIP既可以使用凌波微步"}; 
                if (nVipLev <= 1)
                {
                      tipInfo[0] = "[ff0000]成为vip2即可使用凌波微步[-]" ;
                }
                else
                {
                      tipInfo[0] = "[ff0000]本级vip可用次数已完[-]";
                }
                StartCoroutine(SetWorldMoveTip(tipInfo, m_HoldAdventureWindow.transform));
                isDealWith = true;
                isSpaceWalk = false;
                break;
            case 4:
                string[] tips = { "往事已矣，不能施展[凌波微步]回到已经走过的路" };
                StartCoroutine(SetWorldMoveTip(tips, m_HoldAdventureWindow.transform));
                isDealWith = true;
                isSpaceWalk = false;
                break;
            case 5:
                isDealWith = true;
                isSpaceWalk = false;
                Debug.Log("包裹空间不足");
                break;
                
        }

    }

    /// <summary>
    /// The route array has six slots, with -1 for unused ones. fTime must cover the whole role
    /// movement so PopEvents fires only after the role arrives.
    /// </summary>
    public void Plug_Response_Sucess()
    {
        HoleAdventureThrowReqNode holeadventureThrowReq = m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow;
        float fTime = 0;
        short[] path = new short[6];
        Debug.Log("当前的操作为  ： " + holeadventureThrowReq.nOperateRes);
        switch (holeadventureThrowReq.nOperateRes)
        {
            case 1:
                Debug.Log("投掷的点数  throwReq.nThrowNumber   :   " + holeadventureThrowReq.nThrowNumber + "\n" + "throwReq.nAddCountTime   ：   " + holeadventureThrowReq.nAddCountTime);
                Debug.Log("投掷之后角色位置为  ： " + holeadventureThrowReq.nRoleLocation);
                Debug.Log("投掷之后的怪物id为  ： " + holeadventureThrowReq.monsterId);
                path = holeadventureThrowReq.nRoleRoutes;
                Debug.Log("更新界面数据");
                UpdateDate(holeadventureThrowReq.nThrowCount, holeadventureThrowReq.nAddCountTime);
                Debug.Log("播放色子动画");
                // Shows the rolled face: nThrowNumber must be 1-6 to index vSaiZiPos.
                SetSaiZiPlayAnimation(vSaiZiPos[holeadventureThrowReq.nThrowNumber - 1], "Effect", 1.5f);
                for (int i = 0; i < 6; i++)
                {
                    Debug.Log(holeadventureThrowReq.nRoleRoutes[i]);
                }
                Role_Move_Event(holeadventureThrowReq.nRoleRoutes, 1.5f, holeadventureThrowReq.nOperateRes);
                // Counts the real steps, plus 2 extra for a step onto cell 0, leaving room for
                // MoveToPos's 0.7 s reset pause. For example, {3,4,5,-1,-1,-1} gives 3, so
                // 0.5*3+2.5 = 4 s; {10,11,0,1,-1,-1} gives 4+2 = 6, so 5.5 s.
                int nIndex = 0;
                for (int i = 0; i < holeadventureThrowReq.nRoleRoutes.Length; i++)
                {
                    if (holeadventureThrowReq.nRoleRoutes[i] == -1)
                    {
                        continue;
                    }
                    nIndex++;
                    if (holeadventureThrowReq.nRoleRoutes[i] == 0)
                    {
                        nIndex = nIndex + 2;
                    }
                }
                // MoveToPos waits 1.5 s, then 0.5 s before each step, so the last step starts at
                // 1.5+0.5n. That is one second before the event fires.
                fTime = 0.5f * nIndex + 2.5f;
                if (holeadventureThrowReq.nThrowCount >= 24)
                {
                    m_HoldAdventureWindow.transform.FindChild("strTime").gameObject.SetActive(false);
                    m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(true);
                }
                else
                {
                    m_HoldAdventureWindow.transform.FindChild("strTime").gameObject.SetActive(true);
                    m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(false);
                }
                break;
            // A jump has no route: path holds only the target cell, and m_nRoleLocation is updated
            // here rather than in MoveToPos. SetRotation spends 12 ticks of 0.05 s (0.6 s) plus a
            // 1.5 s wait before the tween, so the 2.5 s delay covers it.
            case 2:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("[凌波微步]施展中~", new Vector3(0, 0, -0.1f));
                path[0] = holeadventureThrowReq.nRoleLocation;
                for (int i = 1; i < 6; i++)
                {
                    path[i] = -1;
                }
                Debug.Log("凌波微步之后的角色位置为  ： " + holeadventureThrowReq.nRoleLocation);
                m_nRoleLocation = holeadventureThrowReq.nRoleLocation;
                Debug.Log("凌波之后事件需要的id为    ： " + holeadventureThrowReq.monsterId);
                StartCoroutine(UpdateVIPDate(m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.nWalkedCount));
                Edison_Event(holeadventureThrowReq.nRoleLocation, holeadventureThrowReq.nThrowCount, holeadventureThrowReq.nAddCountTime);
                fTime = 2.5f;
                break;
            case 3:
                Debug.Log("投掷的点数    throwReq.nThrowNumber   :   " + holeadventureThrowReq.nThrowNumber);
                Debug.Log("投掷之后角色位置为  ： " + holeadventureThrowReq.nRoleLocation);
                path = holeadventureThrowReq.nRoleRoutes;
                Debug.Log("更新界面数据");
                UpdateDate(holeadventureThrowReq.nThrowCount, holeadventureThrowReq.nAddCountTime);
                Debug.Log("播放色子动画");
                SetSaiZiPlayAnimation(vSaiZiPos[holeadventureThrowReq.nThrowNumber - 1], "Effect", 1.5f);
                for (int i = 0; i < 6; i++)
                {
                    Debug.Log(holeadventureThrowReq.nRoleRoutes[i]);
                }
                Role_Move_Event(holeadventureThrowReq.nRoleRoutes, 1.5f, holeadventureThrowReq.nOperateRes);
                // Counting stops at the first step onto cell 5, the last side-route cell, and
                // later entries are ignored. For example, {4,5,0,-1,-1,-1} gives 2, so 3.5 s.
                int nIndex1 = 0;
                for (int i = 0; i < holeadventureThrowReq.nRoleRoutes.Length; i++)
                {
                    if (holeadventureThrowReq.nRoleRoutes[i] == -1)
                    {
                        continue;
                    }
                    nIndex1++;
                    if (holeadventureThrowReq.nRoleRoutes[i] == 5)
                    {
                        break;
                    }
                }
                fTime = 0.5f * nIndex1 + 2.5f;
                if (holeadventureThrowReq.nThrowCount >= 24)
                {
                    m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(true);
                }
                else
                {
                    m_HoldAdventureWindow.transform.FindChild("StopTime").gameObject.SetActive(false);
                }
                break;
        }
        // The event fires at the server-reported final location, not the last entry of path.
        Triggerevents(holeadventureThrowReq.nRoleLocation, fTime, path, holeadventureThrowReq.nOperateRes);
    }

    private void Role_Move_Event(short[] nPath, float waitTime, int operation)
    {
        StartCoroutine(MoveToPos(nPath, waitTime, operation));
    }

    /// <summary>
    /// Only the position is used; the throw count and time arguments are ignored.
    /// </summary>
    private void Edison_Event(int nPos, int nUseNum, int nTime)
    {
        EdisionMoveToPos(nPos);
    }

    /// <summary>
    /// Like HoleAdventure_CloseButton_Event, but also switches the parent's children.
    /// </summary>
    private void CloseButton(GameObject gObject)
    {
        gObject.transform.parent.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Moves to position.
    /// </summary>
    public IEnumerator MoveToPos(short[] nPath, float waitTime, int operation)
    {
      
        // Used for throws on both routes; jumps go through SetRotation instead. For operation 1,
        // m_nRoleLocation is set to the last real entry before any animation, so it is already
        // right if the window closes mid-move.
        TweenPosition RolePosition = m_HoldAdventureWindow.transform.FindChild("Role").GetComponent<TweenPosition>();
        GameObject Role = m_HoldAdventureWindow.transform.FindChild("Role").gameObject;
        yield return new WaitForSeconds(waitTime);
        if (m_HoldAdventureWindow == null)
        {
            yield break;
        }
        if (operation == 1)
        {
            int count = 0;
            foreach (int i in nPath)
            {
                if (i == -1)
                {
                    continue;
                }
                count = i;
                m_nRoleLocation = count;
            }
            // Every 0.5 s the role tween is retargeted from its current spot to the next cell's
            // tween start. Passing cell 0 sends the reset request and pauses 0.7 s while the route
            // is rebuilt.
            for (int i = 0; i < nPath.Length; i++)
            {
                if (nPath[i] == -1)
                {
                    continue;
                }
                Debug.Log("路过的位置  ： " + nPath[i]);
                yield return new WaitForSeconds(0.5f);
                RolePosition.enabled = true;
                RolePosition.from = Role.transform.localPosition;
                RolePosition.to = m_HoldAdventureWindow.transform.FindChild("Event/" + nPath[i].ToString()).GetComponent<UIGameTweenPosition>().from;
                if (nPath[i] == 0)
                {
                    ResetMapRequest();
                    yield return new WaitForSeconds(0.7f);
                }
            }
        }
        // Side-route steps target the cells' local positions and leave m_nRoleLocation alone, so
        // Event_Five_Finsh returns to the main cell the role left from.
        if (operation == 3)
        {
            for (int i = 0; i < nPath.Length; i++)
            {
                if (nPath[i] == -1)
                {
                    continue;
                }
                Debug.Log("路过的位置  ： " + nPath[i]);
                yield return new WaitForSeconds(0.5f);
                RolePosition.enabled = true;
                RolePosition.from = Role.transform.localPosition;
                RolePosition.to = m_HoldAdventureWindow.transform.FindChild("Event_Child/" + nPath[i].ToString()).transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Empty-bodied request; the reply is handled by ResetMapResponse under
    /// ReceiveState.HoleOrigin.
    /// </summary>
    public void ResetMapRequest()
    {
        Debug.Log("古洞奇遇  重置地图  发送数据");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (byte)ModuleNumber.HOLEADVENTURE, (byte)DailyHoleAdventureSub.DH_RESET);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
    }


    /// <summary>
    /// On success the stored routeId is replaced so getRouteList reads the new route, and the table
    /// is rebuilt and animated. The reset's monster, resource and item data are then copied into
    /// the throw node, so an event on the new route reads the reset's result. Any non-zero state
    /// only logs.
    /// </summary>
    public void ResetMapResponse()
    {
        HoleAdventureOriginNode origin = m_GameSocket.m_holeAdventureMessage.m_HoleAdventureOrigin;
        int i_State = origin.sState;
        if (i_State == 0)
        {
            Debug.Log("重置地图成功");
            m_GameSocket.m_holeAdventureMessage.m_HoleAdventure.routeId = origin.sRouteId;
            listEdisonEvent.Clear();
            SetAllEvent();
            StartCoroutine(SetAllEventPos());
            m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.monsterId = origin.monsterId;
            m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.sResourceLen = origin.sResourceLen;
            m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.sItemLen = origin.sItemLen;
            m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.resourceList = new HoleAdventureThrowReqNode.ResourceLenList[origin.sResourceLen];
            for (int i = 0; i < origin.sResourceLen; i++)
            {
                m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.resourceList[i] = new HoleAdventureThrowReqNode.ResourceLenList();
                m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.resourceList[i].sResourceType = origin.resourceList[i].sResourceType;
                m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.resourceList[i].nResourceNum = origin.resourceList[i].nResourceNum;
            }
            m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.itemList = new HoleAdventureThrowReqNode.ItemLenList[origin.sItemLen];
            for (int i = 0; i < origin.sItemLen; i++)
            {
                m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.itemList[i] = new HoleAdventureThrowReqNode.ItemLenList();
                m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.itemList[i].nItemId = origin.itemList[i].nItemId;
                m_GameSocket.m_holeAdventureMessage.m_HoldAdventureThrow.itemList[i].sItemNum = origin.itemList[i].sItemNum;
            }
        }
        else
        {
            Debug.Log("重置地图失败");
        }
    }

    /// <summary>
    /// Jump move: tweens from the role's current spot to the target cell's local position.
    /// SetRotation calls it after the spin.
    /// </summary>
    private void MoveToPos(Transform role, int nPos)
    {
        Debug.Log("凌波的位置为  ： " + nPos);
        TweenPosition RolePosition = role.GetComponent<TweenPosition>();
        RolePosition.enabled = true;
        RolePosition.from = RolePosition.transform.localPosition;
        RolePosition.to = m_HoldAdventureWindow.transform.FindChild("Event/" + nPos.ToString()).localPosition;
    }

    public void SetSaiZiPlayAnimation(Vector3 vPos, string sObject, float fTime)
    {
        StartCoroutine(SetSaiZiPlay(vPos, sObject, fTime));
    }

    /// <summary>
    /// Enables the die's effect and curve animation for fTime seconds, then turns them off and sets
    /// the die to the final rotation, so it stops on the rolled face.
    /// </summary>
    private IEnumerator SetSaiZiPlay(Vector3 vPos, string sObject, float fTime)
    {
        EffectHandler eff = m_HoldAdventureWindow.transform.FindChild(sObject).GetComponent<EffectHandler>();
        eff.enabled = true;
        Transform t = eff.transform.GetChild(0);
        t.GetComponent<NcCurveAnimation>().enabled = true;
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50005", false, 1f);
        yield return new WaitForSeconds(fTime);
        eff.enabled = false;
        t.GetComponent<NcCurveAnimation>().enabled = false;
        t.localEulerAngles = vPos;
        Debug.Log(t.name + "==" + t.localRotation.x + "===" + t.localRotation.y + "==" + t.localRotation.z);
    }

    /// <summary>
    /// Starts the spin on the role; the move happens at the end of SetRotation.
    /// </summary>
    public void EdisionMoveToPos(int nPos)
    {
        TweenPosition RolePosition = m_HoldAdventureWindow.transform.FindChild("Role").GetComponent<TweenPosition>();
        StartCoroutine(SetRotation(RolePosition.transform, nPos, 0));
    }

    /// <summary>
    /// Adds 30 degrees of z rotation every 0.05 s: 30 to 330 are applied, then 360 resets to zero,
    /// waits 1.5 s and moves. isSpaceWalk is cleared on the first tick.
    /// </summary>
    private IEnumerator SetRotation(Transform role, int nPos, int nRotationZ)
    {
        yield return new WaitForSeconds(0.05f);
        nRotationZ += 30;
        Vector3 vPos = role.eulerAngles;
        vPos.z = nRotationZ;
        isSpaceWalk = false;
        if (nRotationZ < 360)
        {
            role.eulerAngles = vPos;
            StartCoroutine(SetRotation(role, nPos, nRotationZ));
        }
        else
        {
            role.eulerAngles = Vector3.zero;
            yield return new WaitForSeconds(1.5f);
            MoveToPos(role, nPos);
        }
    }
    #endregion

    #region 开启协同 和古洞倒计时
    /// <summary>
    /// Shows the countdown label and starts the SetTime chain, only once per opening.
    /// </summary>
    public void StartCollaborative()
    {
        if (!isCollaborative)
        {
            isCollaborative = true;
            Transform tTime = m_HoldAdventureWindow.transform.FindChild("ShowTime");
            tTime.gameObject.SetActive(true);

            UILabel uText = tTime.GetComponent<UILabel>();
            StartCoroutine(SetTime(uText));
        }
    }     
    #endregion

    #region 工具包区
    /// <summary>
    /// 替换图片
    /// </summary>
    /// <param name="tReceive">Tf receive.</param>
    /// <param name="sIconName">string icon name.</param>
    private void ReplaceImages(Transform tReceive, string sIconName)
    {
        // Loads the head texture from Resources by name; the cast gives null when no texture of
        // that name exists.
        tReceive.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load("UI/Head/" + sIconName) as Texture;
    }

    /// <summary>
    /// Each message clones the GonsWords template under tParent and floats it up 150 units over 0.5
    /// s. It is destroyed after 0.8 s, so several messages appear one after another.
    /// </summary>
    private IEnumerator SetWorldMoveTip(string[] sTip, Transform tParent)
    {
        Transform t = m_HoldAdventureWindow.transform.FindChild("GonsWords");
        GameObject[] groud = new GameObject[sTip.Length];
        for (int i = 0; i < sTip.Length; i++)
        {
            groud[i] = Instantiate(t.gameObject) as GameObject;
            groud[i].transform.parent = tParent;
            groud[i].transform.localPosition = Vector3.zero;
            groud[i].transform.localScale = new Vector3(28, 28, 1);
            groud[i].GetComponent<UILabel>().text = sTip[i];
            TweenPosition tp = groud[i].AddComponent<TweenPosition>();
            tp.enabled = true;
            tp.duration = 0.5f;
            tp.from = new Vector3(0, 0, -10);
            tp.to = new Vector3(0, 150, -10);
            yield return new WaitForSeconds(0.8f);
            GameObject.Destroy(groud[i]);
        }
    }
    #endregion

    #region 动画播放区
    /// <summary>
    /// The destination is the last entry that is not -1. The effect is placed at that cell plus
    /// (0,-75,-30) on whichever route the operation uses, shown for 0.9 s, then moved back off
    /// screen.
    /// </summary>
    private IEnumerator PlayEffect(short[] nPath, int operation)
    {
        Transform tf = m_HoldAdventureWindow.transform.FindChild("effect_40041");
        int count = 0;
        int num = 0;
        foreach (int i in nPath)
        {
            if (i == -1)
            {
                continue;
            }
            count = i;
            num++;
        }
        Debug.Log("投掷或者凌波之后的位置为  ： " + count);
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50011", false, 1f);
        StartCoroutine(RoleEffect(count));
        if (operation == 1 || operation == 2)
        {
            tf.localPosition = m_HoldAdventureWindow.transform.FindChild("Event/" + count.ToString()).localPosition + new Vector3(0, -75, -30);
        }
        else if (operation == 3)
        {
            tf.localPosition = m_HoldAdventureWindow.transform.FindChild("Event_Child/" + count.ToString()).localPosition + new Vector3(0, -75, -30);
        }
        tf.GetComponent<EffectHandler>().enabled = true;

        yield return new WaitForSeconds(0.9f);
        if (m_HoldAdventureWindow == null)
        {
            yield break;
        }
        tf.localPosition = new UnityEngine.Vector3(2000, 0, 0);
        tf.GetComponent<EffectHandler>().enabled = false;
    }

    /// <summary>
    /// The face sprite comes from the event id in listEdisonEvent, the main-route table, indexed by
    /// pos, even for side-route moves. Ids 1-3, 4 and 6-9, and 0 and 5 pick three moods; any other
    /// id keeps the previous sprite.
    /// </summary>
    private IEnumerator RoleEffect(int pos)
    {
        GameObject roleFace = m_HoldAdventureWindow.transform.FindChild("Role/Face").gameObject;
        roleFace.SetActive(true);
        switch (listEdisonEvent[pos])
        {
            case 1:
            case 2:
            case 3:
                roleFace.GetComponent<UISprite>().spriteName = "mood_01";
                break;
            case 4:
            case 6:
            case 7:
            case 8:
            case 9:
                roleFace.GetComponent<UISprite>().spriteName = "mood_02";
                break;
            case 0:
            case 5:
                roleFace.GetComponent<UISprite>().spriteName = "mood_03";
                break;
        }
        yield return new WaitForSeconds(0.75f);
        roleFace.SetActive(false);
    }

    /// <summary>
    /// 测试    关闭可以解释掉
    /// </summary>
    /// <returns>The effect test.</returns>
    private IEnumerator PlayEffectTest()
    {
        // Flashes the landing effect for 0.7 s when the window opens.
        Transform tf = m_HoldAdventureWindow.transform.FindChild("effect_40041");
        tf.GetComponent<EffectHandler>().enabled = true;
        yield return new WaitForSeconds(0.7f);
        tf.GetComponent<EffectHandler>().enabled = false;
    }
    #endregion

    #region 双倍奖励请求区
    /// <summary>
    /// Body is two shorts: the event id, then 1 for a single reward or 2 for a doubled one.
    /// </summary>
    public void GetRewardRequest(short eventId, short isDouble)
    {
        Debug.Log("开始发送奖励请求");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2, 0), (byte)ModuleNumber.HOLEADVENTURE, (byte)DailyHoleAdventureSub.DH_GETREWARD);
        m_GameSocket.m_SendCache.WriteShort(eventId);
        Debug.Log("领取奖励  id为  ： " + eventId);
        m_GameSocket.m_SendCache.WriteShort(isDouble);
        Debug.Log("是否为双倍（1不是双倍   2是双倍）  ： " + isDouble);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
    }

    /// <summary>
    /// The slot-machine widgets are updated on every reward reply, whatever event it was for. State
    /// 1 re-enables Stop and clears the double choice; any other state counts as success, stops the
    /// spin and shows Get.
    /// </summary>
    public void GetRewardResponse()
    {

        GetRewardNode reward = m_GameSocket.m_holeAdventureMessage.m_GetReward;
        int i_State = reward.sState;
        Debug.Log("领取奖励的状态为  ： " + i_State);
        if (i_State == 1)
        {
            Debug.Log("领取奖励失败！");
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStop/Background").GetComponent<UISprite>().spriteName = "btns_01";
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStop").GetComponent<BoxCollider>().enabled = true;
            isDouble = false;
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStr/Choose").GetComponent<UISprite>().enabled = false;
        }
        else
        {
            Debug.Log("领取成功");
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStop/Background").GetComponent<UISprite>().spriteName = "btns_02";
            isStop = true;
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardStop").gameObject.SetActiveRecursively(false);
            m_HoldAdventureWindow.transform.FindChild("HoldAdventurePanelDoubleReward/DoubleRewardGet").gameObject.SetActiveRecursively(true);
            isDouble = false;
        }

    }

    /// <summary>
    /// Dispatches each server reply to its handler. TimeEnd goes through the HoleAdventureHandle on
    /// the anchor object rather than calling this instance directly.
    /// </summary>
    public void ReceiveData(ReceiveState state)
    {
        switch (state)
        {
            case ReceiveState.HoleInit:
                HoldAdventure_Open_Response();
                break;
            case ReceiveState.HoleThrow:
                Plug_Response_Event();
                break;
            case ReceiveState.HoleRemoveTime:
                RemoveTime_Event();
                break;
            case ReceiveState.HoleOrigin:
                ResetMapResponse();
                break;
            case ReceiveState.HoleGetReward:
                GetRewardResponse();
                break;
            case ReceiveState.TimeEnd:
                MainScript.GetAnchor.GetComponent<HoleAdventureHandle>().TimeEnd_Event();
                break;

        }
    }
    #endregion
}
