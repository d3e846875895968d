/*
 * Drives the local map panel. ShowMapPanelHandler loads the panel once, then ChooseLocalMapHandler
 * picks the role's current scene, sets the per-scene scale, loads that scene's texture and derives
 * the view size and origin from it. HandleMapLogo and the delayed mapCreat coroutine then place
 * position and NPC markers. While m_bIsShowMap is set, Update moves the player icon each frame and
 * turns a left click on the map back into scene coordinates to start pathfinding. Markers, icon
 * and clicks all share one mapping, panel = (mapLeft + x*scale, mapTop + (y - 6144)*scale), so
 * mapLeft, mapTop and m_fScale must be set before any of them are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;
using UnityEngine;

public class UiMap : MonoBehaviour
{
    public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UiMap));

    private GameObject m_MapWindow;
    private Vector3 myPos = new Vector3();
    /// <summary>
    /// Gates both the per-frame icon update and click pathfinding. The local view sets it; the
    /// world view, closing, or a missing window or player clears it.
    /// </summary>
    private bool m_bIsShowMap = false;
    private GameObject m_objPlayerIcon;
    /// <summary>
    /// Scene-unit width covered by the texture, texture width divided by m_fScale; it bounds which
    /// clicks are accepted.
    /// </summary>
    public float m_nViewWidth;

    /// <summary>
    /// Panel units per scene unit. It keeps its previous value (initially 1) when ComMapScale has
    /// no case for the scene id.
    /// </summary>
    private float m_fScale = 1f;
    public float m_nViewHeight;
    /// <summary>
    /// Scene currently drawn on the panel, set when the local view is chosen and used by clicks and
    /// marker placement.
    /// </summary>
    private int mapId;
    public float mapWidth;
    public float mapHeight;
    /// <summary>
    /// Panel-space origin of the mapping: mapLeft is the left edge of the centred texture, and
    /// mapTop is its top edge moved by the fixed -41.
    /// </summary>
    public float mapLeft;
    public float mapTop;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bIsShowMap)
        {
            if (m_MapWindow != null)
            {
                if (MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine != null)
                {
                    myPos =
                        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform.position;
                    // Example: with a 512x512 texture and scale 0.323, mapLeft is -256 and mapTop
                    // is 215. A player at (1000, 6144) then lands at (67, 215), on the top edge,
                    // and smaller y moves the icon down.
                    m_objPlayerIcon.transform.localPosition = new Vector3(mapLeft + myPos.x * m_fScale,
                         mapTop + (myPos.y - 6144) * m_fScale, -1);
                }
                else
                {
                    // Clearing the flag here also disables click routing until the local view is
                    // chosen again.
                    m_bIsShowMap = false;
                }
            }
            else
            {
                m_bIsShowMap = false;
            }
        }
        #region 地图锁定地图
        if (Input.GetMouseButtonDown(0) && m_bIsShowMap)
        {
            //原理:获取点击坐标在UI坐标系中的坐标位置,通过脚本将显示坐标转换成地图坐标,点击后设置寻路.
            Vector3 posView = UICamera.currentCamera.ScreenToViewportPoint(Input.mousePosition);
            Vector3 posWorld = UICamera.currentCamera.ViewportToWorldPoint(posView);
            // The click ends up in the panel's local space, the same space the icon's
            // localPosition uses, so the icon mapping can be inverted directly.
            Vector3 posUi = m_MapWindow.transform.InverseTransformPoint(posWorld);

            //获得点击点的坐标，转化地图坐标.
            Vector3 pos = new Vector3((posUi.x - mapLeft) / m_fScale,
                   (posUi.y - mapTop) / m_fScale + 6144, 0);
            // Inverse of the icon mapping, so panel (67, 215) from the example gives back (1000,
            // 6144). Only points on the texture pass: x in [0, width/scale) and y in (6144 -
            // height/scale, 6144]. Clicks outside are ignored.
            if (pos.x >= 0 && m_nViewWidth > pos.x && pos.y <= 6144 && 6144 - m_nViewHeight < pos.y)
            {
                //开始设置寻路.
                int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(
                   MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
                // The path always targets the displayed map. sceneId is the scene the role is in
                // now, read fresh so the branch below can tell whether the target lies in the same
                // scene.
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(mapId, pos, false, 0, 0, 0);
                if (sceneId == mapId)
                {
                    // Same scene: the move effect appears at the clicked point and the task find
                    // mode is set to 0.
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ShowMoveEffect(pos);
                    MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
                }
                else
                {
                    // Different scene: the move effect is hidden and the task find mode is set to
                    // 4.
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().DisableMoveEffect();
                    MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 4;
                }
                //防止地图和任务交叉产生压力,设置为NONE.
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().clickType =
                    GameRoleInfoHandle.ClickType.NONE;
                // Every accepted click resets clickType and hides the click effect.
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().HideClickEffect();
            }
        }
        #endregion


    }

    // 显示小地图
    public void ShowMapPanelHandler()
    {
        //初始化地图界面
        if (null == m_MapWindow)
        {
            // Created only when no panel exists, parented to the anchor, and registered as the
            // current UI only on creation.
            m_MapWindow = LoadResources.GetResourceObject("Windows/MapPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_MapWindow);
        }
        m_MapWindow.transform.localPosition = new Vector3(0, 0, -5.0f);

        //为人物图层赋值
        if (null == m_objPlayerIcon)
        {
            // Cached after the first lookup. CloseMapPanelHandler clears it so a newly loaded
            // window gets its own icon.
            m_objPlayerIcon = m_MapWindow.transform.Find("MapPanel_icon").gameObject;
        }
        ChooseLocalMapHandler();
    }

    /// <summary>
    /// Switches the panel to the local view of the role's current scene. ComMapScale must run
    /// before the view size is computed, because m_nViewWidth and m_nViewHeight divide by m_fScale.
    /// </summary>
    private void ChooseLocalMapHandler()
    {
        m_MapWindow.transform.Find("WorldMap").gameObject.SetActive(false);
        mapId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(
                  MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
        ComMapScale(mapId);
        m_bIsShowMap = true;
        m_objPlayerIcon.SetActive(true);
        m_MapWindow.transform.Find("MapPanel_local_btn").GetComponent<UISprite>().spriteName = "mbtnbg_01";
        m_MapWindow.transform.Find("MapPanel_world_btn").GetComponent<UISprite>().spriteName = "mbtnbg_02";
        UILabel m_mapName = m_MapWindow.transform.Find("MapPanel_name").GetComponent<UILabel>();
        m_mapName.text = MainScript.GetDataBase.scene[mapId].m_strName;
        m_mapName.enabled = true;
        log.Debug("mapid" + mapId);
        string mapHighLight = String.Empty;
        // Ids below 10 get a leading zero, so scene 5 loads Map/MimiMap/map_05 and scene 12 loads
        // map_12.
        if (mapId < 10)
        {
            mapHighLight = "0" + mapId;
        }
        else
        {
            mapHighLight = mapId.ToString();
        }
        UITexture Map_piture = m_MapWindow.transform.Find("MapPanel_map").GetComponent<UITexture>();
        Map_piture.material.mainTexture = Resources.Load("Map/MimiMap/map_" + mapHighLight) as Texture2D;
        mapWidth = Map_piture.material.mainTexture.width;
        mapHeight = Map_piture.material.mainTexture.height;
        // Example: a 512-wide texture at scale 0.323 covers about 1585 scene units.
        m_nViewWidth = mapWidth/m_fScale;
        m_nViewHeight = mapHeight / m_fScale;

        mapLeft = -mapWidth / 2f;
        mapTop = -41 + mapHeight / 2f;
        // The texture quad is sized in texels, so its panel extent matches mapWidth and mapHeight
        // and the centring in mapLeft and mapTop.
        Map_piture.transform.localScale = new Vector3(Map_piture.material.mainTexture.width,
                   Map_piture.material.mainTexture.height, 1);
        //创建ui
        HandleMapLogo();
       
    }

    //控制地图的比例大小,会影响显示的效果,需要单独设置
    public void ComMapScale(int sceneId)
    {
        // Ids without a case, such as 13 to 16, leave m_fScale unchanged.
        switch (sceneId)
        {
            case 1://雷恩市
                m_fScale = 0.323f;
                break;
            case 2://天堂岛
                m_fScale = 0.1615f;
                break;
            case 3://雷恩市郊外
                m_fScale = 0.323f;
                break;
            case 4://潜航军舰
                m_fScale = 0.276f;
                break;
            case 5://交流基地
                m_fScale = 0.19460f;
                break;
            case 6://赛斯雷基地
                m_fScale = 0.2422f;
                break;
            case 7://沙拉森群岛
                m_fScale = 0.1698f;
                break;
            case 8://赛斯雷基地郊外
                m_fScale = 0.2422f;
                break;
            case 9://冰之国
                m_fScale = 0.32300f;
                break;
            case 10://纽亚遗迹
                m_fScale = 0.32300f;
                break;
            case 11://海底监狱
                m_fScale = 0.269500f;
                break;
            case 12://海底监狱郊外
                m_fScale = 0.323f;
                break; 
            case 17://幻影城市
                m_fScale = 0.296f;
                break; 
        } 
    }
    





    //管理地图ui---旧代码保留
    private void ChooseLocalMapHandler_old()
    {
        // Sizes the view from the scene table's m_nLong and m_nWide times 1024 rather than from
        // the texture, and sets the scale only afterward.
        mapId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(
                   MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
        m_nViewWidth = MainScript.GetDataBase.scene[mapId].m_nLong * 1024;
        m_nViewHeight = MainScript.GetDataBase.scene[mapId].m_nWide * 1024;
        m_bIsShowMap = true;
        m_objPlayerIcon.SetActive(true);
        m_MapWindow.transform.Find("MapPanel_local_btn").GetComponent<UISprite>().spriteName = "mbtnbg_01";
        m_MapWindow.transform.Find("MapPanel_world_btn").GetComponent<UISprite>().spriteName = "mbtnbg_02";
        UILabel m_mapName = m_MapWindow.transform.Find("MapPanel_name").GetComponent<UILabel>();
        m_mapName.text = MainScript.GetDataBase.scene[mapId].m_strName;
        m_mapName.enabled = true;
        // A failure while finding panel children or loading the texture is only logged. Scale and
        // markers are still set after it.
        try
        {
            log.Debug("mapid" + mapId);
            string mapHighLight = string.Empty;
            if (mapId < 10)
            {
                mapHighLight = "0" + mapId;
            }
            else
            {
                mapHighLight = mapId.ToString();
            }
            UITexture Map_piture = m_MapWindow.transform.Find("MapPanel_map").GetComponent<UITexture>();
            Map_piture.material.mainTexture = Resources.Load("Map/MimiMap/map_" + mapHighLight, typeof(Texture2D)) as Texture2D;
            Map_piture.transform.localScale = new Vector3(Map_piture.material.mainTexture.width,
                Map_piture.material.mainTexture.height, 1);
            UISprite[] spriteArr = new UISprite[4];
            spriteArr[0] = m_MapWindow.transform.Find("MapPanel_world_tb01").GetComponent<UISprite>();
            spriteArr[1] = m_MapWindow.transform.Find("MapPanel_world_tb02").GetComponent<UISprite>();
            spriteArr[0].enabled = true;
            spriteArr[1].enabled = true;

        }
        catch 
        {
            log.Debug("mapName = Map/map");
        }
        
        ComMapScale(mapId);
        HandleMapLogo();


    }

    /// <summary>
    /// Places one marker per position id listed in the scene's m_sPid, skipping ids absent from the
    /// position table, using the same mapping as the player icon. It then starts mapCreat for the
    /// NPC markers.
    /// </summary>
    private void HandleMapLogo()
    {
        int[] pidList = ConversionState.StringToConIntGround(MainScript.GetDataBase.scene[mapId].m_sPid);
        Transform logoFather=m_MapWindow.transform.Find("pids");
        GameObject pidObj = Resources.Load("Windows/mapLogo/pid") as GameObject;
        log.Warn("pidList" + pidList.Length);
        for (int i = 0; i < pidList.Length; ++i)
        {
            int targetPid = pidList[i];
            if (!MainScript.GetDataBase.position.ContainsKey(targetPid))
            {
                continue;
            }
            BasePositionTemplate position = MainScript.GetDataBase.position[targetPid];
            GameObject pidMapObj =Instantiate(pidObj) as GameObject;
            pidMapObj.transform.parent = logoFather.transform;
            pidMapObj.transform.localScale = new Vector3(1, 1, 1);
            pidMapObj.transform.localPosition = new Vector3(mapLeft + position.m_vPosition.x * m_fScale,
                       mapTop + (position.m_vPosition.y - 6144) * m_fScale, 0);
            log.Debug("pos.m_strMapName:"+position.m_strMapName);
            // The label shows the name of the destination scene, not the current one.
            string targetMapName = MainScript.GetDataBase.scene[position.m_nTargetID].m_strName;
            pidMapObj.transform.GetComponentInChildren<UILabel>().text = targetMapName;
            // For these position ids, the label and its background are shifted 177 units left.
            if (targetPid==1||targetPid == 3 || targetPid == 8 || targetPid == 12 || targetPid == 20)
            {
                pidMapObj.transform.FindChild("Label").transform.localPosition -= new Vector3(177, 0);
                pidMapObj.transform.FindChild("pidbg").transform.localPosition -= new Vector3(177, 0);
            }

        }
        StartCoroutine(mapCreat());
          
    }
    
    IEnumerator mapCreat()
    {
        // NPC markers are placed half a second after the position markers.
        yield return new WaitForSeconds(.5f);
        int[] npcList = ConversionState.StringToConIntGround(MainScript.GetDataBase.scene[mapId].m_strMapNpc);
        // The panel may have been closed during the wait, so it is checked only after the delay.
        if (m_MapWindow==null)
        {
            log.Error("界面没完全加载");
            yield break;
        }
        Transform fatherTran = m_MapWindow.transform.Find("mapNpc");
        GameObject Npcmap = Resources.Load("Windows/mapLogo/NpcMapLogo") as GameObject;
        if (npcList==null)
        {
            yield break;
        }
        log.Warn("npcList" + npcList.Length);
       for (int i = 0; i < npcList.Length; ++i)
        {
           int npcId = npcList[i];
           if (!MainScript.GetDataBase.npc.ContainsKey(npcId))
           {
               continue;
           }
           BaseNpcTemplate npc = MainScript.GetDataBase.npc[npcId];
           Vector3 npcPos = npc.m_vCoordinate;
           GameObject mapNpcObj =Instantiate(Npcmap) as GameObject;
           mapNpcObj.transform.parent = fatherTran.transform;
           mapNpcObj.transform.localScale = new Vector3(1, 1, 1);
           // NPC markers sit at z -2, the player icon at -1 and position markers at 0.
           mapNpcObj.transform.localPosition = new Vector3(mapLeft + npcPos.x * m_fScale,
                      mapTop + (npcPos.y - 6144) * m_fScale,-2);
            mapNpcObj.transform.GetComponentInChildren<UILabel>().text = npc.m_strName;
        }
    }

    private void HideMapLogo()
    {
        // Disables children named pid0 to pid5 and NpcMapLogo0 to NpcMapLogo19 directly under the
        // panel.
        int maxLogoNum = 6;
        for (int i = 0; i < maxLogoNum; ++i)
        {
            m_MapWindow.transform.Find("pid" + i).gameObject.SetActive(false);
        }

        int maxNpcNum = 20;
        for (int i = 0; i < maxNpcNum; ++i)
        {
            m_MapWindow.transform.Find("NpcMapLogo" + i).gameObject.SetActive(false);
        }
    }

    private void ChooseWorldMapHandler()
    {
        m_MapWindow.transform.Find("WorldMap").gameObject.SetActive(true);
        // Clearing the flag stops icon updates and click routing while the world map is shown.
        m_bIsShowMap = false;
        m_MapWindow.transform.Find("MapPanel_local_btn").GetComponent<UISprite>().spriteName = "mbtnbg_02";
        m_MapWindow.transform.Find("MapPanel_world_btn").GetComponent<UISprite>().spriteName = "mbtnbg_01";
        m_MapWindow.transform.Find("MapPanel_name").GetComponent<UILabel>().text = string.Empty;
    }

    //关闭小地图
    public void CloseMapPanelHandler()
    {
        // Repeated calls after the panel is gone do nothing.
        if (m_MapWindow == null)
        {
            return;
        }
        m_bIsShowMap = false;
        // Cleared so that ShowMapPanelHandler looks the icon up again in the next window.
        m_objPlayerIcon = null;
        LoadResources.DestoryObject(m_MapWindow);
        m_MapWindow = null;
    }


    /// <summary>
    /// Walks toward the scene chosen on the world map. It asks Dijkstra for a scene path from the
    /// current scene, then heads for the position entry that leads into the path's last scene.
    /// </summary>
    public void WorldMap_Event(int index)
    {
        int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(
                    MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
        if (index == sceneId)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("您已在该地图", new Vector3(0, 0, -0.1f));
            return;
        }
        // An empty path means the target cannot be reached, and only a tip is shown.
        var path = Dijkstra.getInstace().findPath(sceneId, index);
        if (path.Count == 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow
        ("目标地图不可到达", new Vector3(0, 0, -0.1f));
            return;
        }

        int targetID=0;
        int mapID=0;
        // A single entry means the target is adjacent, so the source is the current scene.
        // Otherwise, for a path [3, 5, 7], the source is 5 and the target 7, and the role heads
        // for the position on map 5 whose target is 7.
        if (path.Count == 1)
        {
            targetID = path[0];
            mapID = sceneId;
        }
        else
        {
            targetID = path[path.Count - 1];
            mapID = path[path.Count-2];
        }

        Dictionary<int, BasePositionTemplate> posList = MainScript.GetDataBase.position;
        foreach (BasePositionTemplate tmp in posList.Values)
        {
            // The first match in dictionary iteration order wins.
            if (tmp.m_nMapID == mapID && tmp.m_nTargetID == targetID)
            {
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(tmp.m_nMapID, tmp.m_vPosition, false, 0f, 0f,0f);
                // Mode 0 when the target is adjacent, 4 otherwise. The task also stores the map
                // and position so the route can be continued.
                int taskType = path.Count == 1 ? 0 : 4;
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = taskType;
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindMapId = tmp.m_nMapID;
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskPosition = tmp.m_vPosition;
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().DisableMoveEffect();
                return;
            }
        }
        // Reached only when no position entry links the two scenes.
        log.Warn("cannot route to mapID:"+index);
    }

    public void ShowMapWorldButton(int index)
    {
        m_MapWindow.transform.FindChild("WorldMap/WorldMapButton/WorldMapButton" + index).GetComponent<UISprite>().enabled = true;
    }

    /// <summary>
    /// Effect shown for the last chosen world button; it is hidden when another button is chosen.
    /// </summary>
    Transform WorldMapEffect;
    public void ClickMapWorld(int index)
    {
        WorldMap_Event(index);
        Transform mapEffect = m_MapWindow.transform.FindChild("WorldMap/WorldButton/WorldButton"
            + index + "/effect_30007");
        if (mapEffect!=null)
        {
            // Reads nSceneID directly, while WorldMap_Event derives the scene through SetSceneId.
            // Clicking the current scene leaves the effects unchanged.
            int mapId = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID;
            if (mapId == index)
            {
                return;
            }
            if (WorldMapEffect!=null)
            {
                WorldMapEffect.active = false;
            }
            WorldMapEffect = mapEffect;
            WorldMapEffect.active = true;
        }
    }
}
