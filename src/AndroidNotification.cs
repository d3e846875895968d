using System.Net.NetworkInformation;
using UnityEngine;

/// <summary>
/// Bridge to the Java side of the Android build, which holds the sign-in and billing SDK. No such
/// service is reachable here: each call is logged, a login is answered as failed and a payment as
/// unpaid, through the callbacks of AndroidElvolioSDK as the Java side would send them. The network
/// check is answered from this machine's own network state.
/// </summary>
public static class AndroidNotification
{
    public static void CallAndroid(string method, params string[] args)
    {
        Debug.Log("CallAndroid " + method + "(" + string.Join(", ", args) + ")");
        if (AndroidElvolioSDK.Instance == null)
        {
            return;
        }
        if (method == "Login")
        {
            AndroidElvolioSDK.Instance.LoginFailCallBack("not signed in");
        }
        else if (method == "Recharge" || method == "RechargeByQuota")
        {
            AndroidElvolioSDK.Instance.RechargeFailCallBack("unpaid");
        }
        else if (method == "CheckNetworkInUnity")
        {
            // The Java side sends NetworkState to the Android object: 0 no network, 1 Wi-Fi, 2 and 3
            // mobile. A link of this machine counts as Wi-Fi.
            AndroidElvolioSDK.Instance.gameObject.SendMessage("NetworkState", NetworkInterface.GetIsNetworkAvailable() ? "1" : "0", SendMessageOptions.RequireReceiver);
        }
    }
}
