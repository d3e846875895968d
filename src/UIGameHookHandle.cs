/*
 * Drives the offline-reward ("hook") UI: it shows a top-bar button with an effect, opens a panel
 * showing experience and cultivation from the socket's hook info, and handles its buttons. VIP
 * players (sVipLevel > 0) get a claim button; others get a recharge button that opens the payment
 * view. Claiming sends a multiplier request (13, 12); when PlayDiceEffect is later called, it
 * plays the dice animation, turns the model to the rolled face, then sends the claim request (13,
 * 13). m_HookWindow is the shared panel reference, created lazily and cleared on close, and
 * m_GameSocket is only set in Start.
 */
using UnityEngine;
using System.Collections;

public class UIGameHookHandle : MonoBehaviour
{
    private GameSocket m_GameSocket;
    private Camera m_SceneCamera;
    private Camera m_UICamera;
    public GameObject m_HookWindow;		//玩家离线奖励窗口
    public int m_nFirstLogin;					//判断是否是第一次登录

    /// <summary>
    /// Used as local Euler angles, not positions. PlayEffect indexes this array with m_nAddDouble -
    /// 1, so that value must be 1 to 6.
    /// </summary>
    Vector3[] vSaiZiPos = new Vector3[]                                         //离线奖励特效位置
    {
        new Vector3(35,100,190), new Vector3(-8,180,140), new Vector3(36,90,-85)
        ,new Vector3(8,4,140),new Vector3(43,-260,105),new Vector3(45,-100,160)
    };

    void Start()
    {
        this.m_GameSocket = MainScript.m_GameSocket;
    }

    public IEnumerator HookLogoShow()
    {
        // Polls every 0.2 seconds until the main panel exists; if it never appears, the coroutine
        // never finishes.
        while (MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight") == null)
            yield return new WaitForSeconds(0.2f);

        Transform tran = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight");
        Transform btn4 = tran.Find("MainPanel_Top_btn_8");
        btn4.gameObject.SetActive(true);
        // Called after each visibility change of button 8, both here and in HookLogoHide.
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
        LoadEffect("effect_40042", btn4.Find("effect"));
    }

    private GameObject LoadEffect(string effectName, Transform fatherObj)
    {
        // A missing prefab only logs and returns null; HookLogoShow ignores the result.
        GameObject resObj = Resources.Load("Effects/" + effectName) as GameObject;
        if (null == resObj)
        {
            Debug.LogError("特效加载失败: " + effectName);
            return null;
        }

        GameObject obj = Instantiate(resObj) as GameObject;
        obj.transform.parent = fatherObj.transform;
        // The z of -1 sets the effect just in front of its parent.
        obj.transform.localPosition = new Vector3(0, 0, -1f);
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.layer = LayerMask.NameToLayer("UI");
        // Only the root and its direct children get the UI layer; deeper descendants keep their
        // own layer.
        for (int i = 0; i < obj.transform.childCount; i++)
            obj.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("UI");

        return obj;
    }

    // 隐藏hook logo
    public void HookLogoHide()
    {
        MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_8").active = false;
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
    }
    //离线奖励打开界面
    public void OpenHookWindow()
    {
        // The panel is loaded once and then reused, with its data refreshed on every open.
        if (null == m_HookWindow)
        {
            m_HookWindow = LoadResources.GetResourceObject("Windows/HookPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_HookWindow);
        }
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel > 0)
        {
            m_HookWindow.transform.Find("HookPanel_Button/GetRewardButton").active = false;//领取按钮相关隐藏
        }
        
        ShowHookPanelData();
        m_HookWindow.transform.localPosition = new Vector3(0, 0, 0);
    }
    //显示情况
    public void ShowHookPanelData()
    {
        Transform Variable = m_HookWindow.transform.Find("HookPanel_Variable");
        Variable.Find("Exp").GetComponent<UILabel>().text ="经验 [ffe600]"+ m_GameSocket.m_roleMessage.m_hookInfo.m_nExp.ToString();
        Variable.Find("Culture").GetComponent<UILabel>().text = "修为 [ffe600]" + m_GameSocket.m_roleMessage.m_hookInfo.m_nCultrue.ToString();

        GameObject Btn = m_HookWindow.transform.Find("HookPanel_Button/HookPanel_GetRewardButton").gameObject;
        // Non-VIP players get a recharge button instead. Its index of 1 is what
        // Hook_GetRewardBt_Event checks to open the payment view.
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel > 0)
        {
            Btn.GetComponentInChildren<UILabel>().text = "领 取";
            Variable.Find("Reward_Prompt").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            Btn.GetComponentInChildren<UILabel>().text = string.Empty;
            Btn.GetComponentInChildren<UISlicedSprite>().spriteName = "btn_recharge";
            Btn.transform.FindChild("Background").transform.localScale = new Vector3(215, 67, 1);
            Btn.GetComponent<UIGameButtonMessage>().index = 1;//充值界面
            Variable.Find("Reward_Prompt").GetComponent<UILabel>().text = "成为VIP可以领取多倍奖励";
        }
    }
    //关闭界面
    public void Hook_CloseBt_Event(int index)
    {
        // Clearing the reference makes the next OpenHookWindow load a new panel.
        LoadResources.DestoryObject(m_HookWindow);
        m_HookWindow = null;
        HookLogoHide(); 
    }
    //领取离线奖励
    public void Hook_GetRewardBt_Event(int index)
    {
        if (index == 1)
        {
            MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
            Debug.Log("充值");
        }
        else
        {
            Hook_DiceBt_Event(1);
            // Disables the collider so the button cannot be pressed again while the roll and claim
            // are in progress.
            m_HookWindow.transform.Find("HookPanel_Button/HookPanel_GetRewardButton").GetComponent<BoxCollider>().enabled = false;
        }
        
    }
    //翻倍
    public void Hook_DiceBt_Event(int index)
    {          
        HookRefreshmultiple();
    }
    //发送刷新离线奖励倍数
    private void HookRefreshmultiple()
    {
        Debug.Log("发送刷新离线奖励倍数");
        // Sends a request with an empty body under ids 13 and 12. SendHookRew follows the same
        // pattern with 13 and 13.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 13, 12);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //领取离线奖励
    private void SendHookRew()
    {
        Debug.Log("领取离线奖励");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 13, 13);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
   
    //换取奖励
    public void PlayDiceEffect()
    {
        StartCoroutine(PlayEffect());
    }

    IEnumerator PlayEffect()
    {
        // GameObject.Find only returns active objects, so the panel must be open and visible.
        GameObject effect = GameObject.Find("HookPanel/moxing");
        effect.GetComponentInChildren<NcCurveAnimation>().enabled = true;
        GameObject.Find("HookPanel/Effect").GetComponent<EffectHandler>().enabled = true;
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50005", false, 1f); //音乐摇骰子
        yield return new WaitForSeconds(2.01f);

        // After the 2.01-second roll, the model turns to the face for the server's multiplier. For
        // example, m_nAddDouble = 3 selects vSaiZiPos[2] = (36, 90, -85).
        effect.transform.localEulerAngles = vSaiZiPos[m_GameSocket.m_roleMessage.m_hookInfo.m_nAddDouble - 1];
        GameObject.Find("HookPanel/Effect").GetComponent<EffectHandler>().enabled = false;
        yield return new WaitForSeconds(1.00f);
        // The claim is sent one second after the model settles, so the result stays visible before
        // the reward arrives.
        SendHookRew();
    }
}
