using System;
using System.Collections.Generic;
using Assets.Script.Lib.Log;
using UnityEngine;

/// <summary>
/// 处理地图的脚本: asks the server for the scene, loads the map, its portals, music, the player and
/// NPCs, and tells the task and main windows when the scene has changed.
/// </summary>
public class GameSceneHandle : MonoBehaviour
{
    public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(GameSceneHandle));

    /// <summary>
    /// 正在加载地图: set when a load or switch is asked for, cleared when the scene is built.
    /// Moving and challenges are refused meanwhile.
    /// </summary>
    public static bool s_isLoadingMap = false;

    /// <summary>
    /// 场景切换完成, with the new scene id.
    /// </summary>
    public static event Action<int> OnScenceChangedEvent;

    public GameObject SceneRoot;

    /// <summary>
    /// True until the first scene after login has been built.
    /// </summary>
    public bool isFirstLoading = true;

    private List<GameObject> m_TeleporterList = new List<GameObject>();

    void Awake()
    {
        SceneRoot = GameObject.Find("SceneRoot");
        s_isLoadingMap = false;
    }

    /// <summary>
    /// Scene ids above 1000 are instances of a scene (2500000 is an instance of 25), as Role.CheckAI
    /// reads them; the tables know only the scene's own id.
    /// </summary>
    public int SetSceneId(RoleInfoNode node)
    {
        int sceneId = node.nSceneID;
        if (sceneId > 1000)
        {
            sceneId = sceneId / 100000;
        }
        return sceneId;
    }

    //请求加载场景
    public void SendLoadScene()
    {
        log.Debug("请求加载场景");
        s_isLoadingMap = true;
        GameSocket socket = MainScript.m_GameSocket;
        socket.m_SendCache.BeginWrite(socket.GetByteLenght(0), 12, 2);
        socket.m_SendCache.EndWrite();
        socket.Send();
    }

    /// <summary>
    /// 请求传送: the portal's id from the position table, or the scene to leave for. A second
    /// request while one is pending is dropped.
    /// </summary>
    public void SendSwitchScene(int id)
    {
        if (s_isLoadingMap)
        {
            return;
        }
        log.Debug("请求切换场景:" + id);
        s_isLoadingMap = true;
        GameSocket socket = MainScript.m_GameSocket;
        socket.m_SendCache.BeginWrite(socket.GetByteLenght(1), 12, 5);
        socket.m_SendCache.WriteInt(id);
        socket.m_SendCache.EndWrite();
        socket.Send();
    }

    /// <summary>
    /// 主角移动: the target position as two shorts, then the scene id.
    /// </summary>
    public void SendRoleMove(Vector3 pos, int sceneId)
    {
        GameSocket socket = MainScript.m_GameSocket;
        socket.m_SendCache.BeginWrite(socket.GetByteLenght(2, 1), 12, 1);
        socket.m_SendCache.WriteShort((short)pos.x);
        socket.m_SendCache.WriteShort((short)pos.y);
        socket.m_SendCache.WriteInt(sceneId);
        socket.m_SendCache.EndWrite();
        socket.Send();
    }

    /// <summary>
    /// 服务器返回场景数据: builds the scene of the role's current scene id.
    /// </summary>
    public void HandleSceneDta()
    {
        int sceneId = SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
        log.Debug("加载地图:" + sceneId);
        if (MainScript.GetDataBase.scene.ContainsKey(sceneId))
        {
            BaseSceneTemplate scene = MainScript.GetDataBase.scene[sceneId];
            LoadMap(scene);
            // 寻路网格: the scene's size in the AStar's tiles; no block data ships, so every tile is walkable.
            MyAstar.AStar astar = MyAstar.AStar.GetInstance();
            int rows = scene.m_nWide * 1024 / astar.m_tileH, cols = scene.m_nLong * 1024 / astar.m_tileW;
            astar.init(rows, cols);
            astar.setCrossData(new List<int>(new int[rows * cols]));
            MusicManager music = GetComponent<MusicManager>();
            if (music != null)
            {
                music.Play(scene.m_strMusic, true);
            }
        }
        else
        {
            log.Error("场景表找不到该场景:" + sceneId);
        }

        GameRoleInfoHandle roleHandle = GetComponent<GameRoleInfoHandle>();
        roleHandle.StartCoroutine(roleHandle.LoadPlayer());
        roleHandle.StartCoroutine(roleHandle.LoadNpc());
        ConversionState.setSceneCamera();
        // 副本地图: the raid's boss panel; a raid's template id is its scene id
        UIGameRaidHandle raid = GetComponent<UIGameRaidHandle>();
        if (raid.IsRiadMap())
        {
            raid.StartCoroutine(raid.CreateBossPanel(sceneId));
        }
        // 门派驻地: the school boss's head when the boss is preparing or on
        if (sceneId == 17)
        {
            GetComponent<GuildbossHandle>().CheckGuildBossStatus();
        }

        // Cleared first: the handlers below may route the player on across the new map.
        s_isLoadingMap = false;
        if (OnScenceChangedEvent != null)
        {
            OnScenceChangedEvent(sceneId);
        }
        // Resumes a task route that crossed maps and closes the loading view; it still sees
        // isFirstLoading for the scene entered at login.
        GetComponent<TaskHandle>().ChageSceneTaskFind();
        // 第一次进入场景时加载主界面; later scenes refresh it and switch its layout for the scene
        UIGameMainInterfaceHandle mainInterface = GetComponent<UIGameMainInterfaceHandle>();
        mainInterface.StartCoroutine(mainInterface.loadMainPlane());
        isFirstLoading = false;
    }

    /// <summary>
    /// 关闭加载界面: the login loading view closes once the first scene stands; later switches show
    /// none.
    /// </summary>
    public void CloseLoadingPanel()
    {
        if (!isFirstLoading)
        {
            return;
        }
        GameLoginHandle login = GetComponent<GameLoginHandle>();
        if (login != null)
        {
            login.IntoGameInfo();
        }
    }

    /// <summary>
    /// 战斗结束回到场景: the map and portals cleared for the battle come back and the camera
    /// follows the player again.
    /// </summary>
    public void Battle_Scenc_Event()
    {
        int sceneId = SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
        if (MainScript.GetDataBase.scene.ContainsKey(sceneId))
        {
            LoadMap(MainScript.GetDataBase.scene[sceneId]);
        }
        ConversionState.setSceneCamera();
    }

    /// <summary>
    /// 进入战斗时释放地图贴图
    /// </summary>
    public void ClearIntoBattle_Texture()
    {
        Transform map = GetMap();
        if (map == null)
        {
            return;
        }
        for (int i = 0; i < map.childCount; i++)
        {
            map.GetChild(i).gameObject.renderer.material.mainTexture = null;
        }
        Resources.UnloadUnusedAssets();
    }

    //清除传送点
    public void ClearTeleporterList()
    {
        for (int i = 0; i < m_TeleporterList.Count; i++)
        {
            if (m_TeleporterList[i] != null)
            {
                Destroy(m_TeleporterList[i]);
            }
        }
        m_TeleporterList.Clear();
    }

    Transform GetMap()
    {
        return SceneRoot == null ? null : SceneRoot.transform.FindChild("Map");
    }

    /// <summary>
    /// The map is m_nLong x m_nWide tiles of 1024; tile i (from 1) is the texture
    /// "Map/resourceid_i" on the Map's child i - 1, as the battle backdrop is loaded. A portal
    /// effect stands at each of the scene's portal positions.
    /// </summary>
    void LoadMap(BaseSceneTemplate scene)
    {
        Transform map = GetMap();
        if (map != null)
        {
            for (int i = 0; i < map.childCount && i < scene.m_nLong * scene.m_nWide; i++)
            {
                map.GetChild(i).gameObject.renderer.material.mainTexture = LoadResources.GetResourceTexture2D("Map/" + scene.m_nresourceid + "_" + (i + 1));
            }
        }

        ClearTeleporterList();
        int[] pidList = ConversionState.StringToConIntGround(scene.m_sPid);
        if (pidList == null || SceneRoot == null)
        {
            return;
        }
        for (int i = 0; i < pidList.Length; i++)
        {
            if (!MainScript.GetDataBase.position.ContainsKey(pidList[i]))
            {
                continue;
            }
            Vector3 pos = MainScript.GetDataBase.position[pidList[i]].m_vPosition;
            GameObject teleporter = LoadResources.GetResourceObject("Effects/Teleporter", SceneRoot.transform, new Vector3(pos.x, pos.y, -1000), Vector3.one);
            if (teleporter != null)
            {
                teleporter.name = "Teleporter" + pidList[i];
                m_TeleporterList.Add(teleporter);
            }
        }
    }
}
