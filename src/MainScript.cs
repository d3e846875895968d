/*
 * Acts as the game's root controller: it sets device and rendering options at startup, attaches a
 * large set of feature handlers to the UI anchor after login, and destroys them again on logout.
 * It tracks up to three layered UI windows (current, second and detail) through static fields that
 * every caller shares. Each frame it ticks the game socket and, while a network path exists, sends
 * a heartbeat once m_GameTimeHeartbeatTime seconds have passed since the last stamp. Logout runs
 * through ReturnLoginUI, which closes both sockets, optionally tears the scene down through
 * ClearGameScene, and rebuilds the login panel. Reconnection coroutines rerun the connect and
 * login steps on the login or game socket.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainScript : MonoBehaviour
{
    /// <summary>
    /// Shared by all static and instance members of the class, so logging works before any instance
    /// is found.
    /// </summary>
    static public Assets.Script.Lib.Log.Logger log = Assets.Script.Lib.Log.LoggerFactory.GetInstance().GetLogger(typeof(MainScript));
    #region 断线处理属性
    /// <summary>
    /// Stamped with Time.time in Start and again each time Update sends a heartbeat; a send fires
    /// once Time.time minus this exceeds m_GameTimeHeartbeatTime.
    /// </summary>
    public static float m_GameTimeHeartbeat = 0.0f;             //游戏中最后一次接收到服务器发送的心跳时间
    /// <summary>
    /// Seconds, compared against Time.time differences: with the default 600, a stamp at 100 s
    /// triggers the next heartbeat on the first frame after 700 s.
    /// </summary>
    public float m_GameTimeHeartbeatTime = 600.0f;              //判断游戏中心跳时间长短
    #endregion

    #region 数据库变量
    public static PlatformSdk m_PlatformSdk = PlatformSdk.PPSdk;
    /// <summary>
    /// Cached by GetInstance and null until its first access.
    /// </summary>
    private static MainScript m_MainScript;
    private static DataBase m_DataBase;
    /// <summary>
    /// Update does nothing while this is null, and ClearGameScene sets it back to null, which also
    /// stops the heartbeat.
    /// </summary>
    public static GameSocket m_GameSocket;      // 游戏服务器中的Socket
    public static LoginSocket m_LoginSocket;    // 连接登录服务器的Socket  
    #endregion

    //以下为UI界面
    #region UI界面变量
    public static GameObject GetAnchor;         // UI界面的偏移UI
    /// <summary>
    /// Only one reference per layer is kept; SetCurOpenUI destroys the objects in all three layers
    /// before storing a new current window.
    /// </summary>
    private static GameObject m_CurOpenUI;      // 当前打开的UI
    private static GameObject m_secondOpenUI;      // 次打开的UI
    private static GameObject m_OtherDetailUI;  // 其他详请的UI
    /// <summary>
    /// Holds the local position of m_CurOpenUI saved by OpenOtherDetailView so closeOtherDetailView
    /// can put the window back after it was moved out of view; it holds one value only.
    /// </summary>
    private static Vector3 curOpenPos = Vector3.zero;
    #endregion

    public float netWorkDelay;                       // 网络延迟

    /// <summary>
    /// Reset to false by ClearGameScene.
    /// </summary>
    public static bool isBrke = false;
    /// <summary>
    /// Set true by LoginBreakLine and set back to false by GameBreakLine and GameMessageBreakLine.
    /// </summary>
    public static bool m_IsBreakLine = false; //是否要断线重连

    #region Properties
    /// <summary>
    /// 主进程
    /// </summary>
    public static MainScript GetInstance
    {
        // Looked up lazily by the GameObject named System; GameObject.Find returns null when no
        // active object has that name, and GetComponent on that null then throws. Because Unity's
        // == treats a destroyed component as null, the lookup runs again after the cached one is
        // destroyed.
        get
        {
            if (m_MainScript == null)
            {
                m_MainScript = GameObject.Find( "System" ).GetComponent<MainScript>();
            }

            return m_MainScript;
        }
    }

    /// <summary>
    /// 数据库
    /// </summary>
    public static DataBase GetDataBase
    {
        // Same lazy lookup as GetInstance, here on the SceneRoot object, with the same throw when
        // no such object exists.
        get
        {
            if (m_DataBase == null)
            {
                m_DataBase = GameObject.Find( "SceneRoot" ).GetComponent<DataBase>();
            }

            return m_DataBase;
        }
    }
    #endregion
    
    // Use this for initialization
    void Start()
    {
        // Keeps the screen from dimming, but only on Android.
        if (Application.platform == RuntimePlatform.Android)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        SetAntiAliasing();
        Application.targetFrameRate = 60;
        // Limits input to a single touch.
        Input.multiTouchEnabled = false;

        // Every later method reaches the feature handlers through this anchor, so it has to be set
        // here before Main_AddComponent, SetCurOpenUI or ClearGameScene run.
        GetAnchor = transform.FindChild( "UICamera/Anchor" ).gameObject;

        if (GetAnchor != null)
        {
            UIGamePromptHandle gamePromptTemp = GetAnchor.GetComponent<UIGamePromptHandle>();
            // The prompt handler is added only if it is absent, since AddComponent would attach a
            // second copy; Main_RemoveComponent does not destroy it, so it stays on the anchor
            // across logouts.
            if ( gamePromptTemp == null )
            {
                GetAnchor.AddComponent<UIGamePromptHandle>();
            }
        }

        Application.runInBackground = true;                     // 游戏进入后台不挂机

        // Stamping at startup makes Update wait a full interval before sending the first
        // heartbeat.
        m_GameTimeHeartbeat = Time.time;

        UIGameNoviceGuide.InitData();
    }

    /// <summary>
    /// Turns on 8x MSAA only on iOS devices whose model string has a high enough digit at a fixed
    /// index; every other device keeps the quality setting's default.
    /// </summary>
    private void SetAntiAliasing()
    {
        if (ConversionState.IsIOSPlatform())
        {
            string deviceModel = SystemInfo.deviceModel;
            log.Debug("device model:" + deviceModel);
            if (deviceModel.StartsWith("iPhone"))
            {
                // Index 6 is the first character after iPhone: iPhone5,1 gives '5' and passes,
                // while iPhone4,1 gives '4' and is skipped. Only that one character is compared.
                if ( deviceModel.Length > 6 && deviceModel[6] >= '5' )
                {
                    QualitySettings.antiAliasing = 8;
                }
            }
            else if ( deviceModel.StartsWith("iPod") )
            {
                // Index 4 follows iPod, with the same threshold of '5': iPod5,1 passes and iPod4,1
                // does not.
                if ( deviceModel.Length > 4 && deviceModel[4] >= '5' )
                {
                    QualitySettings.antiAliasing = 8;
                }
            }
            else if ( deviceModel.StartsWith("iPad") )
            {
                // The threshold for iPad is '3': iPad3,1 passes and iPad2,5 does not.
                if ( deviceModel.Length > 4 && deviceModel[4] >= '3' )
                {
                    QualitySettings.antiAliasing = 8;
                }
            }
        }
    }

    /// <summary>
    /// 登陆成功后给场景添加相关脚本
    /// </summary>
    public void Main_AddComponent()
    {
        // AddComponent does not check for an existing component, so calling this twice without
        // Main_RemoveComponent in between attaches duplicates of most handlers; only the raid and
        // UpdateAnc handlers below are guarded against that.
        log.Debug("添加组件");
        GetAnchor.AddComponent<GameRoleInfoHandle>();           // 主角和怪物产生的脚本
        GetAnchor.AddComponent<GameSceneHandle>();              // 处理地图的脚本

        GetAnchor.AddComponent<UIGameMainInterfaceHandle>();    // 游戏主句面脚本
        GetAnchor.AddComponent<UIGameStrengthenHandle>();
        GetAnchor.AddComponent<UIGameMoveHandle>();
        GetAnchor.AddComponent<UITask>();
        GetAnchor.AddComponent<TaskHandle>();
        GetAnchor.AddComponent<UiMap>();
        GetAnchor.AddComponent<UIShipGame>();
        GetAnchor.AddComponent<ShipGameHandle>();
        GetAnchor.AddComponent<DailyHandle>();
        GetAnchor.AddComponent<HuaShanHandle>();
        GetAnchor.AddComponent<UIGameDailyHandle>();
        GetAnchor.AddComponent<UIOnline>();
        GetAnchor.AddComponent<OnlineHandle>();
        GetAnchor.AddComponent<BattleHandle>();                 // 战斗界面脚本
        GetAnchor.AddComponent<UIHuaShan>();
        GetAnchor.AddComponent<UIBlackAndWhite>();
        GetAnchor.AddComponent<BlackAndWhiteHandle>();
        GetAnchor.AddComponent<UIMagic>();
        GetAnchor.AddComponent<MagicHandle>();
        GetAnchor.AddComponent<UIGameWorldBossHandle>();
        GetAnchor.AddComponent<WorldBossHandle>();

        GetAnchor.AddComponent<UIGameBagHandle>();              // 装备
        GetAnchor.AddComponent<RolePropertyHandle>();           // 玩家属性
        GetAnchor.AddComponent<UIGamePartnerHandle>();          // 武侠宝剑
        GetAnchor.AddComponent<UIDailyKnifeHandle>();
        GetAnchor.AddComponent<UIDailyHuangjinwuHandle>();      // 黄金屋

        GetAnchor.AddComponent<JiangHuChallengeHandle>();       // 江湖挑战
        GetAnchor.AddComponent<UIGameShopHandle>();             // 商城数据
        GetAnchor.AddComponent<UIGameVipHandle>();              // VIP界面
        GetAnchor.AddComponent<EmailHandle>();                  // 邮箱脚本
        GetAnchor.AddComponent<HoleAdventureHandle>();          // 洞穴冒险

        GetAnchor.AddComponent<UIGameChatHandle>();             // 聊天
        GetAnchor.AddComponent<AntiAddictionHandle>();          // 防沉迷脚本
        GetAnchor.AddComponent<UIGameSettingHandle>();          // 游戏设置界面
        GetAnchor.AddComponent<UIHaoYouHandle>();               // 好友界面
        GetAnchor.AddComponent<UIGameBeginServeHandle>();       // 微端中需要重新加载的界面
        GetAnchor.AddComponent<PaiHangHandle>();                // 排行榜
        GetAnchor.AddComponent<UIGameAchievementHandle>();      // 成就

        // Added only if absent, so an instance already on the anchor is kept and not doubled.
        if ( GetAnchor.GetComponent<UIGameRaidHandle>() == null )
        {
            GetAnchor.AddComponent<UIGameRaidHandle>();             // 副本
        }
        
        GetAnchor.AddComponent<UIHuntingHandle>();              // 江湖游侠
        GetAnchor.AddComponent<ChosePayHandle>();               // 选择支付方式
        GetAnchor.AddComponent<FuncitonExplainHandle>();        // 侠客纪功能说明
        GetAnchor.AddComponent<SmashEggHandle>();               // 砸金蛋活动
        GetAnchor.AddComponent<CollectRewardHandle>();          // 累充累消脚本
		GetAnchor.AddComponent<ChristmasBossHeadHandle>();      // 圣诞节活动世界BOSS
		GetAnchor.AddComponent<SchoolMainPanelHandle>();
        GetAnchor.AddComponent<GuildSkillHandle>();//帮会技能
        GetAnchor.AddComponent<GuildbossHandle>();//公会Boss
		GetAnchor.AddComponent<NianShouHandle>();
        GetAnchor.AddComponent<UISchoolFightHandle>();//门派决斗
		GetAnchor.AddComponent<GuildWorshipHandle>();//帮会祈祷
        GetAnchor.AddComponent<RenameHandle>();// 改名
        GetAnchor.AddComponent<UISchoolLesson>();//武学
        GetAnchor.AddComponent<SchoolLessonHandle>();//武学

        // Same presence guard as the raid handler.
        if ( GetAnchor.GetComponent<UpdateAncHandle>() == null )
        {
            GetAnchor.AddComponent<UpdateAncHandle>();
        }

        GetAnchor.AddComponent<MountHandle>();                  // 坐骑
        GetAnchor.AddComponent<HeroRoadHandle>();               // 行侠历程

        GetAnchor.AddComponent<BattleTrain>();                  // 读取战斗模型和特效

        #region ShareSDK
        // The ShareSDK component is added before ShareMain.
        GetAnchor.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
        GetAnchor.AddComponent<ShareMain>();
        #endregion

        #region activity
        GetAnchor.AddComponent<UIGameWelfareHandle>();//福利大厅
        GetAnchor.AddComponent<UIGameRewardHandle>();//奖励
        GetAnchor.AddComponent<UIGameRebateHandle>();//充值回馈
        GetAnchor.AddComponent<UIVendueHandler>();//拍卖
        GetAnchor.AddComponent<Tianti_UITiantiHandle>();//天梯组队
        GetAnchor.AddComponent<SecretPartnerHandle>();//密友
        GetAnchor.AddComponent<TimeRewardHandler>();//福利-在线领取大礼
        GetAnchor.AddComponent<UIGameFirstChargeHandle>();//福利-首充
        #endregion

    }

    /// <summary>
    /// 注销登陆时销毁所有UI脚本，以便再次登陆游戏不会报错
    /// </summary>
    public void Main_RemoveComponent()
    {
        // 防止返回登陆界面后，有游戏提示信息还在，缺没监听创建的信息
        PromptMessage.ClearMessage();
        // 清除当前展示的窗体
        Destroy( GetAnchor.GetComponent<UIGameMainInterfaceHandle>() );
        // Unity's Destroy is deferred to the end of the current frame, so these handlers still
        // exist for the rest of this frame. ClearGameScene calls their cleanup methods before
        // calling this method.
        Destroy( GetAnchor.GetComponent<GameRoleInfoHandle>() );
        Destroy( GetAnchor.GetComponent<GameSceneHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameStrengthenHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameMoveHandle>() );
        Destroy( GetAnchor.GetComponent<UITask>() );
        Destroy( GetAnchor.GetComponent<TaskHandle>());
        Destroy( GetAnchor.GetComponent<UiMap>());
        Destroy( GetAnchor.GetComponent<UIShipGame>());
        Destroy( GetAnchor.GetComponent<ShipGameHandle>());
        Destroy( GetAnchor.GetComponent<DailyHandle>() );
        Destroy( GetAnchor.GetComponent<HuaShanHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameDailyHandle>() );
        Destroy( GetAnchor.GetComponent<UIOnline>() );
        Destroy( GetAnchor.GetComponent<OnlineHandle>() );
        Destroy( GetAnchor.GetComponent<BattleHandle>() );
        Destroy( GetAnchor.GetComponent<UIHuaShan>());
        Destroy( GetAnchor.GetComponent<UIBlackAndWhite>() );
        Destroy( GetAnchor.GetComponent<BlackAndWhiteHandle>() );
        Destroy( GetAnchor.GetComponent<UIMagic>() );
        Destroy( GetAnchor.GetComponent<UIGameAchievementHandle>() );
        Destroy( GetAnchor.GetComponent<PaiHangHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameBeginServeHandle>() );
        Destroy( GetAnchor.GetComponent<UIHaoYouHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameSettingHandle>() );
        Destroy( GetAnchor.GetComponent<AntiAddictionHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameChatHandle>() );
        Destroy( GetAnchor.GetComponent<HoleAdventureHandle>() );
        Destroy( GetAnchor.GetComponent<EmailHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameVipHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameShopHandle>() );
        Destroy( GetAnchor.GetComponent<JiangHuChallengeHandle>() );
        Destroy( GetAnchor.GetComponent<UIDailyHuangjinwuHandle>() );
        Destroy( GetAnchor.GetComponent<UIDailyKnifeHandle>() );
        Destroy( GetAnchor.GetComponent<UIGamePartnerHandle>() );
        Destroy( GetAnchor.GetComponent<RolePropertyHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameBagHandle>() );
        Destroy( GetAnchor.GetComponent<WorldBossHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameWorldBossHandle>() );
        Destroy( GetAnchor.GetComponent<MagicHandle>() );
        Destroy( GetAnchor.GetComponent<UIHuntingHandle>() );
        Destroy( GetAnchor.GetComponent<ChosePayHandle>() );
        Destroy( GetAnchor.GetComponent<UIGameRaidHandle>() );
        Destroy( GetAnchor.GetComponent<FuncitonExplainHandle>() );
        Destroy( GetAnchor.GetComponent<SmashEggHandle>() );
		Destroy( GetAnchor.GetComponent<ChristmasBossHeadHandle>() );
        Destroy( GetAnchor.GetComponent<CollectRewardHandle>() );
        Destroy( GetAnchor.GetComponent<SchoolMainPanelHandle>() );
        Destroy( GetAnchor.GetComponent<GuildbossHandle>() );
        Destroy( GetAnchor.GetComponent<GuildSkillHandle>() );
        Destroy( GetAnchor.GetComponent<NianShouHandle>() );
        Destroy( GetAnchor.GetComponent<UISchoolFightHandle>() );
		Destroy( GetAnchor.GetComponent<GuildWorshipHandle>() );
        Destroy( GetAnchor.GetComponent<RenameHandle>() );
        Destroy( GetAnchor.GetComponent<UISchoolLesson>() );
        Destroy( GetAnchor.GetComponent<SchoolLessonHandle>() );
        Destroy( GetAnchor.GetComponent<UpdateAncHandle>() );
        Destroy( GetAnchor.GetComponent<MountHandle>() );
        Destroy( GetAnchor.GetComponent<HeroRoadHandle>() );

        Destroy( GetAnchor.GetComponent<BattleTrain>() );

        Destroy( GetAnchor.GetComponent<cn.sharesdk.unity3d.ShareSDK>() );
        Destroy( GetAnchor.GetComponent<ShareMain>() );

        Destroy( GetAnchor.GetComponent<UIGameWelfareHandle>() );//福利大厅
        Destroy( GetAnchor.GetComponent<UIGameRewardHandle>() );//奖励
        Destroy( GetAnchor.GetComponent<UIGameRebateHandle>() );//充值回馈
        Destroy( GetAnchor.GetComponent<Tianti_UITiantiHandle>() );//天梯组队
        Destroy( GetAnchor.GetComponent<UIVendueHandler>() );//拍卖
        Destroy( GetAnchor.GetComponent<SecretPartnerHandle>() );//密友
        Destroy( GetAnchor.GetComponent<TimeRewardHandler>() );//福利-在线领取大礼
        Destroy( GetAnchor.GetComponent<UIGameFirstChargeHandle>() );//福利-首充
        
    }

    // Application退出时
    void OnApplicationQuit()
    {
        // The socket is closed only when one exists, since quitting from the login screen leaves
        // it null.
        if ( m_GameSocket != null )
        {
            log.Debug( "退出应用,准备关闭Gameobect" );
            m_GameSocket.Close();
        }
        // File writing is stopped first, then the last entries still held in the list are written
        // out.
        Assets.Script.Lib.Log.LoggerView.GetInstance().StopWriteFile();
        Assets.Script.Lib.Log.LoggerView.GetInstance().WriteLastInList();
    }

    void Update()
    {
        // Without a game socket, neither the socket tick nor the heartbeat runs; ClearGameScene
        // sets the socket to null.
        if ( m_GameSocket == null )
        {
            return;
        }

        m_GameSocket.UpdateTime();


        //超过心跳间隔时间则发送心跳
        if ( IsInter() && Time.time - m_GameTimeHeartbeat > m_GameTimeHeartbeatTime )
        {
            m_GameTimeHeartbeat = Time.time;
            SendHeartbeat();
        }
    }

    /// <summary>
    /// Makes gObject the single current window after destroying whatever sits in the current,
    /// second and detail layers. Before that, it dismisses the prompt's choose-window and clears
    /// the focus flags on four handler singletons, which must already exist.
    /// </summary>
    public static void SetCurOpenUI( GameObject gObject )
    {
        Debug.Log( "BattleHandle.m_bBattleState:" + BattleHandle.m_bBattleState );
        GetAnchor.GetComponent<UIGamePromptHandle>().ChooseTipWindow_No();
        UIGameWelfareHandle.instance.isOnfous = false;
        UIGameRebateHandle.instance.isOnfous = false;
        UIGameRewardHandle.instance.isOnfous = false;
        SecretPartnerHandle.instance.isOnfocus = false;

        // In battle, all three layers are destroyed with no same-window check and without calling
        // CloseUIHandle.
        if ( BattleHandle.m_bBattleState )
        {
            if ( m_CurOpenUI != null )
            {
                LoadResources.DestoryObject( m_CurOpenUI );
            }
            if ( m_secondOpenUI != null )
            {
                LoadResources.DestoryObject( m_secondOpenUI );
            }
            if ( m_OtherDetailUI != null )
            {
                LoadResources.DestoryObject( m_OtherDetailUI );
            }
            m_CurOpenUI = gObject;
        }
        else
        {
            if ( m_CurOpenUI != null )
            {	
				if ( gObject != null )
				{
					// 当新打开的UI与之前的UI相同，则直接返回
					if ( m_CurOpenUI.name.Contains( gObject.name ) )
					{
						return;
					}
					else
					{
						//非背包界面的关闭，需要对Update情况，需要发送断开包消息
						CloseUIHandle();
					}
				}
				
                // Also reached when gObject is null, so SetCurOpenUI(null) closes every layer and
                // leaves no current window.
                LoadResources.DestoryObject( m_CurOpenUI );
                Debug.Log( "guang bi suowei de dangqian  jiemian" );
            }
			
            if ( m_secondOpenUI != null )
            {
                LoadResources.DestoryObject( m_secondOpenUI );
            }

            if ( m_OtherDetailUI != null )
            {
                LoadResources.DestoryObject( m_OtherDetailUI );
            }
            m_CurOpenUI = gObject;

            // The online play window check runs only when a new window was actually set.
            if ( m_CurOpenUI != null )
            {
                if (GetAnchor.GetComponent<UIOnline>() != null)
                {
                    // 须在AddComponent<UIOnline>之后
                    GetAnchor.GetComponent<UIOnline>().CheckCloseOnlinePlayWindow();
                }
            }

        }
    }

    /// <summary>
    /// Layers a detail view over the current window. Outside battle, the current window's position
    /// is saved and the window is moved to local y 3000, out of view. In battle, the current window
    /// is destroyed and gObject is not recorded.
    /// </summary>
    public static void OpenOtherDetailView( GameObject gObject )
    {
        Debug.Log( "BattleHandle.m_bBattleState:" + BattleHandle.m_bBattleState );
        if ( BattleHandle.m_bBattleState )
        {
            if ( m_CurOpenUI != null )
            {
                LoadResources.DestoryObject( m_CurOpenUI );
            }
        }
        else
        {
            if ( m_CurOpenUI != null )
            {
                curOpenPos = m_CurOpenUI.transform.localPosition;
                m_CurOpenUI.transform.localPosition = new Vector3( 0, 3000, 0 );
            }
            m_OtherDetailUI = gObject;
        }
    }

    /// <summary>
    /// Undoes OpenOtherDetailView: outside battle it restores the saved position and destroys the
    /// detail view; in battle it destroys the current window instead.
    /// </summary>
    public static void closeOtherDetailView()
    {
        if ( BattleHandle.m_bBattleState )
        {
            if ( m_CurOpenUI != null )
            {
                LoadResources.DestoryObject( m_CurOpenUI );
            }
        }
        else
        {
            if ( m_CurOpenUI != null )
            {
                m_CurOpenUI.transform.localPosition = curOpenPos;
            }
            if ( m_OtherDetailUI != null )
            {
                LoadResources.DestoryObject( m_OtherDetailUI );
            }
        }
    }

    #region 2
    /// <summary>
    /// In battle this destroys the current window, not the second one.
    /// </summary>
    public static void closeSecondOpenUIView()
    {
        if ( BattleHandle.m_bBattleState )
        {
            if ( m_CurOpenUI != null )
            {
                LoadResources.DestoryObject( m_CurOpenUI );
            }
        }
        else
        {
            if ( m_secondOpenUI != null )
            {
                LoadResources.DestoryObject( m_secondOpenUI );
            }
        }
    }

    /// <summary>
    /// The second window is recorded only outside battle, and the current window is neither hidden
    /// nor moved.
    /// </summary>
    public static void OpenSecondOpenUIView(GameObject gObject)
    {
        if ( BattleHandle.m_bBattleState )
        {
            if ( m_CurOpenUI != null )
            {
                LoadResources.DestoryObject( m_CurOpenUI );
            }
        }
        else
        {
            m_secondOpenUI = gObject;
        }
    }
    #endregion
    
    
    /// <summary>
    /// Requires m_CurOpenUI to be non-null; the names are compared exactly, including the (Clone)
    /// suffix that Instantiate appends, so a renamed clone matches neither branch.
    /// </summary>
    public static void CloseUIHandle()
    {
        if (m_CurOpenUI.name.Equals("OnlinePanel(Clone)"))
        {
            //挂机界面的关闭，需要发送关闭消息
            Debug.LogWarning("挂机界面断开");
            GetAnchor.GetComponent<UIOnline>().SendStopOnline();
        }
        else if (m_CurOpenUI.name.Equals("RaidPanel(Clone)"))
        {
            //副本界面的强制关闭，需要发送离开当前副本界面，回到主界面消息
            Debug.LogWarning("副本界面被强制关闭，初始化参数");
            GetAnchor.GetComponent<UIGameRaidHandle>().InitPara();
        }
    }

    /// <summary>
    /// Destroys all three layers but keeps a current Tianti_UIManager(Clone) window; the static
    /// references are not cleared here.
    /// </summary>
    public static void CloseUI()
    {
	    if (m_CurOpenUI != null)
		{
			if( m_CurOpenUI.name != "Tianti_UIManager(Clone)")
			{
	            LoadResources.DestoryObject(m_CurOpenUI);
			}
		}

		if (m_secondOpenUI != null)
		{
		    LoadResources.DestoryObject(m_secondOpenUI);
		}

		if (m_OtherDetailUI != null)
		{
            LoadResources.DestoryObject(m_OtherDetailUI);
		}
    }

    void ClearGameScene()
    {
        log.Debug( "准备清空场景数据" );

        // Stops coroutines started on this MonoBehaviour, including a running GameMessageBreakLine
        // retry loop.
        StopAllCoroutines();

        #region public class var
        BattleHandle.m_bBattleState = false;
        GameSocket.m_IsLinkScenc = false;
        isBrke = false;
        // m_GameSocket is set to null at the end of this method, so a later return finds none.
        if ( m_GameSocket != null )
            m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID = 0;
        // Both receive queues are emptied so that queued messages from the old session are not
        // processed after logout.
        ReceiveTest.m_stateQueue.Clear();
        ReceiveTest.m_dataQueue.Clear();

        #endregion

        #region GetAnchor var

        // Each handler is checked before use because a Unity object converts to false when it is
        // missing or destroyed. All of these cleanups must run before Main_RemoveComponent queues
        // the components for destruction.
        if ( GetAnchor.GetComponent<UIGameNoviceGuide>() )
            GetAnchor.GetComponent<UIGameNoviceGuide>().CloseView();

        if ( GetAnchor.GetComponent<MusicManager>() )
            GetAnchor.GetComponent<MusicManager>().Stop();

        if ( GetAnchor.GetComponent<GameRoleInfoHandle>() )
            GetAnchor.GetComponent<GameRoleInfoHandle>().ClearScenceNpcPlayer();

        if ( GetAnchor.GetComponent<GameSceneHandle>() )
            GetAnchor.GetComponent<GameSceneHandle>().ClearTeleporterList();

        if ( GetAnchor.GetComponent<BattleHandle>() )
            GetAnchor.GetComponent<BattleHandle>().DestroyTiantiRole();

        if ( GetAnchor.GetComponent<BattleHandle>() )
            GetAnchor.GetComponent<BattleHandle>().ClearBattleInfo();

        if ( GetAnchor.GetComponent<BattleHandle>() )
            GetAnchor.GetComponent<BattleHandle>().ClearAllBattleMemory();

        if ( GetAnchor.GetComponent<TaskHandle>() )
            GetAnchor.GetComponent<TaskHandle>().DeleteAllTaskNpcAndMonster();

        if ( GetAnchor.GetComponent<UISchoolFightHandle>() )
            GetAnchor.GetComponent<UISchoolFightHandle>().DeleteEffectAndHealthBar();

        if ( GetAnchor.GetComponent<UISchoolLesson>() )
            GetAnchor.GetComponent<UISchoolLesson>().ClearBuffEffect();

        if ( GetAnchor.GetComponent<UIGamePromptHandle>() )
            GetAnchor.GetComponent<UIGamePromptHandle>().ClearPromptData();

        if ( GetAnchor.GetComponent<BattleTrain>())
            GetAnchor.GetComponent<BattleTrain>().Clear();

        // Called after the cleanups above, so the handlers it destroys have already released their
        // scene objects.
        Main_RemoveComponent();

        // Destroy is deferred to the end of the frame, so childCount and the indices stay stable
        // during the loop; every child is removed except the prompt panel, login panel and message
        // tip.
        for ( int i = 0; i < GetAnchor.transform.childCount; ++i )
        {
            Transform tempTrans = GetAnchor.transform.GetChild( i );
            if (tempTrans.name == "PromptPanel(Clone)")
            {
                continue;
            }
            else if (tempTrans.name == "LoginPanel")
            {
                continue;
            }
            else if (tempTrans.name == "MessageTip(Clone)")
            {
                continue;
            }
            Destroy( tempTrans.gameObject );
        }

        #endregion
        m_GameSocket = null;
        log.Debug( "清空场景数据完成" );

    }

    /// <summary> 返回登录界面 </summary>
    public void ReturnLoginUI( int type )
    {
        // Types 3 and 4 skip ClearGameScene, and types 2 and 4 skip the mobile login step: type 2
        // clears the scene without reopening the login, and type 4 does neither.
        log.Debug( "-----------返回登录界面:"+type+"-------------" );
        if ( m_GameSocket != null )
        {
            m_GameSocket.Close();
        }

        if ( m_LoginSocket != null )
        {
            m_LoginSocket.Close();
        }

        if(type != 3 && type != 4)
        {
            ClearGameScene();
        }

        if ( Application.platform == RuntimePlatform.IPhonePlayer
         || Application.platform == RuntimePlatform.Android
        )
        {
            // On iOS and Android the login handler is destroyed; on other platforms it is kept and
            // reinitialised in the else branch.
            Destroy( GetAnchor.GetComponent<GameLoginHandle>() );

            if ( type != 2 && type != 4)
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Main37.ShowFlowButton( 0 );
                    Main37.ShowLoginView();

                    // Reloads scene index 0 after showing the iOS login view.
                    Application.LoadLevel( 0 );
                }
                else if ( Application.platform == RuntimePlatform.Android )
                {
                    AndroidElvolioSDK.Instance.Login();
                }
            }
        }
        else
        {
            GetAnchor.GetComponent<GameLoginHandle>().InitData();
        }

        UIGameNoviceGuide.InitData();

        // Reuses an existing LoginPanel child, or loads one from Windows/LoginPanel and renames it
        // so the name checks in ClearGameScene and here find it next time.
        Transform  loginTemp = GetAnchor.transform.FindChild( "LoginPanel" );
        if (loginTemp == null)
        {
            loginTemp = LoadResources.GetResourceObject( "Windows/LoginPanel", GetAnchor.transform ).transform;
            loginTemp.name = "LoginPanel";
        }

        // Scales the background to the screen aspect at a fixed height of 768: a 1920x1080 screen
        // gives x = 1920 × 768 / 1080 ≈ 1365.3.
        loginTemp.FindChild("BG").transform.localScale = new Vector3(Screen.width * (768.0f / Screen.height), 768.0f, 0.0f);
        // Moves Loading to x = -2000, out of view, and hides server choice and role creation so
        // that only the login view is shown.
        loginTemp.FindChild("Loading").transform.localPosition = new Vector3 (-2000.0f, 0.0f, -200.0f);
        loginTemp.FindChild("ChooseServer").gameObject.SetActive( false );
        loginTemp.FindChild("CreateRole").gameObject.SetActive( false );
    }

    /// <summary>
    /// Marks a pending reconnect and clears the login socket's thread flag. It then runs the
    /// socket's reconnect step, waits 0.1 s and sends the reconnect login message.
    /// </summary>
    public IEnumerator LoginBreakLine()
    {
        m_IsBreakLine = true;
        LoginSocket.m_bThreadFlag = false;

        yield return m_LoginSocket.BreakLine();
        
        yield return new WaitForSeconds( 0.1f );
        yield return m_LoginSocket.SendBreakLineLoginMessage();
    }

    public void GameBreakLine()
    {
        m_IsBreakLine = false;
        // The flag is cleared before the coroutine starts, and GameMessageBreakLine clears it
        // again on each attempt.
        StartCoroutine( GameMessageBreakLine() );
    }

    /// <summary>
    /// Reconnect loop for the game socket. After BreakLine and a 0.1 s wait, if the socket is still
    /// not connected, it waits 0.3 s and starts a fresh copy of itself, so attempts repeat about
    /// every 0.4 s plus BreakLine's own time until Connected is true or StopAllCoroutines runs.
    /// </summary>
    public IEnumerator GameMessageBreakLine()
    {
        m_IsBreakLine = false;

        yield return m_GameSocket.BreakLine();
        yield return new WaitForSeconds( 0.1f );

        if ( !m_GameSocket.m_Socket.Connected )  // 如果断线重连成功了就不用重连了
        {
            yield return new WaitForSeconds( 0.3f );
            StartCoroutine( GameMessageBreakLine() );
        }
        else
        {
            yield return m_GameSocket.SendBreakLineGameServerMessage();
        }

        // These lines run in both branches, including right after a retry is started, because
        // StartCoroutine does not wait for the new copy.
        LoginSocket.m_bThreadFlag = false;
        GameSocket.m_IsLinkScenc = true; //断线重连后marked，已经登陆游戏的，收到线程停止了，再收不到消息了
    }

    /// <summary>
    /// 发送心跳的协议
    /// </summary>
    void SendHeartbeat()
    {
        // The three BeginWrite arguments are passed as they stand, and no payload is written
        // between BeginWrite and EndWrite.
        m_GameSocket.m_SendCache.BeginWrite(12, 10, 6);// 增加一个玩家的心跳包

        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 是否存在网络
    /// </summary>
    public bool IsInter()
    {
       // Only NotReachable counts as offline; a carrier or local network connection returns true
       // even if no server answers.
       if ( Application.internetReachability == NetworkReachability.NotReachable )
       {
           return false;
       }

       return true;
    }

    /// <summary>
    /// 清除所有场景中的资源
    /// </summary>
    public void ClearAllScene()
    {
        // Keeps the children named Battle, Frame, Map, SceneCamera and mouseEffect and destroys
        // the rest; because Destroy is deferred, the loop indices stay valid.
        Transform sceneRoot = GameObject.Find( "SceneRoot" ).transform;
        if ( sceneRoot )
        {
            for ( int i = 0; i < sceneRoot.childCount; ++i )
            {
                string strName = sceneRoot.GetChild( i ).name;
                if ( strName != "Battle" && strName != "Frame" && strName != "Map" && strName != "SceneCamera" && strName!= "mouseEffect" )
                {
                    Destroy( sceneRoot.GetChild( i ).gameObject );
                }
            }
        }

	// This runs even when SceneRoot has no children, and it needs the Christmas handler that
	// Main_AddComponent attaches.
	GetAnchor.GetComponent<ChristmasBossHeadHandle>().HideChristmasBossView();
    }
}
