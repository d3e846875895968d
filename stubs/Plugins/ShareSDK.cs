// Stand-in for the ShareSDK social-sharing service (cn.sharesdk.unity3d). A service: there is no
// network of platforms here, so a share request is logged and answered as failed to its handler;
// nothing is ever shared.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum ResponseState { Begin, Success, Fail, Cancel }

	public enum PlatformType { Any, SinaWeibo, TencentWeibo, QZone, QQ, WeChatSession, WeChatTimeline }

	public delegate void ShareResultEvent (ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public class ShareSDK : MonoBehaviour
	{
		// Shows the platforms to share the content on: no platform answers, so the share fails.
		public void ShowShareMenu (PlatformType[] platforms, Hashtable content, ShareResultEvent resultHandler)
		{
			ShareContent(PlatformType.Any, content, resultHandler);
		}

		// Shares the content on one platform: logged and answered as failed.
		public void ShareContent (PlatformType type, Hashtable content, ShareResultEvent resultHandler)
		{
			Debug.Log("ShareSDK stand-in: share to " + type + " not done: " + MiniJSON.jsonEncode(content));
			Hashtable error = new Hashtable();
			error["error_code"] = "-1";
			error["error_msg"] = "sharing is not available";
			if (resultHandler != null) resultHandler(ResponseState.Fail, type, null, error, true);
		}
	}
}
