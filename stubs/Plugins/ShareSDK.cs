// Stand-in for the ShareSDK social-sharing service (cn.sharesdk.unity3d). A service: there is no
// network of platforms here, so a share request is logged and answered as failed to its handler;
// nothing is ever shared.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum ResponseState { Success, Fail, Cancel }

	public enum PlatformType { Any }

	public delegate void ShareResultEvent (ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public class ShareSDK : MonoBehaviour
	{
		// Shows the platforms to share the content on: no platform answers, so the share is logged
		// and answered as failed.
		public void ShowShareMenu (PlatformType[] platforms, Hashtable content, ShareResultEvent resultHandler)
		{
			Debug.Log("ShareSDK stand-in: share not done: " + MiniJSON.jsonEncode(content));
			Hashtable error = new Hashtable();
			error["error_code"] = "-1";
			error["error_msg"] = "sharing is not available";
			if (resultHandler != null) resultHandler(ResponseState.Fail, PlatformType.Any, null, error, true);
		}
	}
}
