/*
 * Drives the in-game settings window. OpenSettingWindow loads the panel prefab under the main
 * anchor if it is not already loaded. InitInfo then caches the four tab panels, selects the system
 * tab, applies the stored display toggles and slider volumes, and fills the update-announcement
 * label from the login socket's announcement node. Tabs are switched by moving inactive panels
 * off-screen. Preferences persist as strings through StoringInformation, and each toggle handler
 * flips the stored value, then reapplies it to the button sprite and to GameRoleInfoHandle.
 * Closing destroys the window and unloads unused assets.
 */
using System;
using UnityEngine;

public class UIGameSettingHandle : MonoBehaviour
{
    // key -------------------
    private const string SHOW_AROUND = "menu_showAround";
    private const string SHOW_NAME = "menu_showName";
    private const string MUSIC_BG = "menu_musicBG";
    private const string MUSIC_EFFECT = "menu_musicEffect";
    // value -----------------
    private const string BTN_ON = "btnl_01";
    private const string BTN_OFF = "btnl_02";
    private const string BTN_TURN_ON = "turn_on";
    private const string BTN_TURN_OFF = "turn_off";
    public GameSocket m_GameSocket = null;
    private GameObject m_settingWnd = null;
    private Transform m_infoSystem, m_infoContact, m_infoPPCenter,m_infoUpdateAnc;
    private Transform m_playerAround, m_playerName, m_musicBgSlider, m_musicEffectSlider;
    public bool m_isShowAround = false;

    /// <summary>
    /// Both sockets are taken from MainScript in Start, and InitInfo reads the announcement through
    /// m_loginsocket, so opening the window relies on Start having run.
    /// </summary>
    LoginSocket m_loginsocket = null;
    public static Assets.Script.Lib.Log.Logger log = Assets.Script.Lib.Log.LoggerFactory.GetInstance().GetLogger(typeof(UIGameSettingHandle));
	void Start () {
        m_GameSocket = MainScript.m_GameSocket;
        m_loginsocket = MainScript.m_LoginSocket;
	}
    // 打开设置界面
    public void OpenSettingWindow()
    {
        // The panel is only built on the first open, or after Menu_CloseWnd_Event has cleared it.
        // InitInfo runs on every open so that the toggles, volumes and announcement are refreshed
        // from storage each time.
        if (m_settingWnd == null)
        {
            m_settingWnd = LoadResources.GetResourceObject("Windows/SettingPanel/SettingPanel", MainScript.GetAnchor.transform);
            m_settingWnd.transform.localPosition = Vector3.zero;
            MainScript.SetCurOpenUI(m_settingWnd);
            
            ChangePlayerCenterWords();
        }
        InitInfo();
    }

    /*
     * 修改用户中心及联系方式的文字
     */
    private void ChangePlayerCenterWords()
    {
        if (m_settingWnd == null)
            return;
        // All three labels are fixed paths inside the loaded prefab, and their text is only
        // overwritten when the left-button label and the right label both resolve.
        UILabel leftBtnLabel = m_settingWnd.transform.FindChild("LeftBtnPanel/PPCenterLabel").GetComponent<UILabel>();
        UILabel rightLabel = m_settingWnd.transform.FindChild("InfoPPCenter/Label").GetComponent<UILabel>();
        UILabel contactLabel = m_settingWnd.transform.FindChild("InfoContact/Label0").GetComponent<UILabel>();
        if (leftBtnLabel != null && rightLabel != null)
        {
            leftBtnLabel.text = "星海手游中心";
            rightLabel.text = "欢迎来到星海手游中心!";
            contactLabel.text = "客服热线：000-00000000\n客服QQ：000000000\n玩家交流群：000000000";
        }
    }

    // 初始化界面
    private void InitInfo()
    {
        // These lookups must come before Menu_LeftBtn_Event, which positions all four transforms.
        m_infoSystem = m_settingWnd.transform.FindChild("InfoSystem");
        m_infoContact = m_settingWnd.transform.FindChild("InfoContact");
        m_infoPPCenter = m_settingWnd.transform.FindChild("InfoPPCenter");
        m_infoUpdateAnc = m_settingWnd.transform.FindChild("InfoUpdateAnc");

        Menu_LeftBtn_Event((int)MenuSetting.SYSTEM);

        UpdatePlayerAround();
        UpdatePlayerName();

        // Saved volumes default to 1 when nothing is stored. Each slider's event receiver is set
        // to the main anchor object so that slider events are delivered there.
        float value = GetMusicBgValue();
        m_musicBgSlider = m_infoSystem.FindChild("MusicBGSlider");
        m_musicBgSlider.GetComponent<UISlider>().eventReceiver = MainScript.GetAnchor;
        m_musicBgSlider.GetComponent<UISlider>().sliderValue = value;

        value = GetMusicEffectValue();
        m_musicEffectSlider = m_infoSystem.FindChild("MusicEffectSlider");
        m_musicEffectSlider.GetComponent<UISlider>().eventReceiver = MainScript.GetAnchor;
        m_musicEffectSlider.GetComponent<UISlider>().sliderValue = value;

        //更新公告
        UpdateAncNode anc = m_loginsocket.m_LoginMessage.m_UpdateAncNode;
        // A missing node and an empty content string both show the same "no announcement" text.
        // Non-empty content is passed through ConversionState.GetTextWithNewLine first.
        if(anc!=null){    
            String content = anc.sContent;
            log.Debug("有更新公告  content " +content);
            if (content!=String.Empty)
            {
                m_infoUpdateAnc.transform.FindChild("ContentPanel").GetComponentInChildren<UILabel>().text = ConversionState.GetTextWithNewLine(content);
            }
            else
            {
                m_infoUpdateAnc.transform.FindChild("ContentPanel").GetComponentInChildren<UILabel>().text = "暂无更新公告";
            }
        }
        else{
            log.Debug("没有更新公告");
            m_infoUpdateAnc.transform.FindChild("ContentPanel").GetComponentInChildren<UILabel>().text = "暂无更新公告";
        }
    }

    /// <summary>
    /// Reads the stored flag, shows the matching on or off sprite, and applies the flag to other
    /// players' models through GameRoleInfoHandle. UpdatePlayerName does the same for name labels.
    /// </summary>
    private void UpdatePlayerAround()
    {
        bool isShow = IsShowPlayerAround();
        m_playerAround = m_infoSystem.FindChild("MenuShowPlayerAround");
        m_playerAround.GetComponent<UISprite>().spriteName = isShow ? BTN_TURN_ON : BTN_TURN_OFF;
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SetOtherPlayModel(isShow);
    }
    private void UpdatePlayerName()
    {
        bool isShow = IsShowPlayerName();
        m_playerName = m_infoSystem.FindChild("MenuShowPlayerName");
        m_playerName.GetComponent<UISprite>().spriteName = isShow ? BTN_TURN_ON : BTN_TURN_OFF;
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SetOtherPlayName(isShow);
    }

    // 切换下 选项卡
    public void Menu_LeftBtn_Event(int index)
    {
        // Does nothing until the window exists, since the panel transforms would not be set yet.
        if (m_settingWnd == null)
            return;

        Transform leftBtnPanel = m_settingWnd.transform.FindChild("LeftBtnPanel");

        // 系统设置
        if (index == (int)MenuSetting.SYSTEM)
        {
            SetLeftBtn(leftBtnPanel, "System", true);
            SetLeftBtn(leftBtnPanel, "Connect", false);
            SetLeftBtn(leftBtnPanel, "PPCenter", false);
            SetLeftBtn(leftBtnPanel, "UpdateAnc", false);

            // Unselected panels are moved to x = 3000 so they sit off-screen, while the selected
            // panel sits at the origin.
            m_infoSystem.localPosition = Vector3.zero;
            m_infoContact.localPosition = new Vector3(3000, 0, 0);
            m_infoPPCenter.localPosition = new Vector3(3000, 0, 0);
            m_infoUpdateAnc.localPosition = new Vector3(3000, 0, 0);
        }
        // 联系方式
        else if (index == (int)MenuSetting.CONTACT)
        {
            SetLeftBtn(leftBtnPanel, "System", false);
            SetLeftBtn(leftBtnPanel, "Connect", true);
            SetLeftBtn(leftBtnPanel, "PPCenter", false);
            SetLeftBtn(leftBtnPanel, "UpdateAnc", false);

            m_infoSystem.localPosition = new Vector3(3000, 0, 0);
            m_infoContact.localPosition = Vector3.zero;
            m_infoPPCenter.localPosition = new Vector3(3000, 0, 0);
            m_infoUpdateAnc.localPosition = new Vector3(3000, 0, 0);
        }
        // 游戏中心
        else if (index == (int)MenuSetting.PP)
        {
            SetLeftBtn(leftBtnPanel, "System", false);
            SetLeftBtn(leftBtnPanel, "Connect", false);
            SetLeftBtn(leftBtnPanel, "PPCenter", true);
            SetLeftBtn(leftBtnPanel, "UpdateAnc", false);

            m_infoSystem.localPosition = new Vector3(3000, 0, 0);
            m_infoContact.localPosition = new Vector3(3000, 0, 0);
            m_infoPPCenter.localPosition = Vector3.zero;
            m_infoUpdateAnc.localPosition = new Vector3(3000, 0, 0);

            // When UIOnline is not running, the daily handle's movement is stopped before the user
            // center opens.
            if (!(MainScript.GetAnchor.GetComponent<UIOnline>().ifrun))
            {
                MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
            }
            log.Debug("PP中心");
            // The external user center is only opened outside the black-and-white map, and only on
            // iPhone or Android. On other platforms this tab just switches panels.
            if (!MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap())
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Main37.ShowUserCenterView();
                }
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidElvolioSDK.Instance.EnterUserCenter();
                }
            }
        }
        // 更新公告
        else if(index == (int)MenuSetting.ANC)
        {
            SetLeftBtn(leftBtnPanel, "System", false);
            SetLeftBtn(leftBtnPanel, "Connect", false);
            SetLeftBtn(leftBtnPanel, "PPCenter", false);
            SetLeftBtn(leftBtnPanel, "UpdateAnc", true);

            m_infoSystem.localPosition = new Vector3(3000, 0, 0);
            m_infoContact.localPosition = new Vector3(3000, 0, 0);
            m_infoPPCenter.localPosition = new Vector3(3000, 0, 0);
            m_infoUpdateAnc.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Expects children named infoName plus "Btn" and infoName plus "Label"; for example, "System"
    /// looks up SystemBtn and SystemLabel. The selected tab gets BTN_ON and yellow text, and the
    /// others get BTN_OFF and gray.
    /// </summary>
    private void SetLeftBtn(Transform parent, string infoName, bool enable)
    {
        if (parent == null || infoName.Length == 0)
            return;
        // btn
        Transform child = parent.FindChild(infoName+"Btn");
        child.GetComponent<UISprite>().spriteName = enable ? BTN_ON : BTN_OFF;
        // label
        Transform label = parent.FindChild(infoName+"Label");
        label.GetComponent<UILabel>().color = enable ? GameColor.BTN_YELLOW : GameColor.BTN_GRAY;
    }

    // 返回到登录界面
    public void Menu_BackToLogin_Event()
    {
        log.Debug("返回登录");
        MainScript.GetInstance.ReturnLoginUI(1);
    }

    // 关闭设置界面
    public void Menu_CloseWnd_Event()
    {
        // Clearing the reference after destroying the window makes the next OpenSettingWindow
        // rebuild the panel. Unused assets are then unloaded and a garbage collection is forced
        // before the close sound plays.
        if (m_settingWnd)
        {
            GameObject.DestroyObject(m_settingWnd);
            m_settingWnd = null;
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1f);
    }
    public void OnEffectSliderChange(float value)
    {
        // The value is stored as text so GetMusicEffectValue can restore it on the next open. It
        // is then applied to MusicManager immediately; OnBgSliderChange does the same for
        // background music.
        StoringInformation.SetString(MUSIC_EFFECT, value.ToString());//音效
        MainScript.GetAnchor.GetComponent<MusicManager>().SetMusicEffectValue(value);
    }
    public void OnBgSliderChange(float value)
    {
        StoringInformation.SetString(MUSIC_BG, value.ToString());
        MainScript.GetAnchor.GetComponent<MusicManager>().SetMusicValue(value);
    }
    // 玩家显示切换
    public void Menu_PlayerAround_Event(int index)
    {
        // The index argument is not used. The stored flag is inverted, so a stored "True" becomes
        // "False", and then UpdatePlayerAround reapplies it to the sprite and the player models.
        bool isShow = IsShowPlayerAround();
        isShow = !isShow;
        StoringInformation.SetString(SHOW_AROUND, isShow.ToString());
        UpdatePlayerAround();
    }
    public void Menu_PlayerName_Event(int index)
    {
        bool isShow = IsShowPlayerName();
        isShow = !isShow;
        StoringInformation.SetString(SHOW_NAME, isShow.ToString());
        UpdatePlayerName();
    }
    public bool IsShowPlayerAround()
    {
        // An empty stored string counts as shown. Any other value goes through bool.Parse, which
        // accepts only true or false text and throws otherwise.
        string s = StoringInformation.GetString(SHOW_AROUND);
        bool b = s.Length == 0 == true ? true : bool.Parse(s);
        return b;
    }

    public bool IsShowPlayerName()
    {
        string s = StoringInformation.GetString(SHOW_NAME);
        bool b = s.Length == 0 == true ? true : bool.Parse(s);
        return b;
    }
    private float GetMusicBgValue()
    {
        // Empty storage gives full volume 1f; otherwise the stored text is read back with
        // float.Parse.
        string s = StoringInformation.GetString(MUSIC_BG);
        float b = s.Length == 0 == true ? 1f : float.Parse(s);
        return b;
    }
    private float GetMusicEffectValue()
    {
        string s = StoringInformation.GetString(MUSIC_EFFECT);
        float b = s.Length == 0 == true ? 1f : float.Parse(s);
        return b;
    }
    // 调用浏览器 0官网, 1论坛
    public void Setting_OpenURL_Event(int index)
    {
        // Indexes 0 and 1 open two fixed site addresses in the browser, and any other index does
        // nothing.
        if (index == 0)
        {
            Application.OpenURL("http://www.game-site.example/");
        }
        else if (index == 1)
        {
            Application.OpenURL("http://bbs.game-site.example/");
        }
    }

}
