/*
 * Drives the game's main HUD: it loads the main panel prefab under MainScript's anchor, lays out
 * the panel's corner groups for a UI 768 units high, and keeps the level, VIP, fighting power,
 * experience bar and map name in step with the role data held by the game socket. Table-driven
 * unlocks (SetMainPanel, MoveOpenIcon) switch bottom function buttons and top activity buttons on,
 * recompute their slots and animate new ones into place, while Main_PanelBt_Event folds the bottom
 * menu in and out. Server pushes reach ReceiveData, which drains the operate-tip and activity-push
 * queues. Other handlers show chat previews, buffs, bubbles and scene names, and the click
 * handlers pass work to other UI components on the anchor after cross-server and auto-play checks.
 * Most methods use m_MainWindow, so loadMainPlane must have run first.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using Assets.Script.Lib.Log;

public class UIGameMainInterfaceHandle : MonoBehaviour
{
    /// <summary>
    /// Shared logger for the class; it is static, so every instance writes to the same logger.
    /// </summary>
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameMainInterfaceHandle));



    /// <summary>
    /// Both cached once in Awake from MainScript; later methods read role, battle and queue data
    /// through m_GameSocket without checking for null (except the buff methods).
    /// </summary>
    GameSocket m_GameSocket;
    DataBase m_DataBase;

    //主界面
    public GameObject m_MainWindow;

    //显示聊天频道
    public static bool m_IsOnLine = false;

    //ui界面高度系数
    public static float m_uiHeightCoefficient;
    //ui界面高度
    public static float m_uiHeight;
    //ui界面宽度
    public static float m_uiWidth;

    //显示地图名称
    public GameObject m_SceneWindow;
    //是否显示菜单
    public bool m_isShowMenu;
	//菜单是否已经初始化
	public bool m_isInitMenu;
	//提示窗口
	public GameObject m_NewIconTipPanel ;
	
	/// <summary>
	/// Transform of the clock label; assigned in initViewData and refreshed by Update every frame.
	/// </summary>
	public Transform TimeLabel;
	
	/// <summary>
	/// Maps an unlock index to the display name shown on the new-icon panel; bottom buttons use
	/// their button number (0-7) and top activity buttons use 50 plus their button number (51-54).
	/// Filled in Start, so initViewData(int) can only look names up after Start has run.
	/// </summary>
	public Dictionary<int , string> nameDic = new Dictionary<int , string>();
	/// <summary>
	/// Holds the four top-right notice objects under keys 1 to 4, in the order SortBubble lays them
	/// out; filled once by initViewData(GameObject).
	/// </summary>
	public Dictionary<int , GameObject> bubbleDic = new Dictionary<int , GameObject>();
	/// <summary>
	/// Last level seen by UpdateRoleInfo; -1 means no level has been recorded yet, so the first
	/// refresh never counts as a level-up.
	/// </summary>
	private int levelRecord = -1;
	// 最多显示两条聊天记录
	private const int MAX_CHAT_INFO = 2;
	//任务索引
    public const int taskId = 100083;
    /// <summary>
    /// Computes the UI scale before any panel is built: the UI height is fixed at 768 units and the
    /// width is scaled to keep the screen's aspect. Example: a 1920x1080 screen gives a coefficient
    /// of 768/1080 ≈ 0.711 and a width of 1920 × 0.711 ≈ 1365.3 units.
    /// </summary>
    void Awake()
    {
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;
		
		m_uiHeight = 768;
        // m_uiHeight is a float, so this is float division; an int division here would truncate
        // the coefficient to 0 on any screen taller than 768 pixels.
        m_uiHeightCoefficient = m_uiHeight / Screen.height;
        m_uiWidth = Screen.width * m_uiHeightCoefficient;
    }
	
	/// <summary>
	/// Fills nameDic here rather than in a field initializer; any unlock panel shown before Start
	/// would find the dictionary empty.
	/// </summary>
	void Start(){
		initName();
	}
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so this must run only once per component.
	/// </summary>
	private void initName(){
		nameDic.Add(0,"帮派");
		nameDic.Add(1,"坐骑");
		nameDic.Add(2,"好友");
		nameDic.Add(3,"伙伴");
		nameDic.Add(4,"强化");
		nameDic.Add(5,"招式");
		nameDic.Add(6,"内功");
		nameDic.Add(7,"背包");
		nameDic.Add(10,"挂机");
		nameDic.Add(11,"成就");
		nameDic.Add(12,"帮派");
		
		nameDic.Add(51,"商城");
		nameDic.Add(52,"日常");
		nameDic.Add(53,"礼包");
		nameDic.Add(54,"离线奖励");
	}

	// Update is called once per frame
	void Update()
	{
        // Runs every frame while the main window exists, so the clock stays current and each tip
        // badge follows its button while the button tweens.
        if (m_MainWindow != null)
        {
            if (TimeLabel != null)
            {
                // Pads only the minute to two digits; the hour is not padded, so 9:05 shows as
                // "9:05" and 14:30 as "14:30".
                string s = System.DateTime.Now.Minute.ToString();
                if (s.Length == 1)
                {
                    s = "0" + s;
                }
                TimeLabel.GetComponent<UILabel>().text = System.DateTime.Now.Hour + ":" + s;
            }

            // Each block below pins a badge 40 units right of and 50 units above its button; pairs
            // are btn_5 with newskill and Operate1, btn_4 with Operate0, btn_6 with Operate2,
            // btn_3 with Operate3, btn_1 with Operate4 and btn_7 with OperateBag.
            if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_5") != null && m_MainWindow.transform.FindChild("M_BottomRight/newskill") != null)
            {
                GameObject be = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_5").gameObject;
                m_MainWindow.transform.FindChild("M_BottomRight/newskill").transform.localPosition = new Vector3(be.transform.localPosition.x + 40, be.transform.localPosition.y + 50, 0);
            }

            // Only this first pairing checks that both children exist; the following lookups
            // dereference FindChild directly, so the prefab must contain every named button and
            // badge.
            if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_5").gameObject.activeSelf && m_MainWindow.transform.FindChild("M_BottomRight/Operate1").gameObject.activeSelf)
            {
                GameObject a = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_5").gameObject;

                m_MainWindow.transform.FindChild("M_BottomRight/Operate1").transform.localPosition = new Vector3(a.transform.localPosition.x + 40, a.transform.localPosition.y + 50, 0);
            }

            if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_4").gameObject.activeSelf && m_MainWindow.transform.FindChild("M_BottomRight/Operate0").gameObject.activeSelf)
            {
                GameObject a = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_4").gameObject;
                m_MainWindow.transform.FindChild("M_BottomRight/Operate0").transform.localPosition = new Vector3(a.transform.localPosition.x + 40, a.transform.localPosition.y + 50, 0);
            }

            if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_6").gameObject.activeSelf && m_MainWindow.transform.FindChild("M_BottomRight/Operate2").gameObject.activeSelf)
            {
                GameObject a = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_6").gameObject;

                m_MainWindow.transform.FindChild("M_BottomRight/Operate2").transform.localPosition = new Vector3(a.transform.localPosition.x + 40, a.transform.localPosition.y + 50, 0);
            }

            if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_3").gameObject.activeSelf && m_MainWindow.transform.FindChild("M_BottomRight/Operate3").gameObject.activeSelf)
            {
                GameObject a = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_3").gameObject;

                m_MainWindow.transform.FindChild("M_BottomRight/Operate3").transform.localPosition = new Vector3(a.transform.localPosition.x + 40, a.transform.localPosition.y + 50, 0);
            }

            if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_1").gameObject.activeSelf && m_MainWindow.transform.FindChild("M_BottomRight/Operate4").gameObject.activeSelf)
            {
                GameObject a = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_1").gameObject;

                m_MainWindow.transform.FindChild("M_BottomRight/Operate4").transform.localPosition = new Vector3(a.transform.localPosition.x + 40, a.transform.localPosition.y + 50, 0);
            }
            
            if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_7").gameObject.activeSelf && m_MainWindow.transform.FindChild("M_BottomRight/OperateBag").gameObject.activeSelf)
            {
                GameObject a = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_7").gameObject;

                m_MainWindow.transform.FindChild("M_BottomRight/OperateBag").transform.localPosition = new Vector3(a.transform.localPosition.x + 40, a.transform.localPosition.y + 50, 0);
            }
        }
    }
	
	/// <summary>
	/// Shows the bag-full badge beside the bag button (btn_7), but only while that button is
	/// visible. If the window does not exist yet, it waits a single half second before trying, so
	/// callers should start it after loadMainPlane.
	/// </summary>
	public IEnumerator ShowBagFullTips()
	{
		if (m_MainWindow == null)
		{
			yield return new WaitForSeconds(0.5f);
		}
		if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_7").gameObject.activeSelf)
		{
			Transform tips = m_MainWindow.transform.FindChild("M_BottomRight/OperateBag");
			if (tips)
			{
				tips.gameObject.SetActive(true);
			}
		}

	}

    /// <summary>
    /// Hides the bag-full badge; does nothing when the main window has not been created.
    /// </summary>
    public void HideBagFullTips()
    {
        if (m_MainWindow == null)
        {
            return;
        }
        Transform tips = m_MainWindow.transform.FindChild("M_BottomRight/OperateBag");
        if (tips)
        {
            tips.gameObject.SetActive(false);
        }
    }

    //加载主界面
    public IEnumerator loadMainPlane()
    {
        // On later calls the existing window is kept and only its data and scene layout are
        // refreshed; the prefab is loaded and wired once.
        log.Debug("加载主界面");
        if (m_MainWindow != null)
        {
            UpdateRoleInfo();
            MainPanelChange();
            yield break;
        }
        // Loads the main panel prefab as a child of the anchor; initViewData then positions its
        // groups and registers its notice objects.
        m_MainWindow = LoadResources.GetResourceObject("Windows/MainPanel", MainScript.GetAnchor.transform);
        initViewData(m_MainWindow);


        // Waits one frame before the coroutine ends, so a caller that yields on it resumes after
        // the panel has had a frame to set up.
        yield return null;
    }

    //初始化控件
    void initViewData(GameObject oo)
    {
        // Sets up a freshly loaded main panel once: anchors each corner group at the edges of the
        // scaled UI, caches the clock, hides the letter icon, sets the bottom-left tween range,
        // registers the notice bubbles and then fills role data and scene layout.
        m_MainWindow = oo;
        m_MainWindow.transform.localPosition = new Vector3(0, 0, 10);
        // Corners sit at plus or minus half the UI width and height; with the 1365.3 x 768 example
        // from Awake, top-left lands at (-682.7, 384, 1) and bottom-right at (682.7, -384, 0).
        m_MainWindow.transform.FindChild("M_TopLeft").transform.localPosition = new Vector3(-m_uiWidth / 2, m_uiHeight / 2, 1);
        m_MainWindow.transform.FindChild("M_TopRight").transform.localPosition = new Vector3(m_uiWidth / 2, m_uiHeight / 2, 0);
        m_MainWindow.transform.FindChild("M_MiddleRight").transform.localPosition = new Vector3(m_uiWidth / 2, 0, 0);
        m_MainWindow.transform.FindChild("M_BottomLeft").transform.localPosition = new Vector3(-m_uiWidth / 2, -m_uiHeight / 2, -1);
        m_MainWindow.transform.FindChild("M_BottomRight").transform.localPosition = new Vector3(m_uiWidth / 2, -m_uiHeight / 2, 0);
        TimeLabel = m_MainWindow.transform.FindChild("M_TopRight/Time_Label");
        // The letter icon is made invisible and unclickable by zero alpha plus a disabled collider
        // rather than deactivation, so the object stays active in the hierarchy.
        MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").GetComponent<UIWidget>().alpha = 0;
        MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").GetComponent<BoxCollider>().enabled = false;
        TweenPosition tp = m_MainWindow.transform.FindChild("M_BottomLeft").GetComponent<TweenPosition>();
        // When Main_PanelBt_Event plays this tween forward, the bottom-left group slides from y =
        // -384 down to y = -512, 128 units lower; playing it backward returns it.
        tp.from = new Vector3(-m_uiWidth / 2, -384, -1);
        tp.to = new Vector3(-m_uiWidth / 2, -512, -1);
        m_IsOnLine = true;
        m_MainWindow.transform.FindChild("M_TopLeft/Buff").gameObject.SetActive(false);
        // Level 35 is the threshold used throughout this class for Top_btn_4; it is shown here for
        // a role that is already at or above that level on load, and UpdateRoleInfo shows it when
        // the role levels up to it.
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel >= 35)
        {
            m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_4").gameObject.SetActive(true); 
            SetButtonTopPosition();
        }
            

        GameObject bubbleTip = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/Middle/FriendTip/bubbleTip").gameObject;
        GameObject chatTip = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/Middle/FriendTip/chatTip").gameObject;
        GameObject inviteIcon = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/Middle/MainPanel_inviteIcon").gameObject;
        GameObject systemTipIcon = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/Middle/MainPanel_systemTipIcon").gameObject;
        // Dictionary.Add throws if these keys are already present, so this setup must run only
        // once per handler; loadMainPlane calls it only while m_MainWindow is null.
        bubbleDic.Add(1, bubbleTip);
        bubbleDic.Add(2, chatTip);
        bubbleDic.Add(3, inviteIcon);
        bubbleDic.Add(4, systemTipIcon);

        UpdateRoleInfo();
        MainPanelChange();
    }




    /// <summary>
    /// Applies the button-unlock row for a task id. Ids above taskId, and 0, are treated as taskId.
    /// The row's bottom and top strings have their brackets stripped and are split on the
    /// full-width comma '，'. Example: bottom "[4，5]" becomes {"4","5"} and switches on
    /// MainPanel_btn_4 and _5; top "[51，53]" switches on Top_btn_1 and Top_btn_3. Both rows are
    /// then re-laid out, and the bottom menu is toggled by Main_PanelBt_Event.
    /// </summary>
    public void SetMainPanel(int id)
    {
		if( id > taskId || id == 0 ){		// 判断是否是最后一个任务。
			id = taskId;
		}
		
        // An id missing from mainbutton only logs a warning; no buttons change and the menu is not
        // toggled.
        if (m_DataBase.mainbutton.ContainsKey(id))
        {
            string bottom = m_DataBase.mainbutton[id].m_sButtom;
            bottom = bottom.Replace("[", string.Empty);
            bottom = bottom.Replace("]", string.Empty);

            string top = m_DataBase.mainbutton[id].m_sTop;
            top = top.Replace("[", string.Empty);
            top = top.Replace("]", string.Empty);
            // An empty bottom string leaves the buttons as they are, but the slot layout below is
            // still recomputed.
            if (bottom != string.Empty)
            {
                if (bottom.IndexOf("，") > -1)
                {
                    string[] bot = bottom.Split('，');
                    SetButtonDownState(bot);
                }
                else
                {
                    string[] bot = new string[1];
                    bot[0] = bottom;
                    log.Debug("下部分新按钮有  ： " + bot[0]);
                    SetButtonDownState(bot);                    
                }
            }
            // Runs on every call, even when nothing was switched on, so the tween targets always
            // match the set of active buttons.
            SetButtonDownPosition();
            if (top != string.Empty)
            {
                if (top.IndexOf("，") > -1)
                {
                    string[] tp = top.Split('，');
                    log.Debug("上部分新按钮有  ： " + top);
                    SetButtonTopState(tp);
                }
                else
                {
                    string[] tp = new string[1];
                    tp[0] = top;
                    log.Debug("上部分新按钮有  ： " + tp[0]);
                    SetButtonTopState(tp);
                }
            }
            SetButtonTopPosition();
            // This toggles rather than opens the menu, so the result depends on m_isShowMenu
            // before the call.
            Main_PanelBt_Event();
        }
        else
        {
            log.Warn("id错误   id为  ： " + id);
        }
    }

    //显示主界面底部的功能图标
    public void SetButtonDownState(string[] down)
    {
        // Each entry is a button number appended to "MainPanel_btn_"; a value with no matching
        // child makes FindChild return null and the .gameObject access throw.
        for (int i = 0; i < down.Length; i++)
        {
            m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_" + down[i]).gameObject.SetActive(true);
        }
    }
    //设置按钮状态
    public void SetButtonDownPosition()
    {
        // Gives each active bottom button (btn_0 to btn_7, in order) the next slot leftward by
        // setting its tween target, not its position; buttons move only when Main_PanelBt_Event
        // plays the tweens. Example: with btn_0 and btn_3 active, btn_0 targets x = -60 - 110 =
        // -170 and btn_3 targets x = -60 - 220 = -280, both at y = 60.
        GameObject gb;
        int count = 0;
        for (int i = 0; i < 8; i++)
        {
            gb = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_" + i).gameObject;         
            if (gb.activeSelf)
            {
                count++;
                gb.GetComponent<TweenPosition>().to = new Vector3(-60 - count * 110, 60, 0);
            }
        }   
    }
    //显示主界面顶部的活动图标
    public void SetButtonTopState(string[] top)
    {
        // Entries are activity ids offset by 50, so "53" switches on MainPanel_Top_btn_3;
        // int.Parse throws on any entry that is not a whole number.
        for (int i = 0; i < top.Length; i++)
        {
            m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_" + (int.Parse(top[i]) - 50)).gameObject.SetActive(true);
        }
    }
    //设置顶部活动图标的显示
    public void SetButtonTopPosition()
    {
        // Lays out the top-right buttons in two rows by setting positions directly. Row one covers
        // Top_btn_1 to _6 at y = -60, with the nth active button at x = -64 - n × 100 (-164, -264,
        // ...). Row two covers Top_btn_7 to _19 at y = -150, with x = 40 - n × 100 (-60, -160,
        // ...). Row-two children may be absent from the prefab, which is why only that loop checks
        // for null.
        GameObject gb;
        int index = 0;
        int index2 = 0;
        for (int i = 1; i < 7; i++)
        {
            gb = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_" + i).gameObject;
            if (gb.activeSelf)
            {
                index++;
                gb.transform.localPosition = new Vector3(-64 - index * 100, -60, 0);
            }
        }
        for (int i = 7; i < 20; i++)
        {
            if (m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_" + i) != null)
            {
                gb = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_" + i).gameObject;
                if (gb.activeSelf)
                {
                    index2++;
                    gb.transform.localPosition = new Vector3(40 - index2 * 100, -150, 0);
                    log.Debug("主界面上方  更新第二行   第 ： " + index2 + " 个   坐标为  ： " + gb.transform.localPosition);
                }
            }
        }

    }

    /// <summary>
    /// Animates a newly unlocked icon into the HUD after the unlock panel has finished. Indexes
    /// below 10 are bottom function buttons; any other value is an activity id, 50 plus the top
    /// button number. The coroutine ends 1.2 seconds after the tweens start by laying out the top
    /// row again.
    /// </summary>
    public IEnumerator MoveOpenIcon(int index)
    {
        //新按钮中  是功能模块按钮
        if (index < 10)
        {
            // 显示提示文字和按钮
            log.Warn("开放的功能按钮为  ： " + index);
            // Yielding on the panel coroutine means the icon appears only after the panel has
            // shown for about two seconds and has been destroyed.
            yield return StartCoroutine(ShowNewIconPanel(index));
            //拿到要显示的按钮  
            GameObject openIcon = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_" + index).gameObject;

            //设置开始坐标
            openIcon.transform.localPosition = new Vector3(-660, 340, 0);
            //显示按钮   设置好位置后显示    以免瞬间移动
            openIcon.SetActive(true);
            //改变显示界面状态
            SetButtonDownPosition();
            //加上移动动画播放的脚本
            openIcon.AddComponent<UIGameTweenPosition>();
            //将需要他立即移动的设置为false
            openIcon.GetComponent<UIGameTweenPosition>().enabled = false;
            //设置移动的起始位置和结束位置
            openIcon.GetComponent<UIGameTweenPosition>().from = new Vector3(-660, 340, 0);
            // SetButtonDownPosition has just stored this button's slot in its TweenPosition, so
            // the temporary tween flies it from the top-left start point straight to that slot.
            openIcon.GetComponent<UIGameTweenPosition>().to = openIcon.GetComponent<TweenPosition>().to;
            openIcon.GetComponent<UIGameTweenPosition>().Play(true);
            //打开此按钮以前的所有按钮有可能有移动，则让他们移动的脚本添加上，让按钮移动
            for (int i = 0; i < 8; i++)
            {
                // A new button takes a slot ahead of every active button with a higher number, so
                // each of those moves one slot further left; they tween from where they stand to
                // their recomputed targets.
                if (i > index)
                {
                    GameObject gb = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_" + i).gameObject;
                    if (gb.activeSelf)
                    {
                        log.Warn("有功能图标需要移动   该图标为 ： " + i);
                        gb.AddComponent<UIGameTweenPosition>();
                        gb.GetComponent<UIGameTweenPosition>().enabled = false;
                        gb.GetComponent<UIGameTweenPosition>().from = gb.transform.localPosition;
                        gb.GetComponent<UIGameTweenPosition>().to = gb.GetComponent<TweenPosition>().to;
                        gb.GetComponent<UIGameTweenPosition>().Play(true);
                    }
                }
            }
            // When the new icon's tween finishes, DeleteAllMoveScript is named as the message to
            // send to the anchor object, which strips the temporary tween components.
            openIcon.GetComponent<UIGameTweenPosition>().eventReceiver = MainScript.GetAnchor;
            openIcon.GetComponent<UIGameTweenPosition>().callWhenFinished = "DeleteAllMoveScript";

        }
        //活动按钮  改变逻辑
        else
        {
            yield return StartCoroutine(ShowNewIconPanel(index));
            // Converts the activity id to the top button number, e.g. 53 becomes 3 and targets x =
            // -64 - 300 = -364 in row one.
            index -= 50;
            log.Warn("开放的活动按钮为  ： " + index);
            GameObject topIcon = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_" + index).gameObject;
            topIcon.SetActive(true);
            topIcon.transform.localPosition = new Vector3(-660, -390, 0);

            topIcon.AddComponent<UIGameTweenPosition>();
            topIcon.GetComponent<UIGameTweenPosition>().enabled = false;
            topIcon.GetComponent<UIGameTweenPosition>().from = new Vector3(-660, -390, 0);
            topIcon.GetComponent<UIGameTweenPosition>().to = new Vector3(-64 - index * 100, -60, 0);
            topIcon.GetComponent<UIGameTweenPosition>().Play(true);

            // Top buttons 1 to 4 with a higher number than the new one are shifted 100 units left
            // of their current position.
            for (int i = 1; i < 5; i++)
            {
                if (i > index)
                {
                    GameObject gb = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_" + i).gameObject;
                    if (gb.activeSelf)
                    {
                        log.Warn("有活动图标需要移动   该图标为 ： " + i);
                        gb.AddComponent<UIGameTweenPosition>();
                        gb.GetComponent<UIGameTweenPosition>().enabled = false;
                        gb.GetComponent<UIGameTweenPosition>().from = gb.transform.localPosition;
                        gb.GetComponent<UIGameTweenPosition>().to = gb.transform.localPosition - new Vector3(100, 0, 0);
                        gb.GetComponent<UIGameTweenPosition>().Play(true);
                    }
                }
            }
            topIcon.GetComponent<UIGameTweenPosition>().eventReceiver = MainScript.GetAnchor;
            topIcon.GetComponent<UIGameTweenPosition>().callWhenFinished = "DeleteAllMoveScript";

        }

        yield return new WaitForSeconds(1.2f);
        // This re-layout after the tweens corrects the top row to the compact slots
        // SetButtonTopPosition computes from the buttons actually active.
        SetButtonTopPosition();
    }

    /// <summary>
    /// Removes the temporary UIGameTweenPosition from bottom buttons 0-7 and top buttons 1-4.
    /// Without this, a later MoveOpenIcon would add a second component and GetComponent could
    /// return the older one, so the new from/to values would go to the wrong tween.
    /// </summary>
    public void DeleteAllMoveScript()
    {
        for (int i = 0; i < 8; i++)
        {
            GameObject gb = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_" + i).gameObject;
            if (gb.GetComponent<UIGameTweenPosition>() != null)
            {
                Destroy(gb.GetComponent<UIGameTweenPosition>());
            }
        }
        for (int i = 1; i < 5; i++)
        {
            GameObject gb = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_" + i).gameObject;
            if (gb.GetComponent<UIGameTweenPosition>() != null)
            {
                Destroy(gb.GetComponent<UIGameTweenPosition>());
            }
        }
    }

    /// <summary>
    /// Creates the unlock panel under the anchor if none exists, then runs its fill-and-wait
    /// routine; the routine destroys the panel at the end, so each unlock builds a new one.
    /// </summary>
    public IEnumerator ShowNewIconPanel(int index)
	{
		log.Warn("显示新功能按钮的面板  index为  ： " + index);

		//如果面板为空 则先创建面板

		if (null == m_NewIconTipPanel){

			m_NewIconTipPanel = LoadResources.GetResourceObject("Windows/MainPanel/MainUnlockPanel",MainScript.GetAnchor.transform);
			
			yield return StartCoroutine(initViewData(index));
			
		}
		else {
			yield return StartCoroutine(initViewData(index));
		}
	}


	/// <summary>
	/// Fills the unlock panel with the button's sprite and name, keeps it on screen for about two
	/// seconds and destroys it. For a bottom button while the menu is folded, it waits 1.6 seconds,
	/// opens the menu through the anchor's handler, then waits 0.4 seconds more, so the button is
	/// visible when it starts moving.
	/// </summary>
	private IEnumerator initViewData(int index)
	{

        // z = -20 places the panel in front of the main window, which sits at z = 10.
        m_NewIconTipPanel.transform.localPosition = new Vector3(0, 0, -20);

		if (index < 10) {
			m_NewIconTipPanel.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_" + index).GetComponent<UISprite>().spriteName;
			// nameDic has no entries for bottom indexes 8 and 9, so those would raise a
			// KeyNotFoundException here.
			m_NewIconTipPanel.transform.FindChild("Name").GetComponent<UILabel>().text = nameDic[index];
            if (!m_isShowMenu)
            {
                log.Warn("按钮没有展开，先展开按钮");
                yield return new WaitForSeconds(1.6f);
                MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_PanelBt_Event();
                yield return new WaitForSeconds(0.4f);
            }
            else
            {
                log.Warn("按钮已经展开，等待");
                yield return new WaitForSeconds(2f);
            }
		}else {
			// The top path uses the button number for the sprite lookup but the original id for
			// the name, e.g. 52 reads Top_btn_2's sprite and nameDic[52].
			index -= 50;
			m_NewIconTipPanel.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_" + index).GetComponent<UISprite>().spriteName;
			m_NewIconTipPanel.transform.FindChild("Name").GetComponent<UILabel>().text = nameDic[index + 50];
			yield return new WaitForSeconds(2f);
		}

		// The panel is moved off screen before being destroyed and the field is cleared so the
		// next ShowNewIconPanel creates a fresh one.
		m_NewIconTipPanel.transform.localPosition = new Vector3(0, 2000, 0);
		Destroy(m_NewIconTipPanel);
		m_NewIconTipPanel = null;
	}


    //是否展开主界面按钮
    public void Main_PanelBt_Event()
    {
        // Flips m_isShowMenu and plays the bottom-left tween, the rotations on btn_8 and btn_9,
        // and every TweenPosition under the bottom-right group, forward when opening and backward
        // when closing.
        PlayMainPanelAudio();

        m_isShowMenu = !m_isShowMenu;
        log.Debug("是否显示菜单   m_isShowMenu   ： " + m_isShowMenu);
        TweenPosition bl = m_MainWindow.transform.FindChild("M_BottomLeft").GetComponent<TweenPosition>();
        // GetComponentsInChildren without includeInactive returns only active objects, so hidden
        // buttons are not animated and keep their positions until they are shown.
        TweenPosition[] br = m_MainWindow.transform.FindChild("M_BottomRight").GetComponentsInChildren<TweenPosition>();
        TweenRotation tr1 = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_8").GetComponent<TweenRotation>();
        TweenRotation tr2 = m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_9").GetComponent<TweenRotation>();
        if (m_isShowMenu)
        {
            bl.Play(true);
            tr1.Play(true);
            tr2.Play(true);

            for (int i = 0; i < br.Length; i++)
            {
                br[i].Play(true);
            }

        }
        else
        {
            bl.Play(false);
            tr1.Play(false);
            tr2.Play(false);
            for (int i = 0; i < br.Length; i++)
            {
                br[i].Play(false);
            }
        }    
    }

    //更新角色数据
    public void UpdateRoleInfo()
    {
        // Refreshes the HUD from the current role node. It returns quietly before the main window
        // exists, so it is safe to call from data handlers at any time.
        if (m_MainWindow == null)
        {
            return;
        }

        GameObject roleIcon = m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_head").gameObject;
        if (roleIcon == null)
        {
            return;
        }


        string vipStr = string.Empty ;
        RoleInfoNode tempRoleData = m_GameSocket.m_roleMessage.m_roleInfoNode;      
            
        // The head sprite name is built from the profession value, e.g. profession 2 gives
        // "head2001".
        roleIcon.GetComponent<UISprite>().spriteName = "head" + tempRoleData.sProfession + "001";
        UILabel LevelLabel = m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_level_Label").GetComponent<UILabel>();
        LevelLabel.text = "LV." + tempRoleData.sLevel;
		
		// 主角升级。
		if( levelRecord > 0 && tempRoleData.sLevel > levelRecord ){
			log.Warn("人物升级了");
			PlayUpEffect();
			MainScript.GetAnchor.GetComponent<UITask>().UpdateMainPanelMainQuest();
			if (tempRoleData.sLevel >= 35)
			{
				GameObject fubenicon = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_4").gameObject;
				fubenicon.SetActive(true);
				// 设置副本按钮状态。
				SetButtonTopPosition();
			}
		}
		// Recorded on every refresh, so a call with the same or a lower level triggers nothing.
		levelRecord = tempRoleData.sLevel;
        GameObject vipObj = m_MainWindow.transform.FindChild("M_TopLeft/VipIcon").gameObject;
        GameObject chargeObj = m_MainWindow.transform.FindChild("M_TopLeft/ChargeIcon").gameObject;
        // VIP level 0 hides the VIP icon, shows the recharge icon and clears the VIP label; any
        // other level reverses the icons and prints the number.
        if (tempRoleData.sVipLevel == 0)
        {
            vipStr = string.Empty ;
            vipObj.SetActive(false);
            chargeObj.SetActive(true);
        }
        else
        {
            vipObj.SetActive(true);
            chargeObj.SetActive(false);
            vipStr = tempRoleData.sVipLevel.ToString() ;
        }

        UILabel VipLabel = m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_vip_Label").GetComponent<UILabel>();
        VipLabel.text = vipStr;
        UILabel FitingLabel = m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_fiting_Label").GetComponent<UILabel>();
        FitingLabel.text = tempRoleData.nFighting.ToString();
        UIFilledSprite experience = m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_exp").GetComponent<UIFilledSprite>();
        // Both operands are cast to float so the ratio is fractional, e.g. 300 / 1200 fills 0.25
        // of the bar.
        experience.fillAmount = (float)tempRoleData.nExp / (float)tempRoleData.nMaxExp;

        UILabel mapLabel = m_MainWindow.transform.FindChild("M_TopRight/Map_Label").GetComponent<UILabel>();
        // The scene id comes from GameSceneHandle.SetSceneId, and the map name is read from the
        // database scene table with that id.
        int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(tempRoleData);
        mapLabel.text = MainScript.GetDataBase.scene[sceneId].m_strName;

    }

    /// <summary>
    /// Plays the level-up effect as a child of the player's own object with its sound, turns it 90
    /// degrees about the y axis and destroys it after 1.5 seconds; nothing happens if the effect
    /// fails to load.
    /// </summary>
    public void PlayUpEffect()
    {
        Transform parentTran = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform;
        GameObject effectObj = LoadResources.GetResourceObject("Effects/effect_40001", parentTran);
        if (effectObj != null)
        {
            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50002", false, 1f);
            effectObj.transform.eulerAngles = new Vector3(0, 90, 0);
            effectObj.GetComponent<EffectHandler>().isLoop = true;
            effectObj.GetComponent<EffectHandler>().enabled = false;
            Destroy(effectObj, 1.5f);
        }
    }
    // 显示地图名称
    public void ShowSceneName()
    {
        // The fade is started by name below, and Unity's StopCoroutine(string) stops only
        // coroutines started by name, so this cancels a previous banner's pending destroy before a
        // new banner is built.
        StopCoroutine("OutSceneName");

        if (m_SceneWindow != null)
        {
            // Any banner still on screen is destroyed and cleared here, so a new one is always
            // loaded below.
            Destroy(m_SceneWindow);
            m_SceneWindow = null; 
        }

        RoleInfoNode tempRoleData = m_GameSocket.m_roleMessage.m_roleInfoNode;


        if (null == m_SceneWindow)
        {
            m_SceneWindow = LoadResources.GetResourceObject("Windows/NewScenePanel", MainScript.GetAnchor.transform);
            m_SceneWindow.transform.localPosition = new Vector3(0, 0, 0);
            int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(tempRoleData);
            m_SceneWindow.GetComponentInChildren<UILabel>().text = MainScript.GetDataBase.scene[sceneId].m_strName;
            // OutSceneName fades the banner and destroys it two seconds later.
            StartCoroutine("OutSceneName");
        }
        else
        {
            m_SceneWindow.transform.localPosition = new Vector3(0, 0, 0);
            int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(tempRoleData);
            m_SceneWindow.GetComponentInChildren<UILabel>().text = MainScript.GetDataBase.scene[sceneId].m_strName;
            StartCoroutine("OutSceneName");
        }
    }

    //显示地图名称
    public IEnumerator OutSceneName()
    {
        // Plays the banner's alpha tween forward, waits two seconds, then destroys the banner and
        // clears the field.
        m_SceneWindow.GetComponent<TweenAlpha>().Play(true);
        yield return new WaitForSeconds(2.0f);
        Destroy(m_SceneWindow);
        m_SceneWindow = null;
    }

    //不同场景下切换主界面元素
    public void MainPanelChange()
    {
		
		// Puts the main window back at z = 10, then adjusts the HUD for the current scene: scene
		// 17 hides the top icons; 19 opens the world-boss UI; 20 to 22 open the cross-server UI;
		// 23 changes nothing; any other scene closes both special UIs, restores the icons unless
		// it is a raid map, and resets the battle source to NONE.
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform.localPosition = new Vector3(0, 0, 10);
        RoleInfoNode tempRoleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;
        int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(tempRoleInfo);

        log.Warn("sceneID" + sceneId);
		switch( sceneId ){
			case 17:{
				MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
				break;
			}
			case 19:{
				// 切换到 世界怪的地图
				MainScript.GetAnchor.GetComponent<UIGameWorldBossHandle>().WorldBossUI();
				// Scenes 19 to 22 also call MainScript.CloseUI after loading their own interface.
				MainScript.CloseUI();
				break;
			}
			case 20:
			case 21:
			case 22: {	// 切换到跨服界面。
				MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().LoadBlackAndWhite();
				MainScript.CloseUI();
				break;
			}
			case 23:{
				break;
			}
			default:{
				MainScript.GetAnchor.GetComponent<UIGameWorldBossHandle>().WorldBoss_Close_Event();
				MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().CloseBlackAndWhite();
				bool isRaid = MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().IsRiadMap();
				if (!isRaid)
				{
					MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveInIcon();
				}
				
                // 副本结束之后战斗来源变为未知。
                MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.NONE;
				break;
			}
		}
		

		// nian活动场景中隐藏按钮
		if (sceneId == 2)
		{
			if (MainScript.GetAnchor.GetComponent<NianShouHandle>().IsInNianActive()) {
				MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
			}
		}
    }
    //由于聊天消息在聊天框里，所以每次收到聊天信息就显示在聊天框
    public void ShowChatInfo(int type)
    {
        // Both previews are started by name, so they can be stopped by name; a new message cancels
        // the pending fade of the previous one and restarts its 10-second display.
        StopCoroutine("ChatMessage");
        StopCoroutine("SchoolChatMessage");

        if (m_MainWindow == null)
        {
            return;
        }

        if (m_MainWindow != null)
        {
            Transform mainChatInfoObj = m_MainWindow.transform.FindChild("M_BottomLeft/ChatContent/Info");
            if (mainChatInfoObj != null)
            {
                mainChatInfoObj.localPosition = new Vector3(100, 8, -1);
                // Type 1 is world chat; while the ladder match view is up it receives the message
                // instead. Every other type shows the school chat preview.
                if (type == 1)
                {
                    if (Tianti_UITiantiHandle.instance.isTianti)
                    {
                        Tianti_UITiantiHandle.instance.m_UIManager.matchUI.ChatMessageVoid();
                    }
                    else
                    {
                        StartCoroutine("ChatMessage");
                    }

                }
                else
                {
                    StartCoroutine("SchoolChatMessage");
                }
            }
        }
    }
    //世界聊天信息
    public IEnumerator ChatMessage()
    {
		
		
        // Shows at most the last two world-chat entries in the bottom-left box. Each is coloured
        // by sResult: 0 is world chat with the sender's name, 3 is sect chat with the name,
        // anything else is a yellow system line without a name.
        GameObject mainChatInfoObj = m_MainWindow.transform.FindChild("M_BottomLeft/ChatContent/Info").gameObject;
		TweenAlpha InfoBg = m_MainWindow.transform.FindChild("M_BottomLeft/ChatContent/InfoBg").GetComponent<TweenAlpha>();
        TweenAlpha Info = mainChatInfoObj.GetComponent<TweenAlpha>();
        UILabel label = mainChatInfoObj.GetComponent<UILabel>();
        string temp = string.Empty;
        ChatInfoNode[] infoList = PromptMessage.m_worldChatList.ToArray();
        if (infoList.Length >= MAX_CHAT_INFO)
        {
            // Takes the tail of the list, e.g. with 5 entries index is 3, so entries 3 and 4 are
            // shown; with fewer than 2 entries all of them are shown.
            int index = PromptMessage.m_worldChatList.Count - MAX_CHAT_INFO;
            for (int i = 0; i < MAX_CHAT_INFO; i++)
            {
                ChatInfoNode node = infoList[index + i];
                if (node.sResult == 0)
                {
                    temp += GameColor.ColorStrBlue("[世界]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else if (node.sResult == 3)
                {
                    temp += GameColor.ColorStrBlue("[门派]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else
                {
                    temp += GameColor.ColorStrYellow("[系统]" + node.strMsg) + "\n";
                }
            }
        }
        else
        {
            foreach (ChatInfoNode node in PromptMessage.m_worldChatList)
            {
                if (node.sResult == 0)
                {
					temp += GameColor.ColorStrBlue("[世界]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else if (node.sResult == 3)
                {
					temp += GameColor.ColorStrBlue("[门派]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else
                {
					temp += GameColor.ColorStrYellow("[系统]" + node.strMsg) + "\n";
                }
            }
        }

        label.text = temp;
        // The short wait lets the new text be assigned before the alpha tweens run backward; they
        // run forward again after 10 seconds unless ShowChatInfo cancels this coroutine first.
        yield return new WaitForSeconds(0.01f);
        InfoBg.Play(false);
        Info.Play(false);
        yield return new WaitForSeconds(10f);
        InfoBg.Play(true);
        Info.Play(true);

    }
    //门派聊天信息
    public IEnumerator SchoolChatMessage()
    {
        // Same preview as ChatMessage, built from the school chat list, with an extra case:
        // sResult 4 is a yellow sect line shown without a sender name.
        GameObject mainChatInfoObj = m_MainWindow.transform.FindChild("M_BottomLeft/ChatContent/Info").gameObject;
        TweenAlpha InfoBg = m_MainWindow.transform.FindChild("M_BottomLeft/ChatContent/InfoBg").GetComponent<TweenAlpha>();
        TweenAlpha Info = mainChatInfoObj.GetComponent<TweenAlpha>();
        UILabel label = mainChatInfoObj.GetComponent<UILabel>();
      
        string temp = string.Empty;
        ChatInfoNode[] infoList = PromptMessage.m_schoolChatList.ToArray();
        if (infoList.Length >= MAX_CHAT_INFO)
        {

           int index = PromptMessage.m_schoolChatList.Count - MAX_CHAT_INFO;
            for (int i = 0; i < MAX_CHAT_INFO; i++)
            {
                ChatInfoNode node = infoList[index + i];
                if (node.sResult == 0)
                {
					temp += GameColor.ColorStrBlue("[世界]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else if (node.sResult == 3)
                {
					temp += GameColor.ColorStrBlue("[门派]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else if (node.sResult == 4)
                {
					temp += GameColor.ColorStrYellow("[门派]" + node.strMsg) + "\n";
                }
                else
                {
					temp += GameColor.ColorStrYellow("[系统]" + node.strMsg) + "\n";
                }
            }
        }
        else
        {
            foreach (ChatInfoNode node in PromptMessage.m_schoolChatList)
            {
                if (node.sResult == 0)
                {
					temp += GameColor.ColorStrBlue("[世界]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else if (node.sResult == 3)
                {
					temp += GameColor.ColorStrGreen("[门派]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else if (node.sResult == 4)
                {
					temp += GameColor.ColorStrYellow("[门派]" + node.strMsg) + "\n";
                }
                else
                {
					temp += GameColor.ColorStrYellow("[系统]" + node.strMsg) + "\n";
                }
            }
        }
		
		

        label.text = temp;
        yield return new WaitForSeconds(0.01f);
        InfoBg.Play(false);
        Info.Play(false);
        yield return new WaitForSeconds(10f);
        InfoBg.Play(true);
        Info.Play(true);
		
		
    }

    //显示加号按钮
    public void ShowPartnerBattleTips(bool show)
    {
        // Queues a partner tip (type 3) with state 0 to show it or 1 to hide it, then passes
        // ReceiveState.NewOperate to ReceiveTest.LockMsgMethod; ReceiveData answers that state by
        // starting showNewOprTips, which takes one node off this queue.
        NewOperateNode node = new NewOperateNode();
        node.type = 3;
        node.state = (short)(show ? 0 : 1);
        m_GameSocket.m_MainInterfaceMessage.m_OperateQueue.Enqueue(node);
        ReceiveTest.LockMsgMethod(ReceiveState.NewOperate);
    }

    //后端推送新功能解锁信息
    public IEnumerator showNewOprTips()
    {
        // Takes one queued operate-tip node per run and shows or hides its badge. Types map to
        // badges Operate0 to Operate4, each gated on its button: 0 on btn_4, 1 on btn_5, 2 on
        // btn_6, 3 on btn_3, 4 on btn_1. If the gating button is hidden, the node is still removed
        // from the queue and nothing changes.
        log.Debug("后端推送新操作，显示或者隐藏按钮！");
        // Waits a single 0.3 seconds for the window rather than looping, so the window must exist
        // by then.
        if (m_MainWindow == null)
        {
            yield return new WaitForSeconds(0.3f);
        }
        // An empty queue ends the coroutine; this covers extra starts of the coroutine after the
        // queue has already been drained.
        if (m_GameSocket.m_MainInterfaceMessage.m_OperateQueue.Count == 0)
            yield break;
        NewOperateNode node = m_GameSocket.m_MainInterfaceMessage.m_OperateQueue.Dequeue();
        int state = node.state;
        int type = node.type;
        log.Debug("类型为(0装备 1招式 2内功 3伙伴 4坐骑)  ： " + type + "   状态为(0要显示  1不显示)  ： " + state);
        // Polls every 0.3 seconds until the badge exists in the panel, logging an error on each
        // miss.
        while (m_MainWindow.transform.FindChild("M_BottomRight/Operate" + type) == null)
        {
            log.Error("M_BottomRight/Operate" + type + " is NULL!");
            yield return new WaitForSeconds(0.3f);
        }
        GameObject tip = m_MainWindow.transform.FindChild("M_BottomRight/Operate" + type).gameObject;
        switch (type)
        {
            case 0:
                if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_4").gameObject.activeSelf)
                {
                    if (state == 0)
                    {
                        tip.SetActive(true);
                    }
                    else
                    {
                        tip.SetActive(false);
                    }
                }
                break;
            case 1:
                if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_5").gameObject.activeSelf)
                {
                    if (state == 0)
                    {
                        tip.SetActive(true);
                    }
                    else
                    {
                        tip.SetActive(false);
                    }
                }
                break;
            case 2:
                if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_6").gameObject.activeSelf)
                {
                    if (state == 0)
                    {
                        tip.SetActive(true);
                    }
                    else
                    {
                        tip.SetActive(false);
                    }
                }
                break;
            case 3:
                if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_3").gameObject.activeSelf)
                {
                    if (state == 0)
                    {
                        tip.SetActive(true);
                    }
                    else
                    {
                        tip.SetActive(false);
                    }
                }
                break;
            case 4:
                if (m_MainWindow.transform.FindChild("M_BottomRight/MainPanel_btn_1").gameObject.activeSelf)
                {
                    if (state == 0)
                    {
                        tip.SetActive(true);
                    }
                    else
                    {
                        tip.SetActive(false);
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Show开服嘉年华的提示图
    /// </summary>
    /// <param name="bShow"></param>
    public void ShowBeginServeTips(bool bShow)
    {
        // Toggles the effect_40042 child of Top_btn_12; does nothing if the window or the effect
        // child is missing.
        if (m_MainWindow != null)
        {
            Transform tip = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_12/effect_40042");
            if (tip != null)
                tip.gameObject.SetActive(bShow);
        }
    }

    public IEnumerator ShowBeginServeTips()
    {
        Debug.Log("ShowNewBeginTips");
        // Checks once per frame until the main window exists, then switches the tip on.
        while (m_MainWindow == null)
        {
            yield return null;
        }
        ShowBeginServeTips(true);
    }

    /// <summary>
    /// Show新服狂欢活动提示图
    /// </summary>
    /// <param name="bShow"></param>
    public void ShowNewBeginTips(bool bShow)
    {
        Debug.Log("bShow:" + bShow);
        if (m_MainWindow != null)
        {
            // Toggles the same effect_40042 child under Top_btn_12 as ShowBeginServeTips;
            // OpenStartServerReq and BeginServe_Event call this with false after a click.
            Transform tip = m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_12/effect_40042");
            if (tip != null)
                tip.gameObject.SetActive(bShow);
        }
    }

    public IEnumerator ShowNewBeginTips()
    {
        Debug.Log("ShowNewBeginTips");
        while (m_MainWindow == null)
        {
            yield return null;
        }
        ShowNewBeginTips(true);
    }
	// 移除图标
	public bool MoveOutIcon(){
		
		// Hides the top-right group by moving it to x = 20000, far outside the UI, and shifts the
		// quest, task-zoom and anti-addiction widgets left into the space it leaves. Returns
		// false, changing nothing, when the window or group is missing.
		if (m_MainWindow == null || m_MainWindow.transform.FindChild("M_TopRight") == null)
		{
			return false;
		}

		Vector3 pos = new Vector3(20000,-60,0); 
		m_MainWindow.transform.FindChild("M_TopRight").localPosition = pos;
		m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_QuestShow").localPosition = new Vector3(-60,12,0);
		m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_TaskZoom").transform.localPosition = new Vector3(-75,-359,0);
		m_MainWindow.transform.FindChild("M_TopLeft/AntiAddiction").transform.localPosition = new Vector3(-300,-290,0);

		return true;
	}
    // 显示图标
    public bool MoveInIcon() {

		// Scene ids above 12 keep the icons hidden; this reads nSceneID directly from the role
		// node, not the id returned by GameSceneHandle.SetSceneId.
		int sceneId = m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID;
		if (sceneId > 12) {
			return false;
		}
		if (m_MainWindow == null || m_MainWindow.transform.FindChild("M_TopRight") == null) {
			return false;
		}
		
		// Restores the top-right group to the anchor initViewData gave it and returns the three
		// left-side widgets to their normal positions.
		m_MainWindow.transform.FindChild("M_TopRight").localPosition = new Vector3(m_uiWidth / 2, m_uiHeight / 2, 0);
        m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_QuestShow").localPosition = new Vector3(251, 12, 0);
        m_MainWindow.transform.FindChild("M_TopLeft/MainPanel_TaskZoom").transform.localPosition = new Vector3(243, -359, 0);
        m_MainWindow.transform.FindChild("M_TopLeft/AntiAddiction").transform.localPosition = new Vector3(111, -482, 0);
        
		return true;
	}

    #region 界面打开方法
    //    打开属性
    public void Role_Event()
    {
        PlayMainPanelAudio();
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SendClothesInfo();
        MainScript.GetAnchor.GetComponent<RolePropertyHandle>().OpenPropertyWindow(true);
        log.Debug("点击了头像！");
    }
    //vip
    public void OpenVipView()
    {
        PlayMainPanelAudio();
        log.Debug("点击了vip！");
        MainScript.GetAnchor.GetComponent<UIGameVipHandle>().OpenVipWindowReq();
    }
    //任务显示隐藏
    public void MainPanel_TaskHandler()
    {
        PlayMainPanelAudio();
        MainScript.GetAnchor.GetComponent<UITask>().MainPanel_TaskHide();
        log.Debug("点击了显示和隐藏任务面板！");
    }
    //福利
    public void OpenStartServerReq()
    {
        PlayMainPanelAudio();
        log.Debug("点击了福利按钮！");
        MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().SendGetWelfareInfo();
        ShowNewBeginTips(false);
    }
    //日常（打开）
    public void Main_DayBt_Event( int index)
    {

        // Each handler below stops with a floating message when the role is on a cross-server map,
        // via CheckBlackAndWhite.
        if (CheckBlackAndWhite())
        {
            return;
        }

        // While auto-play is running, a click only stops it and does not open the window.
        if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
        {
            MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
            return;
        }
        if (MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
        {
            // While idle mode is running, asks whether to stop it; the reply is handled through
            // the "OnlineMoveSelete" callback name.
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("停止挂机才可进行[32b432]日常活动[ffffff]与[32b432]副本\n[ffffff]是否停止挂机？", "OnlineMoveSelete", false);
            return;
        }

        PlayMainPanelAudio();

        log.Debug("点击了日常活动按钮！");
        MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().OpenDailyWindow(index);
    }
    //商城
    public void  Main_ShopBt_Event()
    {
        if (CheckBlackAndWhite())
        {
            return;
        }

        PlayMainPanelAudio();
        log.Debug("点击了商城按钮！");
        MainScript.GetAnchor.GetComponent<UIGameShopHandle>().OpenShopWindow(1);
    }
    //菜单
    public void Main_MenuBt_Event()
    {
        PlayMainPanelAudio();
        MainScript.GetAnchor.GetComponent<UIGameSettingHandle>().OpenSettingWindow();
        log.Debug("点击了菜单按钮！");
    }
    //打开任务
    public void  Main_QuestBt_Event()
    {
        if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
        {
            MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
            return;
        }
        PlayMainPanelAudio();
        log.Debug("点击了任务按钮！");
		MainScript.GetAnchor.GetComponent<UITask>().Open_TaskWindow(0);
    }
    //好友
    public void  Main_FriendBt_Event()
    {
        if (CheckBlackAndWhite())
        {
            return;
        }

        PlayMainPanelAudio();
        log.Debug("点击了好友按钮！");
        MainScript.GetAnchor.GetComponent<UIHaoYouHandle>().HaoYouListReuqest();
    }
    //伙伴
    public void  Main_PartnerBt_Event()
    {
		
		PlayMainPanelAudio();
        log.Debug("点击了伙伴按钮！");
        // Open type 0 is set before the request, and the partner badge (Operate3) is cleared as
        // soon as the button is pressed.
        MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().m_openWndType = 0;
        MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().SendGetPartnerInfo();
        m_MainWindow.transform.FindChild("M_BottomRight/Operate3").gameObject.SetActive(false);
    }
    //强化
    public void   Main_StrengthenBt_Event(int index)
    {
        if (CheckBlackAndWhite())
        {
            return;
        }

        PlayMainPanelAudio();
        log.Debug("点击了装备强化，宝石合成按钮！");
        MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().OpenStrengthenWindow(0);
        // Every strengthen click opens tab 0; the index argument is not passed on. The equipment
        // badge (Operate0) is cleared here.
        m_MainWindow.transform.FindChild("M_BottomRight/Operate0").gameObject.SetActive(false);
    }
    //招式
    public void   Main_SkillBt_Event( int index)
    {

		PlayMainPanelAudio();
        log.Debug("点击了招式按钮！");
        MainScript.GetAnchor.GetComponent<UIGameMoveHandle>().OpenSkillWindow(index);
        // Clears both the skill badge and the new-skill marker that Update keeps positioned beside
        // btn_5.
        m_MainWindow.transform.FindChild("M_BottomRight/Operate1").gameObject.SetActive(false);
        if(m_MainWindow.transform.FindChild("M_BottomRight/newskill") !=null){
			m_MainWindow.transform.FindChild("M_BottomRight/newskill").gameObject.SetActive(false);
		}
    }
    //内功
    public void   Main_MagicBt_Event()
    {

        if (CheckBlackAndWhite())
        {
            return;
        }

        PlayMainPanelAudio();
        log.Debug("点击了内功按钮！");
        MainScript.GetAnchor.GetComponent<UIMagic>().Main_Open();
        // Clears the inner-power badge (Operate2) that showNewOprTips may have shown.
        m_MainWindow.transform.FindChild("M_BottomRight/Operate2").gameObject.SetActive(false);
    }
    //背包
    public void Main_BagBt_Event()
    {

        if (CheckBlackAndWhite())
        {
            return;
        }

        PlayMainPanelAudio();
        log.Debug("点击了背包按钮！");
        // The bag handler's OpenWindow is a coroutine, so it is started here on this component.
        StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameBagHandle>().OpenWindow(0));
    }
    //地图
    public void Main_MapBt_Event()
    {
        PlayMainPanelAudio();
        log.Debug("点击打开地图按钮");
		MainScript.GetAnchor.GetComponent<UiMap>().ShowMapPanelHandler();
    }
    //邮件
    public void Main_Email_Event()
    {

        if (CheckBlackAndWhite())
        {
            return;
        }

        PlayMainPanelAudio();
        log.Debug("点击了邮件按钮！");
        MainScript.GetAnchor.GetComponent<EmailHandle>().EmailListRequest();
    }
    //聊天
    public void Chat_Open_Event() {

		PlayMainPanelAudio();
        log.Debug("点击了聊天按钮");
		MainScript.GetAnchor.GetComponent<UIGameChatHandle>().OpenChatWindow();
	}

    public void AntiAddiction_Event()
    {
        PlayMainPanelAudio();
        log.Debug("点击了防沉迷按钮");
        MainScript.GetAnchor.GetComponent<AntiAddictionHandle>().AntiAddictionWriteInfo();
    }

    //成就
    public void OpenAchieveWindow( int index)
    {
        if (CheckBlackAndWhite())
        {
            return;
        }

        PlayMainPanelAudio();
        log.Debug("点击成就按钮");
		MainScript.GetAnchor.GetComponent<UIGameAchievementHandle>().OpenAchivementWnd();
    }

    public void OpenSchoolView( int index )
    {
        if (CheckBlackAndWhite())
        {
            return;
        }
        if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
        {
            MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
            return;
        }
        log.Debug("点击帮派按钮");
        PlayMainPanelAudio();
        MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().OpenSchoolMainWindow();
    }

    public void OpenRaidWindow(int index)
    {
        // Index 2 selects hard mode. The flag is set before any checks, so it stays set even when
        // the window does not open.
        if (index == 2)
        {
            MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().isToHard = true;
        }
        else
        {
            MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().isToHard = false;
        }
        // Every early exit clears secretPartner_onRaidTask, so a refused open does not leave the
        // secret-partner task pending.
        if (CheckBlackAndWhite())
        {
            MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().secretPartner_onRaidTask = false;
            return;
        }
        if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
        {
            MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().secretPartner_onRaidTask = false;
            MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
            return;
        }
        PlayMainPanelAudio();
        // Raids need level 35, the same threshold used for showing Top_btn_4.
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel < 35)
        {
            MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().secretPartner_onRaidTask = false;
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("35级才能开启副本！", new Vector3(0, 0, -1));
            return;
        }
        if (MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
        {
            MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().secretPartner_onRaidTask = false;
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("停止挂机才可进行[32b432]日常活动[ffffff]与[32b432]副本\n[ffffff]是否停止挂机？", "OnlineMoveSelete", false);
            return;
        }
		log.Debug("点击副本按钮");
        // A pending secret-partner raid flag is handed over to the raid handler and cleared here
        // before the raid window is requested.
        if (MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().secretPartner_onRaidTask)
        {
            MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().onSecretPartnerTask = true;
            MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().secretPartner_onRaidTask = false;
        }
        MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().OpenRaidWindowRequest();     
    }

    public void OpenMountWindow_Event()
    {
        if (CheckBlackAndWhite())
        {
            return;
        }

        MainScript.GetAnchor.GetComponent<MountHandle>().OpenMountWindow();
        // Clears the mount badge (Operate4) after asking the mount handler to open its window.
        m_MainWindow.transform.FindChild("M_BottomRight/Operate4").gameObject.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Returns true and shows a floating message while the role is on a cross-server map; callers
    /// treat true as "stop here".
    /// </summary>
    public bool CheckBlackAndWhite()
    {     
        if (MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap())
        {
            string s = "您目前处于跨服状态，暂不能进行该操作";
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(s, new Vector3(0, 0, -1));
            return true;
        }
        return false;
    }
    //开服嘉年华（打开）
    public void  BeginServe_Event()
    {
        // Requests the event data and its ranking list, then switches off the tip effect on
        // Top_btn_12.
        PlayMainPanelAudio();
        MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().SendGetBeginInfo();
        MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().SendRankingList();
        ShowNewBeginTips(false);
    }

    /// <summary>
    /// Shows or hides the anti-addiction widget and all its children. While the widget cannot be
    /// found, it starts a new copy of itself every 0.2 seconds until it can.
    /// </summary>
    public IEnumerator AntiAddiction_State(bool isShow)
    {

        if (MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/AntiAddiction") != null)
        {
            if (isShow)
            {
                MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/AntiAddiction").gameObject.SetActiveRecursively(true);
            }
            else
            {
                MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/AntiAddiction").gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(AntiAddiction_State(isShow));
        }
        
    }

    //播放主界面音效
    public void PlayMainPanelAudio()
    {
        // Shared click sound for the main panel buttons, played once and not looped.
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false,1.0f);
    }

    private void LoadDeafAsset()
    {
    }

    #region BuffState        // 先创建一个全局BUFF；显示的时候要判断是否已经显示？那样如果同时发送全局和战斗结束buff信息的话就会造成混乱的状态！
    // 战斗结束服务端发送的buff信息中没有包含纯粹的临时全局buff数据！！
    // 设置全局buff
    //局部BUFF可以每次战斗结束的时候进行清空隐藏
    public void SetGolbalBuff()
    {
		// Runs the buff display after a delay so a call made during loading does not find a
		// missing window.
		StartCoroutine(buffWaitShow());
    }

    private IEnumerator buffWaitShow()
    {
        log.Debug("主界面buffWaitShow：设置全局buff");
        // The one-second wait gives the main window and battle data time to arrive before the buff
        // slots are read.
        yield return new WaitForSeconds(1.0f);    // 防止加载顺序乱了
        if (m_MainWindow != null && m_GameSocket != null)
        {
            // Shows one icon per buff id in slots buffItem0, buffItem1 and so on, with each icon
            // read from the database buff table, then hides the remaining slots up to buffItem3.
            // Example: two buffs fill items 0 and 1 and hide items 2 and 3; an empty list hides
            // the whole Buff group.
            int[] buffList = m_GameSocket.m_battleMessage.m_BuffList;
            int buffLen = buffList.Length;
            int count = 0;
            if (buffLen > 0)
            {
                Transform buffTran = m_MainWindow.transform.FindChild("M_TopLeft/Buff");
                buffTran.gameObject.SetActive(true);
                // 先显示存在的buff；从第0个开始算
                for (int i = 0; i < buffLen; i++)
                {
                    BaseBuffTemplate buff = MainScript.GetDataBase.buff[buffList[i]];
                    buffTran.FindChild("buffItem" + i).gameObject.SetActive(true);
                    buffTran.FindChild("buffItem" + i).GetComponent<UISprite>().spriteName = buff.m_strIcon;
                    count++;
                }
                // 其他的隐藏
                for (int i = count; i < 4; i++)
                {
                    buffTran.FindChild("buffItem" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                m_MainWindow.transform.FindChild("M_TopLeft/Buff").gameObject.SetActive(false);
            }
        }
    }


    // 隐藏全局buff
    public void BuffHide()
    {
        // Hides the whole buff group; nothing happens before the window and socket are available.
        if (m_MainWindow != null && m_GameSocket != null)
        {
            m_MainWindow.transform.FindChild("M_TopLeft/Buff").gameObject.SetActive(false);
        }
    }
    #endregion

    #region 活动推送图标提示

    public void GuideBegin()
    {
        // Takes one activity-push node per call; Dequeue throws if the queue is empty, so this
        // relies on ReceiveData being triggered only after a node has been queued. A tip value of
        // 0 shows the matching highlight and any other value hides it.
        ActivePushNode node = m_GameSocket.m_MainInterfaceMessage.activePushQueue.Dequeue();
        if (node.daliyTips == 0)
        {
            StartCoroutine(DaliyGuideBegin(true));
        }
        else
        {
            StartCoroutine(DaliyGuideBegin(false));
        }
        if (node.rainTips == 0)
        {
            StartCoroutine(RainGuideBegin(true));
        }
        else
        {
            StartCoroutine(RainGuideBegin(false));
        }
    }

    /// <summary>
    /// Toggles the highlight on Top_btn_2; if the window is not ready, it restarts itself every
    /// second until it is.
    /// </summary>
    private IEnumerator DaliyGuideBegin(bool flag)
    {
        if (m_MainWindow != null)
        {
           m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_2/effect_40042").gameObject.SetActive(flag);
        }
        else
        {
            yield return new WaitForSeconds(1);
            StartCoroutine(DaliyGuideBegin(flag));
        }

    }
    /// <summary>
    /// Toggles the highlight on Top_btn_4 only for roles at level 35 or above, retrying every
    /// second until the window exists; lower-level roles are ignored.
    /// </summary>
    private IEnumerator RainGuideBegin(bool flag)
    {
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel >= 35)
        {
            if (m_MainWindow != null)
            {
                m_MainWindow.transform.FindChild("M_TopRight/MainPanel_Top_btn_4/effect_40042").gameObject.SetActive(flag);
            }
            else
            {
                yield return new WaitForSeconds(1);
                StartCoroutine(RainGuideBegin(flag));
            }
        }
    }

    #endregion


    # region //气泡整理
    // 画面右上邮件,system,event,support消息提示。
    public void SortBubble()
    {
        // Counts the visible notices among keys 1-4 and picks x offsets centred on 0 and spaced 70
        // apart: 1 gives {0}, 2 gives {-35, 35}, 3 gives {-70, 0, 70}, 4 gives {-105, -35, 35,
        // 105}. With none visible, the array is empty and nothing moves.
        log.Debug("排列气泡");
        int count = 0;
        for (int i = 1; i <= 4; i++)
        {
            GameObject bubble = bubbleDic[i];
            if (bubble.activeSelf)
            {
                count++;
            }
        }
       
        log.Debug("气泡排列  count ： " + count);
        int [] posArray = new int[count];
        switch (count)
        {
            case 1:
                posArray = new int[1];
                break;
            case 2:
                posArray = new int[]{ -35, 35};
                break;
            case 3:
                posArray = new int[] {-70,0,70};
                break;
            case 4:
                posArray = new int[] {-105 ,-35,35,105};
                break;
        }

        MainBubbleSort( count, posArray);
    }

    private void MainBubbleSort( int count , int [] bublePos)
    {
        // Walks keys 1 to bubbleDic.Count in order and gives the nth visible notice the nth offset
        // at y = -150, so notices keep their fixed order and close the gaps left by hidden ones.
        float len = 280f / (count + 1f);
        int index = 0;
        for (int i = 1; i <= bubbleDic.Count; i++)
        {
            if (bubbleDic[i].activeSelf)
            {
				
                index++;
                bubbleDic [i].transform.localPosition =new Vector3( bublePos[index-1],-150, 0);
            }
        }
    }

    #endregion

    #region public method
    //格式化数字
    public string RegularizationValue(int value)
    {
        // Shortens large numbers with the ten-thousand and hundred-million unit suffixes. Below
        // 100000 (including negatives) the number is printed as is. Larger values are divided and
        // rounded with fewer decimals as the magnitude grows: 123456 gives 12.35, 2345678 gives
        // 234.6 and 12345678 gives 1235 (ten-thousand suffix), while 123456789 gives 1.235 with
        // the hundred-million suffix.
        string mreStr = string.Empty;
        if (value < 100000)
        {
            mreStr = value.ToString();

            return mreStr;
        }
        else if (value >= 100000 && value < 1000000)
        {
            // The division is done in float before widening to double, so the rounded result
            // carries float precision.
            double strValue = System.Math.Round((double)(value / 10000.0f), 2);
            mreStr = strValue + "万";
            return mreStr;

        }
        else if (value >= 1000000 && value < 10000000)
        {
            double strValue = System.Math.Round((double)(value / 10000.0f), 1);
            mreStr = strValue + "万";
            return mreStr;
        }
        else if (value >= 10000000 && value < 100000000)
        {
            double strValue = System.Math.Round((double)(value / 10000.0f), 0);
            mreStr = strValue + "万";
            return mreStr;
        }
        else if (value >= 100000000 && value < 1000000000)
        {
            double strValue = System.Math.Round((double)(value / 100000000.0f), 3);
            mreStr = strValue + "亿";
            return mreStr;
        }
        else
        {
            double strValue = System.Math.Round((double)(value / 100000000.0f), 3);
            mreStr = strValue + "亿";
            return mreStr;
        }
    }
    #endregion
	
	/// <summary>
	/// Entry point for server push states: NewOperate starts showNewOprTips to take one queued tip,
	/// and ActivePush runs GuideBegin to take one activity node; other states are ignored.
	/// </summary>
	public void ReceiveData(ReceiveState state){
		switch( state ){
			case ReceiveState.NewOperate:{
				StartCoroutine(showNewOprTips());
				break;
			}
			case ReceiveState.ActivePush:{
				GuideBegin();
				break;
			}
		}
	}
}
