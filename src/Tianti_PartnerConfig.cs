/*
 * Drives the partner lineup panel. It shows the player's current partners and a list of partners
 * that can still be picked, highlights one item at a time with its skill and attribute details,
 * and sends the pick to the server. Server replies arrive through the Recieve methods, which
 * Tianti_UITiantiHandle calls. A partner list reply refills the five slots, then either requests
 * the selectable list or, at five partners, locks picking. Every focus change goes through
 * _SetButtonOnFocus, which keeps currentFocus, the highlight sprite and the confirm button state
 * in step. Start must run before any reply arrives, since it sets the static instance, the socket,
 * the database and both button references.
 */
using System;
using UnityEngine;
using PELDAREL;

public class Tianti_PartnerConfig : MonoBehaviour
{
    private GameSocket m_GameSocket = null;
    private DataBase m_DataBase = null;

    private int currentCount = 0;
    /// <summary>
    /// Partner item that is highlighted. Its UIGameButtonMessage.index holds the partner template
    /// id written by RefreshSinglePartner; null means nothing is selected.
    /// </summary>
    private Transform currentFocus = null;
    private Transform confirmButton = null;
    private Transform nextButton = null;

    private int confirmPartnersCount = 0;

    /// <summary>
    /// Number of current-partner slots, PartnerItem_0 to PartnerItem_4, and also the count at which
    /// SetState stops offering new picks.
    /// </summary>
    private int maxCount = 5;

    /// <summary>
    /// Sprite names in pairs: the focused and normal item background, then the on and off state of
    /// the MoveSkill level dots, then the confirm button background when usable or not.
    /// </summary>
    private string buttonOnSelect = "btnl_01";
    private string buttonFree = "btnl_02";
    private string skillIconOn = "cir_03";
    private string skillIconOff = "cir_02";
    private string confirmButtonBgOn = "btns_01";
    private string confirmButtonBgOff = "btns_02";

    private bool isFirst = true;
    /// <summary>
    /// Last usable state pushed to the confirm button. _SetButtonOnFocus compares against it to
    /// skip redundant updates.
    /// </summary>
    private bool canConfirm = true;

    /// <summary>
    /// Set in Start, so it stays null until this panel has been created and has started.
    /// </summary>
    static private Tianti_PartnerConfig _instance = null;

    static public Tianti_PartnerConfig instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Init runs last, after the socket and database are cached, so the confirm and next buttons
    /// start hidden.
    /// </summary>
    void Start()
    {
        _instance = this;
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;
        Init();
    }

    void Update()
    {

    }

    private void SendGetPartnerList()
    {
        Tianti_UITiantiHandle.instance.SendPartnerList();
    }

    private void SendGetChoosePartnerList()
    {
        Tianti_UITiantiHandle.instance.SendSelectPartner();
    }

    /// <summary>
    /// Sends the pick, then drops the focus, hides the selectable items and resets the skill and
    /// attribute area. It then asks for the partner list again, and that reply rebuilds the panel
    /// through RecievePartnerList.
    /// </summary>
    private void SendConfigResults(int partnerId)
    {
        Tianti_UITiantiHandle.instance.SendConfirmPartner(partnerId);
        _SetButtonOnFocus(null);
        ClearChoosePartnerList();
        ClearPartnerValueInfor();
        SendGetPartnerList();
    }

    /// <summary>
    /// Slots are filled before SetState runs, so when SetState focuses PartnerItem_0 the item
    /// already carries its template id.
    /// </summary>
    public void RecievePartnerList()
    {
        RefreshPartnerList();
        SetState();
    }

    public void RecieveChoosePartnerList()
    {
        //主界面 和 选择界面状态变化
        if (Tianti_UITiantiHandle.instance.m_TiantiMessage.m_SelectPartner.length == 0)
        {
            // With no partners left to pick, the selectable panel and confirm button are hidden
            // and focus moves to the first current partner, whose details fill the info area.
            transform.FindChild("PartnerList/ChoosePartnerPanel").gameObject.SetActive(false);
            confirmButton.gameObject.SetActive(false);
            _SetButtonOnFocus(transform.FindChild("PartnerList/PartnerPanel/PartnerItem_0"));
            return;
        }
        // Otherwise the first selectable item gets focus, which also makes confirm usable because
        // its parent is ChoosePartnerPanel.
        RefreshChoosePartnerList();
        _SetButtonOnFocus(transform.FindChild("PartnerList/ChoosePartnerPanel/PartnerItem_0"));
        confirmButton.gameObject.SetActive(true);
    }
    
    public void RecieveConfigResults()
    {
        // On both success and failure the partner list is requested again, so the panel is rebuilt
        // from the server's reply.
        if (!m_GameSocket.m_TiantiMessage.m_ConfirmPartner.IsSuccess)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("伙伴确认失败！", new Vector3(0f, 0f, -1));
        }
        SendGetPartnerList();
    }

    public void SendConfig(int index)
    {
        // Guards run in order: a focused item is required, there must be fewer than five current
        // partners, and the focused item must carry a UIGameButtonMessage.
        if (currentFocus == null)
        {
            Debug.LogError("当前未选择任何伙伴！");
            return;
        }
        if (m_GameSocket.m_TiantiMessage.m_PartnerList.length >= 5)
        {
            confirmButton.gameObject.SetActive(false);
            transform.FindChild("PartnerList/ChoosePartnerPanel").gameObject.SetActive(false);
            Tianti_UITiantiHandle.instance.log.Debug("当前伙伴已经选择了5个");
            return;
        }

        UIGameButtonMessage gameButtonMessage = currentFocus.GetComponent<UIGameButtonMessage>();
        if(gameButtonMessage == null)
        {
            return;
        }
        int partnerID = gameButtonMessage.index;
        PELDAREL.PartnerData[] infor = m_GameSocket.m_TiantiMessage.m_SelectPartner.partnerData;
        bool isHave = false;

        // The request is sent only when the focused partner's template id is in the selectable
        // list, so a focused current partner sends nothing.
        for (int i = 0; i < infor.Length; i++)
        {
            if (infor[i].nTemplateID == partnerID)
            {
                isHave = true;
                break;
            }
        }

        if (isHave)
        {
            SendConfigResults(partnerID);
        }
        // SendConfigResults reaches SetConfirmButtonState through _SetButtonOnFocus(null), and
        // that call reactivates the button, so hiding it has to come last.
        confirmButton.gameObject.SetActive(false);

    }

    public void SetButtonOnFocus(GameObject _gameOb)
    {
        if (_gameOb == null || _gameOb.GetComponent<UIGameButtonMessage>() == null)
        {
            return;
        }
        _SetButtonOnFocus(_gameOb.transform);
    }

    /// <summary>
    /// Hands off to the gem step: this panel is hidden, the gem panel is created or shown, and the
    /// gem list is requested.
    /// </summary>
    public void ConfigOver(int index)
    {
        Tianti_UITiantiHandle.instance.m_UIManager.CloseSelectPartner();
        Tianti_UITiantiHandle.instance.m_UIManager.CreateGemUI();
        Tianti_UITiantiHandle.instance.SendGemList();
    }

    #region 刷新数据部分
    private void RefreshPartnerList()
    {
        string path = "PartnerList/PartnerPanel/PartnerItem_";
        // Fills one slot per current partner and hides the rest. With 3 partners, slots 0 to 2 are
        // filled, slots 3 and 4 are hidden, and the loop stops.
        for (int i = 0; i < maxCount; i++)
        {
            if (i >= m_GameSocket.m_TiantiMessage.m_PartnerList.length)
            {
                for (int start = i; start < maxCount; start++)
                {
                    GameObject _gameOb = transform.FindChild(path + start).gameObject;
                    if (_gameOb.activeSelf)
                    {
                        _gameOb.SetActive(false);
                    }
                }
                break;
            }
            PELDAREL.PartnerData data = m_GameSocket.m_TiantiMessage.m_PartnerList.partnerData[i];
            Transform t = transform.FindChild(path + i.ToString());
            RefreshSinglePartner(t, data);
        }
    }

    private void RefreshChoosePartnerList()
    {
        string path = "PartnerList/ChoosePartnerPanel/PartnerItem_";
        // Shows at most three selectable partners and hides the items after the last one received.
        for (int i = 0; i < 3; i++)
        {
            if (i >= m_GameSocket.m_TiantiMessage.m_SelectPartner.length)
            {
                for (int start = i; start < maxCount; start++)
                {
                    GameObject _gameOb = transform.FindChild(path + start).gameObject;
                    if (_gameOb.activeSelf)
                    {
                        _gameOb.SetActive(false);
                    }
                }
                break;
            }
            PELDAREL.PartnerData data = m_GameSocket.m_TiantiMessage.m_SelectPartner.partnerData[i];
            Transform t = transform.FindChild(path + i.ToString());
            RefreshSinglePartner(t, data);   

        }
    }

    /// <summary>
    /// Activates the item and stores the template id on its UIGameButtonMessage for later focus and
    /// send calls. It then sets the name, head sprite and stars from the partner table.
    /// </summary>
    private void RefreshSinglePartner(Transform parent, PELDAREL.PartnerData _partnerDate)
    {
        if (!parent.gameObject.activeSelf)
        {
            parent.gameObject.SetActive(true);
        }

        parent.GetComponent<UIGameButtonMessage>().index = _partnerDate.nTemplateID;
        UILabel labelName = parent.FindChild("InfoButton/LabelName").GetComponent<UILabel>();
        UISprite spHead = parent.FindChild("InfoButton/SpHead").GetComponent<UISprite>();

        labelName.text = m_DataBase.partner[_partnerDate.nTemplateID].m_strName;
        spHead.spriteName = m_DataBase.partner[_partnerDate.nTemplateID].m_strNormalID;

        int star = m_DataBase.partner[_partnerDate.nTemplateID].m_nQuality;   //伙伴星级
        // Shows one star per quality point, up to four. Quality 2 turns Star0 and Star1 on and
        // Star2 and Star3 off; quality 4 or more shows all four.
        for (int i = 0; i < 4; i++)
        {
            if (i >= star)
            {
                for (int start = i; start < 4; start++)
                {
                    GameObject _gameOb = parent.FindChild("StarPanel/Star" + start).gameObject;
                    if (_gameOb.activeSelf)
                    {
                        _gameOb.SetActive(false);
                    }
                }
                break;
            }
            GameObject g = parent.FindChild("StarPanel/Star" + i).gameObject;
            if (!g.activeSelf)
            {
                g.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the three selectable items but leaves the ChoosePartnerPanel itself active.
    /// </summary>
    private void ClearChoosePartnerList()
    {
        string path = "PartnerList/ChoosePartnerPanel/PartnerItem_";
        for (int i = 0; i < 3; i++)
        {
            GameObject _gameOb = transform.FindChild(path + i).gameObject;
            if (_gameOb.activeSelf)
            {
                _gameOb.SetActive(false);
            }
        }
    }

    //清空 技能 和 属性 信息
    private void ClearPartnerValueInfor()
    {
        // Resets MoveSkill1 to MoveSkill8 to the off sprite; icons that are not found are skipped.
        string path = "PartnerProperty/Skill/MoveSkill";

        for (int i = 1; i < 9; i++)
        {
            UISprite skillIcon = Tianti_UITiantiHandle.instance.FindObjectComponent<UISprite>(path + i.ToString(), transform);
            if (skillIcon)
            {
                skillIcon.spriteName = skillIconOff;
            }
        }

        //清空技能图 技能名 技能描述
        UISprite skillIconSp = Tianti_UITiantiHandle.instance.FindObjectComponent<UISprite>("PartnerProperty/Skill/SkillIcon", transform);
        if (skillIconSp)
        {
            skillIconSp.spriteName = "totem_02";
        }

        UILabel skillName = Tianti_UITiantiHandle.instance.FindObjectComponent<UILabel>("PartnerProperty/Skill/SkillName", transform);
        if (skillName)
        {
            skillName.text = string.Empty;
        }

        UILabel skillDes = Tianti_UITiantiHandle.instance.FindObjectComponent<UILabel>("PartnerProperty/SkillDescription", transform);
        skillDes.text = string.Empty;

        // The attribute labels are taken as the first five children of PropertyValue, in the same
        // order RefreshPartnerValueInfor writes them.
        Transform pVT = transform.FindChild("PartnerProperty/PropertyValue");
        pVT.GetChild(0).GetComponent<UILabel>().text = "根骨：  ";
        pVT.GetChild(1).GetComponent<UILabel>().text = "体质：  ";
        pVT.GetChild(2).GetComponent<UILabel>().text = "武力：  ";
        pVT.GetChild(3).GetComponent<UILabel>().text = "耐力：  ";
        pVT.GetChild(4).GetComponent<UILabel>().text = "悟性：  ";
    }

    //刷新 技能 和 属性 信息
    //fromChooseList ： true 表示刷新 "伙伴选择列表"  ；   false 表示刷新 "当前伙伴列表"
    private void RefreshPartnerValueInfor(int partnerId, bool fromChooseList)
    {
        // fromChooseList picks which server array is searched for partnerId, so the same lookup
        // serves both lists.
        PELDAREL.PartnerData[] partnerDatas = fromChooseList ? m_GameSocket.m_TiantiMessage.m_SelectPartner.partnerData : m_GameSocket.m_TiantiMessage.m_PartnerList.partnerData;
        
        int skillLevel = -1;
        int indexNumber = -1;

        string partnerSkillIconName = m_DataBase.partner[partnerId].m_strPartnerSkill;
        string partnerSkillName = string.Empty;

        string path = "PartnerProperty/Skill/MoveSkill";

        //获取 技能等级 和 属性数据
        for (int i = 0; i < partnerDatas.Length; i++)
        {
            // The first entry with a matching template id supplies the skill level and the index
            // used below for attribute values.
            if (partnerDatas[i].nTemplateID == partnerId)
            {
                skillLevel = partnerDatas[i].sSkillLevel;
                indexNumber = i;
                break;
            }
        }

        if (skillLevel == -1 || indexNumber == -1)
        {
            Debug.LogError("伙伴配置的 skillLevel = -1,错误！！！！！");
            return;
        }

        // The table's skill group string loses its square and curly brackets and is split on the
        // full-width comma. For example, [{101，102，103}] becomes three ids, and skill level 2 then
        // selects 102.
        string skillGroups = m_DataBase.partner[partnerId].m_strSkillGroup;
        skillGroups = skillGroups.Replace("[", string.Empty);
        skillGroups = skillGroups.Replace("]", string.Empty);
        skillGroups = skillGroups.Replace("{", string.Empty);
        skillGroups = skillGroups.Replace("}", string.Empty);

        string[] skillIDs = skillGroups.Split('，');
        //判断： 根据当前的技能等级 和 伙伴在前端配置表的技能数量  ， 当前的技能等级不能大于该伙伴在前端配置表的技能数量
        if (skillLevel > skillIDs.Length)
        {
            Debug.LogError("服务器发来的伙伴技能等级与前端配置表的数据不相符！");
            return;
        }
        
        // Skill level is 1-based, so level n reads the n-th id in the group.
        BaseSkillTemplate bst = m_DataBase.GetSkill(Convert.ToInt32(skillIDs[skillLevel - 1]));

        partnerSkillName = bst.m_strName;

        UILabel skillDes = Tianti_UITiantiHandle.instance.FindObjectComponent<UILabel>("PartnerProperty/SkillDescription", transform);
        skillDes.text = ConversionState.GetTextWithNewLine(bst.m_strDesc);

        Transform pVT = transform.FindChild("PartnerProperty/PropertyValue");
        // Each label is its fixed prefix followed by " + " and the server's total; a total of 12
        // ends in "+ 12".
        pVT.GetChild(0).GetComponent<UILabel>().text = "根骨： + " + partnerDatas[indexNumber].sTotalVitality;
        pVT.GetChild(1).GetComponent<UILabel>().text = "体质： + " + partnerDatas[indexNumber].sTotalHealth;
        pVT.GetChild(2).GetComponent<UILabel>().text = "武力： + " + partnerDatas[indexNumber].sTotalStrong;
        pVT.GetChild(3).GetComponent<UILabel>().text = "耐力： + " + partnerDatas[indexNumber].sTotalStamina;
        pVT.GetChild(4).GetComponent<UILabel>().text = "悟性： + " + partnerDatas[indexNumber].sTotalDexterity;

        // Level dots: with skill level 3, MoveSkill1 to MoveSkill3 turn on and MoveSkill4 to
        // MoveSkill8 turn off.
        for (int i = 1; i <= skillLevel; i++)
        {
            UISprite skillIcon = Tianti_UITiantiHandle.instance.FindObjectComponent<UISprite>(path + i.ToString(), transform);
            if (skillIcon)
            {
                skillIcon.spriteName = skillIconOn;
            }
        }

        for (int i = skillLevel + 1; i < 9; i++)
        {
            UISprite skillIcon = Tianti_UITiantiHandle.instance.FindObjectComponent<UISprite>(path + i.ToString(), transform);
            if (skillIcon)
            {
                skillIcon.spriteName = skillIconOff;
            }
        }


        UISprite skillIconSp = Tianti_UITiantiHandle.instance.FindObjectComponent<UISprite>("PartnerProperty/Skill/SkillIcon", transform);
        if (skillIconSp)
        {
            skillIconSp.spriteName = partnerSkillIconName;
        }

        UILabel skillName = Tianti_UITiantiHandle.instance.FindObjectComponent<UILabel>("PartnerProperty/Skill/SkillName", transform);
        if (skillName)
        {
            skillName.text = partnerSkillName;
        }
    }
    #endregion

    /// <summary>
    /// A null target only clears an existing focus and disables confirm. Refocusing the same item
    /// returns early, so the info area is not rebuilt.
    /// </summary>
    private void _SetButtonOnFocus(Transform target)
    {
        if (target == null)
        {
            if (currentFocus != null)
            {
                currentFocus.FindChild("InfoButton/SpBg").GetComponent<UISprite>().spriteName = buttonFree;
                currentFocus = null;
                canConfirm = false;
                SetConfirmButtonState(canConfirm);
            }
            return;
        }
        if (target == currentFocus)
            return;
        if (currentFocus != null)
        {
            currentFocus.FindChild("InfoButton/SpBg").GetComponent<UISprite>().spriteName = buttonFree;
        }
        target.FindChild("InfoButton/SpBg").GetComponent<UISprite>().spriteName = buttonOnSelect;
        currentFocus = target;

        // Items under ChoosePartnerPanel make confirm usable and read from the selectable list;
        // items under PartnerPanel do neither.
        bool type = CanChoosePartner(target);
        RefreshPartnerValueInfor(currentFocus.GetComponent<UIGameButtonMessage>().index, type);
        if (type != canConfirm)
        {
            canConfirm = type;
            SetConfirmButtonState(canConfirm);
        }
       
    }


    //设置确定按钮的状态
    private void SetConfirmButtonState(bool active)
    {
        // Always makes the button visible first, so callers that want it hidden must deactivate it
        // after this call.
        if (!confirmButton.gameObject.activeSelf)
        {
            confirmButton.gameObject.SetActive(true);
        }

        UISprite bg = confirmButton.FindChild("Background").GetComponent<UISprite>();
        UILabel label = confirmButton.FindChild("Label").GetComponent<UILabel>();
        // The collider accepts the clicks, so an unusable button stays visible but ignores them;
        // the background and label colour follow the same flag.
        confirmButton.GetComponent<BoxCollider>().enabled = active;
        bg.spriteName = active ? confirmButtonBgOn : confirmButtonBgOff;
        label.text = active ? "[E0BE61]确定[-]" : "[969696]确定[-]";
    }

    //设置当前选择的按钮是属于伙伴列表还是选择列表
    private bool CanChoosePartner(Transform target)
    {
        // Decided only by the name of the item's parent; any parent other than ChoosePartnerPanel
        // counts as not choosable.
        if (target.parent.gameObject.name == "ChoosePartnerPanel")
        {
            return true;
        }
        else if (target.parent.gameObject.name == "PartnerPanel")
        {
            return false;
        }
        return false;
    }

    private void SetState()
    {
        // With fewer than five current partners, the selectable list is requested and confirm is
        // shown. At five, the next button appears and picking is shut off.
        currentCount = m_GameSocket.m_TiantiMessage.m_PartnerList.length;
        Tianti_UITiantiHandle.instance.log.Debug("m_PartnerList.length:" + currentCount);
        transform.FindChild("PartnerList/BG/Count").GetComponent<UILabel>().text = "出战伙伴:" + currentCount + "/" + maxCount;

        if (currentCount < maxCount)
        {
            SendGetChoosePartnerList();
            SetConfirmButtonState(true);
            return;
        }
        nextButton.gameObject.SetActive(true);
        confirmButton.gameObject.SetActive(false);
        transform.FindChild("PartnerList/ChoosePartnerPanel").gameObject.SetActive(false);
        _SetButtonOnFocus(transform.FindChild("PartnerList/PartnerPanel/PartnerItem_0"));
    }

    private void Init()
    {
        // Both buttons are looked up by child name once and start hidden until a server reply
        // decides which one shows.
        confirmButton = transform.FindChild("ConfirmButton");
        nextButton = transform.FindChild("NextButton");
        nextButton.gameObject.SetActive(false);
        confirmButton.gameObject.SetActive(false);
    }

    public void ClickCloseButton()
    {
        Tianti_UITiantiHandle.instance.CloseUI();
    }


}
