/*
 * Drives a six-tab ranking window: player level, sword, wealth, guild power, guild total and
 * ladder (tabs 1 to 6). Opening the window follows a fixed order. It destroys old rows, checks the
 * player's level, loads the window prefab, hooks each list's drag-finished event, shows the tab
 * and sends a request. Server replies arrive through ReceiveData, which passes them to a response
 * method; that method calls a Create method to build the first batch of rows. Each later drag
 * calls a fresh method, which adds the next batch and advances the shared cursor curFreshIdx. Row
 * objects are kept per tab and reused by index until clearAllData destroys them, and nType decides
 * which tab's rows selection changes touch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one window instance in m_paihangWindow, one row list per tab and one paging cursor that
/// all six tabs share. The cursor is shared, so every tab switch resets curFreshIdx to that tab's
/// row count before any drag can page that tab.
/// </summary>
public class PaiHangHandle : MonoBehaviour
{
    /// <summary>
    /// Used for three things: the batch size of each Create and fresh call, the minimum player
    /// level checked in backToRank, and the fallback member cap returned by getMaxNumByLv.
    /// </summary>
    private const int ONE_TIME_NEW = 20;    //一次刷新数量
    /// <summary>
    /// Read only as the starting value of curFreshIdx. Because of it, a drag before any Create call
    /// adds nothing unless the list holds more than this many entries.
    /// </summary>
    private const int MAX_COUNT = 100;      //最大可显示数量，超出100名不刷新

    private const int ONE_ITEM_HEIHT = 50;  //每项的高度，无间隔
    /// <summary>
    /// Row i is placed at y = BEGIN_Y - ITEM_HEIGHT * i. Row 0 sits at 227, row 1 at 143, and row
    /// 20, the first row of the second batch, at 227 - 1680 = -1453.
    /// </summary>
    private const int ITEM_HEIGHT = 84;     //每项的高度，带间隔
    private const int BEGIN_Y = 227;        //列表开始y坐标



    /// <summary>
    /// Holds the window instance created in backToRank and is set to null in RankList_Close_Event.
    /// Almost every method finds its children through this field, so they only work while the
    /// window is open.
    /// </summary>
    GameObject m_paihangWindow;
    /// <summary>
    /// The six list transforms are looked up when the window opens. The fresh methods use them only
    /// to return early when their list is inactive.
    /// </summary>
    Transform GradeListPanel;
    Transform SwordListPanel;
    Transform RichListPanel;
    Transform SchoolBattleListPanel;
    Transform SchoolAllListPanel;
    Transform TiantiListPanel;


    /// <summary>
    /// Current tab, 1 to 6. RankUIShow writes it, and PaiHang_GradeResponse overwrites it with the
    /// type the server sent. hideLookBtns, showSelectedState and showPlayerDetail act only on tabs
    /// 1, 2, 3 and 6, and PaiHang_SchoolResponse reads it to choose between the two guild lists.
    /// </summary>
    short nType = 0;		        //榜单类型
    /// <summary>
    /// Entry count of the last player-ranking reply. The Create methods use it to cap their first
    /// batch; the fresh methods bound themselves with the list's Count instead.
    /// </summary>
    short sResLen = 0;              //榜单数据长度
    /// <summary>
    /// Entry count of the ladder reply, taken from arrayLength in CreateTiantiRank. freshTiantiRank
    /// pages against this value and not against the length of rankData.
    /// </summary>
    short sResLenTianti = 0;
    /// <summary>
    /// Holds the count of whichever guild list was built last, cast to short.
    /// </summary>
    short sResLenSchool = 0;

    /// <summary>
    /// Taken from MainScript in Start. Every request and reply buffer this class uses comes through
    /// it.
    /// </summary>
    public GameSocket m_GameSocket;

    /// <summary>
    /// These lists are null until a reply for their type arrives, and clearAllData sets them back
    /// to null. The tab events read null as "not loaded yet" and send a request instead of reusing
    /// the rows.
    /// </summary>
    List<RankNode> gradeList;       //等级
    List<RankNode> swordList;       //铸剑
    List<RankNode> richList;        //财富
    /// <summary>
    /// Each of these lists holds the row GameObjects of one tab, in display order, so element i is
    /// the row at position i. The Create and fresh methods reuse an element when i is below Count
    /// and append a new row otherwise. clearAllData destroys all of them and empties the lists.
    /// </summary>
    List<GameObject> m_Grade_ClearList = new List<GameObject>();         //用于清空界面的数据
    List<GameObject> m_Sword_ClearList = new List<GameObject>();         //用于清空界面的数据
    List<GameObject> m_Rich_ClearList = new List<GameObject>();         //用于清空界面的数据
    List<GameObject> m_SchoolBattle_ClearList = new List<GameObject>();         //用于清空界面的数据
    List<GameObject> m_SchoolAll_ClearList = new List<GameObject>();         //用于清空界面的数据
    List<GameObject> m_TiantiAll_ClearList = new List<GameObject>();         //用于清空界面的数据

    /// <summary>
    /// Row prefabs loaded by the Create methods. The sword, guild and ladder fresh methods add rows
    /// only once their prefab is loaded here; the grade and wealth paths load their prefab again on
    /// each call.
    /// </summary>
    UnityEngine.Object SwordObj;
    UnityEngine.Object RichObj;
    UnityEngine.Object SchoolBattleObj;
    UnityEngine.Object SchoolAllObj;
    UnityEngine.Object TiantiRankObj;

    /// <summary>
    /// Index just past the last filled row of the tab being shown. Create sets it to the first
    /// batch size, each fresh call adds ONE_TIME_NEW, and tab switches set it to the tab's existing
    /// row count.
    /// </summary>
    private int curFreshIdx = MAX_COUNT;   //当前刷新次数

    // Use this for initialization
    void Start()
    {
        // The socket must be set before any other method runs, because the open, request and reply
        // methods all read it.
        m_GameSocket = MainScript.m_GameSocket;
    }

    //打开排行榜
    void backToRank(short idx)
    {

        // Old rows and cached lists are cleared before the level check, so a player below the
        // required level is left with no rows from a previous open.
        clearAllData();

        RoleInfoNode roleNode = m_GameSocket.m_roleMessage.m_roleInfoNode;

        Debug.Log("roleNode.sLevel : ===" + roleNode.sLevel);
        // The required level is the ONE_TIME_NEW constant (20). At level 19 the tip is shown and
        // the method returns before any window is loaded.
        if (roleNode.sLevel < ONE_TIME_NEW)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("排行榜20级开放", new Vector3(0, 0, -0.1f));
            return;
        }

        // A new window instance is created under the UI anchor on each open. Everything below
        // looks up children inside this instance.
        m_paihangWindow = LoadResources.GetResourceObject("Windows/PaiHang/RankListPanel", MainScript.GetAnchor.transform);

        // Each list panel's UIDraggablePanel gets its own fresh method as a drag-finished handler,
        // so releasing a drag on a list is what pages in more rows.
        GradeListPanel = m_paihangWindow.transform.FindChild("GradePanel/GradeListPanel");

        if (GradeListPanel != null)
        {
            UIDraggablePanel panel = GradeListPanel.transform.GetComponent<UIDraggablePanel>();

            if (panel != null)
            {
                panel.onDragFinished += this.freshGradePane;
            }
        }


        SwordListPanel = m_paihangWindow.transform.FindChild("SwordPanel/SwordListPanel");

        if (SwordListPanel != null)
        {
            UIDraggablePanel panel = SwordListPanel.transform.GetComponent<UIDraggablePanel>();

            if (panel != null)
            {
                panel.onDragFinished += this.freshSwordPane;
            }
        }

        RichListPanel = m_paihangWindow.transform.FindChild("RichPanel/RichListPanel");
        if (RichListPanel != null)
        {
            UIDraggablePanel panel = RichListPanel.transform.GetComponent<UIDraggablePanel>();

            if (panel != null)
            {
                panel.onDragFinished += this.freshRichPanel;
            }
        }

        SchoolBattleListPanel = m_paihangWindow.transform.FindChild("SchoolBattlePanel/SchoolBattlePanelList");

        if (SchoolBattleListPanel != null)
        {
            UIDraggablePanel panel = SchoolBattleListPanel.transform.GetComponent<UIDraggablePanel>();

            if (panel != null)
            {
                panel.onDragFinished += this.freshSchoolBattlePane;
            }
        }

        SchoolAllListPanel = m_paihangWindow.transform.FindChild("SchoolAllPanel/SchoolAllPanelList");

        if (SchoolAllListPanel != null)
        {
            UIDraggablePanel panel = SchoolAllListPanel.transform.GetComponent<UIDraggablePanel>();

            if (panel != null)
            {
                panel.onDragFinished += this.freshSchoolAllPane;
            }
        }


        // The ladder list is hooked in the same way as the other five lists.
        TiantiListPanel = m_paihangWindow.transform.FindChild("TiantiPanel/TiantiListPanel");
        if (TiantiListPanel != null)        //头像列表
        {
            UIDraggablePanel panel = TiantiListPanel.transform.GetComponent<UIDraggablePanel>();
            if (TiantiListPanel != null)
            {
                panel.onDragFinished += this.freshTiantiRank;
            }
        }


        // The window is registered as the current UI before it is filled.
        MainScript.SetCurOpenUI(m_paihangWindow);



        // RankUIShow must run first: it sets nType and activates the panel that the reply will
        // fill, and it needs m_paihangWindow, which is assigned above.
        RankUIShow(idx);
        PaiHangBang_Request(idx);
    }

    //打开等级排行榜
    public void RankList_Beg_Event()
    {
        // Opens the window on tab 1, the level ranking.
        backToRank(1);
    }


    /// <summary>
    /// Appends the next batch of level rows after a drag. With 45 entries and curFreshIdx at 20,
    /// one call fills rows 20 to 39 and a second fills rows 40 to 44. After that curFreshIdx is 60,
    /// which is at least 45, so later calls add nothing.
    /// </summary>
    void freshGradePane()
    {
        // If the panel field is null, paging is not blocked; it returns only when the panel exists
        // and is inactive.
        if (GradeListPanel != null && !GradeListPanel.active)  //当前界面不是排行榜的话，不分包
        {
            return;
        }

        // Paging continues only while the cursor is below the list length, which bounds the rows
        // to the data that was received.
        if (gradeList != null && curFreshIdx < gradeList.Count)                  //控制过多未关闭的情况
        {
            int grade_clear_num = 0;
            if (m_Grade_ClearList != null)
            {
                grade_clear_num = m_Grade_ClearList.Count;
            }

            // The cursor moves forward before the rows are built, and the loop fills [curFreshIdx
            // - ONE_TIME_NEW, fresh_max). For example, cursor 20 becomes 40; with 33 entries
            // fresh_max is 33, so rows 20 to 32 are filled.
            curFreshIdx += ONE_TIME_NEW;
            int fresh_max = Math.Min(curFreshIdx, gradeList.Count);     //可刷新的最大
            // Keeps the loop's start index from going negative.
            if ((curFreshIdx - ONE_TIME_NEW) < 0)
            {
                return;
            }

            Transform SwordListPanel = m_paihangWindow.transform.FindChild("GradePanel/GradeListPanel");

            GameObject item = null;

            // The row prefab is loaded here on every call and is not cached in a field. If it is
            // missing, the cursor has already advanced but no rows are added.
            GameObject GradeList = Resources.Load("Windows/PaiHang/GradeList") as GameObject;
            if (GradeList != null)
            {
                // Rows below the existing count are reused and relabelled; rows at or past it are
                // created, placed by index and added to the list, so the list order always matches
                // row positions.
                for (int i = (curFreshIdx - ONE_TIME_NEW); i < fresh_max; ++i)
                {
                    if (i >= grade_clear_num) //超出范围就新创建
                    {
                        item = Instantiate(GradeList) as GameObject;
                        item.transform.parent = SwordListPanel;
                        item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                        item.transform.localScale = Vector3.one;
                        // Even-indexed rows lose their background sprite and odd rows keep it,
                        // which gives alternating stripes: rows 0, 2, 4 are plain.
                        if ((i % 2) == 0)
                        {
                            Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                        }
                        m_Grade_ClearList.Add(item);

                    }
                    else
                    {
                        item = m_Grade_ClearList[i];
                    }


                    if (item != null)
                    {
                        // The row button carries the list position, which showSelectedState uses.
                        // The look button carries the player id, which showPlayerDetail uses.
                        item.transform.GetComponent<UIGameButtonMessage>().index = i;
                        // The object name has the form "GradeList" plus the id. showPlayerDetail
                        // finds a row by rebuilding this exact string.
                        item.transform.name = "GradeList" + (gradeList[i].nId);
                        item.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = gradeList[i].nId;
                        // Only the player's own row is colored here. Top-three coloring is done
                        // only in CreateGradeList, which builds rows 0 to 19.
                        if (gradeList[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                        {   //如果是自己的，所有字都是黄色的
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + gradeList[i].nRank.ToString() + "[-]";
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + gradeList[i].nName + "[-]";
                            item.transform.FindChild("profession").GetComponent<UILabel>().text = "[ffe600]" + ConversionState.GetRoleJob(gradeList[i].nProfession) + "[-]";
                            item.transform.FindChild("Grade").GetComponent<UILabel>().text = "[ffe600]" + gradeList[i].nLevel.ToString() + "[-]";
                            // The look button is hidden on the player's own row. On a reused row
                            // whose player changed, nothing turns the button back on.
                            item.transform.FindChild("lookBtn").active = false;
                        }
                        else
                        {
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = gradeList[i].nRank.ToString();
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = gradeList[i].nName;
                            item.transform.FindChild("profession").GetComponent<UILabel>().text = ConversionState.GetRoleJob(gradeList[i].nProfession);
                            item.transform.FindChild("Grade").GetComponent<UILabel>().text = gradeList[i].nLevel.ToString();
                        }
                    }
                }

            }
        }

        // Runs even when no rows were added, so a drag also clears any selection highlight on this
        // tab.
        hideLookBtns();
    }

    /// <summary>
    /// Same paging scheme as freshGradePane, but for the sword list, using the prefab cached by
    /// CreateSwordList.
    /// </summary>
    void freshSwordPane()
    {
        if (SwordListPanel != null && !SwordListPanel.active)  //当前界面不是排行榜的话，不分包
        {
            return;
        }

        if (swordList != null && curFreshIdx < swordList.Count)                  //控制过多未关闭的情况
        {
            int sword_clear_num = 0;
            if (m_Sword_ClearList != null)
            {
                sword_clear_num = m_Sword_ClearList.Count;
            }

            curFreshIdx += ONE_TIME_NEW;
            int fresh_max = Math.Min(curFreshIdx, swordList.Count);     //可刷新的最大
            if ((curFreshIdx - ONE_TIME_NEW) < 0)
            {
                return;
            }

            Transform SwordListPanel = m_paihangWindow.transform.FindChild("SwordPanel/SwordListPanel");

            // New rows are added only after CreateSwordList has loaded SwordObj. Before that, the
            // cursor still advances but the loop is skipped.
            if (SwordObj != null)
            {
                GameObject item = null;
                for (int i = (curFreshIdx - ONE_TIME_NEW); i < fresh_max; ++i)
                {
                    if (i >= sword_clear_num) //超出范围就新创建
                    {
                        item = Instantiate(SwordObj) as GameObject;
                        item.transform.parent = SwordListPanel;
                        item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                        item.transform.localScale = Vector3.one;
                        if ((i % 2) == 0)
                        {
                            Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                        }
                        m_Sword_ClearList.Add(item);
                    }
                    else
                    {
                        item = m_Sword_ClearList[i];
                    }


                    if (item != null)
                    {
                        // The "SwordList" prefix must match the search in showPlayerDetail for
                        // nType 2.
                        item.transform.name = "SwordList" + (swordList[i].nId);
                        item.transform.GetComponent<UIGameButtonMessage>().index = i;

                        item.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = swordList[i].nId;

                        if (swordList[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                        {   //如果是自己的，所有字都是黄色的
                            // Rank text goes through GameColor.GetColorStr with GameColor.YELLOW,
                            // while the other labels use inline NGUI color markup.
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = GameColor.GetColorStr(swordList[i].nRank.ToString(), GameColor.YELLOW);
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + swordList[i].nName + "[-]";
                            item.transform.FindChild("Grade").GetComponent<UILabel>().text = "[ffe600]" + swordList[i].nLevel.ToString() + "[-]";
                            item.transform.FindChild("Sword").GetComponent<UILabel>().text = "[ffe600]" + swordList[i].nRankValue.ToString() + "[-]";
                            item.transform.FindChild("lookBtn").active = false;
                        }
                        else
                        {
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = swordList[i].nRank.ToString();
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = swordList[i].nName;
                            item.transform.FindChild("Grade").GetComponent<UILabel>().text = swordList[i].nLevel.ToString();
                            item.transform.FindChild("Sword").GetComponent<UILabel>().text = swordList[i].nRankValue.ToString();
                        }

                    }
                }
            }
        }
        hideLookBtns();
    }

    /// <summary>
    /// Same paging scheme for the wealth list. Like the grade path, it reloads its prefab on each
    /// call instead of using RichObj.
    /// </summary>
    void freshRichPanel()
    {
        if (RichListPanel != null && !RichListPanel.active)  //当前界面不是排行榜的话，不分包
        {
            return;
        }

        if (richList != null && curFreshIdx < richList.Count)                  //控制过多未关闭的情况
        {
            int rich_clear_num = 0;
            if (m_Rich_ClearList != null)
            {
                rich_clear_num = m_Rich_ClearList.Count;
            }

            curFreshIdx += ONE_TIME_NEW;
            int fresh_max = Math.Min(curFreshIdx, richList.Count);     //可刷新的最大
            if ((curFreshIdx - ONE_TIME_NEW) < 0)
            {
                return;
            }


            // If the prefab cannot be loaded, the cursor has advanced but no rows are added.
            GameObject RichList = Resources.Load("Windows/PaiHang/RichList") as GameObject;
            if (RichList != null)
            {
                Transform RichListPanel = m_paihangWindow.transform.FindChild("RichPanel/RichListPanel");
                GameObject item = null;
                for (int i = (curFreshIdx - ONE_TIME_NEW); i < fresh_max; ++i)
                {
                    if (i >= rich_clear_num) //超出范围就新创建
                    {
                        item = Instantiate(RichList) as GameObject;
                        item.transform.parent = RichListPanel;
                        item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                        item.transform.localScale = Vector3.one;
                        if ((i % 2) == 0)
                        {
                            Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                        }
                        m_Rich_ClearList.Add(item);
                    }
                    else
                    {
                        item = m_Rich_ClearList[i];
                    }

                    if (item != null)
                    {
                        // The "RichList" prefix must match the search in showPlayerDetail for
                        // nType 3.
                        item.transform.name = "RichList" + (richList[i].nId);
                        item.transform.GetComponent<UIGameButtonMessage>().index = i;

                        item.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = richList[i].nId;

                        if (richList[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                        {   //如果是自己的，所有字都是黄色的
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + richList[i].nRank.ToString() + "[-]";
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + richList[i].nName + "[-]";
                            item.transform.FindChild("Rich").GetComponent<UILabel>().text = "[ffe600]" + richList[i].nRankValue.ToString() + "[-]";
                            item.transform.FindChild("Grade").GetComponent<UILabel>().text = "[ffe600]" + richList[i].nLevel.ToString() + "[-]";
                            item.transform.FindChild("lookBtn").active = false;
                        }
                        else
                        {
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = richList[i].nRank.ToString();
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = richList[i].nName;
                            item.transform.FindChild("Rich").GetComponent<UILabel>().text = richList[i].nRankValue.ToString();
                            item.transform.FindChild("Grade").GetComponent<UILabel>().text = richList[i].nLevel.ToString();
                        }
                    }
                }

            }
        }

        hideLookBtns();
    }

    /// <summary>
    /// Adds the next batch of guild-power rows. The bound is the guild-power list length, and the rows are read
    /// from the guild list held by the socket message, not from a field of this class. Guild rows
    /// have no look button, and this method does not clear selection.
    /// </summary>
    void freshSchoolBattlePane()
    {
        if (SchoolBattleListPanel != null && !SchoolBattleListPanel.active)  //当前界面不是门派战力榜的话，不刷新
        {
            return;
        }

        // The guild power data lives on the socket message and not in a field here, so rows follow
        // whatever that list holds when the drag ends.
        List<SchoolRank.SchoolRankInfo> schoolBattleData = m_GameSocket.m_PaiHangMessage.m_SchoolRank.SchoolBattleList;
        if (schoolBattleData != null && curFreshIdx < schoolBattleData.Count)                  //控制过多未关闭的情况
        {
            int schoolBattle_clear_num = 0;
            if (m_SchoolBattle_ClearList != null)
            {
                schoolBattle_clear_num = m_SchoolBattle_ClearList.Count;
            }

            // Paging is bounded by the guild power list's Count. sResLenSchool is not used for
            // this.
            curFreshIdx += ONE_TIME_NEW;
            int fresh_max = Math.Min(curFreshIdx, schoolBattleData.Count);     //可刷新的最大
            if ((curFreshIdx - ONE_TIME_NEW) < 0)
            {
                return;
            }

            Transform SchoolBattlePanelList = m_paihangWindow.transform.FindChild("SchoolBattlePanel/SchoolBattlePanelList");

            GameObject item = null;
            if (SchoolBattleObj != null)
            {
                List<SchoolRank.SchoolRankInfo> SchoolRankList = m_GameSocket.m_PaiHangMessage.m_SchoolRank.SchoolBattleList;
                for (int i = (curFreshIdx - ONE_TIME_NEW); i < fresh_max; ++i)
                {
                    if (i >= schoolBattle_clear_num) //超出范围就新创建
                    {
                        // SchoolBattleObj is set only by CreateSchoolBattleList, so paging starts
                        // adding rows after the first batch has been built.
                        item = Instantiate(SchoolBattleObj) as GameObject;
                        item.transform.parent = SchoolBattlePanelList;
                        item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                        item.transform.localScale = Vector3.one;
                        if ((i % 2) == 0)
                        {
                            Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                        }
                        m_SchoolBattle_ClearList.Add(item);
                    }
                    else
                    {
                        item = m_SchoolBattle_ClearList[i];
                    }


                    if (item != null)
                    {
                        // Rows built here are named "SchoolBattle" plus the guild name, while
                        // CreateSchoolBattleList names its rows "BattleList" plus the name. No
                        // lookup in this class uses either name.
                        item.transform.name = "SchoolBattle" + (SchoolRankList[i].schoolName);
                        // A row is highlighted when its guild id matches the player's SchoolId.
                        if (SchoolRankList[i].schoolId == m_GameSocket.m_roleMessage.m_roleInfoNode.SchoolId)
                        {   //如果是自己门派的，所有字都是黄色的
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].rank.ToString() + "[-]";
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolName + "[-]";
                            // The member label reads "current/cap", where the cap comes from
                            // getMaxNumByLv for the guild's level. A guild of 12 members whose
                            // level has no template shows "12/20".
                            item.transform.FindChild("num").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolNum + "/" + getMaxNumByLv(SchoolRankList[i].schoolLv) + "[-]";
                            item.transform.FindChild("battle").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolBattle.ToString() + "[-]";
                        }
                        else
                        {
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = SchoolRankList[i].rank.ToString();
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = SchoolRankList[i].schoolName;
                            item.transform.FindChild("num").GetComponent<UILabel>().text = SchoolRankList[i].schoolNum + "/" + getMaxNumByLv(SchoolRankList[i].schoolLv);
                            item.transform.FindChild("battle").GetComponent<UILabel>().text = SchoolRankList[i].schoolBattle.ToString();
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the next batch of guild-total rows. It pages with the length of the guild-total list
    /// held by the socket message.
    /// </summary>
    void freshSchoolAllPane()
    {
        if (SchoolAllListPanel != null && !SchoolAllListPanel.active)  //当前界面不是门派战力榜的话，不分包
        {
            return;
        }

        List<SchoolRank.SchoolRankInfo> schoolAllData = m_GameSocket.m_PaiHangMessage.m_SchoolRank.SchoolAllList;
        if (schoolAllData != null && curFreshIdx < schoolAllData.Count)                  //控制过多未关闭的情况
        {
            int schoolAll_clear_num = 0;
            if (m_SchoolAll_ClearList != null)
            {
                schoolAll_clear_num = m_SchoolAll_ClearList.Count;
            }

            curFreshIdx += ONE_TIME_NEW;
            int fresh_max = Math.Min(curFreshIdx, schoolAllData.Count);     //可刷新的最大
            if ((curFreshIdx - ONE_TIME_NEW) < 0)
            {
                return;
            }

            Transform SchoolBattlePanelList = m_paihangWindow.transform.FindChild("SchoolAllPanel/SchoolAllPanelList");

            GameObject item = null;
            if (SchoolAllObj != null)
            {
                List<SchoolRank.SchoolRankInfo> SchoolRankList = m_GameSocket.m_PaiHangMessage.m_SchoolRank.SchoolAllList;
                for (int i = (curFreshIdx - ONE_TIME_NEW); i < fresh_max; ++i)
                {
                    if (i >= schoolAll_clear_num) //超出范围就新创建
                    {
                        // SchoolAllObj is set only by CreateSchoolAllList.
                        item = Instantiate(SchoolAllObj) as GameObject;
                        item.transform.parent = SchoolBattlePanelList;
                        item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                        item.transform.localScale = Vector3.one;
                        if ((i % 2) == 0)
                        {
                            Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                        }
                        m_SchoolAll_ClearList.Add(item);
                    }
                    else
                    {
                        item = m_SchoolAll_ClearList[i];
                    }


                    if (item != null)
                    {
                        item.transform.GetComponent<UIGameButtonMessage>().index = i;
                        // The row name and the labels below come from SchoolRankList.
                        item.transform.name = "SchoolAll" + (SchoolRankList[i].schoolName);
                        // Logs each guild leader name as its row is filled.
                        Debug.Log("master name:" + SchoolRankList[i].master);

                        if (SchoolRankList[i].schoolId == m_GameSocket.m_roleMessage.m_roleInfoNode.SchoolId)
                        {   //如果是自己门派的，所有字都是黄色的
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].rank.ToString() + "[-]";
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolName + "[-]";
                            item.transform.FindChild("master").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].master + "[-]";
                            item.transform.FindChild("all").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolAll + "[-]";
                        }
                        else
                        {
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = SchoolRankList[i].rank.ToString();
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = SchoolRankList[i].schoolName;
                            item.transform.FindChild("master").GetComponent<UILabel>().text = SchoolRankList[i].master;
                            // The non-highlighted branch calls ToString on schoolAll, while the
                            // highlighted branch relies on string concatenation.
                            item.transform.FindChild("all").GetComponent<UILabel>().text = SchoolRankList[i].schoolAll.ToString();
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Pages the ladder list against sResLenTianti, the arrayLength of the last ladder reply. Rows
    /// are indexed directly into rankData.
    /// </summary>
    void freshTiantiRank()
    {
        // Returns only when the prefab is loaded and the list panel is inactive. If TiantiRankObj
        // is still null, it goes on to the length check.
        if (TiantiRankObj != null && !TiantiListPanel.active)  //当前界面不是排行榜的话，不分包
        {
            return;
        }

        // No null check on the data is needed here: the bound is a short field that
        // CreateTiantiRank sets from the reply.
        if (curFreshIdx < sResLenTianti)                  //控制过多未关闭的情况
        {
            int tianti_clear_num = 0;
            if (m_TiantiAll_ClearList != null)
            {
                tianti_clear_num = m_TiantiAll_ClearList.Count;
            }

            curFreshIdx += ONE_TIME_NEW;
            int fresh_max = Math.Min(curFreshIdx, sResLenTianti);     //可刷新的最大
            if ((curFreshIdx - ONE_TIME_NEW) < 0)
            {
                return;
            }


            Transform TiantiListPanel = m_paihangWindow.transform.FindChild("TiantiPanel/TiantiListPanel");
            GameObject item = null;
            if (TiantiRankObj != null)
            {
                // Uses the ladder data currently held by the socket message. A newer reply
                // replaces what these rows display on the next fill.
                TiantiRank TRank = m_GameSocket.m_PaiHangMessage.m_TiantiRank;
                for (int i = (curFreshIdx - ONE_TIME_NEW); i < fresh_max; ++i)
                {
                    if (i >= tianti_clear_num) //超出范围就新创建
                    {
                        item = Instantiate(TiantiRankObj) as GameObject;
                        item.transform.parent = TiantiListPanel;
                        item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                        item.transform.localScale = Vector3.one;
                        if ((i % 2) == 0)
                        {
                            Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                        }
                        m_TiantiAll_ClearList.Add(item);
                    }
                    else
                    {
                        item = m_TiantiAll_ClearList[i];
                    }

                    if (item != null)
                    {
                        item.transform.name = "TiantiList" + (TRank.rankData[i].ID);
                        item.transform.GetComponent<UIGameButtonMessage>().index = i;
                        // Unlike the other player tabs' fresh methods, this one clears the
                        // selection highlight on each row it fills, and it does not call
                        // hideLookBtns.
                        item.transform.FindChild("selectBg").active = false;

                        item.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = TRank.rankData[i].ID;

                        if (TRank.rankData[i].ID == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                        {   //如果是自己的，所有字都是黄色的
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + TRank.rankData[i].rank.ToString() + "[-]";
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + TRank.rankData[i].name + "[-]";
                            item.transform.FindChild("score").GetComponent<UILabel>().text = "[ffe600]" + TRank.rankData[i].score.ToString() + "[-]";
                            item.transform.FindChild("totalCount").GetComponent<UILabel>().text = "[ffe600]" + TRank.rankData[i].totalCount.ToString() + "[-]";
                            // Win rate is successCount / totalCount * 100 with one decimal: 7 wins
                            // out of 9 gives "77.8%". Zero battles shows "100%" and avoids
                            // dividing by zero.
                            item.transform.FindChild("winRate").GetComponent<UILabel>().text = "[ffe600]" +
                                (TRank.rankData[i].totalCount == 0 ? "100" : ((float)TRank.rankData[i].successCount / (float)TRank.rankData[i].totalCount * 100).ToString("f1")) + "%[-]";
                            item.transform.FindChild("lookBtn").active = false;
                        }
                        else
                        {
                            item.transform.FindChild("Rank").GetComponent<UILabel>().text = TRank.rankData[i].rank.ToString();
                            item.transform.FindChild("Name").GetComponent<UILabel>().text = TRank.rankData[i].name;
                            item.transform.FindChild("score").GetComponent<UILabel>().text = TRank.rankData[i].score.ToString();
                            item.transform.FindChild("totalCount").GetComponent<UILabel>().text = TRank.rankData[i].totalCount.ToString() + "[-]";
                            item.transform.FindChild("winRate").GetComponent<UILabel>().text =
                                (TRank.rankData[i].totalCount == 0 ? "100" : ((float)TRank.rankData[i].successCount / (float)TRank.rankData[i].totalCount * 100).ToString("f1")) + "%";
                        }
                    }
                }

            }
        }
    }


    //-----------------------------------------------------以下榜单切换-------------------------------------
    public void Grade_Beg_Event(int nIndex)
    {
        // Paging resumes after the rows this tab already has. For example, with 40 grade rows
        // built earlier, the next drag fills rows 40 to 59.
        if (m_Grade_ClearList != null)
        {
            curFreshIdx = m_Grade_ClearList.Count;   //第一次刷新完最大值，
        }
        // Switching tabs also sets nType to 1, so selection and highlight methods now act on the
        // grade rows.
        RankUIShow(1);

        // A non-null list means a reply was already received since the last clear, so the existing
        // rows are shown again and no request is sent.
        if (gradeList != null)
        {
            hideLookBtns();
            return;
        }

        // The reply comes back through ReceiveData to PaiHang_GradeResponse, which uses the type
        // the server sends.
        PaiHangBang_Request(1);
    }

    public void Sword_Beg_Event(int nIndex)
    {
        if (m_Sword_ClearList != null)
        {
            curFreshIdx = m_Sword_ClearList.Count;   //第一次刷新完最大值，
        }
        RankUIShow(2);

        if (swordList != null)
        {
            hideLookBtns();
            return;
        }

        // Requests type 2, the sword ranking.
        PaiHangBang_Request(2);
    }

    public void Rich_Beg_Event(int nIndex)
    {
        if (m_Rich_ClearList != null)
        {
            curFreshIdx = m_Rich_ClearList.Count;   //第一次刷新完最大值，
        }
        RankUIShow(3);

        if (richList != null)
        {
            hideLookBtns();
            return;
        }

        // Requests type 3, the wealth ranking.
        PaiHangBang_Request(3);
    }

    public void School_Battle_Event(int nIndex)
    {
        if (m_SchoolBattle_ClearList != null)
        {
            curFreshIdx = m_SchoolBattle_ClearList.Count;   //第一次刷新完最大值，
        }
        RankUIShow(4);

        // clearAllData sets m_numLenght to zero, so the first visit to either guild tab after
        // opening sends a request.
        if (m_GameSocket.m_PaiHangMessage.m_SchoolRank.m_numLenght == 0)    //为零就发协议请求
        {
            SchoolRank_Request();
        }
        else if (m_SchoolBattle_ClearList.Count == 0)  //列表且为空就生成
        {
            CreateSchoolBattleList();
        }

    }

    public void School_All_Event(int nIndex)
    {
        if (m_SchoolAll_ClearList != null)
        {
            curFreshIdx = m_SchoolAll_ClearList.Count;   //第一次刷新完最大值，
        }
        RankUIShow(5);

        // Same rule as School_Battle_Event. A reply received while tab 5 is showing builds the
        // guild total list, because PaiHang_SchoolResponse checks nType.
        if (m_GameSocket.m_PaiHangMessage.m_SchoolRank.m_numLenght == 0)
        {
            SchoolRank_Request();
        }
        else if (m_SchoolAll_ClearList.Count == 0)
        {
            CreateSchoolAllList();
        }
    }

    public void Tianti_Rank_Event(int nIndex)
    {
        if (m_TiantiAll_ClearList != null)
        {
            curFreshIdx = m_TiantiAll_ClearList.Count;   //第一次刷新完最大值，
        }
        RankUIShow(6);
        // The ladder tab requests on every visit. The reply rebuilds the first batch and reuses
        // existing row objects by index.
        TiantiRank_Request();
    }
    //-----------------------------------------------------以上榜单切换---end--------------------------------


    //选中某个名称后，显示选中状态
    public void showSelectedState(int idx)
    {
        // Clears every highlight on the current tab, then turns on the one at list position idx.
        // An idx at or past the row count just leaves the highlights cleared.
        hideLookBtns();

        // Guild tabs 4 and 5 have no case here, so selecting on them only runs the clearing step
        // (which also does nothing for them).
        if (nType == 1)
        {
            if (m_Grade_ClearList != null)
            {
                if (m_Grade_ClearList.Count > idx)
                {
                    m_Grade_ClearList[idx].transform.FindChild("selectBg").active = true;
                }
            }
        }
        else if (nType == 2)
        {
            if (m_Sword_ClearList != null)
            {
                if (m_Sword_ClearList.Count > idx)
                {
                    m_Sword_ClearList[idx].transform.FindChild("selectBg").active = true;
                }
            }
        }
        else if (nType == 3)
        {
            if (m_Rich_ClearList != null)
            {
                if (m_Rich_ClearList.Count > idx)
                {
                    m_Rich_ClearList[idx].transform.FindChild("selectBg").active = true;
                }
            }
        }
        else if (nType == 6)
        {
            if (m_TiantiAll_ClearList != null)
            {
                if (m_TiantiAll_ClearList.Count > idx)
                {
                    m_TiantiAll_ClearList[idx].transform.FindChild("selectBg").active = true;
                }
            }
        }
    }

    //显示玩家详情，带选中状态
    public void showPlayerDetail(int nid)
    {
        // Finds the row by its name, which is the tab's prefix plus the player id, highlights it,
        // and then requests that player's details from the server whatever tab is showing.
        hideLookBtns();

        if (nType == 1)
        {
            if (m_Grade_ClearList != null)
            {
                // If no row has this id in its name, Find returns null and no highlight is set,
                // but the request below is still sent.
                GameObject selectedRow = m_Grade_ClearList.Find(item => item.name == "GradeList" + nid);
                if (selectedRow != null)
                {
                    selectedRow.transform.FindChild("selectBg").active = true;
                }
            }
        }
        else if (nType == 2)
        {
            if (m_Sword_ClearList != null)
            {
                GameObject selectedRow = m_Sword_ClearList.Find(item => item.name == "SwordList" + nid);
                if (selectedRow != null)
                {
                    selectedRow.transform.FindChild("selectBg").active = true;
                }
            }
        }
        else if (nType == 3)
        {
            if (m_Rich_ClearList != null)
            {
                GameObject selectedRow = m_Rich_ClearList.Find(item => item.name == "RichList" + nid);
                if (selectedRow != null)
                {
                    selectedRow.transform.FindChild("selectBg").active = true;
                }
            }
        }
        else if (nType == 6)
        {
            if (m_TiantiAll_ClearList != null)
            {
                GameObject selectedRow = m_TiantiAll_ClearList.Find(item => item.name == "TiantiList" + nid);
                if (selectedRow != null)
                {
                    selectedRow.transform.FindChild("selectBg").active = true;
                }
            }
        }

        // The message is opened with the header values 13 and 30, gets the player id as its only
        // int, and is closed before Send. All three steps are needed, in this order.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 13, 30);
        m_GameSocket.m_SendCache.WriteInt(nid);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    //隐藏所有的查看详情
    void hideLookBtns()
    {
        // Despite the name, it turns off the selectBg highlight on every row of the current tab.
        // The look buttons are left as they are.
        if (nType == 1)
        {
            if (m_Grade_ClearList != null)
            {
                foreach (GameObject item in m_Grade_ClearList)
                {
                    if (item != null)
                    {
                        item.transform.FindChild("selectBg").active = false;
                    }
                }
            }
        }
        else if (nType == 2)
        {
            if (m_Sword_ClearList != null)
            {
                foreach (GameObject item in m_Sword_ClearList)
                {
                    if (item != null)
                    {
                        item.transform.FindChild("selectBg").active = false;
                    }
                }
            }
        }
        else if (nType == 3)
        {
            if (m_Rich_ClearList != null)
            {
                foreach (GameObject item in m_Rich_ClearList)
                {
                    if (item != null)
                    {
                        item.transform.FindChild("selectBg").active = false;
                    }
                }
            }
        }
        else if (nType == 6)
        {
            if (m_TiantiAll_ClearList != null)
            {
                foreach (GameObject item in m_TiantiAll_ClearList)
                {
                    if (item != null)
                    {
                        item.transform.FindChild("selectBg").active = false;
                    }
                }
            }
        }
    }

    //排行榜请求
    public void PaiHangBang_Request(short type)
    {
        // Sends one short, the ranking type (1 level, 2 sword, 3 wealth), under header values 22
        // and 1.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), 22, 1);
        m_GameSocket.m_SendCache.WriteShort(type);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    //门派战力榜请求
    public void SchoolRank_Request()
    {
        // Has no payload. A single reply fills both the guild power list and the guild total list.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 22, 2);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    //天梯竞技场排行榜请求
    public void TiantiRank_Request()
    {
        // Has no payload. The reply is read in CreateTiantiRank from the ladder data on the socket
        // message.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 22, 3);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    //排行榜返回
    public void PaiHang_GradeResponse()
    {
        // The Create method called below sets the cursor to its first batch size, so this reset
        // matters only when the type is unknown and nothing is built.
        curFreshIdx = 0;        //刷新次数归0

        PaiHangNode tempNode = m_GameSocket.m_PaiHangMessage.m_PaiHang;

        sResLen = tempNode.sResLen;



        // The reply's type replaces the nType set when the tab was shown, so the list is built for
        // the type the server sent.
        nType = tempNode.nType;

        switch (nType)
        {
            case 1:
                {
                    gradeList = tempNode.levelList;
                    // Sorts the received list in place, with a new RankNode instance as the
                    // comparer. Row i then shows the i-th element in that order, so the order
                    // depends on RankNode's comparison.
                    gradeList.Sort(new RankNode());

                    CreateGradeList(gradeList, tempNode);
                    break;
                }
            case 2:
                {
                    swordList = tempNode.swordList;
                    swordList.Sort(new RankNode());

                    CreateSwordList(swordList, tempNode);
                    break;
                }
            case 3:
                {
                    richList = tempNode.richList;
                    richList.Sort(new RankNode());

                    CreateRichList(richList, tempNode);
                    break;
                }

            // Any other type returns without building rows or storing a list.
            default:
                return;
        }
    }

    //门派排行榜返回
    public void PaiHang_SchoolResponse()
    {
        curFreshIdx = 0;//刷新次数归0

        // The guild reply does not carry a type, so the tab showing when it arrives decides which
        // list is built: 4 builds guild power and anything else builds guild total.
        if (nType == 4)
        {
            CreateSchoolBattleList();
        }
        else
        {
            CreateSchoolAllList();
        }
    }

    //天梯竞技场排行榜返回
    public void PaiHang_TiantiResponse()
    {
        // The ladder reply always rebuilds the first batch of ladder rows.
        CreateTiantiRank();
    }

    //------------------------------------------------------------------排行榜生成
    public void CreateGradeList(List<RankNode> ranklistTemp, PaiHangNode node)
    {
        // Builds or relabels the first batch (at most ONE_TIME_NEW rows) of the level ranking and
        // fills the header labels. With sResLen 8, rows 0 to 7 are filled and the cursor is set to
        // 8.
        int grade_clear_num = 0;
        if (m_Grade_ClearList != null)
        {
            grade_clear_num = m_Grade_ClearList.Count;
        }

        // If the load fails, Instantiate receives null for any new row, so the prefab must exist
        // at this path.
        GameObject GradeList = Resources.Load("Windows/PaiHang/GradeList") as GameObject;
        sResLen = node.sResLen;

        // A rank of 0 from the server means the player is not ranked, and the label shows the "not
        // ranked" text instead of the number.
        if (node.nMyRank == 0)
        {
            m_paihangWindow.transform.FindChild("GradePanel/MyRankValue").GetComponent<UILabel>().text = "未进榜";
        }
        else
        {
            m_paihangWindow.transform.FindChild("GradePanel/MyRankValue").GetComponent<UILabel>().text = node.nMyRank.ToString();
        }
        // The player's own value is cast to int and formatted by the main interface's
        // RegularizationValue before it is shown.
        m_paihangWindow.transform.FindChild("GradePanel/ItemsValue").GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue((int)node.nMyValue);

        Transform SwordListPanel = m_paihangWindow.transform.FindChild("GradePanel/GradeListPanel");

        // The first batch size is the smaller of ONE_TIME_NEW and the reply's count, and the
        // cursor starts there so the first drag continues from that row.
        int fresh_max = Math.Min(ONE_TIME_NEW, (int)sResLen);
        curFreshIdx = fresh_max;
        for (int i = 0; i < fresh_max; ++i)
        {
            GameObject item = null;
            if (i >= grade_clear_num) //超出范围就新创建
            {
                item = Instantiate(GradeList) as GameObject;
                item.transform.parent = SwordListPanel;
                item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                item.transform.localScale = Vector3.one;
                if ((i % 2) == 0)
                {
                    Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                }
                m_Grade_ClearList.Add(item);
            }
            else
            {
                item = m_Grade_ClearList[i];
            }
            if (item != null)
            {
                item.transform.name = "GradeList" + (ranklistTemp[i].nId);
                item.transform.GetComponent<UIGameButtonMessage>().index = i;
                // A rebuild clears the highlight on every row it touches. Rows beyond this batch
                // keep their state.
                item.transform.FindChild("selectBg").active = false;

                item.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = ranklistTemp[i].nId;
                // Rows 0 to 2 and the player's own row are colored. Only the player's own row
                // hides its look button, so the top three can still be inspected.
                if (i < 3 || (ranklistTemp[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID))        //前三和自己的为黄色
                {   //如果是自己的，所有字都是黄色的
                    item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + ranklistTemp[i].nRank.ToString() + "[-]";
                    item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + ranklistTemp[i].nName + "[-]";
                    item.transform.FindChild("profession").GetComponent<UILabel>().text = "[ffe600]" + ConversionState.GetRoleJob(ranklistTemp[i].nProfession) + "[-]";
                    item.transform.FindChild("Grade").GetComponent<UILabel>().text = "[ffe600]" + ranklistTemp[i].nLevel.ToString() + "[-]";

                    if (ranklistTemp[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                    {
                        item.transform.FindChild("lookBtn").active = false;
                    }
                }
                else
                {
                    item.transform.FindChild("Rank").GetComponent<UILabel>().text = ranklistTemp[i].nRank.ToString();
                    item.transform.FindChild("Name").GetComponent<UILabel>().text = ranklistTemp[i].nName;
                    item.transform.FindChild("profession").GetComponent<UILabel>().text = ConversionState.GetRoleJob(ranklistTemp[i].nProfession);
                    item.transform.FindChild("Grade").GetComponent<UILabel>().text = ranklistTemp[i].nLevel.ToString();
                }

            }
        }
    }

    /// <summary>
    /// Builds the first sword batch in the same way as CreateGradeList, and also caches the prefab
    /// in SwordObj for freshSwordPane.
    /// </summary>
    public void CreateSwordList(List<RankNode> ranklistTemp, PaiHangNode node)
    {
        int sword_clear_num = 0;
        if (m_Sword_ClearList != null)
        {
            sword_clear_num = m_Sword_ClearList.Count;
        }

        // Caching here is what lets freshSwordPane add rows later. RankList_Close_Event sets it
        // back to null.
        SwordObj = Resources.Load("Windows/PaiHang/SwordList") as GameObject;

        if (node.nMyRank == 0)
        {
            m_paihangWindow.transform.FindChild("SwordPanel/MyRankValue").GetComponent<UILabel>().text = "未进榜";
        }
        else
        {
            m_paihangWindow.transform.FindChild("SwordPanel/MyRankValue").GetComponent<UILabel>().text = node.nMyRank.ToString();
        }
        sResLen = node.sResLen;
        m_paihangWindow.transform.FindChild("SwordPanel/ItemsValue").GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue((int)node.nMyValue);

        Transform SwordListPanel = m_paihangWindow.transform.FindChild("SwordPanel/SwordListPanel");

        int fresh_max = Math.Min(ONE_TIME_NEW, (int)sResLen);
        curFreshIdx = fresh_max;
        for (int i = 0; i < fresh_max; ++i)
        {
            GameObject item = null;
            if (i >= sword_clear_num) //超出范围就新创建
            {
                item = Instantiate(SwordObj) as GameObject;
                item.transform.parent = SwordListPanel;
                item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                item.transform.localScale = Vector3.one;
                if ((i % 2) == 0)
                {
                    Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                }
                m_Sword_ClearList.Add(item);
            }
            else
            {
                item = m_Sword_ClearList[i];
            }

            if (item != null)
            {
                // Rows are read from the swordList field, not from the ranklistTemp parameter.
                // PaiHang_GradeResponse assigns that field to the same list just before this call.
                item.transform.name = "SwordList" + (swordList[i].nId);
                item.transform.GetComponent<UIGameButtonMessage>().index = i;
                item.transform.FindChild("selectBg").active = false;

                item.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = swordList[i].nId;

                if (i < 3 || (swordList[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID))
                {   //如果是自己的，所有字都是黄色的
                    item.transform.FindChild("Rank").GetComponent<UILabel>().text = GameColor.GetColorStr(swordList[i].nRank.ToString(), GameColor.YELLOW);
                    item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + swordList[i].nName + "[-]";
                    item.transform.FindChild("Grade").GetComponent<UILabel>().text = "[ffe600]" + swordList[i].nLevel.ToString() + "[-]";
                    item.transform.FindChild("Sword").GetComponent<UILabel>().text = "[ffe600]" + swordList[i].nRankValue.ToString() + "[-]";

                    if (swordList[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                    {
                        item.transform.FindChild("lookBtn").active = false;
                    }
                }
                else
                {
                    item.transform.FindChild("Rank").GetComponent<UILabel>().text = swordList[i].nRank.ToString();
                    item.transform.FindChild("Name").GetComponent<UILabel>().text = swordList[i].nName;
                    item.transform.FindChild("Grade").GetComponent<UILabel>().text = swordList[i].nLevel.ToString();
                    item.transform.FindChild("Sword").GetComponent<UILabel>().text = swordList[i].nRankValue.ToString();
                }
            }
        }

    }

    /// <summary>
    /// Builds the first wealth batch in the same way as CreateGradeList, with the extra Rich value
    /// label.
    /// </summary>
    public void CreateRichList(List<RankNode> ranklistTemp, PaiHangNode node)
    {
        int rich_clear_num = 0;
        if (m_Rich_ClearList != null)
        {
            rich_clear_num = m_Rich_ClearList.Count;
        }


        // Held in a local and not in RichObj. freshRichPanel loads the prefab again on its own.
        GameObject RichList = Resources.Load("Windows/PaiHang/RichList") as GameObject;


        if (node.nMyRank == 0)
        {
            m_paihangWindow.transform.FindChild("RichPanel/MyRankValue").GetComponent<UILabel>().text = "未进榜";
        }
        else
        {
            m_paihangWindow.transform.FindChild("RichPanel/MyRankValue").GetComponent<UILabel>().text = node.nMyRank.ToString();
        }
        m_paihangWindow.transform.FindChild("RichPanel/ItemsValue").GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue((int)node.nMyValue);

        sResLen = node.sResLen;
        Transform RichListPanel = m_paihangWindow.transform.FindChild("RichPanel/RichListPanel");

        int fresh_max = Math.Min(ONE_TIME_NEW, (int)sResLen);
        curFreshIdx = fresh_max;
        for (int i = 0; i < fresh_max; ++i)
        {
            GameObject item = null;
            if (i >= rich_clear_num) //超出范围就新创建
            {
                item = Instantiate(RichList) as GameObject;
                item.transform.parent = RichListPanel;
                item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                item.transform.localScale = Vector3.one;
                if ((i % 2) == 0)
                {
                    Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                }
                m_Rich_ClearList.Add(item);
            }
            else
            {
                item = m_Rich_ClearList[i];
            }

            if (item != null)
            {
                // As in CreateSwordList, the labels come from the richList field that
                // PaiHang_GradeResponse has just set.
                item.transform.name = "RichList" + (richList[i].nId);
                item.transform.GetComponent<UIGameButtonMessage>().index = i;
                item.transform.FindChild("selectBg").active = false;

                item.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = richList[i].nId;

                if (i < 3 || (richList[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID))
                {   //如果是自己的，所有字都是黄色的
                    item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + richList[i].nRank.ToString() + "[-]";
                    item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + richList[i].nName + "[-]";
                    item.transform.FindChild("Rich").GetComponent<UILabel>().text = "[ffe600]" + richList[i].nRankValue.ToString() + "[-]";
                    item.transform.FindChild("Grade").GetComponent<UILabel>().text = "[ffe600]" + richList[i].nLevel.ToString() + "[-]";

                    if (richList[i].nId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                    {
                        item.transform.FindChild("lookBtn").active = false;
                    }
                }
                else
                {
                    item.transform.FindChild("Rank").GetComponent<UILabel>().text = richList[i].nRank.ToString();
                    item.transform.FindChild("Name").GetComponent<UILabel>().text = richList[i].nName;
                    item.transform.FindChild("Rich").GetComponent<UILabel>().text = richList[i].nRankValue.ToString();
                    item.transform.FindChild("Grade").GetComponent<UILabel>().text = richList[i].nLevel.ToString();
                }
            }
        }
    }

    //生成门派战力榜
    public void CreateSchoolBattleList()
    {
        // Builds the first batch of guild power rows from the data on the socket message, sets the
        // guild rank label and caches the row prefab for paging.
        int schoolBattle_clear_num = 0;
        if (m_SchoolBattle_ClearList != null)
        {
            schoolBattle_clear_num = m_SchoolBattle_ClearList.Count;
        }

        SchoolRank SchoolRankValue = m_GameSocket.m_PaiHangMessage.m_SchoolRank;
        if (SchoolRankValue != null)
        {
            List<SchoolRank.SchoolRankInfo> SchoolRankList = m_GameSocket.m_PaiHangMessage.m_SchoolRank.SchoolBattleList;
            // Records the guild power list size as a short.
            sResLenSchool = (short)SchoolRankList.Count;

            // SchoolBattleObj must be loaded before freshSchoolBattlePane can add rows.
            SchoolBattleObj = Resources.Load("Windows/PaiHang/SchoolBattleList") as GameObject;

            // A guild rank of 0 shows one of two texts: "no guild" when the player's SchoolId is
            // 0, and "not ranked" otherwise.
            if (SchoolRankValue.m_schoolBattleRank == 0)
            {
                if (m_GameSocket.m_roleMessage.m_roleInfoNode.SchoolId == 0)
                {
                    m_paihangWindow.transform.FindChild("SchoolBattlePanel/MyRankValue").GetComponent<UILabel>().text = "无门派";
                }
                else
                {
                    m_paihangWindow.transform.FindChild("SchoolBattlePanel/MyRankValue").GetComponent<UILabel>().text = "未进榜";
                }
            }
            else
            {
                m_paihangWindow.transform.FindChild("SchoolBattlePanel/MyRankValue").GetComponent<UILabel>().text = SchoolRankValue.m_schoolBattleRank.ToString();
            }

            Transform SchoolBattlePanelList = m_paihangWindow.transform.FindChild("SchoolBattlePanel/SchoolBattlePanelList");

            int fresh_max = Math.Min(ONE_TIME_NEW, (int)sResLenSchool);
            curFreshIdx = fresh_max;
            for (int i = 0; i < fresh_max; ++i)
            {
                GameObject item = null;
                if (i >= schoolBattle_clear_num) //超出范围就新创建
                {
                    item = Instantiate(SchoolBattleObj) as GameObject;
                    item.transform.parent = SchoolBattlePanelList;
                    item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                    item.transform.localScale = Vector3.one;
                    if ((i % 2) == 0)
                    {
                        Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                    }
                    m_SchoolBattle_ClearList.Add(item);
                }
                else
                {
                    item = m_SchoolBattle_ClearList[i];
                }

                if (item != null)
                {
                    // These rows are named "BattleList" plus the guild name; no lookup in this
                    // class searches for that name.
                    item.transform.name = "BattleList" + SchoolRankList[i].schoolName;

                    // The top three and the player's own guild are colored. Guild rows have no
                    // look button, so no button is hidden here.
                    if (i < 3 || (SchoolRankList[i].schoolId == m_GameSocket.m_roleMessage.m_roleInfoNode.SchoolId))
                    {   //如果是自己的，所有字都是黄色的
                        item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].rank.ToString() + "[-]";
                        item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolName + "[-]";
                        item.transform.FindChild("num").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolNum + "/" + getMaxNumByLv(SchoolRankList[i].schoolLv) + "[-]";
                        item.transform.FindChild("battle").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolBattle.ToString() + "[-]";
                    }
                    else
                    {
                        item.transform.FindChild("Rank").GetComponent<UILabel>().text = SchoolRankList[i].rank.ToString();
                        item.transform.FindChild("Name").GetComponent<UILabel>().text = SchoolRankList[i].schoolName;
                        item.transform.FindChild("num").GetComponent<UILabel>().text = SchoolRankList[i].schoolNum + "/" + getMaxNumByLv(SchoolRankList[i].schoolLv);
                        item.transform.FindChild("battle").GetComponent<UILabel>().text = SchoolRankList[i].schoolBattle.ToString();
                    }

                }
            }
        }
    }

    //根据等级返回可加入最大数量
    short getMaxNumByLv(short lv)
    {
        // Looks up the member cap for a guild level. It searches the database's building templates
        // for the entry with this level and building id 1.
        if (MainScript.GetDataBase.schoolBuildingList != null)
        {
            // Returns the first template that matches both conditions. Templates for other
            // buildings at the same level are skipped.
            BaseSchoolBuildingTemplate buildingTemp = MainScript.GetDataBase.schoolBuildingList.Find(item => { return ((item.m_lv == lv) && (item.m_buildingid == 1)); });
            if (buildingTemp != null)
            {
                // The template value is cast to short.
                return (short)buildingTemp.m_maxpepole;
            }
        }

        // Without the template list or a matching entry, the cap shown is the batch constant, 20.
        return ONE_TIME_NEW;
    }

    //生成门派总榜
    public void CreateSchoolAllList()
    {

        // Builds the first batch of guild total rows in the same way as CreateSchoolBattleList,
        // showing leader name and total instead of members and power.
        int schoolAll_clear_num = 0;
        if (m_SchoolAll_ClearList != null)
        {
            schoolAll_clear_num = m_SchoolAll_ClearList.Count;
        }

        SchoolRank SchoolRankValue = m_GameSocket.m_PaiHangMessage.m_SchoolRank;

        if (SchoolRankValue != null)
        {

            List<SchoolRank.SchoolRankInfo> SchoolRankList = m_GameSocket.m_PaiHangMessage.m_SchoolRank.SchoolAllList;
            // sResLenSchool now holds this list's size, replacing any guild power count stored
            // earlier.
            sResLenSchool = (short)SchoolRankList.Count;

            SchoolAllObj = Resources.Load("Windows/PaiHang/SchoolAllList") as GameObject;

            // Uses the same "no guild" / "not ranked" rule as the guild power header, applied to
            // m_schoolAllRank.
            if (SchoolRankValue.m_schoolAllRank == 0)
            {
                if (m_GameSocket.m_roleMessage.m_roleInfoNode.SchoolId == 0)
                {
                    m_paihangWindow.transform.FindChild("SchoolAllPanel/MyRankValue").GetComponent<UILabel>().text = "无门派";
                }
                else
                {
                    m_paihangWindow.transform.FindChild("SchoolAllPanel/MyRankValue").GetComponent<UILabel>().text = "未进榜";
                }
            }
            else
            {
                m_paihangWindow.transform.FindChild("SchoolAllPanel/MyRankValue").GetComponent<UILabel>().text = SchoolRankValue.m_schoolAllRank.ToString();
            }

            Transform SchoolBattlePanelList = m_paihangWindow.transform.FindChild("SchoolAllPanel/SchoolAllPanelList");

            int fresh_max = Math.Min(ONE_TIME_NEW, (int)sResLenSchool);
            curFreshIdx = fresh_max;
            for (int i = 0; i < fresh_max; ++i)
            {
                GameObject item = null;
                if (i >= schoolAll_clear_num) //超出范围就新创建
                {
                    item = Instantiate(SchoolAllObj) as GameObject;
                    item.transform.parent = SchoolBattlePanelList;
                    item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                    item.transform.localScale = Vector3.one;
                    if ((i % 2) == 0)
                    {
                        Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                    }
                    m_SchoolAll_ClearList.Add(item);
                }
                else
                {
                    item = m_SchoolAll_ClearList[i];
                }

                if (item != null)
                {
                    // These rows are named "allList" plus the guild name, which differs from the
                    // "SchoolAll" prefix that freshSchoolAllPane uses.
                    item.transform.name = "allList" + SchoolRankList[i].schoolName;

                    if (i < 3 || (SchoolRankList[i].schoolId == m_GameSocket.m_roleMessage.m_roleInfoNode.SchoolId))
                    {   //如果是自己的，所有字都是黄色的
                        item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].rank.ToString() + "[-]";
                        item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolName + "[-]";
                        item.transform.FindChild("master").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].master + "[-]";
                        item.transform.FindChild("all").GetComponent<UILabel>().text = "[ffe600]" + SchoolRankList[i].schoolAll + "[-]";
                    }
                    else
                    {
                        item.transform.FindChild("Rank").GetComponent<UILabel>().text = SchoolRankList[i].rank.ToString();
                        item.transform.FindChild("Name").GetComponent<UILabel>().text = SchoolRankList[i].schoolName;
                        item.transform.FindChild("master").GetComponent<UILabel>().text = SchoolRankList[i].master;
                        item.transform.FindChild("all").GetComponent<UILabel>().text = SchoolRankList[i].schoolAll.ToString();
                    }

                }
            }
        }
    }



    //生成天梯竞技场排行榜
    public void CreateTiantiRank()
    {
        // Builds the first ladder batch from the socket's ladder data and sets the paging bound
        // sResLenTianti.
        int tianti_clear_num = 0;
        TiantiRank TRank = m_GameSocket.m_PaiHangMessage.m_TiantiRank;
        if (m_TiantiAll_ClearList != null)
        {
            tianti_clear_num = m_TiantiAll_ClearList.Count;
        }


        // TiantiRankObj must be set before freshTiantiRank adds rows, and RankList_Close_Event
        // clears it.
        TiantiRankObj = Resources.Load("Windows/PaiHang/TiantiList") as GameObject;

        // The row count comes from arrayLength, so rankData must hold at least min(20,
        // arrayLength) entries to be indexed below.
        sResLenTianti = TRank.arrayLength;


        if (TRank.nMyRank == 0)
        {
            m_paihangWindow.transform.FindChild("TiantiPanel/MyRankValue").GetComponent<UILabel>().text = "未进榜";
        }
        else
        {
            m_paihangWindow.transform.FindChild("TiantiPanel/MyRankValue").GetComponent<UILabel>().text = TRank.nMyRank.ToString();
        }
        // The player's own ladder score is shown as a plain number, without RegularizationValue.
        m_paihangWindow.transform.FindChild("TiantiPanel/ItemsValue").GetComponent<UILabel>().text = TRank.myScore.ToString();

        Transform TiantiListPanel = m_paihangWindow.transform.FindChild("TiantiPanel/TiantiListPanel");

        int fresh_max = Math.Min(ONE_TIME_NEW, (int)sResLenTianti);
        curFreshIdx = fresh_max;
        for (int i = 0; i < fresh_max; ++i)
        {
            GameObject item = null;
            if (i >= tianti_clear_num) //超出范围就新创建
            {
                item = Instantiate(TiantiRankObj) as GameObject;
                item.transform.parent = TiantiListPanel;
                item.transform.localPosition = new Vector3(0, BEGIN_Y - ITEM_HEIGHT * i, 0);
                item.transform.localScale = Vector3.one;
                if ((i % 2) == 0)
                {
                    Destroy(item.transform.FindChild("background").GetComponent<UISprite>());
                }
                m_TiantiAll_ClearList.Add(item);
            }
            else
            {
                item = m_TiantiAll_ClearList[i];
            }

            if (item != null)
            {
                item.transform.name = "TiantiList" + (TRank.rankData[i].ID);
                item.transform.GetComponent<UIGameButtonMessage>().index = i;
                item.transform.FindChild("selectBg").active = false;

                item.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = TRank.rankData[i].ID;
                // Same coloring rule as the other Create methods: the top three and the player's
                // own row. Only the player's own row hides its look button.
                if (i < 3 || (TRank.rankData[i].ID == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID))        //前三和自己的为黄色
                {   //如果是自己的，所有字都是黄色的
                    item.transform.FindChild("Rank").GetComponent<UILabel>().text = "[ffe600]" + TRank.rankData[i].rank.ToString() + "[-]";
                    item.transform.FindChild("Name").GetComponent<UILabel>().text = "[ffe600]" + TRank.rankData[i].name + "[-]";
                    item.transform.FindChild("score").GetComponent<UILabel>().text = "[ffe600]" + TRank.rankData[i].score.ToString() + "[-]";
                    item.transform.FindChild("totalCount").GetComponent<UILabel>().text = "[ffe600]" + TRank.rankData[i].totalCount.ToString() + "[-]";
                    // Same win-rate formula as freshTiantiRank: 3 wins out of 4 gives "75.0%", and
                    // zero battles gives "100%".
                    item.transform.FindChild("winRate").GetComponent<UILabel>().text = "[ffe600]" +
                        (TRank.rankData[i].totalCount == 0 ? "100" : ((float)TRank.rankData[i].successCount / (float)TRank.rankData[i].totalCount * 100).ToString("f1")) + "%[-]";

                    if (TRank.rankData[i].ID == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                    {
                        item.transform.FindChild("lookBtn").active = false;
                    }
                }
                else
                {
                    item.transform.FindChild("Rank").GetComponent<UILabel>().text = TRank.rankData[i].rank.ToString();
                    item.transform.FindChild("Name").GetComponent<UILabel>().text = TRank.rankData[i].name;
                    item.transform.FindChild("score").GetComponent<UILabel>().text = TRank.rankData[i].score.ToString();
                    item.transform.FindChild("totalCount").GetComponent<UILabel>().text = TRank.rankData[i].totalCount.ToString() + "[-]";
                    item.transform.FindChild("winRate").GetComponent<UILabel>().text =
                        (TRank.rankData[i].totalCount == 0 ? "100" : ((float)TRank.rankData[i].successCount / (float)TRank.rankData[i].totalCount * 100).ToString("f1")) + "%";
                }
            }
        }
    }


    //-----------------------------------------------------------------------------------
    public void RankUIShow(int index)
    {
        // Sets nType before the panels change, so later selection calls and guild replies follow
        // the tab chosen here.
        nType = (short)index;
        // All six panels are looked up by name and must exist in the window prefab, because
        // .gameObject is read on each result.
        GameObject GradePanel = m_paihangWindow.transform.FindChild("GradePanel").gameObject;
        GameObject SwordPanel = m_paihangWindow.transform.FindChild("SwordPanel").gameObject;
        GameObject RichPanel = m_paihangWindow.transform.FindChild("RichPanel").gameObject;
        GameObject SchoolBattlePanel = m_paihangWindow.transform.FindChild("SchoolBattlePanel").gameObject;
        GameObject SchoolAllPanel = m_paihangWindow.transform.FindChild("SchoolAllPanel").gameObject;
        GameObject TiantiPanel = m_paihangWindow.transform.FindChild("TiantiPanel").gameObject;

        // Each tab switch places the window at z = -1, and RankList_Close_Event sets it back to 0
        // before destroying it.
        m_paihangWindow.transform.localPosition = new Vector3(0, 0, -1);
        // Each block turns on one panel, turns off the other five and moves the shown panel to the
        // local origin. An index outside 1 to 6 only sets nType and the window position.
        if (index == 1)
        {
            if (SwordPanel != null)
            {
                SwordPanel.SetActive(false);
            }

            if (RichPanel != null)
            {
                RichPanel.SetActive(false);
            }

            if (SchoolBattlePanel != null)
            {
                SchoolBattlePanel.SetActive(false);
            }

            if (SchoolAllPanel != null)
            {
                SchoolAllPanel.SetActive(false);
            }

            if (GradePanel != null)
            {
                GradePanel.SetActive(true);
            }

            if (TiantiPanel != null)
            {
                TiantiPanel.SetActive(false);
            }


            // The shown panel is reset to the local origin every time it is shown.
            GradePanel.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (index == 2)
        {
            if (SwordPanel != null)
            {
                SwordPanel.SetActive(true);
            }

            if (RichPanel != null)
            {
                RichPanel.SetActive(false);
            }

            if (GradePanel != null)
            {
                GradePanel.SetActive(false);
            }

            if (SchoolBattlePanel != null)
            {
                SchoolBattlePanel.SetActive(false);
            }

            if (SchoolAllPanel != null)
            {
                SchoolAllPanel.SetActive(false);
            }

            if (TiantiPanel != null)
            {
                TiantiPanel.SetActive(false);
            }

            // The sword panel is placed at the local origin.
            SwordPanel.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (index == 3)
        {
            if (SchoolBattlePanel != null)
            {
                SchoolBattlePanel.SetActive(false);
            }

            if (SchoolAllPanel != null)
            {
                SchoolAllPanel.SetActive(false);
            }

            if (SwordPanel != null)
            {
                SwordPanel.SetActive(false);
            }

            if (RichPanel != null)
            {
                RichPanel.SetActive(true);
            }

            if (GradePanel != null)
            {
                GradePanel.SetActive(false);
            }

            if (TiantiPanel != null)
            {
                TiantiPanel.SetActive(false);
            }
            // The wealth panel is placed at the local origin.
            RichPanel.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (index == 4)
        {
            if (SchoolBattlePanel != null)
            {
                SchoolBattlePanel.SetActive(true);
            }

            if (SchoolAllPanel != null)
            {
                SchoolAllPanel.SetActive(false);
            }

            if (SwordPanel != null)
            {
                SwordPanel.SetActive(false);
            }

            if (RichPanel != null)
            {
                RichPanel.SetActive(false);
            }

            if (GradePanel != null)
            {
                GradePanel.SetActive(false);
            }

            if (TiantiPanel != null)
            {
                TiantiPanel.SetActive(false);
            }

            // The guild power panel is placed at the local origin.
            SchoolBattlePanel.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (index == 5)
        {
            if (SchoolBattlePanel != null)
            {
                SchoolBattlePanel.SetActive(false);
            }

            if (SchoolAllPanel != null)
            {
                SchoolAllPanel.SetActive(true);
            }

            if (SwordPanel != null)
            {
                SwordPanel.SetActive(false);
            }

            if (RichPanel != null)
            {
                RichPanel.SetActive(false);
            }

            if (GradePanel != null)
            {
                GradePanel.SetActive(false);
            }

            if (TiantiPanel != null)
            {
                TiantiPanel.SetActive(false);
            }

            // The guild total panel is placed at the local origin.
            SchoolAllPanel.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (index == 6)
        {
            if (SchoolBattlePanel != null)
            {
                SchoolBattlePanel.SetActive(false);
            }

            if (SchoolAllPanel != null)
            {
                SchoolAllPanel.SetActive(false);
            }

            if (SwordPanel != null)
            {
                SwordPanel.SetActive(false);
            }

            if (RichPanel != null)
            {
                RichPanel.SetActive(false);
            }

            if (GradePanel != null)
            {
                GradePanel.SetActive(false);
            }

            if (TiantiPanel != null)
            {
                TiantiPanel.SetActive(true);
            }

            // The ladder panel is placed at the local origin.
            TiantiPanel.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    //清空所有数据
    void clearAllData()
    {
        // Each row is destroyed at once with DestroyImmediate, not at the end of the frame, so no
        // old row is found by name lookups later in the same frame.
        if (m_Grade_ClearList != null)
        {
            for (int i = 0; i < m_Grade_ClearList.Count; ++i)
            {
                DestroyImmediate(m_Grade_ClearList[i]);
            }
            // Emptying the list after the loop means the next Create call sees a count of zero and
            // creates every row from scratch.
            m_Grade_ClearList.Clear();
        }

        if (m_Sword_ClearList != null)
        {
            for (int i = 0; i < m_Sword_ClearList.Count; ++i)
            {
                DestroyImmediate(m_Sword_ClearList[i]);
            }
            m_Sword_ClearList.Clear();
        }

        if (m_Rich_ClearList != null)
        {
            for (int i = 0; i < m_Rich_ClearList.Count; ++i)
            {
                DestroyImmediate(m_Rich_ClearList[i]);
            }
            m_Rich_ClearList.Clear();
        }

        if (m_SchoolBattle_ClearList != null)
        {
            for (int i = 0; i < m_SchoolBattle_ClearList.Count; ++i)
            {
                DestroyImmediate(m_SchoolBattle_ClearList[i]);
            }
            m_SchoolBattle_ClearList.Clear();
        }

        if (m_SchoolAll_ClearList != null)
        {
            for (int i = 0; i < m_SchoolAll_ClearList.Count; ++i)
            {
                DestroyImmediate(m_SchoolAll_ClearList[i]);
            }
            m_SchoolAll_ClearList.Clear();
        }

        if (m_TiantiAll_ClearList != null)
        {
            for (int i = 0; i < m_TiantiAll_ClearList.Count; ++i)
            {
                DestroyImmediate(m_TiantiAll_ClearList[i]);
            }
            m_TiantiAll_ClearList.Clear();
        }


        // Setting these to null makes the tab events send new requests instead of reusing the
        // cached lists.
        gradeList = null;
        swordList = null;
        richList = null;

        // Setting the guild length to zero makes both guild tabs request again. Ladder data and
        // sResLenTianti are not reset here, and the ladder tab requests on each visit anyway.
        m_GameSocket.m_PaiHangMessage.m_SchoolRank.m_numLenght = 0;
    }

    //关闭排行榜界面
    public void RankList_Close_Event()
    {
        // Rows must be destroyed before the window is destroyed, because the row lists would
        // otherwise keep references to destroyed objects.
        clearAllData();

        // Dropping these prefab references lets the UnloadUnusedAssets call below release them.
        RichObj = null;
        SwordObj = null;
        TiantiRankObj = null;

        m_paihangWindow.transform.localPosition = new Vector3(0, 0, 0);

        // After this, m_paihangWindow is null, so every method that finds window children needs
        // backToRank to run again first.
        LoadResources.DestoryObject(m_paihangWindow);
        m_paihangWindow = null;

        // Unloads assets that nothing references any more, then forces a garbage collection after
        // the window and rows are gone.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // Plays a sound effect as the last step of closing.
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1f);
    }

    public void ReceiveData(ReceiveState state)
    {
        // Routes a reply to the PaiHangHandle on the UI anchor object, not necessarily to this
        // instance, so that component is the one whose window and lists are filled.
        switch (state)
        {
            case ReceiveState.GradeRank:
                {
                    // The ranking type is not passed along; PaiHang_GradeResponse reads it from
                    // the reply data.
                    MainScript.GetAnchor.GetComponent<PaiHangHandle>().PaiHang_GradeResponse();
                        break;
                }
            case ReceiveState.SchoolRank:
                {
                    MainScript.GetAnchor.GetComponent<PaiHangHandle>().PaiHang_SchoolResponse();
                    break;
                }
            case ReceiveState.TiantiRank:
                {
                    MainScript.GetAnchor.GetComponent<PaiHangHandle>().PaiHang_TiantiResponse();
                    break;
                }
        }
    }

}
