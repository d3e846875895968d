/*
 * Bridges Unity and an Android-side SDK. Requests such as login, recharge, logout and network
 * checks go out as a command name plus string arguments through AndroidNotification.CallAndroid.
 * The public methods that take one string are the return points: each updates state and passes the
 * string to its AndroidCallBack delegate when one is assigned. Awake registers the component as
 * the static Instance, so callers such as UIAndroidQuit rely on Awake having run. isLogin is
 * cleared when a login or account change starts and set when a success callback arrives.
 */
using System;
using UnityEngine;
using Assets.Script.Lib.Log;


public class AndroidElvolioSDK:MonoBehaviour { 
   
   /// <summary>
   /// Callback targets are plain public fields, and a null field makes the matching callback method
   /// return without doing anything.
   /// </summary>
   public  AndroidCallBack loginSuccessDelegate;
   public  AndroidCallBack loginFailDelegate;
    
    public AndroidCallBack rechargeSuccessDelegate;
    public AndroidCallBack rechargeFailDelegate;
    public AndroidCallBack networkBrokenDelegate;


    private UIAndroidQuit androidQuitUI;

    public bool isFocus = true;

	/// <summary>
	/// Holds whichever instance ran Awake last and stays null until then.
	/// </summary>
	private static AndroidElvolioSDK _instatce=null;
	public static AndroidElvolioSDK Instance{
		get{
			return _instatce;
		}
	}
    
	public bool isLogin=false;

	void Awake()
	{

        // This is a global setting and stays in force after this object is gone, until something
        // else changes it.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		_instatce=this;
        CallAndroidNetwork();
        
	}
    void Update()
    {
        // On Android, Unity reports the hardware back button as KeyCode.Escape, so back presses
        // also reach GameQuit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameQuit("Unity退出游戏");
        }
    }

   public void GameQuit(string xx){

       // The panel is loaded once under the first UIAnchor found and then reused. After
       // UIAndroidQuit destroys it, this cached reference compares equal to null, so the next call
       // loads it again.
       if (androidQuitUI == null)
       {
           UIAnchor anchor = (UIAnchor)FindObjectOfType(typeof(UIAnchor));
           androidQuitUI = LoadResources.GetResourceObject("Android/AndroidQuitPanel", anchor.transform).GetComponent<UIAndroidQuit>();
           androidQuitUI.transform.localPosition = new Vector3(0, 0, -700);
       }


       // Outside battle this stops movement on UIGameDailyHandle. A missing anchor or component
       // just ends the call.
       if (!BattleHandle.isBattleing)
       {
           if (MainScript.GetAnchor == null)
           {
               return;
           }
           if (MainScript.GetAnchor.GetComponent<UIGameDailyHandle>() == null)
           {
               return;
           }
           MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
       }

    }


   public void InitSDK() {        
       AndroidNotification.CallAndroid("InitSDK");
	}

   public void ExitSDK() {
       AndroidNotification.CallAndroid("ExitSDK");
	}

    //登陆调用
   public void Login() {
       Debug.Log("调用登陆。。。。。。。。。。");
      // Cleared before the request so that it stays false until LoginSuccessCallBack reports
      // success. LoginFailCallBack leaves it false.
      isLogin=false;
       AndroidNotification.CallAndroid("Login");
      
	}
    
    //充值调用
   public void Recharge(string serverID,string roleName,string softgoods) {        
       AndroidNotification.CallAndroid("Recharge", serverID, roleName, softgoods);
	}

   public void Recharge(string serverID, string roleName, string softgoods,float money)
   {
       // float.ToString uses the current culture, so 6.5f may become "6.5" or "6,5" depending on
       // the device locale.
       AndroidNotification.CallAndroid("RechargeByQuota", serverID, roleName, softgoods,money.ToString());
   }
    //注销调用
   public void Logout()
   {

       AndroidNotification.CallAndroid("Logout");
   }

   //进入个人中心调用
   public void EnterUserCenter()
   {
       AndroidNotification.CallAndroid("EnterUserCenter");

   }
   //选择服务器调用
   public void SelectServerStatistics(string serverID)
   {

       AndroidNotification.CallAndroid("SelectServerStatistics", serverID);
   }

   #region  ////////////回调方法

   public void LoginSuccessCallBack(string str){
       isLogin = true;
       if (loginSuccessDelegate == null)
       {
           return;
       }
     loginSuccessDelegate(str);
   }
   public void LoginFailCallBack(string str)
   {
       if (loginFailDelegate == null)
       {
           return;
       }
       loginFailDelegate(str);
	}
   public void RechargeSuccessCallBack(string str)
   {
       if (rechargeSuccessDelegate == null)
       {
           return;
       }
       rechargeSuccessDelegate(str);
	}
   public void RechargeFailCallBack(string str)
   {
       if (rechargeFailDelegate == null)
       {
           return;
       }
       rechargeFailDelegate(str);
	}

   public void  LogoutSuccessCallBack(string str) {

	}
   #endregion
    

   public void ChangeAcount() {
       isLogin = false;
       AndroidNotification.CallAndroid("ChangeAcount");
	}

   public void ChangeAcountSuccessCallBack() {
       isLogin = true;
	}

   //角色登陆接口
   public void SubmitRoleInfo(string serverId, string serverName, string roleId, string roleName, string roleLevel)
   {
       if (Instance == null)
       {
           return;
       }
       AndroidNotification.CallAndroid("SubmitRoleInfo", serverId,  serverName,roleId,roleName,roleLevel);
   }



    /// <summary>
    /// 当有网络的时候
    /// </summary>
   public void CallAndroidNetwork()
   {
       // Returns at once in the editor and on other platforms, so networkState keeps its previous
       // value there, which is 0 unless NetworkState has run.
       if (Application.platform != RuntimePlatform.Android)
       {
           return;
       }

       Debug.Log("CheckNetworkInUnity ******************");
       AndroidNotification.CallAndroid("CheckNetworkInUnity");
   }



   public void NetworkState(string str)
   {
       // Convert.ToInt32 turns "1" into 1, gives 0 for a null string and throws on text that is
       // not an integer.
       networkState = Convert.ToInt32(str);

       Debug.Log("NetworkState ******************" + str+"xxxxx"+networkState);
   }

    

   public static int networkState = 0;

   public void StartNetworkReceiver()
   {
       AndroidNotification.CallAndroid("StartNetworkReceiver");
   }

   public void CloseNetworkReceiver()
   {
       AndroidNotification.CallAndroid("CloseNetworkReceiver");
   }

   /// <summary>
   /// 好像断网了偶！！！！亲
   /// </summary>
   /// <param name="str"></param>
   public void NetworkBroken(string str) {
       Debug.Log("好像断网了偶！！！！亲");

       if (networkBrokenDelegate != null)
       {
           networkBrokenDelegate.Invoke(str);
       }
   }
}
