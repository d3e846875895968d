// Stand-in for the Umeng analytics service: the calls are logged and nothing is sent anywhere.
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		public static void StartWithAppKeyAndChannelId (string appKey, string channelId)
		{
			Debug.Log("Umeng stand-in: start, channel " + channelId);
		}

		public static void GetDeviceInfo ()
		{
			Debug.Log("Umeng stand-in: device info");
		}
	}
}
