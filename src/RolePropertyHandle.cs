/*
 * Drives the character sheet window, either for the local player or for an inspected player.
 * OpenPropertyWindow loads the panel once and picks the data source by isMyself. It then fills in
 * the name, power, attributes, equipment icons, gem and refine set bonuses, the showcase model and
 * the soul panel. Tabs and sub-views are switched by moving child panels between on-screen and
 * off-screen local positions, not by deactivating them. The clothing tab builds one preview item
 * per outfit in clothesManagers and pages them three at a time. ReceiveData routes server replies
 * (buy, wear, soul, other-player info) back into these refresh methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;
using UnityEngine;

public class RolePropertyHandle : MonoBehaviour
{
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(RolePropertyHandle));


    // 窗口，可能会是自己，也可能会是别人
    private GameObject m_RolePropertyWnd;
	/// <summary>
	/// Root of the loaded role panel. While it is null, OpenPropertyWindow instantiates it again,
	/// and ClothesPanelLoadDate refuses to run.
	/// </summary>
	private GameObject m_RoleWindow;
    private GameObject m_RoleItemWindow;
    private GameObject m_RoleProperty;
    private GameObject m_RoleCharacter;

    private GameObject m_RoleOutfitWnd;
    private GameObject RoleJewel;
    private GameObject RoleOutfit;

    /// <summary>
    /// Serves as the number of equipment slots scanned by ShowEquipment, and as the count a refine
    /// tier must reach in OutfitValue before that tier counts as complete.
    /// </summary>
    private const int MAX_EQUIP_NUM = 8;
    private const int LAYER_UI = 8;
    private const int MAX_GEM_COUNT = 32; 
	private const int MAX_REFINE_VALUE = 6; 
	private const int MAX_GEM_ADD = 8;
    private const int MAX_ATTR_NUM = 15;

    /// <summary>
    /// The three left ids select the opening animations BEGIN1..BEGIN3 and the three right ids
    /// select the victory animations WIN1..WIN3. Role_Initialization_Data subtracts the first id of
    /// each group to get a button index from 0 to 2.
    /// </summary>
    private const int SHOW_LEFT_ID_1 = 18;
    private const int SHOW_LEFT_ID_2 = 19;
    private const int SHOW_LEFT_ID_3 = 20;
    private const int SHOW_RIGHT_ID_1 = 21;
    private const int SHOW_RIGHT_ID_2 = 22;
    private const int SHOW_RIGHT_ID_3 = 23;
    
    private string[] STR_GEM_LEVEL;									// 宝石级别描述
	private string[] STR_SUIT_COLOR;								// 套装颜色描述
	private string[] STR_SUIT_INFO; 								// 套装描述
    /// <summary>
    /// Both templates are filled by plain string replacement. JewelValue supplies %A as the
    /// required count, %B as the gem name and %C as the progress. OutfitValue supplies %A as the
    /// coloured tier name and %B as the progress.
    /// </summary>
    private const string STR_PROMPT1 = "镶嵌%A颗以上的%B可激活:%C"; 
	private const string STR_PROMPT2 = "所有装备精炼至%A以上可激活:%B";

    public GameObject m_RoleClothesWindow;

    private GameObject m_starColorPanel;
    private GameObject gemColorPanel;
    /// <summary>
    /// Toggled by ShowSoulInfo_Event. While false, the soul panel stays parked at x -10000.
    /// </summary>
    private bool m_bShowSoul = false;
    /// <summary>
    /// Selected opening and victory shows. They are copied from the role data when the window opens
    /// and overwritten by the show-button events.
    /// </summary>
    private int m_nBshow;
    private int m_nAshow = -1;
    /// <summary>
    /// VIP level copied from the role data. It decides which show buttons look unlocked and whether
    /// a chosen show is sent to the server.
    /// </summary>
    private int m_nVip = 0;
    public bool isMyself = true;

    public GameObject m_Show;
    public GameSocket m_GameSocket;

    /// <summary>
    /// Cache for GetGameObject, filled on first use.
    /// </summary>
    private Transform m_Transform;      // RoleItem
    private const int MAX_SOUL_LEVLE = 100;
    private const int MAX_SOUL_ITEM = 9999;
    /// <summary>
    /// Set to false once the player ticks the checkbox on the recharge prompt. From then on, a
    /// purchase short of vouchers is sent without asking again.
    /// </summary>
    private bool showMoneyRechargeTip = true;

    public enum dir
    {
        left,
        right
    };

    void Start()
    {
        // The socket is taken from MainScript, and every role, bag and equipment read in this
        // class goes through it.
        m_GameSocket = MainScript.m_GameSocket;
        // 宝石
        STR_GEM_LEVEL = new string[] { "一级", "二级", "三级", "四级", "五级", "六级", "七级", "八级" };

        // 套装
        STR_SUIT_COLOR = new string[] { "", "绿色", "蓝色", "紫色", "橙色", "金色" };
		// OutfitValue indexes both suit arrays with a suit tier minus one, so tier 1 selects the
		// empty first entry and tier 6 the last.
		STR_SUIT_INFO = new string[] { "", "装备全绿", "装备全蓝", "装备全紫", "装备全橙", "装备全金" };
    }

    /// <summary>
    /// True when the last soul upgrade reply reported success. UpdateSoulInfo then resets the
    /// amount input to 0 instead of the full held count.
    /// </summary>
    private bool m_bUpdated = false;

    List<GameObject> clothesAll;
    /// <summary>
    /// Mouse position recorded at a press on a drag surface. Vector3.zero means no press is
    /// recorded, so Update ignores button releases until a new press happens.
    /// </summary>
    Vector3 m_clothDragDown;

    //初始化时装功能

    //当前穿的时装 
    public int CLOTHES_MAX = 5;						//时装数量
    public int wearClothId;							//穿着的时装 
    Dictionary<int, ClothInfo> clothesManagers;		//时装信息
    List<int> ClothesList;							//记录当前条件下显示面板中的时装		
    int clothePag;									//记录面板展示时装页数
    Transform ClothesPanel;							//时装展示面板	
    Transform LeftVaul;								//左侧资源框
    ClothesInfo clothesInfo;
    /// <summary>
    /// A null value means the preview items must be built. OpenPropertyWindow sets it to null
    /// whenever it loads a fresh panel, and UpdateClothes fills it keyed by clothes id.
    /// </summary>
    Dictionary<int, GameObject> clothesItems = null;//创建的时装 

    //展示方式
    public struct ClothInfo
    {
        public int clothesId;
        public byte state;//0代表未拥有 1代表为拥有 2代表正使用
    }

    /// <summary>
    /// Current filter of the clothes panel. ClothesBuyHandle re-runs the layout only when the
    /// filter is DONHAVE.
    /// </summary>
    ClothShowType clothShow;
    /// <summary>
    /// Set by ClothesButtonHandle before any confirmation is shown, because SendBuyClothesFunction
    /// is invoked by name from the prompt window and takes no arguments.
    /// </summary>
    int buyClothId;

    //-------------------------------
    void clothDragDown()
    {
        log.Debug("按下");
        m_clothDragDown = Input.mousePosition;
    }

    void m_clothDragUp()
    {
        // A horizontal movement of more than 100 pixels counts as a swipe. A rightward move
        // (positive difference) pages back, a leftward move pages forward, and anything shorter is
        // ignored.
        Vector3 mouseUp = Input.mousePosition;
        if (mouseUp.x - m_clothDragDown.x > 100)
        {
            log.Debug("向右拖动");
            StartCoroutine(dragHandle(dir.right));
        }
        else if (mouseUp.x - m_clothDragDown.x < -100)
        {
            log.Debug("向左拖动");
            StartCoroutine(dragHandle(dir.left));
        }
        // Restores the sentinel so that a later release without a new press on a drag surface does
        // nothing.
        m_clothDragDown = Vector3.zero;
    }

    /// <summary>
    /// Prevents overlapping page tweens. dragHandle sets it for the duration of a page change.
    /// </summary>
    bool isDraging = false;

    void Update()
    {
        // A swipe starts only when NGUI's last raycast hit an object tagged clothDrag.
        if (Input.GetMouseButtonDown(0) && UICamera.lastHit.transform != null && UICamera.lastHit.transform.tag == "clothDrag")
        {
            clothDragDown();
        }
        if (Input.GetMouseButtonUp(0) && m_clothDragDown != Vector3.zero)
        {
            m_clothDragUp();
        }
    }

    GameObject GetGameObject(string childName)
    {
        // The RoleItem transform under the anchor is looked up once and then reused. A missing
        // child makes the .gameObject access fail, because FindChild yields null.
        if (m_Transform == null)
        {
            m_Transform = MainScript.GetAnchor.transform.FindChild("RoleItem");
        }
        return m_Transform.FindChild(childName).gameObject;
    }
    //---------------------------------

    /// <summary>
    /// 打开人物属性UI
    /// </summary>
    public void OpenPropertyWindow(bool isMySlef)
    {
        // Inspecting another player requires a received other-player record, and the call silently
        // returns without one. A role id of 0 shows a floating offline tip instead of opening the
        // window.
        if (!isMySlef)
        {
            if (this.m_GameSocket.m_roleMessage != null && this.m_GameSocket.m_roleMessage.otherPlayerInfo != null && this.m_GameSocket.m_roleMessage.otherPlayerInfo.otherPlayer != null)
            {
                int playerId = m_GameSocket.m_roleMessage.otherPlayerInfo.otherPlayer.nRoleID;
                if (playerId == 0)
                {
					MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("该玩家不在线!", new Vector3(0f, 0f, -1f));
                    return;
                }
            }
            else
                return;
        }
        isMyself = isMySlef;

        m_bShowSoul = false;
        m_bUpdated = false;

        // The panel is instantiated only on the first open after a close. Clearing clothesItems
        // forces UpdateClothes to rebuild the preview items inside the new panel rather than reuse
        // references into the destroyed one.
        if (m_RoleWindow == null)
        {
			m_RoleWindow = LoadResources.GetResourceObject("Windows/RoleItem/RolePanel", MainScript.GetAnchor.transform);
             
            clothesItems = null;
        }

		m_RoleItemWindow = m_RoleWindow.transform.FindChild("RoleItem").gameObject;
		m_RoleOutfitWnd = m_RoleWindow.transform.FindChild("RoleOutfit").gameObject;

        // Another player's sheet hides the rank button and is registered through the other-detail
        // path. The local player's sheet becomes the current open UI instead.
        if (!isMySlef)
        {
            Transform rankBtn = m_RoleItemWindow.transform.FindChild("RoleBackground/RankButton");
            if (rankBtn != null)
            {
                rankBtn.gameObject.SetActive(false);
            }

			MainScript.OpenOtherDetailView(m_RoleWindow);
        }
        else
        {
			MainScript.SetCurOpenUI(m_RoleWindow);
        }

		// These lookups must run before Role_Initialization_Data, which reads m_RoleCharacter for
		// the show buttons, and before Role_Ui_Event, which repositions all these panels.
		m_RoleProperty = m_RoleItemWindow.transform.FindChild("RoleProperty").gameObject;
		m_RoleCharacter = m_RoleItemWindow.transform.FindChild("RoleAction").gameObject;
        RoleJewel = m_RoleOutfitWnd.transform.FindChild("RoleJewelBox").gameObject;
        RoleOutfit = m_RoleOutfitWnd.transform.FindChild("RoleOutfitBox").gameObject;

        m_RoleClothesWindow = m_RoleItemWindow.transform.FindChild("RoleClothes").gameObject;

        // The order matters: data and attribute texts first, then the showcase model, then the
        // default character tab, and finally the soul button and panel state.
        Role_Initialization_Data();
        ShowStartAndWin();
        Role_Ui_Event();

        //修改按钮状态
        SetSoulBtn();
        UpdateSoulInfo();
    }
    
    /// <summary>
    /// 武魂 输入
    /// </summary>
    public void SoulInput_Event(string inputString)
    {
        // The held count of item 50076 is both the fallback when parsing fails and the upper
        // bound. For example, holding 30: input "50" becomes 30, "-5" becomes 0, and "abc" keeps
        // 30.
        int temNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50076);
        int givNum = temNum;

        try
        {
            givNum = int.Parse(inputString);
        }
        catch(Exception e)
        {
            log.Debug("string to int exception:" + e);
        }

        log.Debug("input string:" + inputString + " num:" + givNum);

        if (givNum < 0)
        {
            givNum = 0;
        }
        else if (givNum > temNum)
        {
            givNum = temNum;
        }

        // Writes the clamped value back, so the field never keeps an out-of-range amount.
        if (m_RoleItemWindow)
        {
            Transform RoleSoul = m_RoleItemWindow.transform.FindChild("RoleAction/RoleSoul/Panel");
	
            RoleSoul.FindChild("InputPanel").GetComponent<UIInput>().text = givNum.ToString();
        }
    }

    #region 武魂

    /// <summary>
    /// 根据条件设置武魂按钮状态
    /// </summary>
    private void SetSoulBtn()
    {
        if (m_RoleCharacter == null)
        {
            return;
        }
        // The level read here is always the local player's, whichever sheet is open. Below 35, the
        // button, effect and label are hidden. At 35 or above, this method changes nothing, so
        // their visibility is whatever the panel already has.
        int r_level = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
        if (r_level < 35)
        {
            Transform btn = m_RoleCharacter.transform.FindChild("RoleSoul/Btn");
            if (btn != null)
            {
                btn.gameObject.SetActive(false);
            }
            Transform effect = m_RoleCharacter.transform.FindChild("RoleSoul/effect_40042");
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }
            Transform label = m_RoleCharacter.transform.FindChild("RoleSoul/Label");
            if (label != null)
            {
                label.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    /// <summary>
    /// 更新信息
    /// </summary>
    public void UpdatePropertyInfo()
    {
        // Refreshes in order: experience and level, equipment icons, the refine distribution, then
        // the gem and refine set panels. Each of the last two returns a tier that picks the look
        // of its button.
        UpdateExpAndLevel();

        ShowEquipment();

        // 统计精炼等级
		EquipInitNode equip_node = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		// tempEquip[k] counts equipped items whose refine level is k+1, and every level above 5 is
		// counted at index 5. For example, levels 3, 3 and 7 give {0,0,2,0,0,1}. Levels of 0 or
		// below are not counted.
		int[] tempEquip = new int[6];
        for (int i = 0; i < 6; i++)
        {
            tempEquip[i] = 0;
        }

        // The local player's equipment comes from the strengthen message and is read up to sLen
        // entries. Another player's comes from the received equipment list, skipping null entries.
        if (isMyself)
        {
            for (int i = 0; i < equip_node.sLen; i++)
            {
                int equip_refns = equip_node.equipList[i].sRelv;
                int refns = (equip_refns > 5 ? 6 : equip_refns);
                if (refns > 0 && refns <= 6)
                {
                    tempEquip[refns - 1]++;
                }
            }
        }
        else if (m_GameSocket.m_roleMessage != null && m_GameSocket.m_roleMessage.otherPlayerInfo != null)
        {
            var equips = m_GameSocket.m_roleMessage.otherPlayerInfo.equipList.ToArray();
            if (equips != null)
            {
                for (int i = 0; i < equips.Length; i++)
                {
                    if (equips[i] != null)
                    {
                        int equip_refns = equips[i].sRelv;
                        int refns = (equip_refns > 5 ? 6 : equip_refns);
                        if (refns > 0 && refns <= 6)
                        {
                            tempEquip[refns - 1]++;
                        }
                    }
                }
            }
        }

        // 宝石
        int buoy = JewelValue();
		GemEffect(buoy);

        // 精炼
        int level = OutfitValue(tempEquip);
        StarEffect(level);
    }

    void UpdateExpAndLevel()
    {
        if (m_RoleItemWindow == null)
        {
            return;
        }
        // The -1 defaults survive when no role data is found. The bar then shows "-1/-1" with
        // ratio 1, and the level label is written only while it is active.
        int curExp = -1;
        int maxExp = -1;
        int curLevel = -1;

        if (isMyself)
        {
            curExp = m_GameSocket.m_roleMessage.m_roleInfoNode.nExp;
            maxExp = m_GameSocket.m_roleMessage.m_roleInfoNode.nMaxExp;
            curLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;

        }
        else if (m_GameSocket.m_roleMessage != null && m_GameSocket.m_roleMessage.otherPlayerInfo != null)
        {
            RoleInfoNode otherRole = null;
            otherRole = m_GameSocket.m_roleMessage.otherPlayerInfo.otherPlayer;
            if (otherRole != null)
            {
                curExp = otherRole.nExp;
                maxExp = otherRole.nMaxExp;
                curLevel = otherRole.sLevel;
            }

        }

        Transform expBar = m_RoleItemWindow.transform.FindChild("RoleAction/ExpBar");
        // The slider takes the plain ratio of current to maximum experience. For example, 450 of
        // 1000 gives 0.45.
        expBar.GetComponent<UISlider>().sliderValue = (float)curExp / (float)maxExp;
        expBar.FindChild("Label").GetComponent<UILabel>().text = curExp + "/" + maxExp;


        Transform levelLabel = m_RoleItemWindow.transform.FindChild("RoleAction/RoleLevel");
        if (levelLabel != null && levelLabel.gameObject.activeSelf)
        {
            levelLabel.GetComponent<UILabel>().text = "Lv." + curLevel;
        }
    }

    #region Role_Ui_Event

    /// <summary>
    /// 初始化界面事件
    /// </summary>
    public void Role_Ui_Event()
    {
        // Opens on the character view. The item window sits at z -1 with the character panel in
        // place, while the property and outfit panels are moved 3000 up out of view.
        m_RoleItemWindow.transform.localPosition = new Vector3(0f, 0f, -1f);
        m_RoleCharacter.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_RoleProperty.transform.localPosition = new Vector3(0f, 3000f, 0f);
        m_RoleOutfitWnd.transform.localPosition = new Vector3(0f, 3000f, 0f);
        RoleButtonColor(1);
    }
    #endregion

    #region RoleButtonColor

    /// <summary>
    /// 按钮变色
    /// </summary>
    public void RoleButtonColor(int index)
    {
        // Index 1 highlights the character tab, 2 the property tab and 3 the clothes tab. The
        // selected tab gets sprite mbtnbg_01 and a yellow label, the others mbtnbg_02 and grey,
        // and any other index leaves all buttons unchanged.
        if (m_RoleItemWindow == null)
        {
            return;
        }
        Transform natureBtn = m_RoleItemWindow.transform.FindChild("RoleBackground/NatureButton");
        Transform fightBtn = m_RoleItemWindow.transform.FindChild("RoleBackground/CharacterButton");
		UILabel propertyLabel =  natureBtn.FindChild("Label").GetComponent<UILabel>();
		UISprite propertySprite =  natureBtn.FindChild("Background").GetComponent<UISprite>();
		UILabel characterLabel =  fightBtn.FindChild("Label").GetComponent<UILabel>();
		UISprite characterSprite =  fightBtn.FindChild("Background").GetComponent<UISprite>();
        
        Transform clothesBtn = m_RoleItemWindow.transform.FindChild("RoleBackground/RoleClothesButton");

        switch (index)
        {
            case 2:
                propertyLabel.color = GameColor.BTN_YELLOW;
                characterLabel.color = GameColor.BTN_GRAY;
                propertySprite.spriteName = "mbtnbg_01";
                characterSprite.spriteName = "mbtnbg_02";
        

                clothesBtn.GetComponentInChildren<UISprite>().spriteName = "mbtnbg_02";
                clothesBtn.GetComponentInChildren<UILabel>().color = GameColor.BTN_GRAY;
                break;

            case 1:
                propertyLabel.color = GameColor.BTN_GRAY;
                characterLabel.color = GameColor.BTN_YELLOW;
                propertySprite.spriteName = "mbtnbg_02";
                characterSprite.spriteName = "mbtnbg_01";
    
                clothesBtn.GetComponentInChildren<UISprite>().spriteName = "mbtnbg_02";
                clothesBtn.GetComponentInChildren<UILabel>().color = GameColor.BTN_GRAY;
                break;
            case 3:
                propertyLabel.color = GameColor.BTN_GRAY;
                characterLabel.color = GameColor.BTN_GRAY;
                propertySprite.spriteName = "mbtnbg_02";
                characterSprite.spriteName = "mbtnbg_02";
          
                clothesBtn.GetComponentInChildren<UISprite>().spriteName = "mbtnbg_01";
                clothesBtn.GetComponentInChildren<UILabel>().color = GameColor.BTN_YELLOW;
                
                break;


        }
    }
    #endregion

    /// <summary>
    /// 角色
    /// </summary>
    public void Role_Character_Event(int nIndex)
    {
        // Shows the character panel at the origin and parks the property and clothes panels 3000
        // up. Panels are hidden by offset only, so they stay active and keep their contents.
        m_RoleCharacter.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_RoleProperty.transform.localPosition = new Vector3(0f, 3000f, 0f);
        m_RoleClothesWindow.transform.localPosition = new Vector3(0f, 3000f, 0f);
        RoleButtonColor(1);
    }

    /// <summary>
    /// 属性
    /// </summary>
    public void Role_Property_Event(int nIndex)
    {
        m_RoleCharacter.transform.localPosition = new Vector3(0f, 3000f, 0f);
        m_RoleProperty.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_RoleClothesWindow.transform.localPosition = new Vector3(0f, 3000f, 0f);
        RoleButtonColor(2);
    }

    #region 时装功能	
    /// <summary>
    /// 时装界面
    /// </summary>
    public void Role_Clothes_Event(int nIndex)
    {
        // Opening the clothes tab also reloads the clothes layout, currency and labels each time.
        m_RoleCharacter.transform.localPosition = new Vector3(0f, 3000f, 0f);
        m_RoleProperty.transform.localPosition = new Vector3(0f, 3000f, 0f);
        m_RoleClothesWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
        RoleButtonColor(3);
        ClothesPanelLoadDate();
    }
    public void UseClothRoll()
    {
        // Opens the role window through the main interface first, so the panel exists before
        // switching to the clothes tab.
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Role_Event();
        Role_Clothes_Event(0);
    }

    /// <summary>
    /// 从服务器读取时装面板数据
    /// </summary>
    public void ClothesPanelLoadDate()
    {
        // After the refresh, the first filter checkbox is ticked and the mode is set to All. This
        // matches the ChangeAll layout that UpdateClothes has just applied.
        if (m_RoleWindow == null)
        {
            log.Error("还没加载完成");
            return;
        }
        UpdateClothes();
        m_RoleClothesWindow.transform.FindChild("LeftButton/Checkbox0").GetComponent<UICheckbox>().isChecked = true;
        clothShow = ClothShowType.All;
    }

    //记录当前时装使用情况
    /// <summary>
    /// 生成服装信息
    /// </summary>
    public void GetClothesDate(int job)
    {
        //返回服装信息 数据ok
        clothesInfo = m_GameSocket.m_roleMessage.clothesInfo;
        // The worn id is kept in wearClothId for ClothesWearHandle and is also compared against
        // each generated id below to mark state 2.
        int tempWearId = m_GameSocket.m_roleMessage.clothesInfo.wearId;
        wearClothId = tempWearId;
        //建立服装管理器
        clothesManagers = new Dictionary<int, ClothInfo>();
        for (int i = 0; i < CLOTHES_MAX; i++)
        {
            // Ids are built by text concatenation of the job, "00" and the slot number. For
            // example, job 3 with CLOTHES_MAX 5 gives 3001 to 3005. Each id gets state 2 if worn,
            // 1 if it is in the owned list, and 0 otherwise.
            int clothesId = int.Parse(job + "00" + (i + 1));
			
            ClothInfo tempClothInfo;
            tempClothInfo.clothesId = clothesId;
            if (clothesId == tempWearId)
            {
                tempClothInfo.state = 2;
            }
            else if (clothesInfo.clothesList.Contains(clothesId))
            {
                tempClothInfo.state = 1;
            }
            else
            {
                tempClothInfo.state = 0;
            }
            clothesManagers.Add(clothesId, tempClothInfo);
        }
    }

    //读取时装面板 创建时装

    /// <summary>
    /// 初始化时装界面
    /// </summary>
    public void UpdateClothes()
    {
        // Preview items are built only while clothesItems is null. Later calls reuse them and only
        // redo the layout, labels and currency.
        if (clothesItems == null)
        {
            int rolejob = m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession;
            GetClothesDate(rolejob);
            ClothesPanel = m_RoleClothesWindow.transform.FindChild("Clothes/ClothesPanel");
            LeftVaul = m_RoleClothesWindow.transform.FindChild("LeftVaul");
            GameObject clothesItem = ClothesPanel.FindChild("ClothesItem").gameObject;
            clothesAll = new List<GameObject>();
            clothesItems = new Dictionary<int, GameObject>();
            foreach (int key in clothesManagers.Keys)
            {
                log.Debug("+++++++++++key:" + key);

                ClothInfo tempClothesInfo = clothesManagers[key];
                // Each item is a copy of the ClothesItem template placed under ClothesPanel and
                // named after its clothes id. Its model comes from the clothes table and is loaded
                // at a fixed offset, scale 430, and turned 180 degrees.
                GameObject tempClothesItem = ((GameObject)Instantiate(clothesItem));
                int clothesId = tempClothesInfo.clothesId;
                tempClothesItem.name = "ClothesItem" + clothesId;
                tempClothesItem.transform.parent = ClothesPanel;
                BaseClothesTemplate baseClothInfo = MainScript.GetDataBase.clothes[key];
                //创建时装
                string modelPath = "Model/" + baseClothInfo.m_model;
                GameObject clothes = LoadResources.GetResourceObject(modelPath, tempClothesItem.transform.FindChild("ClothesRole"), new Vector3(15, -30, -100), new Vector3(430, 430, 430), new Vector3(0, 180, 0));
                clothes.name = "model";

                //穿戴的武器 
                if (clothes != null)
                {
                    int nWeaponID = m_GameSocket.m_roleMessage.m_roleInfoNode.nWeaponID;
                    // The preview carries the local player's current weapon. The model and its
                    // direct children move to layer 8 so the UI camera draws them; deeper
                    // descendants keep their own layer.
                    GameRoleInfoHandle.LoadWeapon(rolejob, nWeaponID, clothes, LAYER_UI);

                    clothes.transform.gameObject.layer = LAYER_UI;
                    for (int j = 0; j < clothes.transform.childCount; j++)
                    {
                        clothes.transform.GetChild(j).gameObject.layer = LAYER_UI;
                    }

                }

                tempClothesItem.transform.localScale = new Vector3(1, 1, 1);
                // New items start parked at x 3000, out of view, until a filter lays them out.
                tempClothesItem.transform.localPosition = new Vector3(3000, 0, 0);
                // Storing the clothes id as the button index makes ClothesButtonHandle receive
                // that id when the button is clicked.
                tempClothesItem.transform.FindChild("Component/Button").GetComponent<UIGameButtonMessage>().index = clothesId;
                clothesItems.Add(clothesId, tempClothesItem);
            }


        }
            // These run on every call, whether or not the items were just built.
            ChangeAll();
            UpdateClothAllInfo();
        
            UpdateResVaul();
		
    
   
    }

    /// <summary>
    ///更新左侧时装信息 
    /// </summary>
    public void UpdateClothAllInfo()
    {
        // Counts outfits in state 1 or 2. The collected number shown is this count minus one; for
        // example, 5 owned or worn outfits show 4.
        int chuanYiCount = 0;
        foreach (int clothesId in clothesManagers.Keys)
        {
            ClothInfo tempClothInfo = clothesManagers[clothesId];
            if (tempClothInfo.state != 0)
            {
                chuanYiCount++;
            }
            UpdateClothInfo(clothesItems[tempClothInfo.clothesId].transform, tempClothInfo.clothesId);
        }
        int collectNum = chuanYiCount - 1;
        LeftVaul.Find("Label").GetComponent<UILabel>().text = "已收集套数：[ffe600]" + collectNum;

        string Str = string.Empty;
        // Shows a window of three reward tiers, starting at tier 1 while the collected number is 2
        // or less, otherwise at the collected number minus 1. For example, collected 4 gives
        // startNum 2 and tiers 3, 4 and 5 with bonuses 30, 40 and 50. Tiers 3 and 4 are white
        // because i is below 4, and tier 5 is grey.
        int startNum;
        if (collectNum <= 2)
        {
            startNum = 0;
        }
        else
        {
            startNum = collectNum - 2;
        }
        for (int i = startNum; i < startNum + 3; i++)
        {
            if (i < collectNum)
            {
                Str += "[ffffff]集" + (i + 1) + "套全属性+" + ((i + 1) * 10) + "\n";
            }
            else
            {
                Str += "[969696]集" + (i + 1) + "套全属性+" + ((i + 1) * 10) + "\n";
            }
        }
        LeftVaul.Find("leftVaulRew").GetComponent<UILabel>().text = Str;
    }

    /// <summary>
    ///时装界面展示 
    /// </summary>
    public void ShowJiantou()
    {
        // The page count is (ClothesList.Count - 1) / 3 + 1 with integer division: 7 items give 3
        // pages, and an empty list gives 1. The left arrow hides on page 1 and the right arrow
        // hides on the last page.
        if (ClothesPanel == null)
        {
            return;
        }
        if (clothePag == 1)
        {
            m_RoleClothesWindow.transform.FindChild("jiantou/JiantouLeft").active = false;
        }
        else
        {
            m_RoleClothesWindow.transform.FindChild("jiantou/JiantouLeft").active = true;
        }
        if (clothePag == (ClothesList.Count - 1) / 3 + 1)
        {
            m_RoleClothesWindow.transform.FindChild("jiantou/JiantouRight").active = false;
        }
        else
        {
            m_RoleClothesWindow.transform.FindChild("jiantou/JiantouRight").active = true;
        }
    }

    /// <summary>
    /// 更新时装面板显示单个时装内容 
    /// </summary>
    public void UpdateClothInfo(Transform clothesItem, int clothId)
    {
        // The button depends on the state. State 0 shows buy on btn_01, and state 1 shows use on
        // btn_01. State 2 shows use on btn_02 with its collider off and the in-use label shown, so
        // the worn outfit cannot be clicked.
        ClothInfo clothInfo = clothesManagers[clothId];
        Transform component = clothesItem.FindChild("Component");
        Transform clothButton = component.FindChild("Button");
        BaseClothesTemplate clothTemplete = MainScript.GetDataBase.clothes[clothId];
        int state = clothInfo.state;

        component.FindChild("ClothName").GetComponent<UILabel>().text = clothTemplete.m_name;
        log.Warn("clothId" + clothId + "state" + state);

        switch (state)
        {
            case 0:
                clothButton.FindChild("Background").GetComponent<UISprite>().spriteName = "btn_01";
                clothButton.FindChild("Label").GetComponent<UILabel>().text = "购买";
                component.FindChild("IsUseLabel").active = false;
                clothButton.GetComponent<BoxCollider>().enabled = true;
                break;
            case 1:
                clothButton.FindChild("Background").GetComponent<UISprite>().spriteName = "btn_01";
                clothButton.FindChild("Label").GetComponent<UILabel>().text = "使用";
                component.FindChild("IsUseLabel").active = false;
                clothButton.GetComponent<BoxCollider>().enabled = true;
                break;
            case 2:
                clothButton.FindChild("Background").GetComponent<UISprite>().spriteName = "btn_02";
                clothButton.FindChild("Label").GetComponent<UILabel>().text = "使用";
                clothButton.GetComponent<BoxCollider>().enabled = false;
                component.FindChild("IsUseLabel").active = true;
                break;
            default:
                break;
        }

        int vip = clothTemplete.m_vip;
        Transform vipLogo = component.FindChild("VipLogo");
        if (state == 0)
        {
            // The price is the second number parsed from m_buyprops. The VIP logo sprite is subs_0
            // followed by the VIP level, so VIP 3 gives subs_03. When m_buy is 1, the currency
            // icon switches to icn_clothing.
            int[] tempPrice = ConversionState.StringToConIntGround(clothTemplete.m_buyprops);
            vipLogo.active = true;
            component.FindChild("VipLogo").GetComponent<UISprite>().spriteName = "subs_0" + vip;
            component.FindChild("price").active = true;
            component.FindChild("price/Label").GetComponent<UILabel>().text = tempPrice[1].ToString();
            if (clothTemplete.m_buy == 1)
            {
                component.FindChild("price/Sprite (icn_gold)").GetComponent<UISprite>().spriteName = "icn_clothing";
            }
        }
        else
        {
            vipLogo.active = false;
            component.FindChild("VipLogo").GetComponent<UISprite>().spriteName = "subs_0" + vip;
            component.FindChild("price").active = false;
        }
        // The recommend mark is changed only for items with m_prior 1: it shows while the outfit
        // is unowned and hides once it is owned.
        if (clothTemplete.m_prior == 1)
        {
            if (state == 0)
            {
                component.FindChild("recommend").active = true;
            }
            else
            {
                component.FindChild("recommend").active = false;
            }

        }

    }

    /// <summary>
    /// 底部时装按钮
    /// </summary>
    public void ClotheChangeButton(int index)
    {
        // Filter buttons: 0 lays out all outfits with recommended ones first, 1 lays out owned
        // ones, 2 lays out unowned ones, and any other index does nothing.
        switch (index)
        {
            case 0:
                ChangeAll();

                break;
            case 1:
                ChangeIsHave();

                break;
            case 2:
                ChangeDonHave();

                break;
            default:
                break;
        }
    }

    /// <summary>
    ///推荐 
    /// </summary>
    public void ChangeAll()
    {
        // Uses two passes so that recommended unowned outfits (m_prior 1 and state 0) come first
        // and all others follow. The two conditions are complements, so each outfit appears
        // exactly once. Slot y sits at x = y * 267, and the panel shifts 800 per page of three.
        ClothesList = new List<int>();
        clothePag = 1;
        int y = 0;
        ClothesPanel.transform.localPosition = Vector3.zero;
        foreach (int clothesId in clothesManagers.Keys)
        {
            ClothInfo tempClothInfo = clothesManagers[clothesId];
            int tempClothId = tempClothInfo.clothesId;
            BaseClothesTemplate clothTemplete = MainScript.GetDataBase.clothes[tempClothId];
            if (clothTemplete.m_prior == 1 && tempClothInfo.state == 0)
            {
                ClothesList.Add(tempClothId);
                GameObject clothesItem = clothesItems[tempClothId] as GameObject;
                clothesItem.transform.localPosition = new Vector3(y * 267, 0, 0);
                // Every laid-out model is hidden first, and ShowNowClothes then reveals only the
                // current page.
                hideModel(clothesItem);
                y++;
            }
        }
        foreach (int clothesId in clothesManagers.Keys)
        {
            ClothInfo tempClothInfo = clothesManagers[clothesId];
            int tempClothId = tempClothInfo.clothesId;
            BaseClothesTemplate clothTemplete = MainScript.GetDataBase.clothes[tempClothId];
            if (clothTemplete.m_prior != 1 || tempClothInfo.state != 0)
            {
                ClothesList.Add(tempClothId);
                GameObject clothesItem = clothesItems[tempClothId] as GameObject;
                clothesItem.transform.localPosition = new Vector3(y * 267, 0, 0);
                hideModel(clothesItem);
                y++;
            }
        }
        ShowNowClothes();
        clothShow = ClothShowType.All;
        ShowJiantou();
    }

    /// <summary>
    ///已拥有 
    /// </summary>
    public void ChangeIsHave()
    {
        // Lists only owned or worn outfits and parks unowned ones at x 3000. The page holding the
        // worn outfit becomes current: for example, a worn outfit in slot 4 gives page 4 / 3 + 1 =
        // 2 and a panel x of -800.
        ClothesList = new List<int>();
        clothePag = 1;
        int y = 0;
        ClothesPanel.transform.localPosition = Vector3.zero;
        foreach (int clothesId in clothesManagers.Keys)
        {
            ClothInfo tempClothInfo = clothesManagers[clothesId];
            int tempClothId = tempClothInfo.clothesId;
            if( tempClothInfo.state != 0)
            {
                ClothesList.Add(tempClothId);
                GameObject clothesItem = clothesItems[tempClothId] as GameObject;
                clothesItem.transform.localPosition = new Vector3(y * 267, 0, 0);
                hideModel(clothesItem);
                if (tempClothInfo.state == 2)
                {
                    clothePag = y / 3 + 1;
                }
                y++;
            }
            else
            {
                GameObject clothesItem = clothesItems[tempClothId] as GameObject;
                clothesItem.transform.localPosition = new Vector3(3000, 0, 0);
            }
        }
        ClothesPanel.transform.localPosition = new Vector3((-800) * (clothePag-1), 0, 0);
        ShowNowClothes();
        clothShow = ClothShowType.ISHAVE;
        ShowJiantou();
    }

    /// <summary>
    /// 未拥有 
    /// </summary>
    public void ChangeDonHave()
    {
        // Lists only unowned outfits, recommended ones first, and parks owned ones at x 3000. The
        // view always starts on page 1.
        ClothesList = new List<int>();
        clothePag = 1;
        int y = 0;
        ClothesPanel.transform.localPosition = Vector3.zero;
        foreach (int clothesId in clothesManagers.Keys)
        {
            ClothInfo tempClothInfo = clothesManagers[clothesId];
            int tempClothId = tempClothInfo.clothesId;
            BaseClothesTemplate clothTemplete = MainScript.GetDataBase.clothes[tempClothId];
            if (clothTemplete.m_prior == 1)
            {
                if (tempClothInfo.state == 0)
                {
                    ClothesList.Add(tempClothId);
                    GameObject clothesItem = clothesItems[tempClothId] as GameObject;
                    clothesItem.transform.localPosition = new Vector3(y * 267, 0, 0);
                    hideModel(clothesItem);
                    y++;
                }
                else
                {
                    GameObject clothesItem = clothesItems[tempClothId] as GameObject;
                    clothesItem.transform.localPosition = new Vector3(3000, 0, 0);
                }
            }
        }
        foreach (int clothesId in clothesManagers.Keys)
        {
            ClothInfo tempClothInfo = clothesManagers[clothesId];
            int tempClothId = tempClothInfo.clothesId;
            BaseClothesTemplate clothTemplete = MainScript.GetDataBase.clothes[tempClothId];
            if (clothTemplete.m_prior != 1)
            {
                if (tempClothInfo.state == 0)
                {
                    ClothesList.Add(tempClothId);
                    GameObject clothesItem = clothesItems[tempClothId] as GameObject;
                    clothesItem.transform.localPosition = new Vector3(y * 267, 0, 0);
                    hideModel(clothesItem);
                    y++;
                }
                else
                {
                    GameObject clothesItem = clothesItems[tempClothId] as GameObject;
                    clothesItem.transform.localPosition = new Vector3(3000, 0, 0);
                }
            }
        }
        ShowNowClothes();
        clothShow = ClothShowType.DONHAVE;
        ShowJiantou();
    }

    //显示时装界面展示的时装
    public void ShowNowClothes()
    {
        // Page p shows list entries (p - 1) * 3 to (p - 1) * 3 + 2 and stops at the end of the
        // list. For example, page 2 of a 5-item list shows entries 3 and 4.
        ShowJiantou();
        for (int i = 0; i < 3; i++)
        {
            int index = (clothePag - 1) * 3 + i;
            if (index >= ClothesList.Count)
            {
                break;
            }
            ShowModel(clothesItems[ClothesList[index]] as GameObject, i + 1);
        }
    }

    /// <summary>
    /// Disables the three filter checkboxes for 1.2 seconds, which outlasts the 0.6-second page
    /// tween, so a filter change cannot re-lay out the panel mid-swipe.
    /// </summary>
    IEnumerator ClotheButtonCollider()
    {
        ClotheButtonColliderHandle(false);
        yield return new WaitForSeconds(1.2f);
        ClotheButtonColliderHandle(true);
    }

    /// <summary>
    /// Does nothing without the clothes window or its LeftButton group. Otherwise it sets the
    /// colliders of Checkbox0 to Checkbox2.
    /// </summary>
    public void ClotheButtonColliderHandle(bool flag)
    {
        if(m_RoleClothesWindow == null)
        {
            return;
        }
        Transform leftButtonParent = m_RoleClothesWindow.transform.FindChild("LeftButton");
        if (leftButtonParent == null)
        {
            return;
        }
        for (int i = 0; i < 3; i++)
        {
            leftButtonParent.FindChild("Checkbox" + i).GetComponent<BoxCollider>().enabled = flag;
        }
    }

    //动画播放完毕之后才可以再次使用
    IEnumerator dragHandle(dir drag)
    {
        // A swipe arriving while another runs is dropped. Otherwise the checkbox lock starts even
        // if no page change follows.
        if (isDraging)
        {
            yield break;
        }
        StartCoroutine(ClotheButtonCollider());
        float durationTime = 0.6f;
        if (drag == dir.left)
        {
            // Pages forward only while entries remain past the current page. For example, 7 items
            // on page 2 satisfy 7 > 6, so page 3 follows. The tween component is destroyed 0.1
            // seconds after the tween ends.
            if (ClothesList.Count > clothePag * 3)
            {
                isDraging = true;
                Vector3 pos = ClothesPanel.transform.localPosition;
                TweenPosition tp = ClothesPanel.gameObject.AddComponent<TweenPosition>();
                tp.method = UITweener.Method.EaseInOut;
                tp.from = pos;
                tp.to = new Vector3(-800, 0, 0);
                tp.duration = durationTime;
                tp.Play(true);
                Destroy(tp, durationTime + 0.1f);
                // The leaving page's models are hidden before clothePag changes, because the index
                // is computed from the current page.
                for (int i = 0; i < 3; i++)
                {
                    int index = (clothePag - 1) * 3 + i;
                    if (index >= ClothesList.Count)
                    {
                        continue;
                    }
                    hideModel(clothesItems[ClothesList[index]] as GameObject);
                }
                clothePag++;

                // Waits for the tween to finish, then reveals the new page and releases the guard.
                yield return new WaitForSeconds(durationTime);
                ShowNowClothes();
                isDraging = false;
            }
        }
        else
        {

            // Pages back only from page 2 onward. This tween runs 0.7 seconds, and its component
            // is destroyed after 1.1 seconds.
            if (clothePag > 1)
            {
                isDraging = true;
                Vector3 pos = ClothesPanel.transform.localPosition;
                TweenPosition tp = ClothesPanel.gameObject.AddComponent<TweenPosition>();
                tp.method = UITweener.Method.EaseInOut;
                tp.from = pos;
                tp.to = new Vector3(0, 0, 0);
                tp.duration = durationTime + 0.1f;
                tp.Play(true);
                Destroy(tp, 1.1f);
                for (int i = 0; i < 3; i++)
                {
                    int index = (clothePag - 1) * 3 + i;
                    if (index >= ClothesList.Count)
                    {
                        continue;
                    }
                    hideModel(clothesItems[ClothesList[index]] as GameObject);
                }
                clothePag--;

                yield return new WaitForSeconds(durationTime);
                ShowNowClothes();
                isDraging = false;
            }
        }
    }
    

    private void hideModel(GameObject clothesItem)
    {
        // Expects the ClothesRole/model child named in UpdateClothes. It hides both the model and
        // the item's info component.
        GameObject model = clothesItem.transform.FindChild("ClothesRole/model").gameObject;
            model.SetActive(false);
            clothesItem.transform.FindChild("Component").active = false;
    }

    private void ShowModel(GameObject clothesItem, int AnimationBegin)
    {
        if (clothesItem == null)
        {
            return;
        }
        // The reverse of hideModel: a null item is ignored, and otherwise the model starts its
        // idle animation before the info component shows.
        GameObject model = clothesItem.transform.FindChild("ClothesRole/model").gameObject;

        
            model.SetActive(true);
            clothesPlayAnimation(clothesItem, AnimationBegin);
            clothesItem.transform.FindChild("Component").active = true;
        
    }

    //播放模型动画
    /// <summary>
    /// 模型播放动画序列
    /// </summary>
    public void clothesPlayAnimation(GameObject clothesItem, int AnimationBegin)
    {
        GameObject model = clothesItem.transform.FindChild("ClothesRole/model").gameObject;
        Animation anim = model.GetComponent<Animation>();

        // Plays WAIT, queues another WAIT after the others complete, and sets WAIT to loop so the
        // idle pose keeps repeating.
        anim.Play("WAIT");
        anim.PlayQueued("WAIT", QueueMode.CompleteOthers);
        anim["WAIT"].wrapMode = WrapMode.Loop;
    }


    /// <summary>
    ///购买服装当前金币够时购买 
    /// </summary>
    public void SendBuyClothesFunction()
    {
        // The checkbox flag is static and shared with the prompt window. It is read once here and
        // reset, so a tick does not carry over to unrelated prompts.
        if (UIGamePromptHandle.m_ChooseTipWindow_checked)
        {
            showMoneyRechargeTip = false;
        }
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SendBuyClothes(buyClothId);
        UIGamePromptHandle.m_ChooseTipWindow_checked = false;
    }


    /// <summary>
    /// 更新货币里面的值
    /// </summary>
    public void UpdateResVaul()
    {
        Transform ResutVaul = m_RoleClothesWindow.transform.FindChild("ResVaul");

        //更新金币
        int goldNum = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
        string goldNumStr = goldNum.ToString();
        // Gold of 1,000,000 or more is shown in units of 10,000 followed by 万, using integer
        // division. For example, 1,234,567 shows as 123万, while 999,999 shows in full.
        if (goldNum >= 10000 * 100)
        {
            goldNumStr = (goldNum / 10000) + "万";
        }

        ResutVaul.FindChild("GoldVaul").GetComponent<UILabel>().text = goldNumStr;

        // The bag counts of items 60014 and 50080 go to the ClothRoll and ClothRoll2 labels.
        int clothNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(60014);
        ResutVaul.FindChild("ClothRoll").GetComponent<UILabel>().text = clothNum.ToString();

        int clothNum2 = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50080);
        ResutVaul.FindChild("ClothRoll2").GetComponent<UILabel>().text = clothNum2.ToString();
    }

    /// <summary>
    /// 点击买衣服按钮的处理
    /// </summary>
    public void ClothesButtonHandle(int clothId)
    {
        // Nothing happens while CheckBlackAndWhite returns true. Ids missing from clothesManagers
        // are logged and ignored.
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())
        {
            return;
        }
        if (!clothesManagers.ContainsKey(clothId))
        {
            log.Error("没有该时装ID");
            return;
        }
        ClothInfo clothInfo = clothesManagers[clothId];
        //0代表未拥有 1代表为拥有 2代表正使用
        if (clothInfo.state == 0)
        {
            RoleInfoNode r_info = m_GameSocket.m_roleMessage.m_roleInfoNode;
            BaseClothesTemplate clothTemplate = MainScript.GetDataBase.clothes[clothId];
            // The VIP requirement is checked before any price logic, and failing it shows a prompt
            // naming the required VIP level.
            if (r_info.sVipLevel < clothTemplate.m_vip)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("抱歉,VIP" + clothTemplate.m_vip + "才可购买该时装", 1);
                return;
            }

            int[] tempPrice = ConversionState.StringToConIntGround(clothTemplate.m_buyprops);//m_buyprops为123*23的格式
            int price = tempPrice[1];
            int clothNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(60014);
            buyClothId = clothId;

            string promptStr = String.Empty;

            // When m_buy is 1, the confirmation is shown without checking holdings here. Otherwise
            // the held count of item 60014 is compared with the price. For example, price 10 with
            // 6 held leaves a difference of 4, which the shortfall prompt offers to cover.
            if (clothTemplate.m_buy == 1)
            {
                promptStr = "是否消费[ffe600]" + price + "[ffffff]个成衣券购买该时装";
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow(promptStr, "SendBuyClothesFunction", false);
            }
            else if (clothNum >= price)
            {
                promptStr = "是否消费[ffe600]" + price + "[ffffff]个时装兑换券购买该时装";
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow(promptStr, "SendBuyClothesFunction", false);
            }
            else
            {
                if (showMoneyRechargeTip)
                {
                    int difference = price - clothNum;
                    promptStr = "时装兑换券不足，还差[ffe600]" + difference + "[ffffff]时装兑\n换券[ffffff]，是否花费[ffe600]" + difference + "[ffffff]元宝补齐价格?";
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow(promptStr, "SendBuyClothesFunction", true);
                }
                else
                {
                    // Once the player has ticked the prompt's checkbox, shortfall purchases are
                    // sent straight away.
                    SendBuyClothesFunction();
                }
            }
        }
        else if (clothInfo.state == 1)
        {
            // State 1 sends a wear request, and state 2 does nothing.
            MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SendWearClothes(clothId);
        }

    }
    #endregion
    #region 时装处理
    /// <summary>
    /// 接受到消息的处理
    /// </summary>
    /// <param name="cmdNode"></param>
    public void ClothesBuyHandle(CmdNode cmdNode)
    {
        // ClothInfo is a struct, so the state is changed on a local copy that must be stored back
        // into the dictionary; changing only the copy would leave the entry unchanged.
        BuyClothes buyClothes = cmdNode as BuyClothes;
        int clothesId = buyClothes.clothesId;
        if (!this.clothesManagers.ContainsKey(clothesId))
        {
            log.Error("购买时装出错");
            return;
        }
        ClothInfo i = this.clothesManagers[clothesId];
        i.state = 1;
        this.clothesManagers[clothesId] = i;
        this.UpdateClothAllInfo();
        this.UpdateResVaul();
        // Only the unowned filter is re-laid out, so the bought outfit drops out of it. The other
        // views keep their layout while the labels refresh.
        if (this.clothShow == ClothShowType.DONHAVE)
        {
            this.ChangeDonHave();
        }
    }

    /// <summary>
    /// 穿时装的处理
    /// </summary>
    /// <param name="cmdNode"></param>
    public void ClothesWearHandle(CmdNode cmdNode)
    {
        WearClothes wear = cmdNode as WearClothes;
        int clothId = wear.clothesId;
        if (!clothesManagers.ContainsKey(clothId))
        {
            log.Error("穿时装出错");
            return;
        }

        // Updates the local role's cloth id, so later model loads that read nClothID use the new
        // outfit.
        m_GameSocket.m_roleMessage.m_roleInfoNode.nClothID = clothId;

        // The new outfit becomes state 2 and the previous wearClothId reverts to 1, each written
        // back as a struct copy. The previous id must be a key of clothesManagers, because the
        // indexer throws otherwise.
        ClothInfo clothInfo1 = clothesManagers[clothId];
        clothInfo1.state = 2;
        clothesManagers[clothId] = clothInfo1;
        log.Warn("state" + clothesManagers[clothId].state);
        clothInfo1 = clothesManagers[wearClothId];
        clothInfo1.state = 1;
        clothesManagers[wearClothId] = clothInfo1;
        wearClothId = clothId;
        log.Warn("state" + clothesManagers[clothId].state);
        UpdateClothAllInfo();

        //换自己的服装
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ChangeMyClothModel(clothId);

        int jobClothes = m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession;
        if (m_RoleCharacter != null)
        {
            MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ChangeRoleGameObjectModel(m_Show, clothId, jobClothes);
        }
    }

    public void SetClothButtonName(Transform clothesItem, int index)
    {
        // Uses the same sprite and text mapping as UpdateClothInfo. It does not touch the collider
        // or the in-use label.
        Transform component = clothesItem.FindChild("Component");
        Transform clothButton = component.FindChild("Button");
        switch (index)
        {
            case 0:
                clothButton.GetComponentInChildren<UISprite>().spriteName = "btn_01";
                clothButton.GetComponentInChildren<UILabel>().text = "购买";

                break;
            case 1:
                clothButton.GetComponentInChildren<UISprite>().spriteName = "btn_01";
                clothButton.GetComponentInChildren<UILabel>().text = "使用";
                break;
           
            case 2:
                clothButton.GetComponentInChildren<UISprite>().spriteName = "btn_02";
                clothButton.GetComponentInChildren<UILabel>().text = "使用";
                break;
            default:
                break;
        }
    }
    #endregion

    #region ShowStartAndWin
    
    
    //创建开始动画和胜利动画(0:开始 2:胜利)    
    public void ShowStartAndWin()
    {
        // The showcase model is built only once per opening; Role_ItemClose_Event clears m_Show so
        // the next opening rebuilds it.
        if (m_Show != null)
        {
            return;
        }
        // GameObject.Find only locates active objects, so the role panel must already be active in
        // the scene.
        GameObject showRoot = GameObject.Find("RoleAction/Show");
        int pro = -1;
        int wpro = -1;
        int clothID = 0;    //如果没有 0 则没有服装
        int nStartShow = -1;
        if (isMyself)
        {
            pro = m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession;
            wpro = m_GameSocket.m_roleMessage.m_roleInfoNode.nWeaponID;
            clothID = m_GameSocket.m_roleMessage.m_roleInfoNode.nClothID;
            nStartShow = m_GameSocket.m_roleMessage.m_roleInfoNode.nStartShow;
        }
        else
        {
            // Another player's sheet disables and hides the clothes tab button.
            Transform clothesBtn = m_RoleItemWindow.transform.FindChild("RoleBackground/RoleClothesButton");
            clothesBtn.GetComponent<BoxCollider>().enabled = false;
            clothesBtn.FindChild("Background").GetComponent<UISprite>().enabled = false;
            clothesBtn.FindChild("Label").GetComponent<UILabel>().enabled = false;

            if (this.m_GameSocket.m_roleMessage != null && this.m_GameSocket.m_roleMessage.otherPlayerInfo != null)
            {
                RoleInfoNode otherRole = null;
                otherRole = m_GameSocket.m_roleMessage.otherPlayerInfo.otherPlayer;
                if (otherRole != null)
                {
                    pro = otherRole.sProfession;
                    wpro = otherRole.nWeaponID;
                    clothID = otherRole.nClothID;
                    nStartShow = otherRole.nStartShow;
                }
            }
        }

        // A negative profession or weapon means no data was found, so no model is created.
        if (pro < 0 || wpro < 0)
        {
            return;
        }

        string strModel = modelPath(clothID, pro);
        log.Warn("strModel" + strModel);
		m_Show = LoadResources.GetResourceObject(strModel, showRoot.transform, new Vector3(0, -232, -300), new Vector3(430, 430, 430), new Vector3(0, 180, 0));

        if (m_Show != null)
        {
            GameRoleInfoHandle.LoadWeapon(pro, wpro, m_Show, LAYER_UI);

            for (int i = 0; i < m_Show.transform.childCount; i++)
            {
                m_Show.transform.GetChild(i).gameObject.layer = LAYER_UI;
            }

            // Show id 18 plays BEGIN1 and 19 plays BEGIN2. Any other value, including 20 or -1,
            // plays BEGIN3, and WAIT then loops.
            string actionName1 = nStartShow == SHOW_LEFT_ID_1 ? "BEGIN1" : (nStartShow == SHOW_LEFT_ID_2 ? "BEGIN2" : "BEGIN3");
            PlayerShowQueued(actionName1, "WAIT");
        }

    }
    public string modelPath(int clothID, int job)
    { 
        // Falls back to the default path when the id is not in the clothes table. For example,
        // cloth id 0 with job 2 gives Model/role2001.
        string s1 = "Model/role" + job + "001";     //默认人物模型
        if (MainScript.GetDataBase.clothes.ContainsKey(clothID))
        {
            s1 = "Model/" + MainScript.GetDataBase.clothes[clothID].m_model;
        }
        return s1;
    }

    //播放动作队列
    private void PlayerShowQueued(string action1, string action2)
    {
        // action1 plays once and action2 loops after it completes. Both clips must exist on
        // m_Show's Animation, since the indexer is used for action2.
        Animation mAnimation = m_Show.GetComponent<Animation>();
        mAnimation.Play(action1);

		mAnimation[action2].wrapMode = WrapMode.Loop;
		mAnimation.PlayQueued(action2, QueueMode.CompleteOthers);
    }
    #endregion

    #region PropertyValue
	///// <summary>
	///// 人物基本属性
	///// </summary>
	public void PropertyValue(RoleInfoNode roleInfo)
	{
		// Returns without writing anything when the property panel or the data is missing.
		if (m_RoleProperty == null || roleInfo == null)
		{
			return;
		}
		
		
			
        Transform m_ValuePanel = m_RoleProperty.transform.FindChild("ValuePanel");//人物属性参数位置
        Color32 clr = GameColor.YELLOW;
        // Maps each position in roleBattle to a label number. The first two are swapped, so
        // nPhysique goes to Label1 and nBone to Label0, and the rest follow in order up to
        // Label14. Both arrays need MAX_ATTR_NUM entries.
        int[] labelIndex = { 
            1, //智慧
            0, //体质
            2, //力量
            3, //耐力
            4, //悟性
            5, //气血
            6, //暴击
            7, //攻击
            8, //防御
            9, //机缘 感知
            10,//韧性
            11,//穿刺
            12,//爆伤
            13,//闪避
            14 //格挡
        };
        int[] roleBattle = {
                               roleInfo.nPhysique, 
                               roleInfo.nBone, 
                               roleInfo.nForce, 
                               roleInfo.nEndurance, 
                               roleInfo.nComprehension, 
                               roleInfo.nBlood, 
                               roleInfo.nRates, 
                               roleInfo.nAttack, 
                               roleInfo.nDefense, 
                               roleInfo.nScore,
                               roleInfo.nTenacity,
                               roleInfo.nPierce,
                               roleInfo.nCritical,
                               roleInfo.nEvade,
                               roleInfo.nParry
        }; 

        for (int i = 0; i < MAX_ATTR_NUM; i++)
        {
            string attrStr = string.Empty;
            UILabel attrLabel = m_ValuePanel.FindChild("Label" + labelIndex[i]).GetComponent<UILabel>();
            // Keeps the first two characters of the current text as the caption, so repeated
            // refreshes keep the same caption. Each label's text must be at least two characters
            // long.
            attrStr = attrLabel.text.Substring(0, 2) + ": ";
            attrStr += GameColor.GetColorStr(roleBattle[i].ToString(), clr);
            attrLabel.text = attrStr;
        }

	}
    #endregion
    #region Role_Initialization_Data

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Role_Initialization_Data()
    {
        // Reads the local or inspected role, and returns without any change when the needed record
        // is missing.
        RoleInfoNode roleInfo = null;
        if (isMyself)
        {
            roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;
        }
        else if (m_GameSocket.m_roleMessage != null && m_GameSocket.m_roleMessage.otherPlayerInfo != null)
        {
            roleInfo = m_GameSocket.m_roleMessage.otherPlayerInfo.otherPlayer;
        }

        if (roleInfo == null)
        {
            return;
        }

		// Uses global lookups by path, so these labels must be active in the scene.
		UILabel  nameVaul = UnityEngine.GameObject.Find("RoleAction/Name").GetComponent<UILabel>();
		nameVaul.text = roleInfo.sRoleName;
        
		UILabel valueVaul = UnityEngine.GameObject.Find("RoleAction/Value").GetComponent<UILabel>();
		valueVaul.text = roleInfo.nFighting.ToString();

        // 武器 ， 动作状态 ，播放动作序列 
        
        m_nBshow = roleInfo.nStartShow;
        m_nAshow = roleInfo.nWinShow;
        m_nVip = roleInfo.sVipLevel;

        for (int i = 0; i < 3; i++)
        {
            Transform startButton = m_RoleCharacter.transform.FindChild("OpenShowButton" + (i + 1));
            Transform startIcon = startButton.FindChild("SpIcon");
            Transform startBg = startButton.FindChild("SpBg");
            Transform startLabel = startButton.FindChild("Label");

            // The lock look differs by group: start button i looks unlocked when i > 0 and VIP >=
            // i + 1, and win button i when VIP >= i + 1. The icon colour is then overwritten so
            // that only the selected show is white. For example, nStartShow 19 gives 19 - 18 = 1,
            // so the second start button is white.
            if (i != 0 && m_nVip >= i + 1)
            {
                startIcon.GetComponent<UISprite>().color = Color.white;
                startBg.GetComponent<UISprite>().gameObject.SetActive(false);
                startLabel.GetComponent<UILabel>().gameObject.SetActive(false);
            }
            else
            {
                startIcon.GetComponent<UISprite>().color = Color.gray;
                startBg.GetComponent<UISprite>().gameObject.SetActive(true);
                startLabel.GetComponent<UILabel>().gameObject.SetActive(true);
            }
            bool active = (m_nBshow - SHOW_LEFT_ID_1) == i ? true : false;
            startIcon.GetComponent<UISprite>().color = active ? Color.white : Color.gray;

            Transform winButton = m_RoleCharacter.transform.FindChild("WinShowButton" + (i + 1));
            Transform winIcon = winButton.FindChild("SpIcon");
            Transform winBg = winButton.FindChild("SpBg");
            Transform winLabel = winButton.FindChild("Label");
            if (m_nVip >= i + 1)
            {
                winIcon.GetComponent<UISprite>().color = Color.white;
                winBg.GetComponent<UISprite>().gameObject.SetActive(false);
                winLabel.GetComponent<UILabel>().gameObject.SetActive(false);
            }
            else
            {
                winIcon.GetComponent<UISprite>().color = Color.gray;
                winBg.GetComponent<UISprite>().gameObject.SetActive(true);
                winLabel.GetComponent<UILabel>().gameObject.SetActive(true);
            }
            active = (m_nAshow - SHOW_RIGHT_ID_1) == i ? true : false;
            winIcon.GetComponent<UISprite>().color = active ? Color.white : Color.gray;
        }

        log.Debug("open_show:" + m_nBshow + " win_show:" + m_nAshow);

        // The attribute texts come first. UpdatePropertyInfo then fills experience, equipment,
        // gems and refine sets.
        PropertyValue(roleInfo);
        UpdatePropertyInfo();
    }
    #endregion
    #region 人物属性界面
    /// <summary>
    /// 显示装备栏
    /// </summary>
    void ShowEquipment()
    {
        if (m_RoleItemWindow == null)
        {
            return;
        }

        for (int i = 0; i < MAX_EQUIP_NUM; i++)
        {
            // Slots EquipButton0 to EquipButton7 are read, and any missing slot is skipped. The
            // local player's equipment comes from UIGameStrengthenHandle by index, another
            // player's from the received list.
            Transform m_EquipItemBtn = m_RoleItemWindow.transform.FindChild("RoleAction/EquipButton" + i);
            if (m_EquipItemBtn == null)
            {
                continue;
            }

            UISprite backSprite = m_EquipItemBtn.FindChild("Background").GetComponent<UISprite>();
            Transform labelInfo = m_EquipItemBtn.FindChild("LabelInfo");
            EquipInfoNode equip = null;

            if (isMyself)
            {
                UIGameStrengthenHandle comp = MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>();
                equip = comp.GetEquipByIndex(i);
            }
            else if (m_GameSocket.m_roleMessage != null && m_GameSocket.m_roleMessage.otherPlayerInfo != null)
            {
                equip = m_GameSocket.m_roleMessage.otherPlayerInfo.getEquipByIdx((short)i);
            }

            if (equip != null)
            {// 有装备
                // The icon changes only when the refine table has an entry. Otherwise the
                // background and info label keep their previous state.
                string iconSprite = GetEquipIcon(equip);
                if (iconSprite.Length != 0)
                {
                    backSprite.spriteName = iconSprite;
                    labelInfo.gameObject.SetActive(false);
                }
            }
            else
            {// 无装备
                labelInfo.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 获取精炼图标
    /// </summary>
    string GetEquipIcon(EquipInfoNode item)
    {
        int id = item.sEquipId;
        int relv = item.sRelv;
        // The key is equipment id * 10 + refine level - 1; for example, id 1234 at refine level 3
        // gives 12342. A missing key returns an empty string.
        int key = id * 10 + relv - 1;
        if (MainScript.GetDataBase.refine.ContainsKey(key))
        {
            return MainScript.GetDataBase.refine[key].m_strIcon;
        }
        return String.Empty;
    }
    #endregion

    #region StarEffect
    public void StarEffect(int tempEquip)
    {
		string colorStr = GetEffectStr(tempEquip);


        GameObject m_button = UnityEngine.GameObject.Find("RoleAction/starButton/Background");
        if (m_button == null)
        {
            return;
        }


        UISprite buttonSprite = m_button.GetComponent<UISprite>();
        GameObject mStarBtn = UnityEngine.GameObject.Find("RoleAction/starButton");//按钮精炼效果目录

        //设置进度值 资源
        if (tempEquip <= 1)
        {
            buttonSprite.spriteName = "role_star_02";
        }
        else if (tempEquip == 2)
        {
            buttonSprite.spriteName = "role_star_03";
        }
        else if (tempEquip == 3)
        {
            buttonSprite.spriteName = "role_star_04";
        }

        else if (tempEquip == 4)
        {
            buttonSprite.spriteName = "role_star_05";
        }

        else if (tempEquip >= 5)
        {
            buttonSprite.spriteName = "role_star_06";
        }

        //设置按钮效果
		GameObject StarColorPrefab = Resources.Load("Effects/" + colorStr, typeof(GameObject)) as GameObject;

		
        // The effect is instantiated only on the first call, parented to the star button on the UI
        // layer at z -2. Later calls keep that instance even though the prefab is loaded again
        // each time.
        if ( m_starColorPanel == null)
        {
				m_starColorPanel = (GameObject)Instantiate(StarColorPrefab);
				m_starColorPanel.layer = LayerMask.NameToLayer("UI");
				for (int i = 0; i < m_starColorPanel.transform.childCount; i++)
				{
					m_starColorPanel.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("UI");
				}
				m_starColorPanel.transform.parent = mStarBtn.transform;
				m_starColorPanel.transform.localPosition = new Vector3(0, 0, -2);
				m_starColorPanel.transform.localScale = new Vector3(1, 1, 1);
        }

    }

	private string GetEffectStr(int level)
	{
		string colorStr = String.Empty;
		
		// Shared by the star and gem buttons: 1 or below gives green, 2 blue, 3 purple, 4 orange,
		// and 5 or above yellow.
		if (level <= 1)
		{
			colorStr = "effect_40004_green";
		}
		else if (level == 2)
		{
			colorStr = "effect_40004_blue";
		}
		else if (level == 3)
		{
			colorStr = "effect_40004_purple";
		}
		else if (level == 4)
		{
			colorStr = "effect_40004_orange";
		}
		else if (level >= 5)
		{
			colorStr = "effect_40004_yellow";
		}

		return colorStr;
	}
    #endregion

    #region OutfitValue
    /// <summary>
    /// 设置套装面板信息
    /// </summary>
    /// <returns></returns>
    public int OutfitValue(int[] equipValue)
    {
        if (RoleOutfit == null)
        {
            return 0;
        }

        // level becomes the highest refine tier from 1 to 6 at which all 8 slots are at that tier
        // or above. The sums only shrink as the tier rises, so the last match is the highest. For
        // example, {0,0,2,6,0,0} sums to 8 at tier 3 and 6 at tier 4, giving level 3.
        int level = 0;
        for (int i = 0; i < 6; i++)
        {
            int value = GetEquipLevel(equipValue, i + 1);
            if (value == MAX_EQUIP_NUM)
            {
                level = i + 1;
            }
        }

        Transform panel = RoleOutfit.transform.FindChild("RoleOutfitPanel");
        short nowJob = m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession;

        for (int i = 1; i < 6; i++)
        {
            Transform p = panel.FindChild("OutfitPanel" + i);//装备属性 设置区
	
            // Suit rows 1 to 5 are keyed by profession * 100 + row; for example, job 2 row 3 gives
            // 203. Missing keys are logged and the row is left as it was.
            int suitKey = nowJob * MAX_SOUL_LEVLE + i;
            if (!MainScript.GetDataBase.suit.ContainsKey(suitKey))
            {
                log.Warn("suit don't contains key:" + suitKey);
                continue;
            }

            BaseSuitTemplate suit = MainScript.GetDataBase.suit[suitKey];//得到装备
            // The suit's tier picks the star sprite role_star_0N and the entry at N - 1 in both
            // suit string arrays, so it must lie between 1 and 6.
            int valueLevel = suit.m_nValueLv;     
            
            //等级 资源
            p.FindChild("star").GetComponent<UISprite>().spriteName = "role_star_0" + valueLevel;

            //提示描述
            string valueStr = STR_SUIT_INFO[valueLevel - 1];
            p.FindChild("LabelInfo").GetComponent<UILabel>().text = valueStr;

            //完成情况
            int count = GetEquipLevel(equipValue, valueLevel);
            // A row is complete when the count at or above its tier reaches 8. It shows, for
            // example, "5/8" in red or "8/8" in yellow.
            bool satisfy = count == MAX_EQUIP_NUM ? true : false;

            Color32 clr = satisfy ? GameColor.YELLOW : GameColor.RED;
            string promptStr = count + "/" + MAX_EQUIP_NUM;
            promptStr = GameColor.GetColorStr(promptStr, clr);
            Color32 refineColor = GameColor.GetRefineColor(valueLevel);
            string colorName = GameColor.GetColorStr(STR_SUIT_COLOR[valueLevel - 1], refineColor);            
            valueStr = STR_PROMPT2.Replace("%A", colorName);
            valueStr = valueStr.Replace("%B", promptStr);
            p.FindChild("prompt").GetComponent<UILabel>().text = valueStr;


            //提示值
            valueStr = suit.m_strPropertyAdd.Replace("[", String.Empty).Replace("]", String.Empty);
            valueStr = valueStr.Replace("{", String.Empty).Replace("}", String.Empty);
            string[] attrArr = valueStr.Split('，');
            if (attrArr.Length == 0)
            {
                continue;
            }
            int num = attrArr.Length / 2;

            int[] value = new int[attrArr.Length];
            for (int j = 0; j < attrArr.Length; j++)
            {
                value[j] = int.Parse(attrArr[j]);
            }

            for (int j = 0; j < num; j++)
            {
                //提示值 内容
                int index = value[j * 2];
                string attrStr = UIMagic.BATTLE_PROPERTY[index];
                Color32 fc = satisfy ? GameColor.WHITE : GameColor.BTN_DARK;
                attrStr = GameColor.GetColorStr(attrStr, fc);
                int temp = value[j * 2 + 1];
                fc = satisfy ? GameColor.YELLOW : GameColor.BTN_DARK;
                attrStr += GameColor.GetColorStr(" +" + temp, fc);
                p.FindChild("Label" + (j + 1)).GetComponent<UILabel>().text = attrStr;
            }
            p.FindChild("stamp").GetComponent<UISprite>().gameObject.SetActive(satisfy);
        }
        log.Debug("装备等级:" + level);

        UIPanel pan = UnityEngine.GameObject.Find("RoleOutfitPanel").GetComponent<UIPanel>();
        // The clip window scrolls to keep the achieved tier in view. Level 6 is treated as 5, and
        // the offset is max(level - 2, 0) * 502; for example, level 4 gives 1004. The method
        // returns level - 1, so no complete tier gives -1 and tier 6 gives 4.
        level = level == 6 ? (level - 1) : level;
        int param = level - 2 > 0 ? (level - 2) : 0;

        pan.clipRange = new Vector4(param * 502, 0, 950, 570);
        pan.transform.localPosition = new Vector3(-param * 502, 0, 0);
        return level - 1;
    }
    #endregion

    #region GetEquipLevel
    /// <summary>
    /// 获得装备等级分布
    /// </summary>
    private int GetEquipLevel(int[] equipValue, int level)
    {
        // Sums the counts at tier level and above. For example, {2,3,1,0,0,2} at level 3 gives 1 +
        // 0 + 0 + 2 = 3, and any level of 1 or below gives the total.
        int result = 0;
        for (int i = 0; i < equipValue.Length; i++)
        {
            if (i + 1 >= level)
            {
                result += equipValue[i];
            }
        }
        return result;
    }
    #endregion

    #region JewelValue
    /// <summary>
    /// 设置宝石镶嵌面板信息
    /// </summary>
    /// <returns></returns>
    public int JewelValue()
    {
        if (RoleJewel == null)
        {
            return 0;
        }

        // The gem distribution comes from whichever player's sheet is open.
        int[] gemCount = isMyself ? CalcGemLevelNum() : CalcOtherGemLevelNum();
        int level = 0;
        // level takes the m_nValueLv of the last gemAdd entry, for i from 1 to 8, whose required
        // m_nGemNumber is met by gems of level i or higher. Entries missing from the table are
        // skipped.
        for (int i = 1; i <= MAX_GEM_ADD; i++)
        {
            int value = GetGemAll(gemCount, i);
            if (MainScript.GetDataBase.gemAdd.ContainsKey(i))
            {
                BaseGemAddTemplate gemAdd = MainScript.GetDataBase.gemAdd[i];
                if ((gemCount[i - 1] >= 0) && (value >= gemAdd.m_nGemNumber))
                {
                    level = gemAdd.m_nValueLv;
                }
            }
        }

        Transform panel = RoleJewel.transform.FindChild("RoleJewelPanel");
        for (int i = 1; i <= MAX_GEM_ADD; i++)
        {
            Transform p = panel.FindChild("JewelPanel" + i);
            // Row i uses sprite role_gem_0 followed by min(i, 6), so row 8 shows role_gem_06. Its
            // caption comes from STR_GEM_LEVEL.
            int gemLevel = i < 6 ? i : 6;
            //图片
            p.FindChild("gem").GetComponent<UISprite>().spriteName = "role_gem_0" + gemLevel;

            //图标文字
            string gemStr = STR_GEM_LEVEL[i - 1] + "宝石";
            p.FindChild("LabelInfo").GetComponent<UILabel>().text = gemStr;

            if (!MainScript.GetDataBase.gemAdd.ContainsKey(i))
            {
                continue;
            }

            BaseGemAddTemplate gemAdd = MainScript.GetDataBase.gemAdd[i];
            int propGem = gemAdd.m_nGemNumber;
            int haveGem = GetGemAll(gemCount, i);
            // A row counts as satisfied when its number does not exceed the achieved level.
            // Satisfied rows show required/required, such as "10/10", and the others show
            // held/required.
            bool satisfy = i <= level ? true : false;

            //完成情况
            string promptStr = satisfy ? (propGem + "/" + propGem) : (haveGem + "/" + propGem);
            Color32 clr = satisfy ? GameColor.YELLOW : GameColor.RED;
            promptStr = GameColor.GetColorStr(promptStr, clr);
            string num = GameColor.GetColorStr(propGem.ToString(), GameColor.YELLOW);

            //提示文字
            string jewelStr = STR_PROMPT1.Replace("%A", num);
            jewelStr = jewelStr.Replace("%B", gemStr);
            jewelStr = jewelStr.Replace("%C", promptStr);
            p.FindChild("prompt").GetComponent<UILabel>().text = jewelStr;

            //提示值
            jewelStr = gemAdd.m_strPropertyAdd.Replace("[", String.Empty);
            jewelStr = jewelStr.Replace("]", String.Empty);
            jewelStr = jewelStr.Replace("{", String.Empty);
            jewelStr = jewelStr.Replace("}", String.Empty);

            char[] separator = new char[] { '，' };
            string[] attrArr = jewelStr.Split(separator);
            int[] value = new int[attrArr.Length];
            for (int j = 0; j < value.Length; j++)
            {
                value[j] = int.Parse(attrArr[j]);
            }
            //提示值 资源
            for (int j = 0; j < 4; j++)
            {
                Transform labelTransform = p.FindChild("Label" + (j + 1));
                if (labelTransform == null)
                {
                    continue;
                }
                labelTransform.localPosition = new Vector3(-310, -10 - (j * 55), -1);
                UILabel labelLabel = labelTransform.GetComponent<UILabel>();
                Color32 fc = satisfy ? GameColor.WHITE : GameColor.BTN_DARK;
                labelLabel.color = fc;

                string attrStr = String.Empty;
                // Attribute ids 5 and 6 share the 生命 caption and ids 7 and 8 share 内力. Any other
                // id uses the first two characters of its BATTLE_PROPERTY name.
                if (value[j * 2] == 5 || value[j * 2] == 6)
                {
                    attrStr = "生命";
                }
                else if (value[j * 2] == 7 || value[j * 2] == 8)
                {
                    attrStr = "内力";
                }
                else
                {
                    attrStr = UIMagic.BATTLE_PROPERTY[value[j * 2]].Substring(0, 2);
                }

                string tempStr = " +" + value[j * 2 + 1];
                fc = satisfy ? GameColor.YELLOW : GameColor.BTN_DARK;
                tempStr = GameColor.GetColorStr(tempStr, fc);
                labelLabel.text = attrStr + tempStr;
            }
            p.FindChild("stamp").gameObject.SetActive(satisfy);
        }

        UIPanel pan = UnityEngine.GameObject.Find("RoleJewelPanel").GetComponent<UIPanel>();
        // Levels 1 to 7 scroll the clip to (level - 1) * 502, so level 3 gives 1004. Level 8
        // scrolls to (8 - 3) * 502 = 2510, and level 0 leaves the panel where it was.
        if (level == 1)
        {
            pan.clipRange = new Vector4((level - 1) * 502, 0, 950, 570);
            pan.transform.localPosition = new Vector3(-(level - 1) * 502, 0, 0);
        }
        else if (level <= 7 && level >= 2)
        {
            pan.clipRange = new Vector4((level - 1) * 502, 0, 950, 570);
            pan.transform.localPosition = new Vector3(-(level - 1) * 502, 0, 0);
        }
        else if (level == 8)
        {
            pan.clipRange = new Vector4((level - 3) * 502, 0, 950, 570);
            pan.transform.localPosition = new Vector3(-(level - 3) * 502, 0, 0);
        }

        return level;
    }

    /// <summary>
    /// 计算宝石等级分布
    /// </summary>
    private int[] CalcGemLevelNum()
    {
        // gemCount[k] counts socketed gems of level k + 1 across the local player's equipment.
        // Slots with equipment id 0 are skipped, and gem ids missing from the item table or with
        // levels outside 1 to 8 are ignored. A null list returns all zeros.
        int[] gemCount = new int[8];
        for (int i = 0; i < 8; i++)
        {
            gemCount[i] = 0;
        }

        EquipInitNode node = m_GameSocket.m_strengthenMessage.m_equipInitNode;
        if (node.equipList == null)
        {
            return gemCount;
        }
        for (int i = 0; i < node.equipList.Length; i++)
        {
            EquipInitNode.EquipLenList e = node.equipList[i];
            if (e.sEquipId == 0)
            {
                continue;
            }
            //无装备
            if (MainScript.GetDataBase.item.ContainsKey(e.sGemOneId))
            {
                int oneLevel = MainScript.GetDataBase.item[e.sGemOneId].m_nValueLv;
                if (oneLevel > 0 && oneLevel <= 8)
                {
                    gemCount[oneLevel - 1]++;
                }
            }
            if (MainScript.GetDataBase.item.ContainsKey(e.sGemTwoId))
            {
                int twoLevel = MainScript.GetDataBase.item[e.sGemTwoId].m_nValueLv;
                if (twoLevel > 0 && twoLevel <= 8)
                {
                    gemCount[twoLevel - 1]++;
                }
            }
            if (MainScript.GetDataBase.item.ContainsKey(e.sGemThreeId))
            {
                int threeLevel = MainScript.GetDataBase.item[e.sGemThreeId].m_nValueLv;
                if (threeLevel > 0 && threeLevel <= 8)
                {
                    gemCount[threeLevel - 1]++;
                }
            }
            if (MainScript.GetDataBase.item.ContainsKey(e.sGemFourId))
            {
                int fourLevel = MainScript.GetDataBase.item[e.sGemFourId].m_nValueLv;
                if (fourLevel > 0 && fourLevel <= 8)
                {
                    gemCount[fourLevel - 1]++;
                }
            }
        }

        return gemCount;
    }
    /// <summary>
    /// 计算宝石等级分布
    /// </summary>
    private int[] CalcOtherGemLevelNum()
    {
        // Same tally for the inspected player. otherPlayerInfo is dereferenced directly, so it
        // must be present.
        int[] gemCount = new int[8];
        for (int i = 0; i < 8; i++)
        {
            gemCount[i] = 0;
        }

        List<EquipInfoNode> equipList = m_GameSocket.m_roleMessage.otherPlayerInfo.equipList;
        if (equipList == null)
        {
            return gemCount;
        }
        for (int i = 0; i < equipList.Count; i++)
        {
            EquipInfoNode e = equipList[i];
            if (e.sEquipId == 0)
            {
                continue;
            }
            //无装备
            if (MainScript.GetDataBase.item.ContainsKey(e.sGemOneId))
            {
                int oneLevel = MainScript.GetDataBase.item[e.sGemOneId].m_nValueLv;
                if (oneLevel > 0 && oneLevel <= 8)
                {
                    gemCount[oneLevel - 1]++;
                }
            }
            if (MainScript.GetDataBase.item.ContainsKey(e.sGemTwoId))
            {
                int twoLevel = MainScript.GetDataBase.item[e.sGemTwoId].m_nValueLv;
                if (twoLevel > 0 && twoLevel <= 8)
                {
                    gemCount[twoLevel - 1]++;
                }
            }
            if (MainScript.GetDataBase.item.ContainsKey(e.sGemThreeId))
            {
                int threeLevel = MainScript.GetDataBase.item[e.sGemThreeId].m_nValueLv;
                if (threeLevel > 0 && threeLevel <= 8)
                {
                    gemCount[threeLevel - 1]++;
                }
            }
            if (MainScript.GetDataBase.item.ContainsKey(e.sGemFourId))
            {
                int fourLevel = MainScript.GetDataBase.item[e.sGemFourId].m_nValueLv;
                if (fourLevel > 0 && fourLevel <= 8)
                {
                    gemCount[fourLevel - 1]++;
                }
            }
        }

        return gemCount;
    }

    /// <summary>
    /// 获得所有等级数量
    /// </summary>
    private int GetGemAll(int[] GemCount, int level)
    {
        // Same cumulative sum as GetEquipLevel. For example, {0,4,2,0,1,0,0,0} at level 2 gives 4
        // + 2 + 1 = 7.
        int result = 0;
        for (int i = 0; i < GemCount.Length; i++)
        {
            if (i + 1 >= level)
            {
                result += GemCount[i];
            }
        }
        return result;
    }
    
    #endregion

    #region GemEffect
    public void GemEffect(int buoy)
    {
        //按钮 ：Label值 //Background资源


        string colorStr = string.Empty;
        GameObject m_button = UnityEngine.GameObject.Find("RoleAction/gemButton/Background");
        if (m_button == null)
        {
            return;
        }


        UISprite buttonSprite = m_button.GetComponent<UISprite>();





        GameObject mGemBtn = UnityEngine.GameObject.Find("RoleAction/gemButton");


        //设置进度值 资源
        colorStr = GetEffectStr(buoy - 1);


        //资源
        int level = buoy < (MAX_GEM_ADD - 6) ? (MAX_GEM_ADD - 6) : (buoy > (MAX_GEM_ADD - 2) ? (MAX_GEM_ADD - 2) : buoy);
        log.Debug("buoy:" + buoy + " level:" + level);
        buttonSprite.spriteName = "role_gem_0" + level;



        //颜色特效 资源
        GameObject GemColorPrefab = Resources.Load("Effects/" + colorStr, typeof(GameObject)) as GameObject;
        // As with the star button, the effect is instantiated only on the first call and kept
        // afterwards.
        if ( gemColorPanel == null)
        {
            gemColorPanel = (GameObject)Instantiate(GemColorPrefab);
            gemColorPanel.layer = LayerMask.NameToLayer("UI");
            for (int i = 0; i < gemColorPanel.transform.childCount; i++)
            {
                gemColorPanel.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("UI");
            }
            gemColorPanel.transform.parent = mGemBtn.transform;
            gemColorPanel.transform.localPosition = new Vector3(0, 0, -2);
            gemColorPanel.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    #endregion

    #region 人物属性界面按钮

    
    /// <summary>
    /// 关闭人物属性UI事件
    /// </summary>
    public void Role_ItemClose_Event(int nIndex)
    {
        // Another player's sheet also closes MainScript's detail view. The showcase model, star
        // effect and panel are then destroyed, and the cached references are cleared so the next
        // opening reloads everything. Finally unused assets are unloaded and a garbage collection
        // is forced.
        if (!isMyself)
        {
			MainScript.closeOtherDetailView();
        }
			{
				Destroy(m_Show);
			}

			if (m_starColorPanel != null)
			{
				Destroy(m_starColorPanel);
			}
			Destroy(m_RoleWindow);
			m_RoleWindow = null;
			m_Show = null;
			m_RoleItemWindow = null;
			m_RoleOutfitWnd = null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 人物属性宝石界面
    /// </summary>
    public void Role_Jewel_Event(int nIndex)
    {
        //别人不允许点击
        if (!isMyself)
        {
            // Works only on the local player's sheet. It swaps the item window out, brings the
            // outfit window in at z -1 with the gem box in place, and moves the refine box 2000 up
            // and the clothes window 1000 up.
            return;
        }
        m_RoleItemWindow.transform.localPosition = new Vector3(0f, 3000f, 0f);
        m_RoleOutfitWnd.transform.localPosition = new Vector3(0f, 0f, -1f);
        RoleJewel.transform.localPosition = new Vector3(0f, 0f, 0f);
        RoleOutfit.transform.localPosition = new Vector3(0f, 2000f, 0f);
        m_RoleClothesWindow.transform.localPosition = new Vector3(0f, 1000f, 0f);

    }

    /// <summary>
    /// 人物属性精炼界面
    /// </summary>
    public void Role_Star_Event(int nIndex)
    {
        //别人不允许点击
        if (!isMyself)
        {
            return;
        }
        // Mirror of the gem view: the refine box is in place and the gem box is moved 2000 up.
        m_RoleItemWindow.transform.localPosition = new Vector3(0f, 3000f, 0f);
        m_RoleOutfitWnd.transform.localPosition = new Vector3(0f, 0f, -1f);
        RoleOutfit.transform.localPosition = new Vector3(0f, 0f, 0f);
        RoleJewel.transform.localPosition = new Vector3(0f, 2000f, 0f);
        m_RoleClothesWindow.transform.localPosition = new Vector3(0f, 1000f, 0f);
    }

    /// <summary>
    /// 局部界面UI退回上一级显示
    /// </summary>
    public void Role_OutfitClose_Event(int nIndex)
    {
        // Returns to the item window and moves the outfit window 3000 up.
        m_RoleItemWindow.transform.localPosition = new Vector3(0f, 0f, -1f);
        m_RoleOutfitWnd.transform.localPosition = new Vector3(0f, 3000f, 0f);
    }
    #endregion

    /*开场秀label设置 胜利秀*/

    void StartShow_Skill_Event(int index)
    {
        // Works only on the local player's sheet. The animation preview always plays, but the
        // choice is stored and sent only when the VIP level reaches 0, 2 or 3 for the three
        // buttons.
        if (!isMyself)
        {
            return;
        }
        //设置面板 设置值
        Transform startButton = m_RoleCharacter.transform.FindChild("OpenShowButton1");
        GameObject m_StartBtn1 = startButton.FindChild("SpIcon").gameObject;
        UISprite m_StartBtn_s1 = m_StartBtn1.GetComponent<UISprite>();

        startButton = m_RoleCharacter.transform.FindChild("OpenShowButton2");
        GameObject m_StartBtn2 = startButton.FindChild("SpIcon").gameObject;
        UISprite m_StartBtn_s2 = m_StartBtn2.GetComponent<UISprite>();

        startButton = m_RoleCharacter.transform.FindChild("OpenShowButton3");
        GameObject m_StartBtn3 = startButton.FindChild("SpIcon").gameObject;
        UISprite m_StartBtn_s3 = m_StartBtn3.GetComponent<UISprite>();
        //设置面板 设置值

        if (index == 0)
        {
            PlayerShowQueued("BEGIN1", "WAIT");
            if (m_nVip >= 0)
            {
                m_nBshow = 0;
                SendSetShow(SHOW_LEFT_ID_1);
                m_StartBtn_s1.color = Color.white;
                m_StartBtn_s2.color = Color.grey;
                m_StartBtn_s3.color = Color.grey;
            }
        }
        else if (index == 1)
        {
            PlayerShowQueued("BEGIN2", "WAIT");
            if (m_nVip >= 2)
            {
                m_nBshow = 1;
                SendSetShow(SHOW_LEFT_ID_2);
                m_StartBtn_s1.color = Color.grey;
                m_StartBtn_s2.color = Color.white;
                m_StartBtn_s3.color = Color.grey;
            }
        }
        else if (index == 2)
        {
            PlayerShowQueued("BEGIN3", "WAIT");
            if (m_nVip >= 3)
            {
                m_nBshow = 2;
                SendSetShow(SHOW_LEFT_ID_3);
                m_StartBtn_s1.color = Color.grey;
                m_StartBtn_s2.color = Color.grey;
                m_StartBtn_s3.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Same pattern for victory shows, with VIP thresholds of 1, 2 and 3.
    /// </summary>
    void WinShow_Skill_Event(int index)
    {
        if (!isMyself)
        {
            return;
        }

        //设置面板 设置值
        Transform winButton = m_RoleCharacter.transform.FindChild("WinShowButton1");
        GameObject m_WinBtn1 = winButton.FindChild("SpIcon").gameObject;
        UISprite m_WinBtn_s1 = m_WinBtn1.GetComponent<UISprite>();

        winButton = m_RoleCharacter.transform.FindChild("WinShowButton2");
        GameObject m_WinBtn2 = winButton.FindChild("SpIcon").gameObject;
        UISprite m_WinBtn_s2 = m_WinBtn2.GetComponent<UISprite>();

        winButton = m_RoleCharacter.transform.FindChild("WinShowButton3");
        GameObject m_WinBtn3 = winButton.FindChild("SpIcon").gameObject;
        UISprite m_WinBtn_s3 = m_WinBtn3.GetComponent<UISprite>();
        //设置面板 设置值

        if (index == 0)
        {
            PlayerShowQueued("WIN1", "WAIT");
            if (m_nVip >= 1)
            {
                m_nAshow = 0;
                SendSetShow(SHOW_RIGHT_ID_1);
                m_WinBtn_s1.color = Color.white;
                m_WinBtn_s2.color = Color.grey;
                m_WinBtn_s3.color = Color.grey;
            }
        }
        else if (index == 1)
        {
            PlayerShowQueued("WIN2", "WAIT");
            if (m_nVip >= 2)
            {
                m_nAshow = 1;
                SendSetShow(SHOW_RIGHT_ID_2);
                m_WinBtn_s1.color = Color.grey;
                m_WinBtn_s2.color = Color.white;
                m_WinBtn_s3.color = Color.grey;
            }
        }
        else if (index == 2)
        {
            PlayerShowQueued("WIN3", "WAIT");
            if (m_nVip >= 3)
            {
                m_nAshow = 2;
                SendSetShow(SHOW_RIGHT_ID_3);
                m_WinBtn_s1.color = Color.grey;
                m_WinBtn_s2.color = Color.grey;
                m_WinBtn_s3.color = Color.white;
            }
        }
    }

    private void SendSetShow(short showID)
    {
        // Opens a packet sized by GetByteLenght(1, 0) with command 13 and sub-command
        // ROLE_SND_SETSHOW, writes one short show id, closes it with EndWrite, and sends it.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), 13, GameSocket.ROLE_SND_SETSHOW);  
        m_GameSocket.m_SendCache.WriteShort(showID);

        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
     
        Debug.LogWarning("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!showID = " + showID);
    }

    #region 宝石精炼显示界面点击宝石精炼按钮
    public void Button_Good_Event(int index)
    {
        // Builds the equipment tooltip for slot index. The soul level comes from the sheet's
        // owner, and nothing is shown when the slot is empty or has no attribute lines.
        EquipInfoNode item = null;
        string[] attrArr = null;
        int level = 0;

        if (isMyself)
        {
            level = m_GameSocket.m_roleMessage.m_soulInfoNode.sLevel;
            UIGameStrengthenHandle comp = MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>();
            item = comp.GetEquipByIndex(index);
            if (item != null)
            {
                attrArr = MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().caculateEquipAttribute(index);
            }
        }
        else if (m_GameSocket.m_roleMessage != null && m_GameSocket.m_roleMessage.otherPlayerInfo != null)
        {
            level = m_GameSocket.m_roleMessage.otherPlayerInfo.sSoulLevel;
            item = m_GameSocket.m_roleMessage.otherPlayerInfo.getEquipByIdx((short)index);
            if (item != null)
            {
                attrArr = MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().caculateOtherEquipAttribute(item);
            }
        }

        if (item == null || attrArr == null)
        {
            return;
        }

        //从数据库中读取信息
        BaseItemTemplate itemBaseData = MainScript.GetDataBase.item[item.sEquipId];
        if (itemBaseData == null)
        {
            return;
        }
        int rank = item.sRank;
        log.Debug("强化等级为 ： " + rank);
        int relv = item.sRelv;
        // Uses the same refine key as GetEquipIcon. The required level shown is (refine - 1) * 10,
        // so refine 3 shows 20.
        int refine_key = item.sEquipId * 10 + (relv - 1);
        String title = MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().ColorHash[relv].ToString() + MainScript.GetDataBase.refine[refine_key].m_strName + " +" + rank;
        string strIcon = MainScript.GetDataBase.refine[refine_key].m_strIcon;

        string message = "[-]使用等级 ： [ffe600]" + (relv - 1) * 10 + "\n"
                            + "        " + attrArr[0] + "\n"
                            + "        " + attrArr[1] + "\n"
                            + "[-]宝石加成:\n";
        string gemInfo = String.Empty;
        // Each non-zero gem id adds its tip line plus the soul bonus from CalcSoulAdd. If all four
        // are zero, the tooltip shows a no-gem line.
        if (item.sGemOneId != 0)
        {
            gemInfo = MainScript.GetDataBase.item[item.sGemOneId].m_strTips1;
            message += "        " + gemInfo + CalcSoulAdd(gemInfo, level) + "\n";
        }
        if (item.sGemTwoId != 0)
        {
            gemInfo = MainScript.GetDataBase.item[item.sGemTwoId].m_strTips1;
            message += "        " + gemInfo + CalcSoulAdd(gemInfo, level) + "\n";
        }
        if (item.sGemThreeId != 0)
        {
            gemInfo = MainScript.GetDataBase.item[item.sGemThreeId].m_strTips1;
            message += "        " + gemInfo + CalcSoulAdd(gemInfo, level) + "\n";
        }
        if (item.sGemFourId != 0)
        {
            gemInfo = MainScript.GetDataBase.item[item.sGemFourId].m_strTips1;
            message += "        " + gemInfo + CalcSoulAdd(gemInfo, level) + "\n";
        }

        if (item.sGemOneId == 0 && item.sGemTwoId == 0 && item.sGemThreeId == 0 && item.sGemFourId == 0)
        {
            message += "        [ffffff]无镶嵌宝石";
        }

        log.Debug("attrArr:" + attrArr[0] + " " + attrArr[1]);

        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowEquipTipWindow(title, strIcon, message);
    }

    #endregion

    #region CalcSoulAdd
    private string CalcSoulAdd(string attr, int level)
    {
        string result = String.Empty;
        // Needs a soul level above 0 and a tip containing exactly one plus sign. The number
        // between the plus sign and the first '[' is scaled by the level's m_nAlt percent and
        // rounded up: 120 at 15 gives 18, and 120 at 7 gives 8.4, rounded to 9. Without a '[' it
        // returns an empty string.
        if (level <= 0)
        {
            return result;
        }
        char[] separator = new char[] { '+' };
        string[] addStr = attr.Split(separator);
        if (addStr.Length != 2)
        {
            return result;
        }
        addStr[1] = addStr[1].Trim();
        int index = addStr[1].IndexOf("[");
        if (index != -1)
        {
            result = addStr[1].Substring(0, index);
            int num = int.Parse(result);
            float calcNum = MainScript.GetDataBase.prohyesy[level].m_nAlt * 0.01f * num;
            int addNum = Mathf.CeilToInt(calcNum);
            result = GameColor.ColorStrGreen(" +" + addNum);
        }
        return result;
    }
    #endregion

    #region SendGetSoulInfo
    public void SendGetSoulInfo()
    {
        // Request without a body. The first argument grows from 12 to 16 in SendSoulUpgrade, where
        // a four-byte int follows.
        m_GameSocket.m_SendCache.BeginWrite(
            12,
            GameSocket.ROLE_GET_REQUEST,
            GameSocket.ROLE_SND_GET_SOUL_INFO);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    #endregion

    #region SendSoulUpgrade
    public void SendSoulUpgrade(int num)
    {
        m_GameSocket.m_SendCache.BeginWrite(
            16,
            GameSocket.ROLE_GET_REQUEST,
            GameSocket.ROLE_SND_SOUL_UPGRADE);

        m_GameSocket.m_SendCache.WriteInt(num);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    #endregion

    #region ShowSoulInfo
    public void ShowSoulInfo()
    {
        UpdateSoulInfo(); 
    }
    #endregion

    #region UpdateSoulInfo
    public void UpdateSoulInfo()
    {
        log.Debug("SoulInfo武魂 ： 更新武魂信息");
        // A result of 1 means success and 0 means failure, which shows the shortage tip and stops.
        // The value is then overwritten with 255 so later refreshes neither repeat the tip nor
        // reset the input again.
        byte result = m_GameSocket.m_roleMessage.m_soulUpgradeNode.bResult;
        m_bUpdated = (result == 1 ? true : false);
        m_GameSocket.m_roleMessage.m_soulUpgradeNode.bResult = 255;
        if (result == 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("碎片不足，升级失败", new Vector3(0f, 0f, -1f));
            return;
        }

        if (m_RoleItemWindow == null)
        {
            log.Debug("SoulInfo武魂 ：人物界面没打开 return");
            return;
        }
        Transform RoleSoul = m_RoleItemWindow.transform.FindChild("RoleAction/RoleSoul/Panel");
        if (RoleSoul == null)
        {
            log.Debug("SoulInfo武魂 ：武魂界面没打开 return");
            return;
        }

        SoulInfo soulInfo = m_GameSocket.m_roleMessage.m_soulInfoNode;
        int nLevel = soulInfo.sLevel;
        int nExp = soulInfo.nExp;
       
        // Another player's soul values replace the local ones. Only the local player at level 100
        // gets the level-up button disabled here.
        if (!isMyself)
        {
            nLevel = m_GameSocket.m_roleMessage.otherPlayerInfo.sSoulLevel;
            nExp = m_GameSocket.m_roleMessage.otherPlayerInfo.nSoulExp;
        }
        else if (nLevel == MAX_SOUL_LEVLE)
        {// 满级
            RoleSoul.FindChild("BtnLevelup").GetComponent<BoxCollider>().enabled = false;
            RoleSoul.FindChild("BtnLevelup/Sprite").GetComponent<UISprite>().spriteName = ("btns_02");
            RoleSoul.FindChild("BtnLevelup/Label").GetComponent<UILabel>().color = Color.gray;
            RoleSoul.FindChild("BtnLevelup/Label").GetComponent<UILabel>().text = ("等级已满");
        }
        
        //武魂属性显示
        m_RoleItemWindow.transform.FindChild("RoleAction/RoleSoul/Label").GetComponent<UILabel>().text = ("Lv" + nLevel);
        // The next level is capped at 100. The bar uses that level's experience requirement, or
        // 999999 when the table has no entry, and at level 100 the experience is set equal to the
        // maximum so the bar is full.
        int nextLevel = (nLevel >= MAX_SOUL_LEVLE ? MAX_SOUL_LEVLE : nLevel + 1);
        int nAlt = 0;
        int nNowAlt = 0;
        int nMaxExp = 999999;
        if (MainScript.GetDataBase.prohyesy.ContainsKey(nextLevel))
        {
            nMaxExp = MainScript.GetDataBase.prohyesy[nextLevel].m_nExp;
            nAlt = MainScript.GetDataBase.prohyesy[nextLevel].m_nAlt;
        }
        if (MainScript.GetDataBase.prohyesy.ContainsKey(nLevel))
        {
            nNowAlt = MainScript.GetDataBase.prohyesy[nLevel].m_nAlt;
        }
        //满级的时候
        if (nLevel == MAX_SOUL_LEVLE)
        {
            nExp = nMaxExp;
        }
        //满级的显示
        RoleSoul.FindChild("ProgressExp").GetComponent<UISlider>().sliderValue = (float)nExp / (float)nMaxExp;
        RoleSoul.FindChild("ProgressExp/Label").GetComponent<UILabel>().text = nExp + "/" + nMaxExp;
        RoleSoul.FindChild("LabelLv").GetComponent<UILabel>().text = ("Lv." + nLevel);
        RoleSoul.FindChild("LabelTitle").GetComponent<UILabel>().text = ("八卦宝石增益(" + nNowAlt + "%)");
        UILabel goldEffect = RoleSoul.FindChild("LabelEffect").GetComponent<UILabel>();
        // Below the cap, the label shows the next level's bonus. At the cap nextLevel equals
        // nLevel, so the same table row is shown as the current bonus.
        if (nLevel < MAX_SOUL_LEVLE)
        {
            goldEffect.text = ("下级宝石效果加成:" + GameColor.ColorStrYellow(nAlt + "%"));
        }
        else if (nLevel == MAX_SOUL_LEVLE)
        {
            goldEffect.text = ("宝石效果加成:" + GameColor.ColorStrYellow(nAlt + "%"));
        }
        int itemCount = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50076);
        RoleSoul.FindChild("LabelNum").GetComponent<UILabel>().text = (itemCount.ToString());
        // After a successful upgrade the input shows 0; otherwise it shows the full held count.
        // The input's event receiver is set to the anchor only when it has none.
        RoleSoul.FindChild("InputPanel").GetComponent<UIInput>().text = m_bUpdated ? "0" : itemCount.ToString();

        UIInput input = RoleSoul.FindChild("InputPanel").GetComponent<UIInput>();
        if (input.eventReceiver == null)
        {
            input.eventReceiver = MainScript.GetAnchor;
        }
        //道具数量不够时
        if (itemCount == 0)
        {
            RoleSoul.FindChild("BtnLevelup").GetComponent<BoxCollider>().enabled = false;
            RoleSoul.FindChild("BtnLevelup/Label").GetComponent<UILabel>().color = Color.gray;
            RoleSoul.FindChild("BtnLevelup/Sprite").GetComponent<UISprite>().spriteName = "btns_02";
        }
        log.Debug("更新武魂信息完成");
    }


    #endregion
    #region ShowSoulInfo_Event
    public void ShowSoulInfo_Event(int index)
    {
        if (m_RoleItemWindow == null || !isMyself)
        {
            return;
        }

        // Works only on the local player's sheet, and moves the soul panel between x 0 and x
        // -10000.
        m_bShowSoul = !m_bShowSoul;
        float posX = m_bShowSoul ? 0 : -10000;
        m_RoleItemWindow.transform.FindChild("RoleAction/RoleSoul/Panel").localPosition = new Vector3(posX, 0, 0);

        UpdateSoulInfo();
    }
    #endregion
    /// <summary>
    /// 根据武魂传承升级武魂传承
    /// </summary>
    #region SoulUpgrade_Event
    public void SoulUpgrade_Event(int index)
    {
        if (m_RoleItemWindow == null)
        {
            return;
        }

        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())
        {
            return;
        }

        SoulInfo soulInfo = m_GameSocket.m_roleMessage.m_soulInfoNode;
        // At level 100 a tip is shown and no request is sent. Otherwise the amount is read from
        // the input label, which must hold an integer for int.Parse.
        if (soulInfo.sLevel == MAX_SOUL_LEVLE)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("等级已满", new Vector3(0f, 0f, -1f));
            return;
        }
        Transform numUI = m_RoleItemWindow.transform.FindChild("RoleAction/RoleSoul/Panel/InputPanel/Label");
        if (numUI != null)
        {
            int num = int.Parse(numUI.GetComponent<UILabel>().text);
            SendSoulUpgrade(num);
        }
    }
    #endregion
    
    #region AddItem_Event
    public void AddItem_Event(bool isPressed)
    {
        if (m_RoleItemWindow == null)
        {
            return;
        }
        Transform numUI = m_RoleItemWindow.transform.FindChild("RoleAction/RoleSoul/Panel/InputPanel/Label");
        int num = int.Parse(numUI.GetComponent<UILabel>().text);
        int temNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50076);
        // The upper bound is the smaller of the held count and 9999. For example, with 12 held, a
        // label already at 12 stays at 12.
        int Max = temNum < MAX_SOUL_ITEM ? temNum : MAX_SOUL_ITEM;
        num++;
        if (num > Max)
            num = Max;
        numUI.GetComponent<UILabel>().text = num.ToString();
    }
    #endregion
    #region SubItem_Event
    public void SubItem_Event(bool isPressed)
    {
        if (m_RoleItemWindow == null)
        {
            return;
        }

        // With nothing held, the label is left unchanged. Decrementing below 1 wraps to the held
        // count: a label of 1 with 12 held becomes 12.
        int givNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50076);

        if (givNum == 0)
        {
            return;
        }

        Transform numUI = m_RoleItemWindow.transform.FindChild("RoleAction/RoleSoul/Panel/InputPanel/Label");

        int num = int.Parse(numUI.GetComponent<UILabel>().text);
        num--;
        // 减到0以下时，回到可使用的最大值
        if (num <= 0)
        {
            if (givNum != 0)
            {
                num = givNum;
            }
            else
            {
                num = 0;
            }
        }

        numUI.GetComponent<UILabel>().text = num.ToString();
    }
    #endregion
    #region ChangeItem_Event
    public void ChangeItem_Event(int index)
    {
        // Index 0 decrements the amount and 1 increments it; other values are ignored.
        if (index == 0)
        {
            SubItem_Event(true);
        }
        else if (index == 1)
        {
            AddItem_Event(true);
        }
    }

    #endregion
    public void ReceiveData(CmdNode cmdNode)
    {
        // Dispatches on the reply's sub-command. Some cases are handled here, and others are
        // forwarded to components on MainScript's anchor or to UIGameRewardHandle.
        switch (cmdNode.subCmd)
        {
            case GameSocket.ROLE_RCV_ALTER_INFO:
            case GameSocket.ROLE_RCV_ALTER_INFO_NTF:
                // 返回自己的属性值
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ReturnGetRoleInfo();
                break;
            case GameSocket.ROLE_RCV_PLAYER_DICE_GET:
                UIGameRewardHandle.instance.GetHookMessage();
                break;
            case GameSocket.ROLE_RCV_PLAYER_DICE_ARTOR:
                UIGameRewardHandle.instance.PlayDiceEffect();
                break;
            // Sub-command 13 closes the hook window through the reward handler.
            case 13:
                UIGameRewardHandle.instance.Hook_CloseBt_Event(0);
                break;
            case GameSocket.ROLE_RCV_GET_VIP_INFO:
			// VIP info updates the main interface and opens the VIP window only when those
			// components exist. The reward case below calls both without checking.
			if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>() != null)
                {
					MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().UpdateRoleInfo();
                }

                if (MainScript.GetAnchor.GetComponent<UIGameVipHandle>() != null)
			{
				MainScript.GetAnchor.GetComponent<UIGameVipHandle>().OpenVipWindow();
			}
			break;
                case GameSocket.ROLE_RCV_GET_VIP_REWARD:
                MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().UpdateRoleInfo();
                MainScript.GetAnchor.GetComponent<UIGameVipHandle>().UpdateVipInfo();
                break;
            case GameSocket.ROLE_RCV_GET_OTHER_INFO:
#region GetOtherInfo_Handle
                {
                    // Another player's info reopens this sheet in inspect mode through the
                    // anchor's RolePropertyHandle.
                    if (MainScript.GetAnchor != null)
                    {
                        RolePropertyHandle rolePropHandle = MainScript.GetAnchor.GetComponent<RolePropertyHandle>();
                        if (rolePropHandle != null)
                        {
                            rolePropHandle.OpenPropertyWindow(false);
                        }
                    }
                }
                #endregion
                break;
            case GameSocket.PAY_RCV_GET_NET_PAY_GOLD:
                if (MainScript.GetAnchor != null)
                {
                    ChosePayHandle PayHandle = MainScript.GetAnchor.GetComponent<ChosePayHandle>();
                    if (PayHandle != null)
                    {
                        PayHandle.returnPayResult();
                    }
                }
                break;
            case GameSocket.ROLE_RCV_GET_CLOTHES_INFO:
                // Clothes info reloads the clothes panel, which only logs an error if the role
                // panel is not loaded.
                ClothesPanelLoadDate();
                break;
            case GameSocket.ROLE_RCV_BUY_CLOTHES:
                ClothesBuyHandle(cmdNode);
                break;
            case GameSocket.ROLE_RCV_WEAR_CLOTHES:
                ClothesWearHandle(cmdNode);
                break;

            case GameSocket.ROLE_RCV_RENAME:
                MainScript.GetAnchor.GetComponent<RenameHandle>().RoleRenameResponse(cmdNode);
                break;
            case GameSocket.ROLE_RCV_GET_SOUL_INFO:
                ShowSoulInfo();
                break;
            case GameSocket.ROLE_RCV_SOUL_UPGRADE:
                UpdateSoulInfo();
                break;
            default:
                break;
        }
    }
}
