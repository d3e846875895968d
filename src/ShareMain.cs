using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// 分享: added with the ShareSDK component after login. No share platform is signed in from this
/// client, so every share is answered as failed.
/// </summary>
public class ShareMain : MonoBehaviour
{
    public static ShareMain instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void Share(ShareResultEvent resultHandler, Hashtable content)
    {
        Debug.Log("分享:" + content["title"]);
        Hashtable error = new Hashtable();
        error["error_msg"] = "no share platform";
        resultHandler(ResponseState.Fail, default(PlatformType), content, error, true);
    }
}
