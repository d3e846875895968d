/*
 * Drives the school (门派) window of the game UI: it builds panels from prefabs under the anchor,
 * sends school requests through the shared GameSocket send cache, and redraws views when
 * ReceiveData routes a server reply to the matching ...Return method. A player without a school
 * sees a paged list of other schools to apply to, plus a creation dialog. A member sees five tabs
 * (buildings, members, positions, activities, school fight), switched by showSchoolView, with
 * currentViewIdx stopping a tab from being rebuilt while it is already shown. Row lists are reused
 * between refreshes and filled twelve at a time, one page per drag-finish. Popups register in
 * MainScript's second-level UI slot and are torn down by matching close handlers, which also
 * unload assets and force a collection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Script.Lib.Log;
using System.Text.RegularExpressions;

/// <summary>---------门派UI处理---------</summary>
public class SchoolMainPanelHandle : MonoBehaviour
{
    /// <summary>
    /// Page size for every lazily filled list here: the first refresh draws up to 12 rows and each
    /// finished drag adds up to 12 more. The same constant is also passed as the BeginWrite length
    /// for every request in this class that writes no fields.
    /// </summary>
    private const int ONE_TIME_NEW = 12;

    /// <summary>
    /// Static logger bound to this type, shared by all instances of the handler.
    /// </summary>
    public static Assets.Script.Lib.Log.Logger log =
        Assets.Script.Lib.Log.LoggerFactory.GetInstance().GetLogger(typeof(SchoolMainPanelHandle));

    /// <summary>
    /// Root of the instantiated main panel. It is null while the window is closed, and every child
    /// view below is found through it when the window opens.
    /// </summary>
    private GameObject m_SchoolMainWindow;
    public GameSocket m_GameSocket;
    /// <summary>
    /// Tab shown in the has-school view: -1 for none, 1 buildings, 2 members, 3 positions, 4
    /// activities, 5 school fight. Each show...Handle method returns early when this already equals
    /// its tab, so it must go back to -1 whenever the view is rebuilt, as SchoolMain_Close_Handle
    /// and outShoolHandle do.
    /// </summary>
    private int currentViewIdx = -1;

    /// <summary>
    /// The two top-level children of the main panel; exactly one of them is active, chosen by
    /// whether the role has a school name.
    /// </summary>
    private GameObject m_noSchoolView;
    private GameObject m_hasSchoolView;

    /// <summary>
    /// Tab roots cached by showHasSchoolView from HasSchoolPanel; showSchoolView toggles between
    /// them.
    /// </summary>
    private GameObject m_SchoolBuildingView;
    private GameObject m_SchoolMemberView;
    private GameObject m_SchoolPositionView;
    private GameObject m_SchoolActivityView;

    /// <summary>
    /// Reused rows of the other-school list, where index i holds the row drawn for SchoolsList[i].
    /// DestoryNoSchool sets it to null and showNoSchoolView creates it again.
    /// </summary>
    private List<GameObject> otherSchoolList;
    /// <summary>
    /// Number of other-school rows requested so far, kept as a multiple of ONE_TIME_NEW and
    /// compared with m_numLenght to decide whether a drag should load another page.
    /// </summary>
    private int schoolFreshIdx = 0;
    /// <summary>
    /// Other-school data taken from the socket in updateOtherSchools; freshOtherShools pages
    /// through this snapshot.
    /// </summary>
    private OtherSchoolsList otherSchooolList;

    private GameObject m_CreateSchoolView;
    /// <summary>
    /// Row prefab loaded in updateOtherSchools; freshOtherShools draws nothing until it has been
    /// set.
    /// </summary>
    private UnityEngine.Object OtherSchoolInfoObj;

    private GameObject m_UpdateSchoolView;
    /// <summary>
    /// Six reused rows of the building upgrade popup, one per building, destroyed and cleared when
    /// that popup closes.
    /// </summary>
    private List<GameObject> buildingInfoList;

    private GameObject m_DonateSchoolView;
    /// <summary>
    /// Created lazily by OpenDonateView. checkIsNumber uses it, so the donation helpers depend on
    /// the donate popup having been opened first.
    /// </summary>
    private Regex reg;

    /// <summary>
    /// Reused member rows. DestoryHasMemberSchool sets the list to null and showSchoolMemberHandle
    /// creates it again.
    /// </summary>
    private List<GameObject> memberInfoList;
    /// <summary>
    /// Member ids ticked for kicking. SelectMemberHandle adds each id at most once, and the list is
    /// cleared on tab change, on a kick reply and on close.
    /// </summary>
    private List<int> SlectedMemberList;
    /// <summary>
    /// Member-list snapshot taken in updateSchoolMember; paging, row drawing and reduceOneApply all
    /// read it.
    /// </summary>
    private SchoolMemberList memberList;
    /// <summary>
    /// Paging counter of the member list, the member-tab counterpart of schoolFreshIdx.
    /// </summary>
    private int curFreshIdx = 0;

    /// <summary>
    /// Applicant popup and its reused rows; updateApplySchoolList does nothing while the popup is
    /// closed.
    /// </summary>
    private GameObject m_ApplyInSchoolView;
    private List<GameObject> ApplyInfoList;
    private UnityEngine.Object MemberInfoObj;

    /// <summary>
    /// Rename popup for one position slot; okChangePositonNameHandle reads the new name from it.
    /// </summary>
    private GameObject m_ChangePosictionNameView;

    /// <summary>
    /// Appointment popup, its reused candidate rows, the candidate data from the server and its
    /// paging counter.
    /// </summary>
    private GameObject m_SetPositionView;
    private List<GameObject> positionMemberList;
    private PositionMemberList memberTwoList;
    private int curPositionFreshIdx = 0;
    /// <summary>
    /// Slot number, 1 to 6, being renamed or filled; set when a popup opens and read later by the
    /// confirm callbacks that send the request.
    /// </summary>
    private int curPosition = 0;
    /// <summary>
    /// Member id picked for the slot, written by slectPositionMemberHandle and sent by
    /// questChangePosition.
    /// </summary>
    private int curMember = 0;
    /// <summary>
    /// True for 3 seconds after a notice change reply. SchoolPositionsReturn reads it, so a redraw
    /// during that time keeps the change button disabled.
    /// </summary>
    private bool isChangeNoticeCD = false;

    /// <summary>
    /// Candidate row prefab, loaded with each candidate-list reply.
    /// </summary>
    private UnityEngine.Object PositionMemberInfoObj;
    /// <summary>
    /// Remaining building cooldown in seconds, counted down once per second by
    /// updateBuildingCDData; -1 until school info has arrived.
    /// </summary>
    private int buildingCd = -1;
    /// <summary>
    /// Fallback titles for the six position slots, indexed by slot number minus one, used by
    /// changePositionName when the server list has no entry for the slot.
    /// </summary>
    private string[] defaultNameArr = new string[] {"掌门", "大长老", "传功长老", "执法长老", "左护法", "右护法"};

    /// <summary>
    /// Cloned activity buttons in creation order; changeActivityType highlights entry type-1, so
    /// the order of the activity templates decides which button lights up for each type.
    /// </summary>
    private List<GameObject> ActivityLeftBtnList;
    /// <summary>
    /// Activity type currently shown. 0 means none, so the first changeActivityType(1) after a
    /// close is not skipped by its same-type check.
    /// </summary>
    private int activitySelectIdx = 0;


    // Use this for initialization
    void Start()
    {
        // Every request and reply handler reads m_GameSocket, so none of them can work before this
        // copy is taken from MainScript.
        this.m_GameSocket = MainScript.m_GameSocket;
    }


    #region UI

    //-----------------------------------------page------------------------------------
    /// <summary> ------点击蓝色--主--门派界面-----点击门派按钮---------</summary>
    public void OpenSchoolMainWindow()
    {
        // The checks run before anything is destroyed or built. A level below 36, hero-token auto
        // play, idle mode or an event map each stop the open with a prompt and leave any existing
        // window untouched.
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel < 36)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("门派系统36级开放！");
            return;
        }

        // Auto play is stopped through UITask's own tip, and the window stays closed even after
        // that; the player has to click again.
        if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
        {
            //判断是否在自动刷新英雄令，若是则弹出提示框并停止刷新英雄令
            MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
            return;
        }
        if (MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("挂机中无法进入门派");
            return;
        }
        //判断是否在活动地图
        int mapId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(m_GameSocket.m_roleMessage.m_roleInfoNode);
        // Map ids above 12 are allowed only when their decimal text starts with "17". For example
        // 1703 passes, while 13 and 2001 are refused. Because mapId is at least 13 here, its text
        // always has two or more characters, so Substring(0, 2) cannot throw.
        if (mapId > 12)
        {
            Debug.LogError("mapId:" + mapId);
            Debug.LogError("mapId.ToString().Substring(0, 2):" + mapId.ToString().Substring(0, 2));
            if (mapId.ToString().Substring(0, 2) != "17")
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("活动地图中无法进入门派");
                return;
            }
        }

        // Any previous window state is torn down first, including the cooldown timer, cached rows,
        // selections and currentViewIdx, so the panel is built again from an empty state.
        SchoolMain_Close_Handle();
        // The panel is only created when no clone of it is found at that path. If one still exists
        // after the close handler, the method does nothing further.
        GameObject schoolObject = GameObject.Find("System/UICamera/Anchor/SchoolMainPanel(Clone)");
        if (schoolObject == null)
        {
            m_SchoolMainWindow = LoadResources.GetResourceObject("Windows/School/SchoolMainPanel",
                MainScript.GetAnchor.transform);
            // Daily-panel movement is stopped and the new window is registered as MainScript's
            // current UI before its children are looked up.
            MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
            MainScript.SetCurOpenUI(m_SchoolMainWindow);

            if (m_SchoolMainWindow != null)
            {
                m_noSchoolView = m_SchoolMainWindow.transform.FindChild("NoSchoolPanel").gameObject;
                m_hasSchoolView = m_SchoolMainWindow.transform.FindChild("HasSchoolPanel").gameObject;

                // An empty school name on the role picks the no-school layout. Any other name
                // opens the has-school layout, which also requests school info and starts on the
                // building tab.
                if (string.IsNullOrEmpty(m_GameSocket.m_roleMessage.m_roleInfoNode.schoolName))
                {
                    showNoSchoolView();
                }
                else
                {
                    showHasSchoolView();
                }
            }
        }
    }

    //-----------------------------------------NoSchoolView------------------------------------
    /// <summary>显示没有加入门派时的页面</summary>
    private void showNoSchoolView()
    {
        // Runs only once both child views are cached, which OpenSchoolMainWindow does. The list
        // itself is drawn later, when the SchoolList reply reaches updateOtherSchools.
        if (m_noSchoolView != null && m_hasSchoolView != null)
        {
            m_SchoolMainWindow.transform.FindChild("bgSprite/TitleName/schoolName").GetComponent<UILabel>().text = "门   派";
            if (otherSchoolList == null)
            {
                otherSchoolList = new List<GameObject>();
            }

            m_noSchoolView.SetActive(true);
            m_hasSchoolView.SetActive(false);
            // The request carries no fields; ReceiveData routes its reply to updateOtherSchools.
            questSchoolList();
        }
    }

    /// <summary>
    /// Builds the scrolling container for other schools and fills its first page from the latest
    /// reply. A fresh OtherSchoolPane is instantiated for each reply, and DestoryNoSchool later
    /// removes every child with that name. Cached rows past the new page, left from a longer
    /// earlier list, are hidden rather than destroyed.
    /// </summary>
    public void updateOtherSchools()
    {
        if (m_noSchoolView != null)
        {
            if (m_GameSocket.m_SchoolMessage.m_OtherSchools == null)
            {
                return;
            }

            // The snapshot is kept so that later drags page through the same data the first page
            // came from.
            otherSchooolList = m_GameSocket.m_SchoolMessage.m_OtherSchools;
            if (otherSchooolList != null)
            {
                GameObject oSchoolPage = (Resources.Load("Windows/School/OtherSchoolPane") as GameObject);
                GameObject curSchoolPane = null;
                curSchoolPane = UnityEngine.Object.Instantiate(oSchoolPage) as GameObject;
                curSchoolPane.transform.parent = m_noSchoolView.transform;
                curSchoolPane.name = "OtherSchoolPane";
                curSchoolPane.transform.localPosition = new Vector3(0, -17.72479f, 0 - 1f);
                curSchoolPane.transform.localScale = new Vector3(1f, 1f, 1f);
                UIDraggablePanel panel = curSchoolPane.transform.GetComponent<UIDraggablePanel>();
                if (panel != null)
                {
                    // Each finished drag on the scroll panel loads the next page through
                    // freshOtherShools.
                    panel.onDragFinished += freshOtherShools;
                }

                // Shows pending applications out of the cap of five that addSchoolHandle enforces.
                m_noSchoolView.transform.Find("Labels/applyNum").GetComponent<UILabel>().text =
                    otherSchooolList.m_applyYet + "/5";
                // Example: with 30 schools this pass draws rows 0-11 and leaves schoolFreshIdx at
                // 12 for the next page; with 7 schools only rows 0-6 are drawn and no drag loads
                // more.
                schoolFreshIdx = ONE_TIME_NEW;
                int i = Math.Min(ONE_TIME_NEW, (int)otherSchooolList.m_numLenght);

                OtherSchoolInfoObj = Resources.Load("Windows/School/OtherSchoolInfo") as GameObject;
                for (int j = 0; j < i; j++)
                {
                    initOneSchool(j);
                }

                // The rows from index i upward belong to no school in the current reply, so they
                // are deactivated.
                if (otherSchoolList != null)
                    for (int j = i; j < otherSchoolList.Count; j++)
                    {
                        otherSchoolList[j].SetActive(false);
                    }
            }
        }
    }

    /// <summary>创建新的一条数据</summary>
    private void initOneSchool(int i)
    {
        // Reuses row i when it already exists. Otherwise a new row is instantiated under
        // OtherSchoolPane and appended, so callers pass indices in ascending order starting at the
        // current count. New rows are placed 76 units apart from y 190, so row 3 sits at y -38,
        // and even rows hide their background, which gives alternating stripes.
        GameObject otherSchoolInfoPane = null;
        OtherSchoolsList.OtherSchoolInfo curInfo = null;
        if (i >= otherSchoolList.Count)
        {
            otherSchoolInfoPane = UnityEngine.Object.Instantiate(OtherSchoolInfoObj) as GameObject;
            otherSchoolInfoPane.transform.parent = m_noSchoolView.transform.FindChild("OtherSchoolPane");
            otherSchoolList.Add(otherSchoolInfoPane);

            if (i%2 == 0)
            {
                otherSchoolInfoPane.transform.FindChild("background").gameObject.SetActive(false);
                otherSchoolInfoPane.name = "OtherSchoolInfo" + i;
            }

            otherSchoolInfoPane.transform.localPosition = new Vector3(0, 190f - 76f*i, 0 - 2f);
            otherSchoolInfoPane.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            otherSchoolInfoPane = otherSchoolList[i];
        }

        // Row data comes straight from the socket's current list rather than the snapshot field,
        // so both have to describe the same reply.
        curInfo = m_GameSocket.m_SchoolMessage.m_OtherSchools.SchoolsList[i];
        if (otherSchoolInfoPane != null && curInfo != null)
        {
            // The row is renamed to the school id, replacing the striped-row name set above.
            // addSchoolReturn and addSchoolCancelReturn find rows by this name.
            otherSchoolInfoPane.name = curInfo.schoolId.ToString();
            otherSchoolInfoPane.transform.Find("lv").GetComponent<UILabel>().text = curInfo.schoolLv + string.Empty;
            otherSchoolInfoPane.transform.Find("schoolName").GetComponent<UILabel>().text = curInfo.schoolName;
            otherSchoolInfoPane.transform.Find("master").GetComponent<UILabel>().text = curInfo.masterName;
            // A full school, where current members equal the capacity for its level, shows its
            // count in red NGUI colour markup, otherwise in white. For example 20/20 is red and
            // 17/20 is white.
            if (curInfo.curNum == getMaxNumByLv(curInfo.schoolLv))
            {
                otherSchoolInfoPane.transform.Find("num").GetComponent<UILabel>().text = "[ff0000]" + curInfo.curNum + "/" +
                                            getMaxNumByLv(curInfo.schoolLv);
            }
            else
            {
                otherSchoolInfoPane.transform.Find("num").GetComponent<UILabel>().text = "[ffffff]" + curInfo.curNum + "/" +
                                            getMaxNumByLv(curInfo.schoolLv);
            }

            // The school id is stored on both the row and its join button, so the handler named on
            // the button has the id available.
            otherSchoolInfoPane.GetComponent<UIGameButtonMessage>().index = curInfo.schoolId;
            otherSchoolInfoPane.transform.Find("addSchoolButton").GetComponent<UIGameButtonMessage>().index = curInfo.schoolId;
            // If the player has already applied, the button becomes a cancel button naming
            // addSchoolCancelHandle. Otherwise it names addSchoolHandle and, for a full school,
            // has its collider disabled and the grey sprite set.
            if (curInfo.isAdd)
            {
                otherSchoolInfoPane.transform.Find("addSchoolButton/Label").GetComponent<UILabel>().text = "取消";
                otherSchoolInfoPane.transform.Find("addSchoolButton").GetComponent<UIGameButtonMessage>().functionName =
                    "addSchoolCancelHandle";
            }
            else
            {
                otherSchoolInfoPane.transform.Find("addSchoolButton/Label").GetComponent<UILabel>().text = "加入";
                otherSchoolInfoPane.transform.Find("addSchoolButton").GetComponent<UIGameButtonMessage>().functionName =
                    "addSchoolHandle";
                // The full-school test is repeated here because only the join state needs its
                // collider changed; the cancel state keeps its collider as it was.
                if (getMaxNumByLv(curInfo.schoolLv) == curInfo.curNum)
                {
                    otherSchoolInfoPane.transform.Find("addSchoolButton").GetComponent<BoxCollider>().enabled = false;
                    otherSchoolInfoPane.transform.Find("addSchoolButton/bg").GetComponent<UISprite>().spriteName =
                        "btns_02";
                }
                else
                {
                    otherSchoolInfoPane.transform.Find("addSchoolButton").GetComponent<BoxCollider>().enabled = true;
                    otherSchoolInfoPane.transform.Find("addSchoolButton/bg").GetComponent<UISprite>().spriteName =
                        "btns_01";
                }
            }
        }
    }

    //下一次刷新数据
    private void freshOtherShools()
    {
        //先获取到当前数据的UIDraggablePanel n*12
        if (otherSchooolList != null && schoolFreshIdx < otherSchooolList.m_numLenght)
        {
            // Advances one page and draws rows from the old index up to the total. With 30 schools
            // and schoolFreshIdx at 12, this draws rows 12-23; the next drag draws 24-29, and
            // after that the guard above stops further loading.
            schoolFreshIdx += ONE_TIME_NEW;
            int benginPage = Mathf.Min(schoolFreshIdx, otherSchooolList.m_numLenght);

            if (schoolFreshIdx - ONE_TIME_NEW < 0)
            {
                return;
            }

            if (OtherSchoolInfoObj != null)
            {
                for (int i = schoolFreshIdx - ONE_TIME_NEW; i < benginPage; i++)
                {
                    initOneSchool(i);
                }
            }
        }
    }


    /// <summary>
    /// Capacity of a school at the given level, read from the building template with building id 1
    /// at that level. If the table is missing or has no such row, the method falls back to 20
    /// members.
    /// </summary>
    private short getMaxNumByLv(short lv)
    {
        if (MainScript.GetDataBase.schoolBuildingList != null)
        {
            BaseSchoolBuildingTemplate item =
                       MainScript.GetDataBase.schoolBuildingList.Find(item1 => item1.m_lv == lv && item1.m_buildingid == 1);
            if (item != null)
            {
                return (short)item.m_maxpepole;
            }
        }

        return 20;
    }

    /// <summary>
    /// 申请加入门派(点击加入按钮)
    /// </summary>
    private void addSchoolHandle(int schoolId)
    {
        // Applications are capped at five at a time, using the count kept on the client in
        // m_applyYet. When the count equals five, a floating tip is shown and nothing is sent.
        if (m_GameSocket.m_SchoolMessage.m_OtherSchools.m_applyYet == 5)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("最多可同时向5个门派发出申请。",
                new Vector3(0, 0, 0.0f - 0.1f));
            return;
        }
        // Writes the school id as one int. The reply goes to addSchoolReturn, which updates the
        // row and the counter only on result 0.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 45, 2);
        m_GameSocket.m_SendCache.WriteInt(schoolId);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void addSchoolReturn()
    {
        // On result 0, the row named after the replied school id turns into a cancel button and
        // the local pending count rises by one. A reply for a school that is not drawn changes
        // nothing, not even the counter.
        if (m_GameSocket.m_SchoolMessage.m_ApplyInSchool.resultCode == 0 && otherSchoolList != null)
        {
            GameObject item = otherSchoolList.Find(item1 => item1.transform.name ==
                                                            m_GameSocket.m_SchoolMessage.m_ApplyInSchool.schoolId.ToString());
            if (item != null)
            {
                item.transform.Find("addSchoolButton/Label").GetComponent<UILabel>().text = "取消";
                item.transform.Find("addSchoolButton").GetComponent<UIGameButtonMessage>().functionName =
                    "addSchoolCancelHandle";
                // The count is raised on the client, so the cap check in addSchoolHandle uses it
                // without waiting for a new list.
                m_GameSocket.m_SchoolMessage.m_OtherSchools.m_applyYet++;
                m_noSchoolView.transform.Find("Labels/applyNum").GetComponent<UILabel>().text = m_GameSocket.m_SchoolMessage.m_OtherSchools.m_applyYet +
                "/5";
            }
        }
    }

    /// <summary>
    /// 选择取消加入的门派(点击取消)
    /// </summary>
    private void addSchoolCancelHandle(int schoolId)
    {
        Debug.Log("点击取消加入帮派schoolId:" + schoolId);
        // Same layout as the join request, with a different third BeginWrite argument. The reply
        // is handled by addSchoolCancelReturn.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 45, 3);
        m_GameSocket.m_SendCache.WriteInt(schoolId);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void addSchoolCancelReturn()
    {
        // Reverses addSchoolReturn for the replied school: the button goes back to joining and the
        // pending count drops by one, again only when the row is found.
        if (m_GameSocket.m_SchoolMessage.m_ApplyInSchool.resultCode == 0 && otherSchoolList != null)
        {
            GameObject item =
                otherSchoolList.Find(
                    item1 =>
                        item1.transform.name == m_GameSocket.m_SchoolMessage.m_ApplyInSchool.schoolId.ToString());
            if (item != null)
            {
                item.transform.Find("addSchoolButton/Label").GetComponent<UILabel>().text = "加入";
                item.transform.Find("addSchoolButton").GetComponent<UIGameButtonMessage>().functionName =
                    "addSchoolHandle";
                m_GameSocket.m_SchoolMessage.m_OtherSchools.m_applyYet--;
                m_noSchoolView.transform.Find("Labels/applyNum").GetComponent<UILabel>().text = m_GameSocket.m_SchoolMessage.m_OtherSchools.m_applyYet +
                "/5";
            }
        }
    }

    //-----------------------------------------CreateNewSchool------------------------------------

    /// <summary>
    /// 创建门派/按钮
    /// </summary>
    private void createNewSchoolHandle()
    {
        // The creation popup is opened only when GameObject.Find finds no object by that name. It
        // is registered as MainScript's second-level view and destroyed by
        // CreateSchool_Close_Event.
        GameObject creatSchoolView = GameObject.Find("CreateSchoolPanel(Clone)");
        if (creatSchoolView == null)
        {
            m_CreateSchoolView = LoadResources.GetResourceObject("Windows/School/CreateSchoolPane",
                MainScript.GetAnchor.transform);
            // A negative local z is set on each popup after loading; the same step is taken for
            // every popup opened in this class.
            m_CreateSchoolView.transform.localPosition = new Vector3(0, 0, -20.0f);
            MainScript.OpenSecondOpenUIView(m_CreateSchoolView);
        }
    }

    /// <summary>确定创建玩家帮会</summary>
    private void OKCreateClickHandle()
    {
        // Validation runs in order and stops at the first failure: 2 to 4 characters, every
        // character in the CJK range checked by IsChina, no half-width or full-width spaces, then
        // the word filter, then the 100000 coin fee.
        string CreateName = m_CreateSchoolView.transform.FindChild("Contents/Create_Input").GetComponent<UIInput>().text;
        if (CreateName.Length < 2 || CreateName.Length > 4 || !IsChina(CreateName) || CreateName.Contains(" ") ||
            CreateName.Contains("　"))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("您所输入的名字不可使用，请更换其他名字。",
                new Vector3(0, 0, 0.0f - 0.1f));
        }
        else if (!ConversionState.GetValidWords(CreateName).Contains(CreateName))
        {
            // The name passes only if the filtered text from GetValidWords still contains the name
            // exactly as typed.
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("敏感字啊.不要太粗鲁好吧！");
        }
        else if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN] < 100000)
        {
            // Coins are checked on the client before sending, using the money map the socket
            // keeps.
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("银两不足，创建门派失败。",
                new Vector3(0, 0, 0.0f - 0.1f));
        }
        else
        {
            // The string is written with its UTF-8 byte count, and the packet length adds 14 to
            // that count. Three CJK characters take 9 UTF-8 bytes, which gives a length of 23.
            short nameLen = (short)System.Text.Encoding.UTF8.GetByteCount(CreateName);
            m_GameSocket.m_SendCache.BeginWrite(nameLen + 14, 45, 4);
            m_GameSocket.m_SendCache.WriteString(CreateName, nameLen);
            m_GameSocket.m_SendCache.EndWrite();
            m_GameSocket.Send();
        }
    }


    /// <summary>创建门派返回</summary>
    public void createSchoolReturn()
    {
        // On result 0 the window switches to the has-school view and then destroys the creation
        // popup; any other result leaves both as they are.
        if (m_GameSocket.m_SchoolMessage.m_CreateSchool.resultCode == 0)
        {
            //创建门派成功,显示门派界面并关闭创建界面
            showHasSchoolView();
            CreateSchool_Close_Event();
        }
    }

    /// <summary>
    /// 是否是中文字
    /// </summary>
    private bool IsChina(string CString)
    {
        // Returns true only if every UTF-16 position converts to a code point from 0x4E00 to
        // 0x9FFF, the CJK Unified Ideographs block. The first character outside that range stops
        // the loop with false. An empty string never enters the loop and gives false. A surrogate
        // pair gives a code point above 0xFFFF and fails, and a lone low surrogate makes
        // ConvertToUtf32 throw, which the inner catch also turns into false.
        bool BoolValue = false;
        int i = 0;
        int start = Convert.ToInt32("4e00", 16);
        int end = Convert.ToInt32("9fff", 16);

        try
        {
            for (int j = 0; j < CString.Length; j++)
            {
                try
                {
                    i = char.ConvertToUtf32(CString, j);
                    if (i >= start && i <= end)
                    {
                        BoolValue = true;
                    }
                    else
                    {
                        BoolValue = false;
                        break;
                    }
                }
                catch (Exception)
                {
                    BoolValue = false;
                    break;
                }
            }
        }
        catch (Exception)
        {
            BoolValue = false;
        }
        return BoolValue;
    }

    /// <summary>
    /// 关闭创建门派界面
    /// </summary>
    private void CreateSchool_Close_Event()
    {
        // Destroys the popup and clears the field, so later checks see it as closed, then releases
        // the second-level slot, unloads unused assets and forces a collection before playing the
        // close sound. The other popup close handlers follow the same sequence.
        LoadResources.DestoryObject(m_CreateSchoolView);
        m_CreateSchoolView = null;
        MainScript.closeSecondOpenUIView();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }

    /// <summary>请求门派列表</summary>
    private void questSchoolList()
    {
        // Request with no body, like the other quest... methods here. They share the ONE_TIME_NEW
        // length and the leading 45, and differ only in the third BeginWrite argument.
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 1);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>成功加入门派</summary>
    public void succeedInSchoolReturn()
    {
        // The joined school's name is announced only when the reply carries one, but the view
        // switches to the has-school layout either way.
        if (m_GameSocket.m_SchoolMessage.m_SucceedIntoSchool != null &&
            !string.IsNullOrEmpty(m_GameSocket.m_SchoolMessage.m_SucceedIntoSchool.schoolName))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow(
                string.Format("你已成功加入[{0}]!", m_GameSocket.m_SchoolMessage.m_SucceedIntoSchool.schoolName));
        }

        // showHasSchoolView also destroys the no-school rows, so the apply list is gone after a
        // successful join.
        showHasSchoolView();
    }

    //-----------------------------------------HasSchoolView------------------------------------
    /// <summary>显示楼阁界面</summary>
    private void showHasSchoolView()
    {
        // Caches the four tab roots from HasSchoolPanel, shows the school name and money, opens
        // the building tab, and then destroys the rows and container of the no-school list, which
        // is hidden from now on.
        if (m_noSchoolView != null && m_hasSchoolView != null)
        {
            m_noSchoolView.SetActive(false);
            m_hasSchoolView.SetActive(true);

            m_SchoolBuildingView = m_hasSchoolView.transform.FindChild("buildingView").gameObject;
            m_SchoolMemberView = m_hasSchoolView.transform.FindChild("MembersView").gameObject;
            m_SchoolPositionView = m_hasSchoolView.transform.FindChild("PositionView").gameObject;
            m_SchoolActivityView = m_hasSchoolView.transform.FindChild("activityView").gameObject;

            m_SchoolMainWindow.transform.FindChild("bgSprite/TitleName/schoolName").GetComponent<UILabel>().text =
                m_GameSocket.m_roleMessage.m_roleInfoNode.schoolName;
            UpdateSchoolMainMoney();
            showSchoolBuildingHandle();
            DestoryNoSchool();
        }
    }

    /// <summary>显示二级界面</summary>
    private void showSchoolView(int idx) 
    {
        // Hides all four tab roots and the fight panel and clears all five tab checkboxes, then
        // enables the one for idx, so at most one tab is checked. An idx outside 1-5 leaves every
        // tab hidden.
        if (m_SchoolBuildingView != null && m_SchoolMemberView != null && m_SchoolPositionView != null &&
            m_SchoolActivityView != null)
        {
            m_SchoolBuildingView.SetActive(false);
            m_SchoolMemberView.SetActive(false);
            m_SchoolPositionView.SetActive(false);
            m_SchoolActivityView.SetActive(false);
            // The fight panel belongs to another handler, so it is hidden on each switch and only
            // shown again through ShowSchoolFightHandle.
            MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().HideSchoolFightPanel();

            m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_BuildingButton").GetComponent<UICheckbox>().isChecked = false;
            m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_memberButton").GetComponent<UICheckbox>().isChecked = false;
            m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_PositionButton").GetComponent<UICheckbox>().isChecked = false;
            m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_activityButton").GetComponent<UICheckbox>().isChecked = false;
            m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_FightButton").GetComponent<UICheckbox>().isChecked = false;

            if (idx == 1)
            {
                m_SchoolBuildingView.SetActive(true);
                m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_BuildingButton").GetComponent<UICheckbox>().isChecked = true;
            }
            else if(idx == 2)
            {
             
                m_SchoolMemberView.SetActive(true);
                m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_memberButton").GetComponent<UICheckbox>().isChecked = true;
            }
            else if (idx == 3)
            {
               
                m_SchoolPositionView.SetActive(true);
                m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_PositionButton").GetComponent<UICheckbox>().isChecked = true;
            }

            else if (idx == 4)
            {
                m_SchoolActivityView.SetActive(true);
                m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_activityButton").GetComponent<UICheckbox>().isChecked = true;
            }
            else if (idx == 5)
            {
                // When entered through ShowSchoolFightHandle, currentViewIdx is already 5, so this
                // call returns at its guard and the recursion stops after one level. The fight
                // panel is then shown by the outer call once this method returns.
                ShowSchoolFightHandle();
                m_hasSchoolView.transform.FindChild("commons/buttons/MainSchoolPanel_FightButton").GetComponent<UICheckbox>().isChecked = true;
            }

            // Leaving the member tab destroys its rows and scroll container. Coming back to it
            // finds no container and requests a fresh member list.
            if (idx != 2)
            {
                DestoryHasMemberSchool();
            }
        }
    }

    public void UpdateSchoolMainMoney()
    {
        if (m_hasSchoolView != null)
        {
            MoneyInfoNode money = m_GameSocket.m_itemMessage.m_moneyInfoNode;
            GameObject goldObj = m_hasSchoolView.transform.FindChild("commons/momeys/goldTxt").gameObject;
            if (goldObj != null)
            {
                // Gold up to 999999 is shown as it is. From one million upward it is shown in
                // units of ten thousand using integer division, so 2345678 becomes 234万.
                int nGold = money.moneyMap[MoneyType.MT_GOLD];
                if(nGold < 1000000)
                {
                    goldObj.GetComponent<UILabel>().text = nGold.ToString();
                }
                else
                {
                    goldObj.GetComponent<UILabel>().text = nGold/10000 + "万";
                }
            }

            GameObject coinObj = m_hasSchoolView.transform.FindChild("commons/momeys/silverTxt").gameObject;
            if (coinObj != null)
            {
                int nCoin = money.moneyMap[MoneyType.MT_COIN];
                // Coins are formatted by the main interface's RegularizationValue rather than by
                // the rule used for gold above.
                coinObj.GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(nCoin);
            }
        }
    }

    /// <summary>
    /// 被踢出门派时的显示
    /// </summary>
    public void BeKickOutSchoolReturn()
    {
        // Being kicked uses the same teardown as leaving by choice.
        outShoolHandle();
    }

    //-----------------------------------------Building------------------------------------

    /// <summary>显示门派建筑</summary>
    private void showSchoolBuildingHandle()
    {
        // Requests fresh school info, switches to the building tab and then at once redraws from
        // whatever MySchoolInfo is already cached. questMySchoolReturn runs again when the server
        // reply arrives through ReceiveData.
        if (currentViewIdx == 1) return;
        
        //显示二级面板时重新获取一下相关数据
        questMySchoolInfo();

        // The index is set before showSchoolView so that a second call during this switch returns
        // at the guard above.
        currentViewIdx = 1;
        showSchoolView(1);

        //开启计时器
        questMySchoolReturn();
    }

    //-----------------------------------------门派战------------------------------------
    /// <summary>显示门派战</summary>
    private void ShowSchoolFightHandle()
    {

        // Needs the main window, because the fight panel is parented under its HasSchoolPanel
        // child.
        if (m_SchoolMainWindow == null) return;
        if (currentViewIdx == 5) return;

        currentViewIdx = 5;
        showSchoolView(5);
        Transform rootTransform = m_SchoolMainWindow.transform.FindChild("HasSchoolPanel");
        MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().ShowSchoolFightPanel(rootTransform);
    }
	

    /// <summary>
    /// 显示捐款界面
    /// </summary>
    private void OpenDonateView()
    {
        // The donate popup is created only when none is found by name. The validation regex is
        // built on first use and kept for later openings.
        GameObject donateView = GameObject.Find("DonatePanel(Clone)");
        if (donateView == null)
        {
            m_DonateSchoolView = LoadResources.GetResourceObject("Windows/School/DonatePanel",
                MainScript.GetAnchor.transform);
            m_DonateSchoolView.transform.localPosition = new Vector3(0, 0, -50.0f);
            MainScript.OpenSecondOpenUIView(m_DonateSchoolView);
        }

        if (reg == null)
        {
            // Accepts digit strings with an optional single decimal point, for example "1500" or
            // "12.5"; checkIsNumber then rejects the dotted form on its own.
            reg = new Regex(@"^\d+(\.)?\d*$");
        }
    }

    /// <summary>
    /// 减少捐献
    /// </summary>
    private void LessSchoolDonateMoney(int idx)
    {
        // idx 0 is the coin field, which steps by 1000; any other idx is the gold field, which
        // steps by 1. This is the same split donateMoneyHandle uses. Invalid text resets the field
        // to one step. Coin values stop at zero instead of going below it, so 2500 becomes 1500
        // and 800 becomes 0, and a gold field at 0 stays at 0.
        if (!checkIsNumber(idx))
        {
            if (idx == 0)
            {
                m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().text =
                1000 + string.Empty;
            }
            else
            {
                m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().text =
                1 + string.Empty;
            }
        }
        else
        {
            string valueTxt = m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().
                text;

            // The field is read back as text and parsed each time, so the label is the only place
            // the amount is stored.
            if (int.Parse(valueTxt) > 0)
            {
                if (idx == 0)
                {
                    if (int.Parse(valueTxt) - 1000 > 0)
                    {
                        m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().text =
                (int.Parse(valueTxt) - 1000) + string.Empty;
                    }
                    else
                    {
                        m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().text =
                           "0";
                    }
                }
                else
                {
                    m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().text =
(int.Parse(valueTxt) - 1) + string.Empty;
                }
            }
        }
    }

    /// <summary>添加门派捐献</summary>
    private void AddSchoolDonateMoney(int idx)
    {
        // Adds one step unless the field already reads 999999, then clamps the result to the money
        // the role owns. For example, with 5000 coins a field of 4500 becomes 5500 and is clamped
        // to 5000.
        if (!checkIsNumber(idx))
        {
            if (idx == 0)
            {
                m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().text =
                1000 + string.Empty;
            }
            else
            {
                m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().text =
                1 + string.Empty;
            }
        }
        else
        {
            string valueTxt = m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent<UILabel>().text;
            if (int.Parse(valueTxt) != 999999)
            {
                if (idx == 0)
                {
                    m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                        <UILabel>().text = (1000 + int.Parse(valueTxt)) + string.Empty;
                }
                else
                {
                    m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                        <UILabel>().text = (int.Parse(valueTxt) + 1) + string.Empty;
                }
            }
        }

        // The clamp also runs after an invalid value has been reset, so a role with fewer than
        // 1000 coins sees its whole balance instead.
        if (idx == 0)
        {
            if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN] <
                int.Parse(
                    m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                    <UILabel>().text))
            {
                m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                    <UILabel>().text = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN].ToString();
            }
        }
        else
        {
            if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] <
                int.Parse(
                    m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                    <UILabel>().text))
            {
                m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                    <UILabel>().text = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD].ToString();
            }
        }
    }

    /// <summary>
    /// True only for a digit string without a dot whose value is from 0 to 999999. The field is
    /// read by path from the donate popup, so m_DonateSchoolView and reg must both be set.
    /// </summary>
    private bool checkIsNumber(int idx)
    {
        bool isNumber = false;
        string valueTxt = m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
            <UILabel>().text;
        if (reg.IsMatch(valueTxt))
        {
            if (valueTxt.Contains(".") || int.Parse(valueTxt) < 0 || int.Parse(valueTxt) > 999999)
            {
                isNumber = false;
            }
            else
            {
                isNumber = true;
            }
        }
        else
        {
            isNumber = false;
        }

        return isNumber;
    }

    /// <summary>
    /// 捐献门派的钱
    /// </summary>
    private void donateMoneyHandle(int idx)
    {
        if (m_DonateSchoolView != null)
        {
            // Zero and invalid input both reset the field to one step and show the 1-999999 hint;
            // nothing is sent.
            if (!checkIsNumber(idx) ||
                int.Parse(
                    m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                    <UILabel>().text) == 0)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("输入1~999999的金额！",
                    new Vector3(0, 0, 0.0f - 0.1f));
                if (idx == 0)
                {
                    m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                        <UILabel>().text = 1000 + string.Empty;
                }
                else
                {
                    m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                        <UILabel>().text = 1 + string.Empty;
                }

                return;
            }

            string valueTxt = m_DonateSchoolView.transform.FindChild("Contents/Num_Input" + idx + "/Label").GetComponent
                <UILabel>().text;
            int valueInt = int.Parse(valueTxt);
            // A coin shortfall only shows a prompt, while a gold shortfall opens the payment
            // choice window instead.
            if (idx == 0)
            {
                if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN] < valueInt)
                {
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("银两不足");
                    return;
                }
            }
            else
            {
                if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] < valueInt)
                {
                    MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
                    return;
                }
            }

            // Sends the currency as a short equal to idx + 1, so the coin field 0 sends 1 and the
            // gold field 1 sends 2, followed by the amount as an int. Balances and the school
            // total are updated later from the reply in donateMoneyReturn.
            m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), 45, 19);
            idx = idx + 1;
            m_GameSocket.m_SendCache.WriteShort((short) idx);
            m_GameSocket.m_SendCache.WriteInt(valueInt);
            m_GameSocket.m_SendCache.EndWrite();
            m_GameSocket.Send();
        }
    }


    /// <summary>捐赠门派返回</summary>
    public void donateMoneyReturn()
    {
        //如果在同1个——楼阁界面
        if (m_SchoolBuildingView != null && m_GameSocket.m_SchoolMessage.m_SchoolDonate != null)
        {
            // Copies the new school funds and the player's contribution into the cached
            // MySchoolInfo, so later redraws such as the upgrade popup use the new funds, then
            // updates the two building-tab labels.
            m_GameSocket.m_SchoolMessage.m_MySchoolInfo.schoolMomey = m_GameSocket.m_SchoolMessage.m_SchoolDonate.schoolMoney;
            m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myContribution = m_GameSocket.m_SchoolMessage.m_SchoolDonate.myDonate;
            m_SchoolBuildingView.transform.FindChild("handles/SchoolMoneyValue").GetComponent<UILabel>().text =
                m_GameSocket.m_SchoolMessage.m_SchoolDonate.schoolMoney + string.Empty;
            m_SchoolBuildingView.transform.FindChild("handles/MyMoneyValue").GetComponent<UILabel>().text =
                m_GameSocket.m_SchoolMessage.m_SchoolDonate.myDonate + string.Empty;
        }
    }

    /// <summary>買工會專門商店物品 </summary>
    public void buySchoolShopReturn()
    {
        // Shop purchases change contribution. The cached value is updated even when the building
        // tab is not shown, and the label only when it is.
        m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myContribution = m_GameSocket.m_SchoolMessage.m_SchoolShopBuy.myDonate;
        if (m_SchoolBuildingView != null && m_GameSocket.m_SchoolMessage.m_SchoolShopBuy != null)
        {
            m_SchoolBuildingView.transform.FindChild("handles/MyMoneyValue").GetComponent<UILabel>().text =
                m_GameSocket.m_SchoolMessage.m_SchoolShopBuy.myDonate + string.Empty;
        }
    }

    /// <summary>
    /// 关闭捐赠界面
    /// </summary>
    private void DonateSchool_Close_Event()
    {
        LoadResources.DestoryObject(m_DonateSchoolView);
        m_DonateSchoolView = null;
        MainScript.closeSecondOpenUIView();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }

    /// <summary>清除建筑cd(花元宝)</summary>
    private void clearBuildingCDHandle()
    {
        // The cost is the cooldown rounded up to whole minutes. 125 seconds gives 2 with remainder
        // 5, so 3 gold, while 120 seconds gives exactly 2. The confirm window names
        // questClearBuildingCD as the callback for its first button.
        int costGold = buildingCd%60 > 0 ? buildingCd/60 + 1 : buildingCd/60;
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>()
            .ShowChooseTipWindow("是否花费" + costGold + "元宝清除cd?", "questClearBuildingCD", "确定", "取消");
    }

    private void questClearBuildingCD()
    {
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 21);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void clearBuildingCDRetrun()
    {
        //如果在同1个——楼阁界面
        if (m_SchoolBuildingView != null && m_GameSocket.m_SchoolMessage.m_ClearBuildingCD != null)
        {
            // The running countdown is cancelled before it is restarted, so two repeating invokes
            // never run side by side. A zero or negative cooldown from the server just switches
            // the tab back to the upgrade button.
            CancelInvoke("updateBuildingCDData");
            buildingCd = m_GameSocket.m_SchoolMessage.m_ClearBuildingCD.BuildingCD;

            if (buildingCd > 0)
            {
                changeBuildingCDState(true);
                // Starting with no delay shows the new value at once, then ticks every second.
                InvokeRepeating("updateBuildingCDData", 0, 1);
            }
            else
            {
                changeBuildingCDState(false);
            }
        }
    }

    private void updateBuildingCDData()
    {
        //如果在同1个——楼阁界面，更新数据
        if (m_SchoolBuildingView != null)
        {
            // Shows the remaining time as hours, minutes and seconds before decrementing; 3725
            // seconds prints 01:02:05. Because the display comes first, 00:00:00 stays visible for
            // one tick, and the timer stops on the tick that takes the value below zero.
            m_SchoolBuildingView.transform.FindChild("handles/BuildingCDValue").GetComponent<UILabel>().text =
                String.Format("{0:00}:{1:00}:{2:00}", buildingCd/3600, (buildingCd%3600)/60, (buildingCd%3600)%60);
        }

        buildingCd--; //自减 1s
        if (buildingCd < 0) //如果减完时间是小于0的，说明时间到了
        {
            //时间到后做该做的处理
            CancelInvoke("updateBuildingCDData"); //取消建筑cd计时器
            changeBuildingCDState(false);
            if (m_GameSocket.m_SchoolMessage.m_MySchoolInfo != null)
            {
                // Clearing the cached cooldown means a later redraw from the cached info does not
                // restart the countdown from an old value.
                m_GameSocket.m_SchoolMessage.m_MySchoolInfo.buildingCd = 0;
            }
        }
    }

    /// <summary>
    /// During a cooldown the label, the time and the clear button are shown and the upgrade button
    /// is hidden; outside a cooldown it is the reverse.
    /// </summary>
    private void changeBuildingCDState(bool isCd)
    {
        if (m_SchoolBuildingView != null)
        {
            m_SchoolBuildingView.transform.FindChild("handles/BuildingCD").gameObject.SetActive(isCd);
            m_SchoolBuildingView.transform.FindChild("handles/BuildingCDValue").gameObject.SetActive(isCd);
            m_SchoolBuildingView.transform.FindChild("handles/clearCDButton").gameObject.SetActive(isCd);
            m_SchoolBuildingView.transform.FindChild("handles/updateBuidlingButton").gameObject.SetActive(!isCd);
        }
    }


    /// <summary>
    ///  进入各个门派建筑
    /// </summary>
    private void enterBuildingHandle(int idx)
    {
        // Indices are the building slots 0-5 assigned in questMySchoolReturn. Slots 0, 2 and 4
        // request entry to the school scene and close the main window, 1 opens worship, 3 opens
        // shop tab 3, 5 opens the school skill window, and anything else only shows a not-yet-open
        // prompt.
        if (idx == 5)
        {
            MainScript.GetAnchor.GetComponent<GuildSkillHandle>().OpenGuildSkillWindow();
        }
        else if (idx == 0 || idx == 4 || idx == 2) //藏经阁、藏书楼、演武场
        {
            questIntoSchoolScene();
            SchoolMain_Close_Event();
        }
        else if (idx == 3) //庶务堂 
        {
            MainScript.GetAnchor.GetComponent<UIGameShopHandle>().OpenShopWindow(3);
        } //祭祀堂
        else if (idx == 1) 
        {
            MainScript.GetAnchor.GetComponent<GuildWorshipHandle>().OpenWorshipWindow();
        }
        else
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("近期开放，敬请期待");
        }
    }

    /// <summary>
    /// 弹出建筑升级
    /// </summary>
    private void openBuidlingUpdateView()
    {
        // Builds the upgrade popup and fills it at once from the cached MySchoolInfo.
        // questMySchoolReturn fills it again whenever new school info arrives while it is open.
        GameObject updateBuildingView = GameObject.Find("CreateSchoolPanel(Clone)");
        if (updateBuildingView == null)
        {
            m_UpdateSchoolView = LoadResources.GetResourceObject("Windows/School/UpdateBuildingPanel",
                MainScript.GetAnchor.transform);
            m_UpdateSchoolView.transform.localPosition = new Vector3(0, 0, -50.0f);
            MainScript.OpenSecondOpenUIView(m_UpdateSchoolView);
            initUpdateBuildingView();
        }
    }

    /// <summary>
    /// Draws six rows, one per building, only when the cached level list has at least six entries.
    /// Each row shows the template for the next level through getBuildingInfo, so a building at
    /// Lv.3 lists its Lv.4 cost. Rows are reused, named by index and placed 112 units apart from y
    /// 170.
    /// </summary>
    private void initUpdateBuildingView()
    {
        if (m_UpdateSchoolView == null)
        {
            return;
        }

        if (buildingInfoList == null)
        {
            buildingInfoList = new List<GameObject>();
        }

        List<short> lvList = m_GameSocket.m_SchoolMessage.m_MySchoolInfo.buildingLvList;
        BaseSchoolBuildingTemplate curInfo = null;
        GameObject curBuilding = null;
        int moneys = m_GameSocket.m_SchoolMessage.m_MySchoolInfo.schoolMomey;
        if (lvList.Count > 5)
        {
            for (int i = 0; i < 6; i++)
            {
                if (buildingInfoList.Count > i)
                {
                    curBuilding = buildingInfoList[i];
                }
                else
                {
                    curBuilding =
                        UnityEngine.Object.Instantiate(Resources.Load("Windows/School/BuildingInfo") as GameObject) as
                        GameObject;
                    curBuilding.transform.parent = m_UpdateSchoolView.transform.FindChild("BuildingPanel");
                    curBuilding.transform.localPosition = new Vector3(0, 170 - 112f*i, 0);
                    curBuilding.transform.localScale = Vector3.one;
                    curBuilding.name = i.ToString();
                    buildingInfoList.Add(curBuilding);
                }
                // Building ids are slot index plus one, so slot 0 is building 1, the building
                // whose level limits the others below.
                curInfo = getBuildingInfo(i + 1, lvList[i]);
                if (curInfo != null)
                {
                    curBuilding.transform.FindChild("BuildingIcon").GetComponent<UISprite>().spriteName = "icn_bding_0" + (i + 1);
                    curBuilding.transform.FindChild("lv").GetComponent<UILabel>().text = "Lv." + lvList[i];
                    curBuilding.transform.FindChild("buildingName").GetComponent<UILabel>().text = curInfo.m_name;
                    // Level 10 and above counts as maxed: the text says so, and the cost, icon and
                    // upgrade button are hidden.
                    if (lvList[i] > 9)
                    {
                        curBuilding.transform.FindChild("des").GetComponent<UILabel>().text = "已达到满级";
                        curBuilding.transform.FindChild("needMoneyValue").gameObject.SetActive(false);
                        curBuilding.transform.FindChild("needMoney").gameObject.SetActive(false);
                        curBuilding.transform.FindChild("icon").gameObject.SetActive(false);
                        curBuilding.transform.FindChild("UpdateButton").gameObject.SetActive(false);
                    }
                    else
                    {
                        curBuilding.transform.FindChild("des").GetComponent<UILabel>().text = curInfo.m_text;
                        curBuilding.transform.FindChild("needMoneyValue").GetComponent<UILabel>().text = curInfo.m_cost + string.Empty;
                        curBuilding.transform.FindChild("UpdateButton").GetComponent<UIGameButtonMessage>().index = i + 1;

                        // An upgrade needs enough school funds and, for every building except id
                        // 1, a level below building 1's level. With building 1 at Lv.3, another
                        // building at Lv.3 stays locked until building 1 reaches Lv.4.
                        bool canUpdate = moneys >= curInfo.m_cost &&
                                         (curInfo.m_buildingid == 1 ||
                                          (curInfo.m_buildingid > 1 && lvList[i] < lvList[0]));
                        if (canUpdate)
                        {
                            // Only positions 1 and 2, meaning myPosition below 3 and not zero, get
                            // the button enabled or greyed. Everyone else has it hidden by the
                            // check further down.
                            if (m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myPosition < 3 &&
                                m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myPosition != 0)
                            {
                                curBuilding.transform.FindChild("UpdateButton/bg").GetComponent<UISprite>().spriteName =
                                    "btns_01";
                                curBuilding.transform.FindChild("UpdateButton").GetComponent<BoxCollider>().enabled =
                                    true;
                            }

                            curBuilding.transform.FindChild("needMoneyValue").GetComponent<UILabel>().text = "[ffe600]" +
                                                                            curInfo.m_cost;
                            curBuilding.transform.FindChild("needMoney").GetComponent<UILabel>().text = "[ffffff]所需资金：";
                        }
                        else
                        {
                            curBuilding.transform.FindChild("needMoneyValue").GetComponent<UILabel>().text = "[ff0000]" +
                                                                            curInfo.m_cost;
                            curBuilding.transform.FindChild("needMoney").GetComponent<UILabel>().text = "[ff0000]所需资金：";
                            if (m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myPosition < 3 &&
                                        m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myPosition != 0)
                            {
                                curBuilding.transform.FindChild("UpdateButton").GetComponent<BoxCollider>().enabled = false;
                                curBuilding.transform.FindChild("UpdateButton/bg").GetComponent<UISprite>().spriteName =
                                    "btns_02";
                            }
                        }

                        // The visibility rule is applied last, so a row reused from an earlier
                        // draw always ends with the button matching the current position.
                        if (m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myPosition < 3 &&
                            m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myPosition != 0)
                        {
                            curBuilding.transform.FindChild("UpdateButton").gameObject.SetActive(true);
                        }
                        else
                        {
                            curBuilding.transform.FindChild("UpdateButton").gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 升级门派某栋楼
    /// 成功刷新
    /// </summary>
    private void UpdateBuildingHandle(int buildingId)
    {
        Debug.Log("点击升级的buildingId" + buildingId);
        // buildingId is the row index plus one, stored on the button in initUpdateBuildingView,
        // and is sent as a short.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), 45, 20);
        m_GameSocket.m_SendCache.WriteShort((short)buildingId);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void UpdateBuildingReturn()
    {
    }


    /// <summary>
    /// Looks up the template one level above lv, capped at 10, so a maxed building at Lv.10 still
    /// gets its Lv.10 row for name and text. lv is a value parameter, so the caller's level is
    /// unchanged. Returns null when id or the level is not above zero, or when no row matches.
    /// </summary>
    private BaseSchoolBuildingTemplate getBuildingInfo(int id, short lv)
    {
        BaseSchoolBuildingTemplate info = null;

        lv++;
        //下一级别的建筑信息，满级时取满级
        if (lv > 10)
        {
            lv = 10;
        }

        if (id > 0 && lv > 0)
        {
            info =
                MainScript.GetDataBase.schoolBuildingList.Find(item => item.m_lv == lv && item.m_buildingid == id);
        }

        return info;
    }

    /// <summary>
    /// 关闭建筑升级界面
    /// </summary>
    private void UpdateSchool_Close_Event()
    {
        LoadResources.DestoryObject(m_UpdateSchoolView);
        // Rows are destroyed one by one after the popup, and the list is cleared so the next popup
        // instantiates new ones.
        if (buildingInfoList != null)
        {
            foreach (GameObject handle in buildingInfoList)
            {
                LoadResources.DestoryObject(handle);
            }
            buildingInfoList.Clear();
        }

        m_UpdateSchoolView = null;
        MainScript.closeSecondOpenUIView();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }

    //-----------------------------------------Members------------------------------------

    /// <summary>
    ///  要求门派详细信息(进入楼阁界面时)
    /// </summary>
    private void questMySchoolInfo()
    {
        // Body-less request; the reply fills MySchoolInfo and comes back through ReceiveData to
        // questMySchoolReturn.
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 5);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void questMySchoolReturn()
    {
        // Redraws the building tab from the cached MySchoolInfo: funds, contribution, title,
        // cooldown and the six building levels, then refreshes the upgrade popup if it is open.
        // Like clearBuildingCDRetrun, it cancels the countdown before maybe restarting it, so
        // repeated replies do not stack timers.
        if (m_SchoolBuildingView != null && m_GameSocket.m_SchoolMessage.m_MySchoolInfo != null)
        {
            CancelInvoke("updateBuildingCDData");
            MySchoolInfo info = m_GameSocket.m_SchoolMessage.m_MySchoolInfo;
            //显示资金和贡献
            m_SchoolBuildingView.transform.FindChild("handles/SchoolMoneyValue").GetComponent<UILabel>().text =
                info.schoolMomey + string.Empty;
            m_SchoolBuildingView.transform.FindChild("handles/MyMoneyValue").GetComponent<UILabel>().text =
                info.myContribution + string.Empty;

            m_SchoolMainWindow.transform.FindChild("bgSprite/TitleName/schoolName").GetComponent<UILabel>().text =
                m_GameSocket.m_roleMessage.m_roleInfoNode.schoolName;

            //处理cd建筑相关
            buildingCd = info.buildingCd;
            if (buildingCd > 0)
            {
                changeBuildingCDState(true);
                InvokeRepeating("updateBuildingCDData", 0, 1);
            }
            else
            {
                changeBuildingCDState(false);
            }

            //刷新楼阁建筑等级
            if (info.buildingLvList != null && info.buildingLvList.Count > 5)
            {
                for (int i = 0; i < 6; i++)
                {
                    // Buildings are found by the child names Builiding0 to Builiding5, and each
                    // gets its slot index, the value enterBuildingHandle branches on.
                    m_SchoolBuildingView.transform.FindChild("handles/Buildings/Builiding" + i + "/lv").GetComponent
                        <UILabel>().text = "Lv." + info.buildingLvList[i];
                    m_SchoolBuildingView.transform.FindChild("handles/Buildings/Builiding" + i).GetComponent
                        <UIGameButtonMessage>().index = i;
                }
            }

            // initUpdateBuildingView returns at once when no upgrade popup is open, so this call
            // is harmless on the plain building tab.
            initUpdateBuildingView();
        }
    }


    /// <summary>进入门派场景</summary>
    public void questIntoSchoolScene()
    {
        // Idle mode asks to be stopped first, naming OnlineMoveSelete as the callback, and
        // hero-token auto play is stopped with its own tip. The enter-scene request is sent only
        // when neither is active.
        if (MainScript.GetAnchor.GetComponent<UIOnline>().ifMin)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>()
                .ShowChooseTipWindow("是否停止挂机？", "OnlineMoveSelete", false);
            return;
        }
        if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
        {
            //判断是否在自动刷新英雄令，若是则弹出提示框并停止刷新英雄令
            MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
            return;
        }

        //前往门派场景
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 25);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    private void showSchoolMemberHandle()
    {
        // Switches to the member tab, clears any earlier selection, and sets up the lists and kick
        // button the rows rely on.
        if (currentViewIdx == 2)
        {
            return;
        }

        currentViewIdx = 2;
        showSchoolView(2);

        if (SlectedMemberList != null)
        {
            SlectedMemberList.Clear();
        }

        // The member request is sent only when no SchoolMemberPanel container exists.
        // updateSchoolMember creates the container, and DestoryHasMemberSchool removes it whenever
        // another tab is chosen.
        if (m_SchoolMemberView.transform.FindChild("SchoolMemberPanel") == null)
        {
            questMemberList(); //下发请求门派成员列表
        }

        if (memberInfoList == null)
        {
            memberInfoList = new List<GameObject>();
        }

        if (SlectedMemberList == null)
        {
            SlectedMemberList = new List<int>();
        }

        // Kick rights, shown as the kick button, belong to positions 1 and 2 only;
        // InstantiateOneMember uses the same test for the row checkboxes.
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition == 1 ||
            m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition == 2)
        {
            m_SchoolMemberView.transform.FindChild("kickOutSchoolButton").gameObject.SetActive(true);
        }
        else
        {
            m_SchoolMemberView.transform.FindChild("kickOutSchoolButton").gameObject.SetActive(false);
        }
    }

    public void updateSchoolMember()
    {
        // Ignored while the member tab is hidden, so a member-list reply that arrives while
        // another tab is shown draws nothing.
        if (m_SchoolMemberView == null || !m_SchoolMemberView.active)
        {
            return;
        }

        // Paging restarts at the first page on every reply, including the redraws after a kick or
        // an accepted applicant.
        curFreshIdx = ONE_TIME_NEW;
        memberList = m_GameSocket.m_SchoolMessage.m_MemberList;
        if (memberList == null)
        {
            return;
        }

        // A new SchoolMemberPanel container is instantiated for each reply and hooked to
        // freshShoolMember; DestoryHasMemberSchool removes every child with that name.
        GameObject memberPane = Resources.Load("Windows/School/SchoolMemberPanel") as GameObject;
        GameObject curSchoolPane = null;
        curSchoolPane = UnityEngine.Object.Instantiate(memberPane) as GameObject;
        curSchoolPane.transform.parent = m_SchoolMemberView.transform;
        curSchoolPane.name = "SchoolMemberPanel";
        curSchoolPane.transform.localPosition = new Vector3(0, -37f, 0);
        curSchoolPane.transform.localScale = new Vector3(1f, 1f, 1f);
        if (m_SchoolMemberView != null)
        {
            UIDraggablePanel panel = curSchoolPane.GetComponent<UIDraggablePanel>();
            if (panel != null)
            {
                panel.onDragFinished += freshShoolMember;
            }
        }

        // The list is sorted in place with its own sortOrderHandle before rows are drawn, so row i
        // always matches MembersList[i] after sorting.
        memberList.sortOrderHandle();
        if (memberList.m_ApplyNum > 0)
        {
            m_SchoolMemberView.transform.FindChild("lookAplayButton/tip").gameObject.SetActive(true);
        }
        else
        {
            m_SchoolMemberView.transform.FindChild("lookAplayButton/tip").gameObject.SetActive(false);    
        }

        m_SchoolMemberView.transform.FindChild("schoolMemValue").GetComponent
            <UILabel>().text = memberList.m_numLenght + "/" + memberList.m_MaxNum;
        // Draws the first page of up to 12 rows and deactivates cached rows beyond it, for example
        // when a kick has shortened the list.
        int i = Math.Min(ONE_TIME_NEW, (int)memberList.m_numLenght);
        MemberInfoObj = Resources.Load("Windows/School/MemberInfo") as GameObject;
        for (int j = 0; j < i; j++)
        {
            InstantiateOneMember(j);
        }

        if (memberInfoList != null)
        {
            for (int j = i; j < memberInfoList.Count; j++)
            {
                memberInfoList[j].SetActive(false);
            }
        }
    }

    private void freshShoolMember()
    {
        // Same paging as freshOtherShools: with 30 members and curFreshIdx at 12, one drag draws
        // rows 12-23 and the next draws 24-29.
        if (memberList != null && curFreshIdx < memberList.m_numLenght)
        {
            curFreshIdx += ONE_TIME_NEW;
            int benginPage = Mathf.Min(curFreshIdx, memberList.m_numLenght);
            if (curFreshIdx - ONE_TIME_NEW < 0)
            {
                return;
            }

            if (MemberInfoObj != null)
            {
                for (int i = curFreshIdx - ONE_TIME_NEW; i < benginPage; i++)
                {
                    InstantiateOneMember(i);
                }
            }
        }
    }

    /// <summary>创建新的一条数据</summary>
    private void InstantiateOneMember(int i)
    {
        // Creates or reuses row i. New rows are placed 68 units apart from y 175, and even rows
        // lose their background sprite, which gives stripes. Every row is reactivated and renamed
        // to the member id, so SelectMemberHandle can find it.
        GameObject otherSchoolInfoPane = null;
        if (i >= memberInfoList.Count)
        {
            otherSchoolInfoPane = UnityEngine.Object.Instantiate(MemberInfoObj) as GameObject;
            otherSchoolInfoPane.transform.parent = m_SchoolMemberView.transform.FindChild("SchoolMemberPanel");
            otherSchoolInfoPane.transform.localPosition = new Vector3(0, 175 - 68f * i, 0);
            otherSchoolInfoPane.transform.localScale = Vector3.one;

            if (i % 2 == 0)
            {
                UnityEngine.Object.Destroy(otherSchoolInfoPane.transform.FindChild("background").GetComponent<UISprite>());
            }

            memberInfoList.Add(otherSchoolInfoPane);
        }
        else
        {
            otherSchoolInfoPane = memberInfoList[i];
        }

        if (otherSchoolInfoPane != null)
        {
            otherSchoolInfoPane.SetActive(true); ;
            otherSchoolInfoPane.transform.name = memberList.MembersList[i].memberId.ToString();
            otherSchoolInfoPane.transform.FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index
                = memberList.MembersList[i].memberId;
            // Kicking positions get a checkbox carrying the member id, always reset to the
            // not-selected sprite when the row is drawn.
            if (m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition == 1 ||
            m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition == 2)
            {
                otherSchoolInfoPane.transform.FindChild("checkBox").gameObject.SetActive(true);
                otherSchoolInfoPane.transform.FindChild("checkBox").GetComponent<UIGameButtonMessage>().index
                    = memberList.MembersList[i].memberId;
                otherSchoolInfoPane.transform.FindChild("checkBox/bg").GetComponent<UISprite>().spriteName =
                    "partner_sl_not";
            }
            else
            {
                otherSchoolInfoPane.transform.FindChild("checkBox").gameObject.SetActive(false);
            }

            // The player's own row is drawn in yellow with NGUI colour tags and hides its look
            // button; other members are drawn in default colours.
            if (memberList.MembersList[i].memberId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
            {
                otherSchoolInfoPane.transform.FindChild("positiom").
                    GetComponent<UILabel>().text = "[ffe600]" + memberList.MembersList[i].positionName + "[-]";
                otherSchoolInfoPane.transform.FindChild("Name").
                    GetComponent<UILabel>().text = "[ffe600]" + memberList.MembersList[i].memberName + "[-]";
                otherSchoolInfoPane.transform.FindChild("lv").
                    GetComponent<UILabel>().text = "[ffe600]" + memberList.MembersList[i].lv + "[-]";
                otherSchoolInfoPane.transform.FindChild("carrer").
                   GetComponent<UILabel>().text = "[ffe600]" + ConversionState.GetRoleJob(memberList.MembersList[i].career) + "[-]";
                otherSchoolInfoPane.transform.FindChild("donation").
                    GetComponent<UILabel>().text = "[ffe600]" + memberList.MembersList[i].totalDonate + "[-]";
                otherSchoolInfoPane.transform.FindChild("battle").
                    GetComponent<UILabel>().text = "[ffe600]" + memberList.MembersList[i].power + "[-]";

                otherSchoolInfoPane.transform.FindChild("lastOnline").
                   GetComponent<UILabel>().text =
                   ConversionState.FROM_UNIXTIME(memberList.MembersList[i].lastTime).ToString();
                // A last-online time of 0 means the member is online. Otherwise the Unix timestamp
                // is converted and shown as year-month-day with unpadded numbers.
                if (memberList.MembersList[i].lastTime == 0)
                {
                    otherSchoolInfoPane.transform.FindChild("lastOnline").
                        GetComponent<UILabel>().text = "[ffe600]在线[-]";
                }
                else
                {
                    DateTime timer = ConversionState.FROM_UNIXTIME(memberList.MembersList[i].lastTime);
                    otherSchoolInfoPane.transform.FindChild("lastOnline").
                        GetComponent<UILabel>().text = "[ffe600]" + timer.Year + "-" + timer.Month + "-" + timer.Day + "[-]";
                }

                otherSchoolInfoPane.transform.FindChild("lookBtn").active = false;
            }
            else
            {
                otherSchoolInfoPane.transform.FindChild("positiom").
                    GetComponent<UILabel>().text = memberList.MembersList[i].positionName;
                otherSchoolInfoPane.transform.FindChild("Name").
                    GetComponent<UILabel>().text = memberList.MembersList[i].memberName;
                otherSchoolInfoPane.transform.FindChild("lv").
                    GetComponent<UILabel>().text = memberList.MembersList[i].lv + string.Empty;
                otherSchoolInfoPane.transform.FindChild("carrer").
                   GetComponent<UILabel>().text = ConversionState.GetRoleJob(memberList.MembersList[i].career);
                otherSchoolInfoPane.transform.FindChild("donation").
                    GetComponent<UILabel>().text = memberList.MembersList[i].totalDonate + string.Empty;
                otherSchoolInfoPane.transform.FindChild("battle").
                    GetComponent<UILabel>().text = memberList.MembersList[i].power + string.Empty;
                if (memberList.MembersList[i].lastTime == 0)
                {
                    otherSchoolInfoPane.transform.FindChild("lastOnline").
                        GetComponent<UILabel>().text = "在线";
                }
                else
                {
                    DateTime timer = ConversionState.FROM_UNIXTIME(memberList.MembersList[i].lastTime);
                    otherSchoolInfoPane.transform.FindChild("lastOnline").
                        GetComponent<UILabel>().text = timer.Year + "-" + timer.Month + "-" + timer.Day;
                }
            }
        }
    }

    /// <summary>踢出成员</summary>
    private void kickOutSchoolHandle()
    {
        if (SlectedMemberList != null)
        {
            // Zero ids are dropped first, and a selection that includes the player's own id is
            // refused. The confirmation names the first selected member and, when more than one is
            // selected, the total count. If the first id is not in the cached member list, no
            // dialog appears.
            SlectedMemberList.RemoveAll(item => item == 0);
            if (SlectedMemberList.Contains(m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID))
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("你无法将自己踢出门派");
                return;
            }
        }

        // An empty selection only shows a floating tip asking for a member.
        if (SlectedMemberList.Count > 0)
        {
            string name = string.Empty;
            SchoolMemberList.MemberInfo member =
                m_GameSocket.m_SchoolMessage.m_MemberList.MembersList.Find(item => item.memberId == SlectedMemberList[0]);
            if (member != null)
            {
                name = member.memberName;
            }

            if (!string.IsNullOrEmpty(name))
            {
                if (SlectedMemberList.Count > 1)
                {
                    name = string.Format("是否将{0}等{1}名玩家踢出门派", name, SlectedMemberList.Count);
                }
                else
                {
                    name = string.Format("是否将{0}踢出门派", name);
                }

                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>()
                    .ShowChooseTipWindow(name, "questKickOut", "确定", "取消");
            }
        }
        else
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("请选择成员",
                new Vector3(0, 0, 0.0f - 0.1f));
        }
    }

    private void questKickOut()
    {
        // Sends all selected ids as one int array with its count. The reply lists the ids that
        // were removed.
        int[] selectedIdArray = SlectedMemberList.ToArray();
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, SlectedMemberList.Count), 45, 11);
        m_GameSocket.m_SendCache.WriteIntArray(selectedIdArray, (short)SlectedMemberList.Count);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void kickOutSchoolReturn()
    {
        if (m_SchoolMemberView != null && m_GameSocket.m_SchoolMessage.m_KickOutSchool != null)
        {
            // Removes each kicked id from the cached member list, lowering m_numLenght with every
            // removal so the count keeps matching the list, then rebuilds the member rows. Ids not
            // in the cache are skipped.
            SlectedMemberList.Clear();
            List<int> kickOutInfos = m_GameSocket.m_SchoolMessage.m_KickOutSchool.kickOutList;
            List<SchoolMemberList.MemberInfo> curMembers = m_GameSocket.m_SchoolMessage.m_MemberList.MembersList;
            SchoolMemberList.MemberInfo member = null;
            foreach (int kickId in kickOutInfos)
            {
                member = m_GameSocket.m_SchoolMessage.m_MemberList.MembersList.Find(item => item.memberId == kickId);
                if (member != null)
                {
                    m_GameSocket.m_SchoolMessage.m_MemberList.m_numLenght--;
                    m_GameSocket.m_SchoolMessage.m_MemberList.MembersList.Remove(member);
                }
            }
            updateSchoolMember();
        }
    }

    /// <summary>查看申请者(点击成员页面右下角)</summary>
    private void lookAplayHandle()
    {
        // The applicant list is requested whether the popup was just created or was already open.
        GameObject schoolObject = GameObject.Find("ApplyInSchoolPanel(Clone)");
        if (schoolObject == null)
        {
            m_ApplyInSchoolView = LoadResources.GetResourceObject("Windows/School/ApplyInSchoolPanel",
                MainScript.GetAnchor.transform);
            m_ApplyInSchoolView.transform.localPosition = new Vector3(0, 0, -50.0f);
            MainScript.OpenSecondOpenUIView(m_ApplyInSchoolView);
            questApplyList();
        }
        else
        {
            questApplyList();
        }
    }

    private void questApplyList()
    {
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 7);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void updateApplySchoolList()
    {
        // Needs the applicant popup. Rows are reused or created, then reparented, placed 90 units
        // apart from y 180 and filled again on every reply.
        if (m_ApplyInSchoolView == null)
        {
            return;
        }

        if (ApplyInfoList == null)
        {
            ApplyInfoList = new List<GameObject>();
        }

        ApplyInSchoolList memberInfo = m_GameSocket.m_SchoolMessage.m_ApplyList;
        SchoolMemberList.MemberInfo curInfo = null;
        if (memberInfo != null)
        {
            GameObject lookInfoPage = null;
            int dataNum = memberInfo.m_numLenght;
            for (short i = 0; i < memberInfo.m_numLenght; i++)
            {
                curInfo = memberInfo.ApplysList[i];
                if (ApplyInfoList.Count > i)
                {
                    lookInfoPage = ApplyInfoList[i];
                }
                else
                {
                    lookInfoPage =
                        UnityEngine.Object.Instantiate(Resources.Load("Windows/School/ApplyInfo") as GameObject) as
                        GameObject;
                    ApplyInfoList.Add(lookInfoPage);
                }
                lookInfoPage.transform.parent = m_ApplyInSchoolView.transform.FindChild("ApplyPanel");
                lookInfoPage.transform.localPosition = new Vector3(0, 180 - 90f * i, 0);
                lookInfoPage.transform.localScale = Vector3.one;
                lookInfoPage.name = curInfo.memberId.ToString();
                lookInfoPage.transform.FindChild("name").GetComponent<UILabel>().text = curInfo.memberName;
                lookInfoPage.transform.FindChild("lv").GetComponent<UILabel>().text = "[ffffff]Lv.[-][ffe600]" + curInfo.lv + "[-]";
                lookInfoPage.transform.FindChild("battleValue").GetComponent<UILabel>().text = curInfo.power.ToString();
                UISprite icon = lookInfoPage.transform.FindChild("icon").GetComponent<UISprite>();
                // The head sprite is first set to its pixel size, then scaled to 70 percent, so
                // its size does not depend on earlier draws.
                icon.spriteName = GetRoleHeadName(curInfo.career);
                icon.MakePixelPerfect();
                Vector3 vecLS = icon.transform.localScale;
                icon.transform.localScale = new Vector3(vecLS.x*0.7f, vecLS.y*0.7f, vecLS.z);

                // Positions 1 to 6 can accept or refuse; both buttons carry the applicant's id.
                if (m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition < 7 &&
                    m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition != 0) //门主、长老和护法等职位
                {
                    lookInfoPage.transform.FindChild("refuseButton").GetComponent<UIGameButtonMessage>().index =
                        curInfo.memberId;
                    lookInfoPage.transform.FindChild("okButton").GetComponent<UIGameButtonMessage>().index =
                        curInfo.memberId;
                    lookInfoPage.transform.FindChild("refuseButton").gameObject.SetActive(true);
                    lookInfoPage.transform.FindChild("okButton").gameObject.SetActive(true);
                }
                else
                {
                    lookInfoPage.transform.FindChild("refuseButton").gameObject.SetActive(false);
                    lookInfoPage.transform.FindChild("okButton").gameObject.SetActive(false);
                }
                lookInfoPage.SetActive(true);
            }

            // Rows past the current count are hidden, and with no applicants every row is hidden.
            if (dataNum > 0)
            {
                for (int i = dataNum; i < ApplyInfoList.Count; i++)
                {
                    ApplyInfoList[i].SetActive(false);
                }
            }
            else
            {
                foreach (GameObject item in ApplyInfoList)
                {
                    item.SetActive(false);
                }
            }
        }
    }

    /// <summary>获取玩家的头像</summary>
    private string GetRoleHeadName(int job)
    {
        // Maps careers 1 to 4 to their head sprite names; any other value gives an empty name.
        string headName = string.Empty;
        switch (job)
        {
            case 1:
                headName = "head1001";
                break;
            case 2:
                headName = "head2001";
                break;
            case 3:
                headName = "head3001";
                break;
            case 4:
                headName = "head4001";
                break;
        }

        return headName;
    }

    private void refuseApplyHandle(int applyId)
    {
        // Sends the applicant id; refuseApplyReturn removes the applicant once the server
        // confirms.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 45, 9);
        m_GameSocket.m_SendCache.WriteInt(applyId);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }


    public void refuseApplyReturn()
    {
        if (m_ApplyInSchoolView == null)
        {
            return;
        }

        // Drops the refused applicant from the cached list through reduceOneApply; replies for
        // applicants not in the cache are ignored.
        if (m_GameSocket.m_SchoolMessage.m_ApplyList != null && m_GameSocket.m_SchoolMessage.m_ApplyList.ApplysList != null)
        {
            SchoolMemberList.MemberInfo info =
                m_GameSocket.m_SchoolMessage.m_ApplyList.ApplysList.Find(
                    item => item.memberId == m_GameSocket.m_SchoolMessage.m_RefuseApplyInfo.refuseId);
            if (info != null)
            {
                reduceOneApply(info);
            }
        }
    }

    private void okApplyHandle(int applyId)
    {
        // Sends the applicant id to accept; the reply, handled by okApplyReturn, carries the new
        // member's full record.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 45, 8);
        m_GameSocket.m_SendCache.WriteInt(applyId);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void okApplyReturn()
    {
        if (m_ApplyInSchoolView == null)
        {
            return;
        }

        // An accepted applicant is copied into the cached member list unless already there, with
        // the member count raised and the member rows rebuilt, and is then removed from the
        // applicant list.
        SchoolMemberList.MemberInfo curApply = m_GameSocket.m_SchoolMessage.m_OkApplyInfo.okApplyInfo;
        if (curApply != null && m_GameSocket.m_SchoolMessage.m_ApplyList != null && m_GameSocket.m_SchoolMessage.m_ApplyList.ApplysList != null)
        {
            SchoolMemberList.MemberInfo info =
                m_GameSocket.m_SchoolMessage.m_ApplyList.ApplysList.Find(item => item.memberId == curApply.memberId);
            if (info != null)
            {
                SchoolMemberList.MemberInfo curMember =
                    m_GameSocket.m_SchoolMessage.m_MemberList.MembersList.Find(item => item.memberId == curApply.memberId);
                if (curMember == null)
                {
                    curMember = new SchoolMemberList.MemberInfo();
                    curMember.memberId = curApply.memberId;
                    curMember.memberName = curApply.memberName;
                    curMember.position = curApply.position;
                    curMember.positionName = curApply.positionName;
                    curMember.lv = curApply.lv;
                    curMember.career = curApply.career;
                    curMember.power = curApply.power;
                    curMember.lastTime = curApply.lastTime;

                    m_GameSocket.m_SchoolMessage.m_MemberList.MembersList.Add(curMember);
                    m_GameSocket.m_SchoolMessage.m_MemberList.m_numLenght++;
                    updateSchoolMember();
                }
                reduceOneApply(info);
            }
        }
    }

    private void reduceOneApply(SchoolMemberList.MemberInfo info)
    {
        // Keeps three counts in step with the removal: the applicant list, its count and the
        // applicant number on the member snapshot. It then redraws the popup and the red tip on
        // the member tab's applicant button.
        m_GameSocket.m_SchoolMessage.m_ApplyList.ApplysList.Remove(info);
        m_GameSocket.m_SchoolMessage.m_ApplyList.m_numLenght--;
        memberList.m_ApplyNum--;
        updateApplySchoolList();
        if (m_GameSocket.m_SchoolMessage.m_ApplyList.m_numLenght > 0)
        {
            m_SchoolMemberView.transform.FindChild("lookAplayButton/tip").gameObject.SetActive(true);
        }
        else
        {
            m_SchoolMemberView.transform.FindChild("lookAplayButton/tip").gameObject.SetActive(false);    
        }
    }

    /// <summary>关闭查看申请者页面  门派申请</summary> 
    private void ApplySchoolPanel_Close_Handle()
    {
        LoadResources.DestoryObject(m_ApplyInSchoolView);
        if (ApplyInfoList != null)
        {
            foreach (GameObject item in ApplyInfoList)
            {
                LoadResources.DestoryObject(item);
            }
            ApplyInfoList.Clear();
        }

        m_ApplyInSchoolView = null;
        MainScript.closeSecondOpenUIView();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }

    //-----------------------------------------Position------------------------------------
    /// <summary>退出门派按钮响应</summary>
    private void EixtSchoolHandle()
    {
        // The master, position 1, cannot leave while anyone else is in the school. A master who is
        // alone, or any other member, is asked to confirm, with questEixtSchool as the callback.
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition == 1 &&
            m_GameSocket.m_SchoolMessage.m_MemberList.m_numLenght > 1)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("您的门派还有其它支持者，若需退出，请先移交掌门");
        }
        else
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("退出门派，将失去所有未使用的\n贡献。同时门派技能暂时失效，\n直到加入新的门派才会恢复。",
                "questEixtSchool", "退出", "取消");
        }
    }

    private void questEixtSchool()
    {
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 10);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>退出门派成功</summary>
    public void ExitSchoolReturn()
    {
        // Only result 0 tears the school view down; other results leave it as it is.
        if (m_GameSocket.m_SchoolMessage.m_EixtSchool.resultCode == 0)
        {
            outShoolHandle();
        }
    }

    /// <summary>退出门派的处理</summary>
    private void outShoolHandle()
    {
        //刷新自己门派相关信息
        currentViewIdx = -1;
        // currentViewIdx has just been reset, so a later has-school view opens its building tab
        // again. The other guild windows are closed or cleared because they belong to the school
        // that was left.
        showNoSchoolView();
        MainScript.GetAnchor.GetComponent<UIGameShopHandle>().BeKickOutSchoolHandle();
        MainScript.GetAnchor.GetComponent<GuildbossHandle>().HideGuildBoss_Event();
        MainScript.GetAnchor.GetComponent<GuildbossHandle>().DeleteAllGuildBossUI();
        MainScript.GetAnchor.GetComponent<GuildbossHandle>().ClearGuildBossStatus();
        MainScript.GetAnchor.GetComponent<GuildWorshipHandle>().CloseWorshipWindow();
        MainScript.GetAnchor.GetComponent<GuildSkillHandle>().CloseGuildSkillWindow();
    }

    /// <summary>选中成员复选框</summary>
    private void SelectMemberHandle(int memberId)
    {
        // The checkbox sprite doubles as the selection state. The not-selected sprite switches to
        // selected and adds the id once; otherwise the sprite switches back and the id is removed.
        if (memberInfoList != null)
        {
            GameObject item = memberInfoList.Find(item1 => item1.transform.name == memberId.ToString());
            if (item != null)
            {
                UISprite sprite = item.transform.FindChild("checkBox/bg").GetComponent<UISprite>();
                bool isSelected = sprite.spriteName == "partner_sl_not" ? true : false;

                if (isSelected)
                {
                    sprite.spriteName = "partner_sl_yes";
                    if (!SlectedMemberList.Contains(memberId))
                    {
                        SlectedMemberList.Add(memberId);
                    }
                }
                else
                {
                    sprite.spriteName = "partner_sl_not";
                    if (SlectedMemberList.Contains(memberId))
                    {
                        SlectedMemberList.Remove(memberId);
                    }
                }
            }
        }
    }

    /// <summary>要求门派成员列表id6</summary>
    private void questMemberList()
    {
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 6);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    private void showSchoolWarHandle()
    {
        
    }

    private void showSchoolPositionHandle()
    {
        // Switches to the positions tab and requests the slot data that SchoolPositionsReturn
        // draws.
        if (currentViewIdx == 3)
        {
            return;
        }

        currentViewIdx = 3;
        showSchoolView(3);
        questSchoolPositions();
        // The show-school-name checkbox is moved off screen to y 1000 while building 1's level is
        // below 4. Otherwise it is put in view and shows the role's isShowSchool flag.
        if (m_GameSocket.m_SchoolMessage.m_MySchoolInfo.buildingLvList[0] < 4)
        {
            m_SchoolPositionView.transform.FindChild("checkBox").localPosition = new Vector3(-12.55912f, 1000, -10f);
        }
        else
        {
            m_SchoolPositionView.transform.FindChild("checkBox").localPosition = new Vector3(-12.55912f, 189.1916f, -10f);
            if (m_GameSocket.m_roleMessage.m_roleInfoNode.isShowSchool == 0)
            {
                m_SchoolPositionView.transform.FindChild("checkBox/bg").GetComponent<UISprite>().spriteName = "partner_sl_not";
            }
            else
            {
                m_SchoolPositionView.transform.FindChild("checkBox/bg").GetComponent<UISprite>().spriteName = "partner_sl_yes";
            }
        }
    }

    //-----------------------------------------Position------------------------------------
    private void questSchoolPositions()
    {
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 14);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void SchoolPositionsReturn()
    {
        // Redraws the positions tab from the cached position details: notice rights, notice text
        // and the six slots.
        if (m_SchoolPositionView != null)
        {
            Transform tempTransform = null;
            SchoolPositionDetail curInfo = m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail;
            if (curInfo != null)
            {
                // Positions 1 to 4 may edit the notice, and while isChangeNoticeCD is set the
                // change button stays disabled, even across redraws. Lower positions get a
                // read-only notice, with the title shown in place of the button.
                if (curInfo.position < 5 && curInfo.position != 0)
                {
                    m_SchoolPositionView.transform.FindChild("handles/changeNoticeButton").gameObject.SetActive(true);
                    m_SchoolPositionView.transform.FindChild("handles/noticeTitle").gameObject.SetActive(false);
                    m_SchoolPositionView.transform.FindChild("handles/Notice_Input").GetComponent<UIInput>().enabled = true;
                    m_SchoolPositionView.transform.FindChild("handles/Notice_Input/Background").gameObject.SetActive(true);

                    if (!isChangeNoticeCD)
                    {
                        m_SchoolPositionView.transform.Find("handles/changeNoticeButton").GetComponent<BoxCollider>().enabled = true;
                        m_SchoolPositionView.transform.Find("handles/changeNoticeButton/bg").GetComponent<UISprite>().spriteName = "btns_01";
                    }
                    else
                    {
                        m_SchoolPositionView.transform.Find("handles/changeNoticeButton").GetComponent<BoxCollider>().enabled = false;
                        m_SchoolPositionView.transform.Find("handles/changeNoticeButton/bg").GetComponent<UISprite>().spriteName = "btns_02";
                    }
                }
                else
                {
                    m_SchoolPositionView.transform.FindChild("handles/changeNoticeButton").gameObject.SetActive(false);
                    m_SchoolPositionView.transform.FindChild("handles/noticeTitle").gameObject.SetActive(true);
                    m_SchoolPositionView.transform.FindChild("handles/Notice_Input").GetComponent<UIInput>().enabled = false;
                    m_SchoolPositionView.transform.FindChild("handles/Notice_Input/Background").gameObject.SetActive(false);
                }

                m_SchoolPositionView.transform.FindChild("handles/Notice_Input/noticeTxt").GetComponent<UILabel>().
                    text = curInfo.notice;

                SchoolMemberList.MemberInfo memInfo = null;
                // Fills slots positions1 to positions6 from PositionList in order. Drawing stops
                // at the first slot without data and returns, leaving later slots as they were.
                for (int i = 1; i < 7; i++)
                {
                    tempTransform = m_SchoolPositionView.transform.FindChild("handles/positions/positions" + i);
                    if (curInfo.PositionList.Count > (i - 1))
                    {
                        memInfo = curInfo.PositionList[i - 1];
                    }
                    else
                    {
                        memInfo = null;
                    }

                    if (tempTransform != null)
                    {
                        if (memInfo == null)
                        {
                            return;
                        }

                        // Rename buttons appear only for the master, position 1, and only when the
                        // school level is at least 3.
                        if (curInfo.schoolLv < 3 || curInfo.position > 1 || curInfo.position == 0)
                        {
                            tempTransform.FindChild("changeName").gameObject.SetActive(false);
                        }
                        else
                        {
                            tempTransform.FindChild("changeName").gameObject.SetActive(true);
                        }

                        // A member id of 0 marks a vacant slot, drawn with the blank head, Lv.0
                        // and the vacancy text.
                        if (memInfo.memberId > 0)
                        {
                            tempTransform.FindChild("icon").GetComponent<UISprite>().spriteName = GetRoleHeadName(memInfo.career);
                            tempTransform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                            tempTransform.FindChild("lv").GetComponent<UILabel>().text = "Lv." + memInfo.lv;
                            tempTransform.FindChild("name").GetComponent<UILabel>().text = memInfo.memberName;
                        }
                        else
                        {
                            tempTransform.FindChild("icon").GetComponent<UISprite>().spriteName = "head_blank";
                            tempTransform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                            tempTransform.FindChild("lv").GetComponent<UILabel>().text = "Lv.0";
                            tempTransform.FindChild("name").GetComponent<UILabel>().text = "暂缺";
                        }

                        tempTransform.FindChild("positionName").GetComponent<UILabel>().text = memInfo.positionName;
                    }
                }
            }
        }
    }

    private void questPositionMember()
    {
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 15);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    private void slectPositionMemberHandle(int idx)
    {
        // Stores the picked member id and asks for confirmation, naming the member and the target
        // slot's current title; nothing is asked if either lookup fails.
        curMember = idx;
        SchoolMemberList.MemberInfo selectMember =
            memberTwoList.positionMemberList.Find(item => item.memberId == idx);
        SchoolMemberList.MemberInfo oldInfo =
            m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.PositionList.Find(item => item.position == curPosition);
        if (selectMember != null && oldInfo != null)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>()
                .ShowChooseTipWindow("是否确定将[" + selectMember.memberName + "]任命为[" + oldInfo.positionName + "]?",
                    "slectPositionMemberTwoHandle", "确定", "取消");
        }
    }

    private void slectPositionMemberTwoHandle()
    {
        // Handing over slot 1 needs a second confirmation, scheduled 0.1 seconds later through
        // Invoke rather than opened directly. Other slots are requested at once.
        if (curPosition == 1)
        {
            Invoke("slectPositionMemberThreeHandle", 0.1f);
        }
        else
        {
            questChangePosition();
        }
    }

    private void slectPositionMemberThreeHandle()
    {
        string str = "任命该玩家为掌门后，您将[ff0000]失去\n一切门派中[-]的权责，是否确定移\n交大任？";
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>()
         .ShowChooseTipWindow(str, "questChangePosition", "确定", "取消");
    }

    private void questChangePosition()
    {
        // Writes the member id as an int, then the slot as a short, both taken from the fields set
        // while the popup was open.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), 45, 16);
        m_GameSocket.m_SendCache.WriteInt(curMember);
        m_GameSocket.m_SendCache.WriteShort((short)curPosition);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void slectPositionMemberRetrun()
    {
        // Applies each change the server reports to the cached slot list. If a change is the
        // player's own, the new position is written into the three cached copies read elsewhere. A
        // member moving between slots empties the old slot and fills the new one: a member going
        // from slot 3 to 2 leaves slot 3 with id 0 and appears in slot 2. The view is then
        // redrawn.
        SetPosition info = m_GameSocket.m_SchoolMessage.m_SetPosition;
        if (info != null)
        {
            short haveChange = info.m_numLenght;
            SchoolMemberList.MemberInfo memInfo = null;
            SchoolMemberList.MemberInfo oldInfo = null;
            for (int i = 0; i < haveChange; i++)
            {
                memInfo = info.positionChangeList[i];
                if (memInfo != null)
                {
                    if (memInfo.memberId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
                    {
                        m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.position = memInfo.position;
                        m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myPosition = memInfo.position;
                        m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition =
                            memInfo.position;
                    }

                    oldInfo =
                        m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.
                            PositionList.Find(item => item.memberId == memInfo.memberId);
                    // The old slot is only emptied when it differs from the new position, so a
                    // repeated assignment to the same slot keeps its data.
                    if (oldInfo != null && oldInfo.position != memInfo.position)
                    {
                        oldInfo.memberId = 0;
                        oldInfo.memberName = string.Empty;
                        oldInfo.lv = 0;
                        oldInfo.career = 0;
                    }

                    oldInfo = m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.PositionList.Find(item => item.position == memInfo.position);
                    if (oldInfo != null)
                    {
                        oldInfo.memberId = memInfo.memberId;
                        oldInfo.memberName = memInfo.memberName;
                        oldInfo.lv = memInfo.lv;
                        oldInfo.career = memInfo.career;
                    }
                }
            }

            SchoolPositionsReturn();
        }
    }

    /// <summary>确定改变门派职位</summary>
    private void okChangePositonNameHandle()
    {
        // Validates like school creation, 2 to 4 CJK characters with no spaces that pass the word
        // filter, but with no fee. Sends the slot as a short followed by the UTF-8 name.
        if (m_ChangePosictionNameView != null)
        {
            string newName = m_ChangePosictionNameView.transform.FindChild("Contents/Change_Input/Label").GetComponent<UILabel>().text;
            if (newName.Length < 2 || newName.Length > 4 || !IsChina(newName) ||
                newName.Contains(" ") || newName.Contains("　"))
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("请输入2-4个汉字");
            }            
			else if (!ConversionState.GetValidWords (newName).Contains (newName)) 
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowPromptWindow ("敏感字啊.不要太粗鲁好吧！");
			}
			else
            {
                short nameLen = (short)System.Text.Encoding.UTF8.GetByteCount(newName);
                // The length adds 2 and GetByteLenght(1, 0) to the name's byte count; a
                // three-character CJK name adds 9 bytes.
                m_GameSocket.m_SendCache.BeginWrite(nameLen + 2 +
                                                    m_GameSocket.GetByteLenght(1, 0), 45, 17);
                m_GameSocket.m_SendCache.WriteShort((short)curPosition);
                m_GameSocket.m_SendCache.WriteString(newName, nameLen);
                m_GameSocket.m_SendCache.EndWrite();
                m_GameSocket.Send();
            }
        }
    }

    public void okChangePositonNameReturn()
    {
        // Updates the cached slot title and the label under positions plus the slot number, then
        // closes the rename popup; the popup stays open if the label is not found.
        ChangePositionName info = m_GameSocket.m_SchoolMessage.m_ChangePositionName;
        if (info != null)
        {
            SchoolMemberList.MemberInfo item =
                        m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.PositionList.Find(
                            item1 => item1.position == info.position); ;
            if (item != null)
            {
                item.positionName = info.positionName;
            }
            Transform tempTransform = m_SchoolPositionView.transform.FindChild("handles/positions/positions" + info.position);
            if (tempTransform != null)
            {
                tempTransform.FindChild("positionName").GetComponent<UILabel>().text = info.positionName;
                closeChangeSchoolNamePane();
            }
        }
    }

    private void changeNoticeHandle()
    {
        if (m_SchoolPositionView != null)
        {
            // The notice is read from the label, not the input, and sent with its UTF-8 byte count
            // plus 14 as the length.
            string newNotice = m_SchoolPositionView.transform.FindChild("handles/Notice_Input/noticeTxt")
                .GetComponent<UILabel>().text;
            short noticeLen = (short)System.Text.Encoding.UTF8.GetByteCount(newNotice);
            m_GameSocket.m_SendCache.BeginWrite(noticeLen + 14, 45, 18);
            m_GameSocket.m_SendCache.WriteString(newNotice, noticeLen);
            m_GameSocket.m_SendCache.EndWrite();
            m_GameSocket.Send();
        }
    }

    public void changeNoticeReturn()
    {
        // Shows the notice text returned by the server, then locks the change button for 3
        // seconds. Any pending reset is cancelled first, so each new reply restarts the full 3
        // seconds.
        if (m_SchoolPositionView != null && m_GameSocket.m_SchoolMessage.m_ChangePositionNotice != null)
        {
            m_SchoolPositionView.transform.FindChild("handles/Notice_Input/noticeTxt")
                .GetComponent<UILabel>().text = m_GameSocket.m_SchoolMessage.m_ChangePositionNotice.notice;

            m_SchoolPositionView.transform.Find("handles/changeNoticeButton").GetComponent<BoxCollider>().enabled = false;
            m_SchoolPositionView.transform.Find("handles/changeNoticeButton/bg").GetComponent<UISprite>().spriteName =
                "btns_02";
            isChangeNoticeCD = true;
            CancelInvoke("resetChangeNoticeCD");
            Invoke("resetChangeNoticeCD", 3f);
        }
    }

    private void resetChangeNoticeCD()
    {
        // The flag is cleared even if the positions view has closed meanwhile, so the next redraw
        // enables the button.
        isChangeNoticeCD = false;
        if (m_SchoolPositionView != null)
        {
            m_SchoolPositionView.transform.Find("handles/changeNoticeButton").GetComponent<BoxCollider>().enabled = true;
            m_SchoolPositionView.transform.Find("handles/changeNoticeButton/bg")
              .GetComponent<UISprite>().spriteName = "btns_01";
        }
    }

    /// <summary>弹劾掌门</summary>
    private void accuseMasterHandle()
    {
        // Body-less request with its own third BeginWrite argument; no reply handler for it
        // appears in ReceiveData.
        m_GameSocket.m_SendCache.BeginWrite(ONE_TIME_NEW, 45, 23);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    private void showSchoolNameHandle()
    {
        if (m_SchoolPositionView != null)
        {
            // Requests the opposite of the current checkbox: 1 when it shows not-selected, 0 when
            // selected. The sprite only changes in showSchoolNameReturn.
            UISprite sprite = m_SchoolPositionView.transform.FindChild("checkBox/bg").GetComponent<UISprite>();
            bool isSelected = sprite.spriteName == "partner_sl_not" ? true : false;
            int idx = isSelected ? 1 : 0;

            m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), 45, 24);
            m_GameSocket.m_SendCache.WriteShort((short)idx);
            m_GameSocket.m_SendCache.EndWrite();
            m_GameSocket.Send();
        }

    }

    public void showSchoolNameReturn()
    {
        if (m_SchoolPositionView != null)
        {
            // The role's isShowSchool flag is updated from the reply even when the positions view
            // is gone; showSchoolPositionHandle reads it next time.
            if (m_GameSocket.m_SchoolMessage.m_ShowSchoolHandle.isShow == 0)
            {
                m_SchoolPositionView.transform.FindChild("checkBox/bg").GetComponent<UISprite>().spriteName = "partner_sl_not";
            }
            else
            {
                m_SchoolPositionView.transform.FindChild("checkBox/bg").GetComponent<UISprite>().spriteName = "partner_sl_yes";
            }
        }

        m_GameSocket.m_roleMessage.m_roleInfoNode.isShowSchool =
            (byte)m_GameSocket.m_SchoolMessage.m_ShowSchoolHandle.isShow;
    }

    /// <summary>更改弟子名称</summary>
    private void changePositionName(int idx)
    {
        // Records the slot for okChangePositonNameHandle, then shows the slot's current title, or
        // the entry from defaultNameArr when the server list is too short. For example, slot 2
        // with an empty list shows the second default name.
        curPosition = idx;
        GameObject schoolObject = GameObject.Find("ChangePositionNamePane(Clone)");
        if (schoolObject == null)
        {
            m_ChangePosictionNameView = LoadResources.GetResourceObject("Windows/School/ChangePositionNamePane",
                MainScript.GetAnchor.transform);
            m_ChangePosictionNameView.transform.localPosition = new Vector3(0, 0, -50.0f);
            MainScript.OpenSecondOpenUIView(m_ChangePosictionNameView);
            if (m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail != null)
            {
                string oldName = string.Empty;
                if (m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.PositionList.Count > idx - 1)
                {
                    oldName = m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.PositionList[idx - 1].positionName;
                }
                else
                {
                    oldName = defaultNameArr[idx - 1];
                }
                m_ChangePosictionNameView.transform.FindChild("Contents/oldName").GetComponent<UILabel>().text = oldName;
            }
        }
    }

    /// <summary>关闭修改门派</summary>
    private void closeChangeSchoolNamePane()
    {
        LoadResources.DestoryObject(m_ChangePosictionNameView);

        m_ChangePosictionNameView = null;
        MainScript.closeSecondOpenUIView();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }

    private void changeSchoolPosition(int idx)
    {
        // Only positions 1 to 4 may appoint. Positions 2 to 4 are limited to slots 5 and above, so
        // position 2 choosing slot 3 is refused while slot 5 is allowed; the master may fill any
        // slot.
        if (m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.position > 0 &&
            m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.position < 5)
        {
            if (idx < 5 && m_GameSocket.m_SchoolMessage.m_SchoolPositionDetail.position > 1)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("您不可任命此职位");
                return;
            }
            
            GameObject setSchoolObject = GameObject.Find("SetPositionPanel(Clone)");
            if (setSchoolObject == null)
            {
                // The slot is recorded only when the popup is created. The candidate list is then
                // requested, and drag paging is hooked to freshPositionMember.
                curPosition = idx;
                m_SetPositionView = LoadResources.GetResourceObject("Windows/School/SetPositionPanel",
                    MainScript.GetAnchor.transform);
                m_SetPositionView.transform.localPosition = new Vector3(0, 0, -50.0f);
                MainScript.OpenSecondOpenUIView(m_SetPositionView);
                questPositionMember();

                if (m_SetPositionView != null)
                {
                    UIDraggablePanel panel = m_SetPositionView.transform.FindChild("positionPanel").GetComponent<UIDraggablePanel>();
                    if (panel != null)
                    {
                        panel.onDragFinished += freshPositionMember;
                    }
                }
            }
        }
        else
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("您不可任命此职位");
            return;
        }
    }

    /// <summary>
    /// Draws the first page of up to 12 candidates from the reply and hides any extra rows left
    /// from an earlier, longer list.
    /// </summary>
    public void updatePositionNameList()
    {
        if (m_SetPositionView == null)
        {
            return;
        }

        if (positionMemberList == null)
        {
            positionMemberList = new List<GameObject>();
        }

        SchoolMemberList.MemberInfo curInfo = null;
        memberTwoList = m_GameSocket.m_SchoolMessage.m_PositionMemberList;
        int i = Math.Min(ONE_TIME_NEW, (int)memberTwoList.m_numLenght);
        PositionMemberInfoObj = Resources.Load("Windows/School/PositionMemberInfo");
        for (int j = 0; j < i; j++)
        {
           InstantiateOnePositionMember(j);
        }

        if (positionMemberList != null)
        {
            for (int j = i; j < positionMemberList.Count; j++)
            {
                positionMemberList[j].SetActive(false);
            }
        }
    }

    private void freshPositionMember()
    {
        // Same paging rule as the other lists, counted in curPositionFreshIdx and reset only by
        // setPositionPaneClose.
        if (memberTwoList != null && curPositionFreshIdx < memberTwoList.m_numLenght)
        {
            curPositionFreshIdx += ONE_TIME_NEW;
            int benginPage = Mathf.Min(curPositionFreshIdx, memberTwoList.m_numLenght);
            if (curPositionFreshIdx - ONE_TIME_NEW < 0)
            {
                return;
            }

            if (PositionMemberInfoObj != null)
            {
                for (int i = curPositionFreshIdx - ONE_TIME_NEW; i < benginPage; i++)
                {
                    InstantiateOnePositionMember(i);
                }
            }
        }
    }

    /// <summary>创建新的一条数据</summary>
    private void InstantiateOnePositionMember(int i)
    {
        // Rows are placed 92 units apart from y 175 and 10 units forward. Each is named and
        // indexed by member id, the value slectPositionMemberHandle looks up in memberTwoList.
        GameObject positionMember = null;
        if (i >= positionMemberList.Count)
        {
            positionMember = UnityEngine.Object.Instantiate(PositionMemberInfoObj) as GameObject;
            positionMember.transform.parent = m_SetPositionView.transform.FindChild("positionPanel");
            positionMember.transform.localPosition = new Vector3(0, 175 - 92f * i, -10f);
            positionMember.transform.localScale = Vector3.one;
            positionMemberList.Add(positionMember);
        }
        else
        {
            positionMember = positionMemberList[i];
        }

        if (positionMember != null)
        {
            positionMember.SetActive(true);
            positionMember.transform.name = memberTwoList.positionMemberList[i].memberId.ToString();
            positionMember.transform.GetComponent<UIGameButtonMessage>().index = memberTwoList.positionMemberList[i].memberId;
            UISprite icon = positionMember.transform.FindChild("Icon").GetComponent<UISprite>();
            icon.spriteName = GetRoleHeadName(memberTwoList.positionMemberList[i].career);
            icon.MakePixelPerfect();
            Vector3 vecLS = icon.transform.localScale;
            icon.transform.localScale = new Vector3(vecLS.x * 0.7f, vecLS.y * 0.7f, vecLS.z);

            // The player's own candidate row is drawn in yellow NGUI colour; other rows use
            // default colours.
            if (memberTwoList.positionMemberList[i].memberId == m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID)
            {
                positionMember.transform.FindChild("name").GetComponent<UILabel>().
                    text = "[ffe600]" + memberTwoList.positionMemberList[i].memberName + "[-]";
                positionMember.transform.FindChild("lv").GetComponent<UILabel>().
                    text = "[ffe600]" + memberTwoList.positionMemberList[i].lv + "[-]";
                positionMember.transform.FindChild("battleValue").GetComponent<UILabel>().
                    text =  "[ffe600]" + memberTwoList.positionMemberList[i].power + "[-]";
            }
            else
            {
                positionMember.transform.FindChild("name").GetComponent<UILabel>().
                                    text = memberTwoList.positionMemberList[i].memberName;
                positionMember.transform.FindChild("lv").GetComponent<UILabel>().
                                    text = memberTwoList.positionMemberList[i].lv + string.Empty;
                positionMember.transform.FindChild("battleValue").GetComponent<UILabel>().
                                   text = memberTwoList.positionMemberList[i].power + string.Empty;
            }
        }
    }

    private void setPositionPaneClose()
    {
        // Destroys the popup and its rows. curPositionFreshIdx is reset only when the row list
        // exists.
        LoadResources.DestoryObject(m_SetPositionView);
        if (positionMemberList != null)
        {
            foreach (GameObject item in positionMemberList)
            {
                LoadResources.DestoryObject(item);
            }
            positionMemberList.Clear();
            curPositionFreshIdx = 0;
        }

        m_SetPositionView = null;
        MainScript.closeSecondOpenUIView();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }

    /// <summary>-----显示门派活动-----</summary>
    private void showSchoolActivityHandle()
    {
        // Shows the activity tab. The enter button is visible for positions 1 to 4, and the
        // activity buttons are built only once per window, since ActivityLeftBtnList stays null
        // until then and is cleared on close.
        if (currentViewIdx == 4)
        {
            return;
        }

        currentViewIdx = 4;
        showSchoolView(4);
        if (m_SchoolActivityView != null)
        {
            if (m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition < 5 &&
            m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition != 0)
            {
                m_SchoolActivityView.transform.FindChild("contents/handlelButton").gameObject.SetActive(true);
            }
            else
            {
                m_SchoolActivityView.transform.FindChild("contents/handlelButton").gameObject.SetActive(false);
            }

            if (ActivityLeftBtnList == null)
            {
                ActivityLeftBtnList = new List<GameObject>();
                initSchoolActivityView();
            }
        }
    }

    private void initSchoolActivityView()
    {
        // The template button is hidden and cloned once per activity template. Each clone is
        // stacked 96 units below the previous one and carries the activity id as its index, and
        // activity type 1 is then selected.
        GameObject activityButton = m_SchoolActivityView.transform.FindChild("btns/schoolBossButton").gameObject;
        activityButton.SetActive(false);
        if (activityButton != null)
        {
            GameObject item = null;
            foreach (BaseSchoolActivityTemplate curInfo in MainScript.GetDataBase.schoolActivity.Values)
            {
                if (curInfo != null)
                {
                    item = UnityEngine.Object.Instantiate(activityButton) as GameObject;
                    item.SetActive(true);
                    item.transform.parent = m_SchoolActivityView.transform.FindChild("btns").transform;
                    item.transform.localPosition = new Vector3(activityButton.transform.localPosition.x,
                        activityButton.transform.localPosition.y - 96 * ActivityLeftBtnList.Count);
                    item.transform.localScale = Vector3.one;
                    item.transform.name = "activityObject" + ActivityLeftBtnList.Count;
                    item.transform.GetComponent<UIGameButtonMessage>().index = curInfo.m_id;
                    item.transform.FindChild("Label").GetComponent<UILabel>().text = curInfo.m_tital;
                    ActivityLeftBtnList.Add(item);
                }
            }
            changeActivityType(1);
        }
    }

    private void showSpecialSchoolActivity(int type)
    {
        changeActivityType(type);
    }

    /// <summary>打开相应的相应活动</summary>
    private void OpenActivity(int type)
    {
        // Type 1 opens the guild boss and type 2 the school lesson; other values do nothing.
        switch (type)
        {
            case 1:
                MainScript.GetAnchor.GetComponent<GuildbossHandle>().SendOpenGuildBoss();
                break;
            case 2:
                MainScript.GetAnchor.GetComponent<SchoolLessonHandle>().SendOpenSchoolLessonHandle();
                break;
        }
    }

    private void changeActivityType(int type)
    {
        // Selecting the current type again does nothing. All buttons get the normal background and
        // the one at position type-1 the highlighted one. The title, the text and the enter
        // button's index then come from the template stored under that type.
        if (activitySelectIdx == type)
        {
            return;
        }

        activitySelectIdx = type;
        if (ActivityLeftBtnList != null)
        {
            foreach (GameObject item in ActivityLeftBtnList)
            {
                item.transform.FindChild("Background").GetComponent<UISlicedSprite>().spriteName = "btnl_02";
            }

            if (ActivityLeftBtnList.Count > type - 1 && type - 1 >= 0)
            {
                ActivityLeftBtnList[type - 1].transform.FindChild("Background").GetComponent<UISlicedSprite>().
                    spriteName =
                    "btnl_01";
            }
        }

        BaseSchoolActivityTemplate info = MainScript.GetDataBase.schoolActivity[type];
        if (info != null)
        {
            m_SchoolActivityView.transform.FindChild("contents/title").GetComponent<UILabel>().text = info.m_tital;
            m_SchoolActivityView.transform.FindChild("contents/contentTxt").GetComponent<UILabel>().text
                = ConversionState.GetTextWithNewLine(info.m_content);
        }

        m_SchoolActivityView.transform.FindChild("contents/handlelButton").GetComponent<UIGameButtonMessage>().index =
            type;
    }

    /// <summary>进入门派活动</summary>
    private void enterSchoolActivity()
    {
        // Only activity 1 leads anywhere; any other selected type leaves the click without effect.
        if (activitySelectIdx <= 0)
        {
            return;
        }

        if (activitySelectIdx == 1) //护法神殿
        {
            MainScript.GetAnchor.GetComponent<GuildbossHandle>().SendOpenGuildBoss();
        }
    }

    /// <summary>关闭门派-menu</summary>
    private void SchoolMain_Close_Event()
    {
        // Full close of the main window: the shared teardown, then asset unload, a forced
        // collection and the close sound.
        SchoolMain_Close_Handle();

        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }

    //关闭成员  二级菜单成员

    private void DestoryHasMemberSchool()
    {
        // Runs only while the row list exists. It destroys each row and every child named
        // SchoolMemberPanel, resets paging, and sets the list to null so showSchoolMemberHandle
        // creates it again.
        if (memberInfoList != null)
        {
            foreach (GameObject item in memberInfoList)
            {
                LoadResources.DestoryObject(item);
            }

            memberInfoList.Clear();
            curFreshIdx = 0;
            memberInfoList = null;
            if (m_SchoolMemberView != null)
            {
                foreach (Transform child in m_SchoolMemberView.transform)
                {
                    if (child.gameObject != null && child.gameObject.name == "SchoolMemberPanel")
                    {
                        LoadResources.DestoryObject(child.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 关闭非门派界面
    /// </summary>
    private void DestoryNoSchool()
    {
        // The no-school counterpart: destroys each school row and every child named
        // OtherSchoolPane, resets paging and sets the list to null so showNoSchoolView creates it
        // again.
        if (this.otherSchoolList != null)
        {
            foreach (GameObject item in otherSchoolList)
            {
                LoadResources.DestoryObject(item);
            }
            otherSchoolList.Clear();
            schoolFreshIdx = 0;
            otherSchoolList = null;
            if (m_noSchoolView != null)
            {            
                foreach (Transform child in m_noSchoolView.transform)
                {
                    if (child.gameObject != null && child.gameObject.name == "OtherSchoolPane")
                    {
                        LoadResources.DestoryObject(child.gameObject);
                    }
                }
            }
        }
    }

    private void SchoolMain_Close_Handle()
    {
        // Stops the cooldown timer before the views it writes to disappear, destroys both row
        // lists and the window, and resets the view fields, the selection, the activity buttons
        // and currentViewIdx, so the next OpenSchoolMainWindow starts from an empty state.
        CancelInvoke("updateBuildingCDData");
        DestoryHasMemberSchool();
        DestoryNoSchool();

        LoadResources.DestoryObject(m_SchoolMainWindow);
        m_SchoolMainWindow = null;
        m_noSchoolView = null;
        if (SlectedMemberList != null)
        {
            SlectedMemberList.Clear();
        }

        if (ActivityLeftBtnList != null)
        {
            ActivityLeftBtnList.Clear();
            ActivityLeftBtnList = null;
            activitySelectIdx = 0;
        }

        m_hasSchoolView = null;
        m_SchoolBuildingView = null;
        m_SchoolMemberView = null;
        m_SchoolPositionView = null;
        currentViewIdx = -1;
    }

    #endregion

    /// <summary>
    /// 接收socket传来的数据
    /// </summary>
    public void ReceiveData(ReceiveState state)
    {
        // Routes each reply state to its handler on the SchoolMainPanelHandle attached to the
        // anchor, which need not be this instance. Both questSchoolPosition and SchoolLookPosition
        // redraw the positions view, the shop-buy reply also refreshes the shop's money, and the
        // guild rename reply goes to RenameHandle.
        switch (state)
        {
            case ReceiveState.SchoolList:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().updateOtherSchools();
                break;
            case ReceiveState.SchoolApplyIn:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().addSchoolReturn();
                break;
            case ReceiveState.SchoolApplyInCancel:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().addSchoolCancelReturn();
                break;
            case ReceiveState.CreateSchool:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().createSchoolReturn();
                break;
            case ReceiveState.questSchoolInfo:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().questMySchoolReturn();
                break;
            case ReceiveState.questSchoolMenberList:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().updateSchoolMember();
                break;
            case ReceiveState.SchoolApplyList:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().updateApplySchoolList();
                break;
            case ReceiveState.SchoolOkApply:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().okApplyReturn();
                break;
            case ReceiveState.SchoolRefuseApply:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().refuseApplyReturn();
                break;
            case ReceiveState.EixtSchool:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().ExitSchoolReturn();
                break;
            case ReceiveState.KickOutSchool:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().kickOutSchoolReturn();
                break;
            case ReceiveState.SucceedIntoSchool:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().succeedInSchoolReturn();
                break;
            case ReceiveState.questSchoolPosition:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().SchoolPositionsReturn();
                break;
            case ReceiveState.BeKickOutSchool:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().BeKickOutSchoolReturn();
                break;
            case ReceiveState.SchoolLookPosition:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().SchoolPositionsReturn();
                break;
            case ReceiveState.PositionMemberList:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().updatePositionNameList();
                break;
            case ReceiveState.SchoolSetPosition:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().slectPositionMemberRetrun();
                break;
            case ReceiveState.ChangePositionName:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().okChangePositonNameReturn();
                break;
            case ReceiveState.ChangePositionNotice:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().changeNoticeReturn();
                break;
            case ReceiveState.DonateMoney:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().donateMoneyReturn();
                break;
            case ReceiveState.UpgradeSchool:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().UpdateBuildingReturn();
                break;
            case ReceiveState.questClearSchoolCD:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().clearBuildingCDRetrun();
                break;
            case ReceiveState.SchoolShopBuy:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().buySchoolShopReturn();
                MainScript.GetAnchor.GetComponent<UIGameShopHandle>().UpdateMoneyInfo();
                break;
            case ReceiveState.ShowSchool:
                MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().showSchoolNameReturn();
                break;
            case ReceiveState.GuildRename:
                MainScript.GetAnchor.GetComponent<RenameHandle>().GuildRenameResponse();
                break;
        }
    }
}
