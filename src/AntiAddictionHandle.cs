/*
 * Drives the anti-addiction UI from values already read into
 * MainScript.m_GameSocket.m_AntiAddictionMessage. It toggles the main interface's anti-addiction
 * state through a coroutine, shows one shared panel in either its info-entry view or its
 * forced-offline view, and reacts to the server's verdict on submitted info. The panel is loaded
 * lazily into m_gAntiAddictionHandle and reused, and each path that shows it registers it with
 * MainScript.SetCurOpenUI. Once the forced-offline view has been shown, a rejected submission
 * sends one more message, and empty input closes the socket and quits the app.
 */
using UnityEngine;
using Assets.Script.Lib.Log;

public class AntiAddictionHandle : MonoBehaviour {

	public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(AntiAddictionHandle));
    /// <summary>
    /// The shared panel has two children, AntiAddictionWrite and
    /// AntiAddictionForcedOfflineNotification, and every path that shows the panel activates one of
    /// them and hides the other.
    /// </summary>
    private GameObject m_gAntiAddictionHandle;

    /// <summary>
    /// Starts false. Once a forced-offline path sets it, nothing in this class sets it back.
    /// </summary>
    private bool isAntiAddictionOffLineType;

    //提示防沉迷填写信息
    public void AntiAddictionIsWrite()
    {

        Debug.Log("MainScript.m_GameSocket.m_AntiAddictionMessage.m_AntiAddictionIsWrite.m_sIsWrite:" + MainScript.m_GameSocket.m_AntiAddictionMessage.m_AntiAddictionIsWrite.m_sIsWrite);
        // Only 0 passes true. Any other value, including the -1 that AntiAddictionIsWrite.Clear
        // sets, passes false.
        if (MainScript.m_GameSocket.m_AntiAddictionMessage.m_AntiAddictionIsWrite.m_sIsWrite == 0)
        {
            this.StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().AntiAddiction_State(true));
        }
        else
        {
            this.StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().AntiAddiction_State(false));
        }
        
        
    }


    //防沉迷是否下线判定
    public void AntiAddictionOffLineType()
    {
        // Types other than 0 and 1 pass through with no effect. Type 0 clears the state only when
        // m_sIsWrite is 1.
        switch (MainScript.m_GameSocket.m_AntiAddictionMessage.m_AntiAddictionForceType.m_sType)
        {
            case 0:
                Debug.Log("正常");
                if (MainScript.m_GameSocket.m_AntiAddictionMessage.m_AntiAddictionIsWrite.m_sIsWrite == 1)
                {
                    this.StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().AntiAddiction_State(false));
                }
                break;
            case 1:
                Debug.Log("下线");
                // Unlike the two show methods below, this path does not skip during battle.
                if (m_gAntiAddictionHandle == null)
                {
                    m_gAntiAddictionHandle = LoadResources.GetResourceObject("Windows/AntiAddiction", MainScript.GetAnchor.transform) as GameObject;
                    MainScript.SetCurOpenUI(m_gAntiAddictionHandle);
                    m_gAntiAddictionHandle.transform.FindChild("AntiAddictionWrite").gameObject.SetActive(false);
                    m_gAntiAddictionHandle.transform.FindChild("AntiAddictionForcedOfflineNotification").gameObject.SetActive(true);
                    this.isAntiAddictionOffLineType = true;
                }
                else
                {
                    MainScript.SetCurOpenUI(m_gAntiAddictionHandle);
                    m_gAntiAddictionHandle.transform.FindChild("AntiAddictionWrite").gameObject.SetActive(false);
                    m_gAntiAddictionHandle.transform.FindChild("AntiAddictionForcedOfflineNotification").gameObject.SetActive(true);
                    this.isAntiAddictionOffLineType = true;
                }
                break;
        }
    }


    //防沉迷下线错误提示
    public void AntiAddictionOffLine()
    {
        // During battle the notice is simply not shown, and nothing here keeps it for later.
        if (BattleHandle.m_bBattleState)
        {
            return;
        }  
        if (m_gAntiAddictionHandle == null)
        {
            m_gAntiAddictionHandle = LoadResources.GetResourceObject("Windows/AntiAddiction", MainScript.GetAnchor.transform) as GameObject;
            MainScript.SetCurOpenUI(m_gAntiAddictionHandle);
            m_gAntiAddictionHandle.transform.FindChild("AntiAddictionWrite").gameObject.SetActive(false);
            m_gAntiAddictionHandle.transform.FindChild("AntiAddictionForcedOfflineNotification").gameObject.SetActive(true);
            this.isAntiAddictionOffLineType = true;
        }
        else
        {
            MainScript.SetCurOpenUI(m_gAntiAddictionHandle);
            m_gAntiAddictionHandle.transform.FindChild("AntiAddictionWrite").gameObject.SetActive(false);
            m_gAntiAddictionHandle.transform.FindChild("AntiAddictionForcedOfflineNotification").gameObject.SetActive(true);
            this.isAntiAddictionOffLineType = true;
        }
    }

    //显示出提示防沉迷填写信息
    public void AntiAddictionWriteInfo()
    {
        // This path shows the entry view without setting isAntiAddictionOffLineType, so a later
        // empty submission goes on to the send.
        if (BattleHandle.m_bBattleState)
        {
            return;
        }
        if (m_gAntiAddictionHandle == null)
        {
            m_gAntiAddictionHandle = LoadResources.GetResourceObject("Windows/AntiAddiction", MainScript.GetAnchor.transform) as GameObject;
            MainScript.SetCurOpenUI(m_gAntiAddictionHandle);
            m_gAntiAddictionHandle.transform.FindChild("AntiAddictionForcedOfflineNotification").gameObject.SetActive(false);
            m_gAntiAddictionHandle.transform.FindChild("AntiAddictionWrite").gameObject.SetActive(true);
        }
        else
        {
            MainScript.SetCurOpenUI(m_gAntiAddictionHandle);
            m_gAntiAddictionHandle.transform.FindChild("AntiAddictionForcedOfflineNotification").gameObject.SetActive(false);
            m_gAntiAddictionHandle.transform.FindChild("AntiAddictionWrite").gameObject.SetActive(true);
        }
    }

    //防沉迷填写信息后提示
    public void AntiAddictionReturn()
    {
        Debug.Log("MainScript.m_GameSocket.m_AntiAddictionMessage.m_AntiAddictionWrite.m_sResult:" + MainScript.m_GameSocket.m_AntiAddictionMessage.m_AntiAddictionWrite.m_sResult);
        // Results 0 and 1 show a prompt and, if the forced-offline view was used, send the extra
        // message. Result 2 clears the main interface state. Any other value matches no case.
        switch (MainScript.m_GameSocket.m_AntiAddictionMessage.m_AntiAddictionWrite.m_sResult)
        {
            case 0:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("填写信息错误");
                Debug.Log("  Debug.Log(isAntiAddictionOffLineType);" + this.isAntiAddictionOffLineType);
                if (isAntiAddictionOffLineType)
                {
                    // Nothing is written between BeginWrite and EndWrite. The first argument, 12,
                    // equals the fixed amount SendAntiAddictionInfo adds to its string sizes.
                    MainScript.m_GameSocket.m_SendCache.BeginWrite(12, 19, 4);
                    MainScript.m_GameSocket.m_SendCache.EndWrite();
                    MainScript.m_GameSocket.Send();
                }
                break;
            case 1:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("未成年");
                if (isAntiAddictionOffLineType)
                {
                    MainScript.m_GameSocket.m_SendCache.BeginWrite(12, 19, 4);
                    MainScript.m_GameSocket.m_SendCache.EndWrite();
                    MainScript.m_GameSocket.Send();
                }
                break;
            case 2:
                this.StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().AntiAddiction_State(false));
                break;
        }
        // Runs for every result, including unmatched ones, so the panel is removed after each
        // verdict.
        DeleteAntiAddictionHandle();
    }


    private void SendAntiAddictionInfo()
    {
        string temp_sName = "王小明";
        string temp_sIDCode = "110101199001010000";

        Debug.Log("发送AntiAddiction信息");

        // The initial values are replaced by the two UIInput texts before any use.
        temp_sName = m_gAntiAddictionHandle.transform.FindChild("AntiAddictionWrite/Name").GetComponent<UIInput>().text;
        temp_sIDCode = m_gAntiAddictionHandle.transform.FindChild("AntiAddictionWrite/IdentityCard").GetComponent<UIInput>().text;
        
        // Empty input ends the session only in the forced-offline state. Otherwise empty strings
        // are sent as they are.
        if (temp_sName == string.Empty || temp_sIDCode == string.Empty)
        {
            if (isAntiAddictionOffLineType)
            {
                log.Error("关闭GameSocket");
                MainScript.m_GameSocket.Close();
                Application.Quit();
                return;
            }
        }

        // These are UTF-8 byte counts, not character counts, so a two-character Chinese name
        // counts 6 bytes. The cast to short wraps any count above 32767.
        short name_length = (short)System.Text.Encoding.UTF8.GetByteCount(temp_sName);
        short id_length = (short)System.Text.Encoding.UTF8.GetByteCount(temp_sIDCode);
        // For example, a 6-byte name and an 18-byte ID give 6 + 2 + 18 + 2 + 12 = 40.
        MainScript.m_GameSocket.m_SendCache.BeginWrite(name_length+2+id_length+2+12, 19, 2);
        MainScript.m_GameSocket.m_SendCache.WriteString(temp_sName, name_length);
        MainScript.m_GameSocket.m_SendCache.WriteString(temp_sIDCode, id_length);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }

    private void DeleteAntiAddictionHandle()
    {
        if (m_gAntiAddictionHandle != null)
        {
            LoadResources.DestoryObject(m_gAntiAddictionHandle);
        }
    }
}
