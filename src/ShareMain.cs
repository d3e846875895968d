using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// 分享: added next to the ShareSDK component after login; a share shows the SDK's platform menu
/// and the SDK answers the handler.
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
        // null lists no platform of its own: the menu offers every one.
        GetComponent<ShareSDK>().ShowShareMenu(null, content, resultHandler);
    }
}
