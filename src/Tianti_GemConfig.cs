/*
 * Drives the gem-inlay screen, where the player fills four gem slots on each weapon from ten gem
 * types and each type has a limited stock. A full weapon list from the server replaces
 * localWeaponData and rebuilds every panel. Replies to single inlay or removal requests update
 * localWeaponData and the per-type counts in gemCountData in place, then redraw only what changed.
 * Clicks are blocked by SetClickActive(false) when a request goes out and unblocked by the
 * matching Get…Msg handler. The next button only appears once the server's list reports the
 * configuration complete.
 */
using UnityEngine;

public class Tianti_GemConfig : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so reply handlers reaching the screen through instance get null until
    /// this component has started.
    /// </summary>
    public static Tianti_GemConfig _instance;
    private GameSocket m_GameSocket;
    private DataBase m_DataBase;
    private Transform currentFocus;
    private Transform NextButton;
    /// <summary>
    /// Local copy of each weapon's four slots, where 0 marks an empty slot; inlay and removal
    /// replies edit it in place, and each full list reply replaces it.
    /// </summary>
    private Tianti_TypeGemList.GemData[] localWeaponData;

    private enum GemOperate
    {
        ADD,
        MINUS
    }
    /// <summary>
    /// Stock for one gem type: count is how many of that type are still free, which is maxGemCount
    /// minus the number inlaid across all weapons.
    /// </summary>
    private struct GemCountData
    {
        public int gemId;
        public int count;
        public Transform tr;
        public GemCountData(int _gemId,int _count)
        {
            gemId = _gemId;
            count = _count;
            tr = null;
        }       
    }
    /// <summary>
    /// Ten entries, where entry k holds gem id 40008 + k*1000; CheckGemId, Calculate and
    /// RefreshGemData(int, GemOperate) all rely on this id-to-index mapping.
    /// </summary>
    private GemCountData[] gemCountData;

    public static Tianti_GemConfig instance
    {
        get { return _instance; }
    }

    #region Unity脚本函数
    void Start () {
        _instance = this;
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;
        Init();
	}
    void Update() { }
    #endregion

    #region 发送处理
    private void SendGetWeaponList()
    {
        Tianti_UITiantiHandle.instance.SendGemList();
    }
    /// <summary>
    /// Rejects a gem whose id already sits in any slot of the same weapon. No request goes out in
    /// that case, so it shows a tip and unlocks clicks itself. If the weapon is not in
    /// localWeaponData, the request is sent without the check.
    /// </summary>
    private void SendUseGem(int weaponId,byte pos,int gemId)
    {
        for (int i = 0; i < localWeaponData.Length; ++i)
        {
            if (weaponId == localWeaponData[i].weaponID)
            {
                if (gemId == localWeaponData[i].gem1 || gemId == localWeaponData[i].gem2 || gemId == localWeaponData[i].gem3 ||
                    gemId == localWeaponData[i].gem4)
                {
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("不可镶嵌同类宝石！",new Vector3(0,0,-1));
                    SetClickActive(true);
                    return;
                }
            }
        }
        Tianti_UITiantiHandle.instance.SendInlayGem(weaponId,pos,gemId);
    }
    private void SendRevertGem(int weaponId)
    {
        Tianti_UITiantiHandle.instance.SendDischargeGem(weaponId);
    }
    private void SendUseRecommendGem()
    {
        Tianti_UITiantiHandle.instance.SendDefaultSettingGem();
    }
    #endregion

    #region 数据处理
    /// <summary>
    /// Handles a full list reply. Data is rebuilt before the panels because RefreshWeaponListPanel
    /// writes each weapon id into its button's index, and the gem panel reads that index next.
    /// </summary>
    public void GetWeaponListMsg()
    {
        RefreshWeaponListData();
        RefreshGemData();
        RefreshWeaponListPanel();
        // On the first reply, nothing is focused yet, so the first weapon button is selected;
        // _SetButtonOnFocus redraws the gem panel itself.
        if (currentFocus == null)
        {
            _SetButtonOnFocus(transform.FindChild("EquipPanel/Equip/0"));
        }
        else
        {
            RefreshWeaponGemPanel(currentFocus.GetComponent<UIGameButtonMessage>().index);
        }
        RefreshGemPanel();
        // The server's completeness flag, not the local CheckComplete, decides whether the next
        // button shows.
        NextButton.gameObject.SetActive(m_GameSocket.m_TiantiMessage.m_GemList.IsComplete);
    }
    /// <summary>
    /// Handles a single inlay reply; logs the reply fields at debug level first.
    /// </summary>
    public void GetUseGemMsg(Tianti_TypeInlayGem tempInlayGem)
    {
        Tianti_UITiantiHandle.instance.log.Debug("weaponID:" + tempInlayGem.weaponID + "*****" + 
            "position:" + tempInlayGem.position + "*****" +
            "gemID:" + tempInlayGem.gemID + "******" + 
            "ISuccess:" + tempInlayGem.IsSuccess, new object[0]);
        // Clicks are unlocked before the success check, so a failed inlay also frees the screen.
        SetClickActive(true);
        if (!tempInlayGem.IsSuccess)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("镶嵌失败！",new Vector3(0,0,-1));
            return;
        }
        // ADD takes one gem of that type out of stock and writes the id into the given slot, then
        // the stock list is redrawn. The weapon's slot panel is redrawn only if that weapon is
        // currently focused.
        RefreshGemData(tempInlayGem.gemID, GemOperate.ADD);
        RefreshWeaponGemData(tempInlayGem.weaponID, GemOperate.ADD, tempInlayGem.gemID, tempInlayGem.position);
        RefreshGemPanel();
        if (currentFocus != null && currentFocus.GetComponent<UIGameButtonMessage>().index == tempInlayGem.weaponID)
        {
            RefreshWeaponGemPanel(tempInlayGem.weaponID);
        }
        // Once every slot of every weapon is filled, a full list is requested so that the server's
        // completeness flag can enable the next button.
        if (CheckComplete())
        {
            SendGetWeaponList();
        }
    }
    /// <summary>
    /// Handles a reply that removed all gems from one weapon. The reply is read from the shared
    /// message rather than passed in.
    /// </summary>
    public void GetRevertGemMsg()
    {
        Tianti_TypeDischargeGem tempDischargeGem = m_GameSocket.m_TiantiMessage.m_DischargeGem;
        SetClickActive(true);
        if (!tempDischargeGem.IsSuccess)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("撤销镶嵌失败！",new Vector3(0,0,-1));
            return;
        }
        // Each non-empty slot returns one gem to its type's stock. This must run before
        // RefreshWeaponGemData clears the slots, or the ids to return would already be zero.
        int weaponId = tempDischargeGem.weaponID;
        for (int i = 0; i < localWeaponData.Length; ++i)
        {
            if (localWeaponData[i].weaponID == weaponId)
            {
                if (localWeaponData[i].gem1 != 0)
                {
                    RefreshGemData(localWeaponData[i].gem1, GemOperate.MINUS);
                }
                if (localWeaponData[i].gem2 != 0)
                {
                    RefreshGemData(localWeaponData[i].gem2, GemOperate.MINUS);
                }
                if (localWeaponData[i].gem3 != 0)
                {
                    RefreshGemData(localWeaponData[i].gem3, GemOperate.MINUS);
                }
                if (localWeaponData[i].gem4 != 0)
                {
                    RefreshGemData(localWeaponData[i].gem4, GemOperate.MINUS);
                }
                break;
            }
        }
        RefreshWeaponGemData(weaponId, GemOperate.MINUS);
        RefreshGemPanel();
        if (currentFocus != null && currentFocus.GetComponent<UIGameButtonMessage>().index == weaponId)
        {
            RefreshWeaponGemPanel(weaponId);
        }
        // Any removal leaves the setup incomplete, so the next button is hidden until a later list
        // reply says otherwise.
        if (NextButton.gameObject.activeSelf)
        {
            NextButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// A successful default setup changes many slots at once, so the whole list is requested again
    /// instead of patching local data.
    /// </summary>
    public void GetUseRecommentGemMsg()
    {
        SetClickActive(true);
        if (!m_GameSocket.m_TiantiMessage.m_DefaultSettingGem.IsSuccess)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("使用默认配置失败！", new Vector3(0,0,-1));
            return;
        }
        SendGetWeaponList();
    }
    #endregion

    #region 操作处理
    /// <summary>
    /// Click target for weapon buttons; objects without a UIGameButtonMessage are ignored, since
    /// focus relies on its index.
    /// </summary>
    public void SetButtonOnFocus(GameObject _gameOb)
    {
        if (_gameOb == null || _gameOb.GetComponent<UIGameButtonMessage>() == null)
        {
            return;
        }
        _SetButtonOnFocus(_gameOb.transform);
    }
    /// <summary>
    /// Inlays the clicked gem type into the focused weapon's first empty slot. Example: with gem1
    /// and gem2 filled and gem3 empty, pos becomes 3. If all four slots are filled, pos stays 0 and
    /// a tip is shown instead.
    /// </summary>
    public void GemOnclick(int gemId)
    {
        if (currentFocus == null)
        {
            return;
        }
        if (!CheckGemId(gemId))
        {
            return;
        }
        bool isFind = false;
        byte pos = 0;
        UIGameButtonMessage tempBM = currentFocus.GetComponent<UIGameButtonMessage>();
        if (tempBM == null)
        {
            return;
        }
        for (int i = 0; i < localWeaponData.Length; ++i)
        {
            if (localWeaponData[i].weaponID == tempBM.index)
            {
                isFind = true;
                if (localWeaponData[i].gem1 == 0)
                {
                    pos = 1;
                    break;
                }
                if (localWeaponData[i].gem2 == 0)
                {
                    pos = 2;
                    break;
                }
                if (localWeaponData[i].gem3 == 0)
                {
                    pos = 3;
                    break;
                }
                if (localWeaponData[i].gem4 == 0)
                {
                    pos = 4;
                    break;
                }
                break;
            }
        }
        if (!isFind)
        {
            Debug.LogError("当前镶嵌的武器id在本地数据中未找到！");
            return;
        }
        if (pos == 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("此装备已经镶嵌满了！",new Vector3(0,0,-1));
            return;
        }
        // Input stays locked until GetUseGemMsg arrives. If SendUseGem refused a duplicate, no
        // reply follows and it unlocks input itself.
        SetClickActive(false);
        SendUseGem(tempBM.index, pos, gemId);
    }
    /// <summary>
    /// Removes all gems from the focused weapon. Nothing is sent if no weapon is focused.
    /// </summary>
    public void RevertGemButtonOnclick(int nouse)
    {
        if (currentFocus == null)
        {
            return;
        }
        UIGameButtonMessage tempBM = currentFocus.GetComponent<UIGameButtonMessage>();
        if (tempBM == null)
        {
            return;
        }
        SendRevertGem(currentFocus.GetComponent<UIGameButtonMessage>().index);
        SetClickActive(false);
    }
    /// <summary>
    /// Needs no focused weapon; GetUseRecommentGemMsg unlocks clicks when the reply arrives.
    /// </summary>
    public void UseRecommendGemButtonOnclick(int nouse)
    {
        SendUseRecommendGem();
        SetClickActive(false);
    }
    /// <summary>
    /// Leaves this screen for matching: closes the gem UI, opens the match UI, then requests
    /// matching info and score reward data.
    /// </summary>
    public void NextButtonOnclick(int nouse)
    {
        Tianti_UITiantiHandle.instance.m_UIManager.CloseGemUI();
        Tianti_UITiantiHandle.instance.m_UIManager.CreateMacthUI();
        Tianti_UITiantiHandle.instance.SendMatchingInfo();
        Tianti_UITiantiHandle.instance.SendScoreReward();
    }
    #endregion

    #region 内部实现
    /// <summary>
    /// Called from Start. It sets every type to full stock until the first list reply recounts
    /// usage.
    /// </summary>
    private void Init()
    {
        gemCountData = new GemCountData[10];
        Transform tempTr = transform.FindChild("EquipPanel/GemList");
        for (int i = 0; i < 10; ++i)
        {
            // Example: i = 3 gives gem id 43008, starting with maxGemCount (8) free.
            gemCountData[i] = new GemCountData(40008 + (i * 1000),maxGemCount);
            gemCountData[i].tr = tempTr.FindChild("Item" + i.ToString());
        }
        currentFocus = null;
        NextButton = transform.FindChild("NextButton");
        NextButton.gameObject.SetActive(false);
        SetClickActive(true);
    }
    //相关配置
    
    string buttonFree = "btnl_02";
    string buttonOnSelect = "btnl_01";
    /// <summary>
    /// Ignores null and the already-focused button. It restores the old button's sprite, highlights
    /// the new one, and redraws the slot panel for the weapon id in its index.
    /// </summary>
    private void _SetButtonOnFocus(Transform target)
    {
        if (target == null || target == currentFocus)
        {
            return;
        }
        if (currentFocus != null)
        {
            //老得选中按钮调整为非选中状态
            currentFocus.FindChild("Background").GetComponent<UISprite>().spriteName = buttonFree;
        }
        //调整新的按钮为选中状态并加载数据
        target.FindChild("Background").GetComponent<UISprite>().spriteName = buttonOnSelect;
        currentFocus = target;
        RefreshWeaponGemPanel(currentFocus.GetComponent<UIGameButtonMessage>().index);
    }
    private void RefreshWeaponListData()
    {       
        localWeaponData = (Tianti_TypeGemList.GemData[])(m_GameSocket.m_TiantiMessage.m_GemList.gemData.Clone());
    }
    /// <summary>
    /// ADD fills one slot (pos 1–4) with gemId; MINUS clears all four slots. The defaults for gemId
    /// and pos leave MINUS calls free of slot arguments.
    /// </summary>
    private void RefreshWeaponGemData(int weaponId,GemOperate _operate,int gemId = -1,byte pos = 0)
    {
        bool isFind = false;
        for (int i = 0; i < localWeaponData.Length; ++i)
        {
            if (localWeaponData[i].weaponID == weaponId)
            {
                isFind = true;
                switch(_operate)
                {
                    case GemOperate.ADD:
                        {
                            // An out-of-range pos or invalid gem only logs. The break leaves the
                            // inner switch, so the weapon is still counted as found.
                            if (pos > 4 || pos < 1 || !CheckGemId(gemId))
                            {
                                Debug.LogError("参数不合法！");
                                break;
                            }
                            switch(pos)
                            {
                                case 1:
                                    {
                                        // An occupied slot is logged, but the write below still
                                        // overwrites it.
                                        if (localWeaponData[i].gem1 != 0)
                                        {
                                            Debug.LogError("更改武器宝石时，此镶嵌位置已存在宝石！，gem1 = " + localWeaponData[i].gem1);
                                        }
                                        localWeaponData[i].gem1 = gemId;
                                        break;
                                    }
                                case 2:
                                    {
                                        if (localWeaponData[i].gem2 != 0)
                                        {
                                            Debug.LogError("更改武器宝石时，此镶嵌位置已存在宝石！，gem2 = " + localWeaponData[i].gem2);
                                        }
                                        localWeaponData[i].gem2 = gemId;
                                        break;
                                    }
                                case 3:
                                    {
                                        if (localWeaponData[i].gem3 != 0)
                                        {
                                            Debug.LogError("更改武器宝石时，此镶嵌位置已存在宝石！，gem3 = " + localWeaponData[i].gem3);
                                        }
                                        localWeaponData[i].gem3 = gemId;
                                        break;
                                    }
                                case 4:
                                    {
                                        if (localWeaponData[i].gem4 != 0)
                                        {
                                            Debug.LogError("更改武器宝石时，此镶嵌位置已存在宝石！，gem4 = " + localWeaponData[i].gem4);
                                        }
                                        localWeaponData[i].gem4 = gemId;
                                        break;
                                    }
                            }
                            break;
                        }
                    case GemOperate.MINUS:
                        {
                            localWeaponData[i].gem1 = 0;
                            localWeaponData[i].gem2 = 0;
                            localWeaponData[i].gem3 = 0;
                            localWeaponData[i].gem4 = 0;
                            break;
                        }
                }
                break;    
            }
        }
        if (!isFind)
        {
            Debug.LogError("传入的武器ID未找到，武器ID = " + weaponId);
            return;
        }
    }
    private Transform[] RefreshWeaponListTranform = new Transform[8];
    private bool isFirstRefreshWeaponListPanel = true;
    /// <summary>
    /// The eight button transforms are looked up once and cached. Weapons fill buttons in list
    /// order, and the spare buttons are hidden.
    /// </summary>
    private void RefreshWeaponListPanel()
    {
        if (isFirstRefreshWeaponListPanel)
        {
            string rootChildPath = "EquipPanel/Equip/";
            for(int i = 0; i < RefreshWeaponListTranform.Length; ++i)
            {
                RefreshWeaponListTranform[i] = transform.FindChild(rootChildPath + i);
            }
            isFirstRefreshWeaponListPanel = false;
        } 
        // Example: with 5 weapons, buttons 0–4 are shown and filled and buttons 5–7 are hidden;
        // weapons past the eighth are not shown.
        for (int i = 0; i < Mathf.Min(RefreshWeaponListTranform.Length,localWeaponData.Length); ++i)
        {
            if (!RefreshWeaponListTranform[i].gameObject.activeSelf)
            {
                RefreshWeaponListTranform[i].gameObject.SetActive(true);
            }
            Transform trIcon = RefreshWeaponListTranform[i].FindChild("Icon");
            Transform trName = RefreshWeaponListTranform[i].FindChild("Name");
            trIcon.GetComponent<UISprite>().spriteName = m_DataBase.refine[localWeaponData[i].weaponID].m_strIcon;
            trName.GetComponent<UILabel>().text = m_DataBase.refine[localWeaponData[i].weaponID].m_strName + " +100";
            // This index is what _SetButtonOnFocus, GemOnclick and the reply handlers compare
            // against weapon ids.
            RefreshWeaponListTranform[i].GetComponent<UIGameButtonMessage>().index = localWeaponData[i].weaponID;
        }
        for (int i = Mathf.Min(RefreshWeaponListTranform.Length, localWeaponData.Length); 
            i < RefreshWeaponListTranform.Length; ++i)
        {
            if (RefreshWeaponListTranform[i].gameObject.activeSelf)
            {
                RefreshWeaponListTranform[i].gameObject.SetActive(false);
            }
        }
    }
    Transform[] gemIconsTr = new Transform[4];
    private bool isFirstRefreshWeaponGemPanel = true;
    private Transform weaponIconTr;
    /// <summary>
    /// The slot transforms are looked up once. The icon comes from the refine table keyed by weapon
    /// id, and each slot shows the item tips and icon of its gem, or a blank icon when empty.
    /// </summary>
    private void RefreshWeaponGemPanel(int weaponId)
    {
        if (isFirstRefreshWeaponGemPanel)
        {
            string rootChildPath = "EquipPanel/UsedGemList/";
            weaponIconTr = transform.FindChild(rootChildPath + "CurrentWeapon/Icon");
            for(int i = 0; i < gemIconsTr.Length; ++i)
            {
                gemIconsTr[i] = transform.FindChild(rootChildPath + "Item_" + i.ToString());
            }
            isFirstRefreshWeaponGemPanel = false;
        }
        weaponIconTr.GetComponent<UISprite>().spriteName = m_DataBase.refine[weaponId].m_strIcon;
        // If the weapon is not found, all four ids stay 0 and every slot is drawn blank.
        int[] gemIds = new int[4];
        for (int i = 0; i < localWeaponData.Length; ++i)
        {
            if (localWeaponData[i].weaponID == weaponId)
            {
                gemIds[0] = localWeaponData[i].gem1;
                gemIds[1] = localWeaponData[i].gem2;
                gemIds[2] = localWeaponData[i].gem3;
                gemIds[3] = localWeaponData[i].gem4;
                break;
            }
        }
        string childPathIcon = "Icon_1";
        string childPathLabel = "Label_1";
        for (int i = 0; i < Mathf.Min(gemIconsTr.Length,4); ++i)
        {
            UISprite icon = gemIconsTr[i].FindChild(childPathIcon).GetComponent<UISprite>();
            UILabel label = gemIconsTr[i].FindChild(childPathLabel).GetComponent<UILabel>();
            // A 0 id fails CheckGemId without logging, so empty slots draw blank silently.
            if (!CheckGemId(gemIds[i]))
            {
                label.text = string.Empty;
                icon.spriteName = "icon_blank";
            }
            else
            {
                label.text = m_DataBase.item[gemIds[i]].m_strTips1;
                icon.spriteName = m_DataBase.item[gemIds[i]].m_strIcon;
            }
        }

    }
    /// <summary>
    /// Recounts free stock from scratch over all weapons' slots. Example: if type 3 appears in 5
    /// slots, its count becomes 8 - 5 = 3. Usage above maxGemCount is logged and clamped, so a
    /// count never drops below 0 here.
    /// </summary>
    private void RefreshGemData()
    {
        int[] gemData = new int[10];
        for (int i = 0; i < localWeaponData.Length; ++i)
        {
            int[] temp = new int[4];
            temp[0] = localWeaponData[i].gem1;
            temp[1] = localWeaponData[i].gem2;
            temp[2] = localWeaponData[i].gem3;
            temp[3] = localWeaponData[i].gem4;
            Calculate(gemData, temp);
        }
        for (int i = 0; i < gemCountData.Length; ++i)
        {
            if (gemData[i] > maxGemCount)
            {
                Debug.LogError("已使用宝石的个数超过了8 ，宝石id = " + (40008 + (i * 1000)) + ";" + "count = " + gemData[i]);
                gemData[i] = maxGemCount;
            }
            gemCountData[i].count = maxGemCount - gemData[i];
        }
    }
    /// <summary>
    /// Incremental form used by single replies: ADD (a gem went into a slot) lowers the free count
    /// by one, and MINUS raises it. Invalid ids are ignored.
    /// </summary>
    private void RefreshGemData(int gemId,GemOperate operate)
    {
        if (!CheckGemId(gemId))
        {
            return;
        }
        // Example: 45008 gives (5000) / 1000 = index 5.
        int num = (gemId - 40008) / 1000;
        switch (operate)
        {
            case GemOperate.ADD:
                {
                    gemCountData[num].count--;
                    break;
                }
            case GemOperate.MINUS:
                {
                    gemCountData[num].count++;
                    break;
                }
            default:
                {
                    Debug.LogError("宝石镶嵌错误的操作！！！");
                    break;
                }
        }
    }
    /// <summary>
    /// Adds one to dest at the type index of each valid id in sour; zeros and invalid ids are
    /// skipped.
    /// </summary>
    private void Calculate(int[] dest,int[] sour)
    {
        for (int i = 0; i < sour.Length; ++i)
        {
            if (!CheckGemId(sour[i]))
            {
                continue;
            }
            //获取此宝石类型
            int num = (sour[i] - 40008) / 1000;
            ++dest[num];
        }
    }
    /// <summary>
    /// Valid ids are 40008 + k*1000 with k from 0 to 9. Examples: 42008 gives k = 2 and passes;
    /// 42009 leaves remainder 1 and fails; 50008 gives k = 10 and fails; 39008 gives k = -1 and
    /// fails. Only 0 is rejected without a log entry.
    /// </summary>
    private bool CheckGemId(int gemId)
    {
        if (gemId == 0)
        {
            return false;
        }
        int temp = (gemId - 40008) % 1000;
        if (temp != 0)
        {
            Debug.LogError("宝石ID不是正确的，宝石id = " + gemId);
            return false;
        }
        temp = (gemId - 40008) / 1000;
        if (temp > 9 || temp < 0)
        {
            Debug.LogError("宝石id不正确，宝石id = " + gemId);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns false at the first weapon with any empty slot, and true for an empty list.
    /// </summary>
    private bool CheckComplete()
    {
        for (int i = 0; i < localWeaponData.Length; ++i)
        {
            if (localWeaponData[i].gem1 == 0 ||
                localWeaponData[i].gem2 == 0 ||
                localWeaponData[i].gem3 == 0 ||
                localWeaponData[i].gem4 == 0)
            {
                Debug.LogError("宝石镶嵌配置未完成！");
                return false;
            }
        }
        return true;
    }

    Transform[] GemPanelTr = new Transform[10];
    private bool isRefreshGemPanel = true;
    /// <summary>
    /// The ten stock item transforms are looked up once; each refresh redraws the icon, name and
    /// free count from gemCountData.
    /// </summary>
    private void RefreshGemPanel()
    {
        if (isRefreshGemPanel)
        {
            //初始化，初始化宝石列表
            string rootChildPath = "EquipPanel/GemList/Item";
            for (int i = 0; i < GemPanelTr.Length; ++i)
            {
                GemPanelTr[i] = transform.FindChild(rootChildPath + i.ToString());
            }
            isRefreshGemPanel = false;
        }
        string childPathIcon = "Icon";
        string childPathName = "Name";
        string childPathCount = "Count";
        for (int i = 0; i < Mathf.Min(GemPanelTr.Length,gemCountData.Length); ++i)
        {
            UISprite Icon = GemPanelTr[i].FindChild(childPathIcon).GetComponent<UISprite>();
            UILabel Name = GemPanelTr[i].FindChild(childPathName).GetComponent<UILabel>();
            UILabel Count = GemPanelTr[i].FindChild(childPathCount).GetComponent<UILabel>();
            BaseItemTemplate tempData = m_DataBase.item[gemCountData[i].gemId];
            Icon.spriteName = tempData.m_strIcon;
            Name.text = tempData.m_strName;
            // Sold-out types show an empty count rather than 0.
            Count.text = gemCountData[i].count <= 0 ? string.Empty : gemCountData[i].count.ToString();
        }
    }
    
    //设置点击不可用
    private void SetClickActive(bool active)
    {
        // Moves the Bg/Bg1 collider's centre to z 3 when clicks are allowed and to z -10 while a
        // request is pending; callers pair false on send with true in the reply handler.
        BoxCollider box = transform.FindChild("Bg/Bg1").GetComponent<BoxCollider>();
        Vector3 temp = box.center;
        temp.Set(0,0,active ? 3 : -10);
        box.center = temp;
    }

    //每种宝石的最大数量
    private int maxGemCount = 8;
    #endregion

    #region UI处理
    /// <summary>
    /// Closing goes through Tianti_UITiantiHandle rather than destroying this object directly.
    /// </summary>
    public void ClickCloseButton()
    {
        Tianti_UITiantiHandle.instance.CloseUI();
    }
    #endregion
}
