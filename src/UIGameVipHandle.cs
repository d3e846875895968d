/*
 * Drives the VIP panel. OpenVipWindowReq only sends a request to the server. OpenVipWindow loads
 * the panel once under the main anchor, caches ten list-row highlight pairs and ten content pages,
 * and then calls UpdateVipInfo to fill in the level, gold progress, head sprite and per-level perk
 * texts. The cached arrays are filled only in OpenVipWindow, so the other methods rely on it
 * having run. m_curPage is the 0-based index of the shown content page and is shared by
 * UpdateVipInfo, VipButtonPressed and the swipe handler UpdateState. Closing destroys the panel
 * and releases unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
 

/// <summary>
/// UI vip显示
/// </summary>
public class UIGameVipHandle : MonoBehaviour
{
    public GameSocket m_GameSocket;

    public string[] m_strVipDesc = new string[11];
    public int m_curPrepaidGold;

    private UIGameButtonMessage m_btnMessage;
    private GameObject         m_vipViewWnd;

    /// <summary>
    /// Holds the mouse position on press; on release it is overwritten with the drag delta.
    /// </summary>
    protected Vector3  m_curPos  = Vector3.zero;

    private Transform[] vipButtonbg1;
    private Transform[] vipButtonbg2;

    private Transform[] vipContent;

    public int m_curPage;

    void Start()
    {
        m_GameSocket  = MainScript.m_GameSocket;
    }

    /// <summary>
    /// 打开vip界面请求
    /// </summary>
    public void OpenVipWindowReq()
    {
        SendGetVipInfo();
    }

    public void OpenVipWindow()
    {
        // The panel is created once and reused until ClickCloseVipViewBbutton destroys it and
        // nulls this field.
        if (m_vipViewWnd == null)
        {
            m_vipViewWnd = LoadResources.GetResourceObject("Windows/VipPanel/VipViewPanel", MainScript.GetAnchor.transform);
        }

        MainScript.SetCurOpenUI(m_vipViewWnd);
        m_vipViewWnd.transform.localPosition = Vector3.zero;

        // Rebuilt on every open. Rows VIP0..VIP9 and pages AlternativeContent0..9 map to indices
        // 0..9, and any child not found is stored as null.
        vipButtonbg1 = new Transform[10];        
        vipButtonbg2 = new Transform[10];
        vipContent = new Transform[10];

        for(int i = 0; i < 10; ++i)
        {
            vipButtonbg1[i] = m_vipViewWnd.transform.FindChild("VipList/VipListPanel/UIGrid/VIP" + i + "/bg1");
            vipButtonbg2[i] = m_vipViewWnd.transform.FindChild("VipList/VipListPanel/UIGrid/VIP" + i + "/bg2");

            vipContent[i] = m_vipViewWnd.transform.FindChild("MaskPanel/AlternativeContent/AlternativeContent" + i);
        }

        UpdateVipInfo();
    }

    public void UpdateVipInfo()
    {
        if (m_vipViewWnd == null)
        {
            return;
        }

        int curVipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
        VipInfo vipInfo = m_GameSocket.m_roleMessage.m_myVipInfo;

        // The next level is capped at 10. For example, level 3 targets 4, and level 10 stays at
        // 10.
        int targetLevel = curVipLevel + 1 > 10 ? 10 : curVipLevel + 1;

        m_vipViewWnd.transform.FindChild("CurvipLevel").GetComponent<UILabel>().text = "[b40000]vip" + (curVipLevel).ToString();

        // This fallback is used when the table has no entry for the level, so the divisor below is
        // never zero.
        int targetVipEp  = 10000000;

        if (MainScript.GetDataBase.vip.ContainsKey(targetLevel))
        {
            targetVipEp  = MainScript.GetDataBase.vip[targetLevel].m_nGold;
        }

        m_vipViewWnd.transform.FindChild("Prepaid").GetComponent<UILabel>().text = vipInfo.nTotalGold+"/"+targetVipEp.ToString();

        m_curPrepaidGold = m_GameSocket.m_roleMessage.m_myVipInfo.nTotalGold;

        // The ratio is not clamped: 500 of 1000 gives 0.5, while 1500 of 1000 gives 1.5.
        float progressValue = (float)(vipInfo.nTotalGold) / (float)targetVipEp;

        m_vipViewWnd.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = progressValue;

        string headName = "head" + m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession + "001";
        m_vipViewWnd.transform.FindChild("VipHead").GetComponent<UISprite>().spriteName = headName;

        // Row index targetLevel-1 is highlighted; level 10 maps to index 9, the last of the ten
        // rows.
        SetAlternativeContentState(targetLevel-1);

        m_curPage = targetLevel;

        // Forced with alwaysChange, so the page for targetLevel-1 is shown even though both
        // indices are equal. m_curPage ends at targetLevel-1; for example, current level 3 shows
        // page 3.
        SetCurAlternativeContent(m_curPage-1, m_curPage-1,true);
        SetVipSpecialInfo();
    }

    private void SetAlternativeContentState(int vipLvl)
    {
        vipButtonbg1[vipLvl].gameObject.SetActive(false);
        vipButtonbg2[vipLvl].gameObject.SetActive(true);

        Transform dragPanelTrans = m_vipViewWnd.transform.FindChild("VipList/VipListPanel");

        if (!dragPanelTrans)
        {
            Debug.LogError("can not find the dragPanel!");
            return;
        }

        UIDraggablePanel dragPanelComp = dragPanelTrans.GetComponent<UIDraggablePanel>();
        if (dragPanelComp == null)
        {
            Debug.LogError("can not get the draggablePanel component!");
            return;
        }
        // Scrolls the list 90 units per row index; index 3 moves it by 270 in y.
        dragPanelComp.MoveRelative(new Vector3(0,vipLvl*90,0));
    }

    public void VipButtonPressed(int vipLvl)
    {   
        // The previous highlight comes from m_curPage, which is used as a row index here.
        SetVipChargeInfo(vipLvl);

        ChageButton(m_curPage, vipLvl);
        SetCurAlternativeContent(m_curPage, vipLvl,false);
    }

    private void SetVipChargeInfo(int btnVipLevel)
    {
        if (m_vipViewWnd == null)
        {
            return;
        }

        int residueEp = 10000000;

        // Row index and table key differ by one: row 2 reads the gold threshold of vip[3].
        if(MainScript.GetDataBase.vip.ContainsKey(btnVipLevel+ 1))
        {
            residueEp = MainScript.GetDataBase.vip[btnVipLevel+1].m_nGold;
        }

        
        VipInfo vipInfo  = m_GameSocket.m_roleMessage.m_myVipInfo;

        m_vipViewWnd.transform.FindChild("Prepaid").GetComponent<UILabel>().text = vipInfo.nTotalGold + "/" + residueEp;
        m_vipViewWnd.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = (float)(vipInfo.nTotalGold) / (float)residueEp;
    }

    private void ChageButton(int curButton, int targetButton)
    {
        // The target row is set last, so when both indices are equal that row still ends up
        // highlighted.
        vipButtonbg1[curButton].gameObject.SetActive(true);  
        vipButtonbg2[curButton].gameObject.SetActive(false);

        vipButtonbg1[targetButton].gameObject.SetActive(false);
        vipButtonbg2[targetButton].gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置特权
    /// </summary>
    private void SetVipSpecialInfo()
    {
        Transform alTransChild = m_vipViewWnd.transform.FindChild("MaskPanel/AlternativeContent");

        // Page i shows the perks of table entry i+1; pages with no matching entry keep their
        // previous text.
        for (int i = 0; i < alTransChild.childCount; ++i)
        {
            Transform alTrans = alTransChild.FindChild("AlternativeContent"+ i);

            if (alTrans == null)
                continue;

            if (!MainScript.GetDataBase.vip.ContainsKey(i + 1))
            {
                continue;
            }

            BaseVipTemplate vipInfo = MainScript.GetDataBase.vip[i+1];

            List<string> vipDescStr = GetVipDescStr(vipInfo);
            
            for (int j = 0; j < vipDescStr.Count; ++j)
            {
                // Labels are named Vip1, Vip2 and so on. Labels past the end of the list are left
                // unchanged.
                Transform label = alTrans.FindChild("Vip" + (j+1) + "/Label");
                if (label != null)
                    label.GetComponent<UILabel>().text = vipDescStr[j];
            }            
        }
    }

    private List<string> GetVipDescStr(BaseVipTemplate vipInfo)
    {
        List<string> descList = new List<string>();

        // Descriptions of three characters or fewer are dropped. Later ones move up, so label
        // order follows the kept entries only.
        if(vipInfo.m_strDes1.Length > 3)
        {
            descList.Add(vipInfo.m_strDes1);
        }

        if (vipInfo.m_strDes2.Length > 3)
        {
            descList.Add(vipInfo.m_strDes2);
        }

        if (vipInfo.m_strDes3.Length > 3)
        {
            descList.Add(vipInfo.m_strDes3);
        }

        if (vipInfo.m_strDes4.Length > 3)
        {
            descList.Add(vipInfo.m_strDes4);
        }

        if (vipInfo.m_strDes5.Length > 3)
        {
            descList.Add(vipInfo.m_strDes5);
        }

        if (vipInfo.m_strDes6.Length > 3)
        {
            descList.Add(vipInfo.m_strDes6);
        }
        return descList;
    }

    private void SetCurAlternativeContent(int curPage, int nextPage, bool alwaysChange)
    {
        // alwaysChange forces the update even when the page stays the same.
        if (curPage == nextPage && !alwaysChange)
            return;

        // A page is hidden by moving it 3000 units along x. When both indices are equal, the
        // second assignment wins and the page stays visible.
        vipContent[curPage].localPosition = new Vector3(3000,0,-3);
        vipContent[nextPage].localPosition = new Vector3(0, 0, -3);

        m_curPage = nextPage;
    }  

    
    public void UpdateState(bool isPress)
    {
        if (m_vipViewWnd == null)
        {
            return;
        }

        if(isPress)
        {
            m_curPos = Input.mousePosition;
        }
        else
        {
            // A release more than 100 pixels right of the press goes back one page, and more than
            // 100 pixels left goes forward. Smaller drags do nothing.
            m_curPos = Input.mousePosition - m_curPos;

            if (m_curPos.x > 100)
            {
                // Going back is allowed only while m_curPage is above 1. Going forward stops at
                // the last index of vipContent.
                if (m_curPage > 1)   
                {
                    SetCurAlternativeContent(m_curPage, m_curPage - 1, false);
                }

            }
            else if (m_curPos.x < -100)
            {
                if (m_curPage < vipContent.Length - 1)
                {
                    SetCurAlternativeContent(m_curPage, m_curPage + 1, false);
                }
            }
        }
    }

    public void ClickPrepaidButton()
    {
        MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
    }

    private void SendGetVipInfo()
    {
        // Writes a message with an empty body and the fixed codes 13 and 23, then sends it at
        // once.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 13, 23);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 关闭vip界面
    /// </summary>
    public void ClickCloseVipViewBbutton()
    {
        GameObject.Destroy(m_vipViewWnd);
        // Nulling the field makes the next OpenVipWindow load a fresh panel.
        m_vipViewWnd = null;
        // Runs after Destroy so the panel's assets can be freed.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001");
    }

}
