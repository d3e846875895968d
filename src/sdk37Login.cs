using UnityEngine;
using Assets.Script.Lib.Log;

/// <summary>
/// Makes sure one AndroidElvolioSDK object exists that survives scene loads, then loads the game scene.
/// </summary>
public class sdk37Login : MonoBehaviour {
    public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(sdk37Login));
    public Transform target;

    public Transform barkground;

    // Use this for initialization
    void Start()
    {

        MakeUIFull();
        // Reuses an existing AndroidElvolioSDK so a second one is not created when this scene is
        // loaded again.
        AndroidElvolioSDK androidElvolio = FindObjectOfType(typeof(AndroidElvolioSDK)) as AndroidElvolioSDK;
        if (androidElvolio == null)
        {
            androidElvolio = LoadResources.GetResourceObject("Android/Android", null).GetComponent<AndroidElvolioSDK>() as AndroidElvolioSDK;
            androidElvolio.transform.name = "Android";
            // Keeps the SDK object alive across the scene change that follows.
            DontDestroyOnLoad(androidElvolio.transform.gameObject);
        }
        // Loads scene 2 when AssetProvider.instance exists, and scene 1 otherwise.
        Application.LoadLevel((AssetProvider.instance != null) ? 2 : 1); //加载真实检验进度条的游戏场景

    }

    void MakeUIFull()
    {
        if (target != null)
        {
            target.FindChild("UICamera/Anchor/LoginPanel/BG").transform.localScale = new Vector3(Screen.width * (768f / Screen.height), 768f, 0);
        }
    }

    /// <summary>
    /// No shown code subscribes this handler. It parses the same four-field format as Main37 and
    /// stores the values on Main37.
    /// </summary>
    void LoginNotification(string loginMsg)
    {
        string[] str = loginMsg.Split('|');
        if (str.Length == 4)
        {
            Main37.m_strUsername = str[0];
            Main37.m_strSession = str[1];
            Main37.m_uid = int.Parse(str[2]);
            int timeStamp = int.Parse(str[3]);
            Debug.Log("login msg:" + Main37.m_strUsername + " uid:" + Main37.m_uid + " timeStamp:" + timeStamp);
            Application.LoadLevel((AssetProvider.instance != null) ? 2 : 1); //加载真实检验进度条的游戏场景
            Debug.Log("AssetProvider.instance" + AssetProvider.instance);
        }
        else
        {
            Debug.Log("37sdk传过来的验证结果有问题:" + loginMsg);
        }       
    }
}
