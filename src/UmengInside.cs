/*
 * Starts Umeng analytics with an app key and channel, then requests device info.
 */
using UnityEngine;

public class UmengInside : MonoBehaviour
{
    private void Start()
    {
		Debug.Log("友盟SDK");
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "android-37");
        Umeng.Analytics.GetDeviceInfo();
    }
}
