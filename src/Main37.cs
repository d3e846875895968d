/*
 * Runs Android login through AndroidElvolioSDK and prepares the login UI. Awake starts the SDK
 * login and subscribes LoginNotification. LoginNotification stores user name, session and uid in
 * static fields and attaches one GameLoginHandle to the UI anchor. Start runs InitData, which sets
 * the platform id and sizes the login background. The static login fields are also written by
 * sdk37Login.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Runtime.InteropServices;
using Assets.Script.Lib.Log;

public class Main37 : MonoBehaviour
{
    public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(Main37));

    [DllImport("__Internal")]
    public static extern void ShowLoginView();

    [DllImport("__Internal")]
    public static extern void ShowUserCenterView();

    [DllImport("__Internal")]
    public static extern void ShowFlowButton(int show);

    [DllImport("__Internal")]
    public static extern void PayWap(float money, string serverID, string outOrderID);

    public static int m_isOldVersion = 0;
    public static string m_strUsername = string.Empty ;
    public static string m_strSession = string.Empty;
    public static int m_uid = 0;

    public static string newVersionURL = string.Empty;

    public static bool m_LogOut = false;

    /// <summary>
    /// Expects exactly four '|'-separated fields: user name, session, uid and timestamp. int.Parse
    /// throws if the last two are not integers. The component check stops a repeated message from
    /// adding a second GameLoginHandle.
    /// </summary>
    void LoginNotification(string loginMsg)
    {
        string[] str = loginMsg.Split('|');
        if (str.Length == 4)
        {
            m_strUsername = str[0];
            m_strSession = str[1];
            m_uid = int.Parse(str[2]);
            int timeStamp = int.Parse(str[3]);
            Debug.Log("login msg:" + m_strUsername + " uid:" + m_uid + " timeStamp:" + timeStamp);

            if (MainScript.GetAnchor.GetComponent<GameLoginHandle>() == null)
            {
                MainScript.GetAnchor.AddComponent<GameLoginHandle>();
            }
        }
        else
        {
            Debug.Log("37sdk传过来的验证结果有问题:" + loginMsg);
        }       
    }

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidElvolioSDK.Instance.Login();
            AndroidElvolioSDK.Instance.loginSuccessDelegate += LoginNotification;
        }
    }

    void Start()
    {
        StartCoroutine(InitData());
    }

    void Update()
    {
        
    }

    void LoginViewClose(string str)
    {
        StartCoroutine(OpenLoginView());
    }

    /// <summary>
    /// Polls every 0.1 s by starting a fresh copy of itself until both user name and session are
    /// non-empty, then attaches GameLoginHandle once.
    /// </summary>
    IEnumerator StartCallBack()
    {
        if (m_strUsername != string.Empty && m_strSession != string.Empty)
        {
            Debug.Log("m_strUsername:" + m_strUsername);
            if (MainScript.GetAnchor.GetComponent<GameLoginHandle>() == null)
            {
                MainScript.GetAnchor.AddComponent<GameLoginHandle>();
            }
            yield break;
        }
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(StartCallBack());
    }

    IEnumerator OpenLoginView()
    {
        yield return new WaitForSeconds(1f);
        // The SDK login is retried only while m_isOldVersion is 0.
        if (m_isOldVersion == 0)
            AndroidElvolioSDK.Instance.Login();
    }

    IEnumerator InitData()
    {
        GameLoginHandle.m_PlatformID = 3;
        GameObject system = GameObject.Find("System");
        log.Debug("Main37方法初始化！InitData请求打开界面");
        if (system == null)
        {
            system = LoadResources.GetResourceObject("Windows/System", null);
            system.name = "System";
        }
        // Scales the background to 768 units high, with width following the screen aspect. For
        // example, 1920x1080 gives 1920*768/1080 ≈ 1365.3.
        system.transform.FindChild("UICamera/Anchor/LoginPanel/BG").transform.localScale = new Vector3(Screen.width * (768f / Screen.height), 768f, 0);
        system.transform.FindChild("UICamera/Anchor/LoginPanel/Login_Register").gameObject.SetActive(false);

        yield return new WaitForSeconds(0.2f);
    }
}
