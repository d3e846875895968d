/*
 * Runs the tutorial overlay, which highlights one named UI object, places an animated hand and a
 * text label beside it, and on press invokes a method by SendMessageUpwards before moving to the
 * next step. Steps come from one of two sources. The first is the database teach table, walked by
 * consecutive ids through ExcuteGuide, UpdateGuideAnsyc and GuidePressHandler. The second is a
 * static table of NoviceGuideNode arrays built by InitData and walked by nIndex through
 * InitGuideNode, UpdateGuide and GuidePressHandler. The overlay is hidden by moving it to y 2000
 * and shown at y 0. CloseView destroys this component, and OnDestroy then destroys the overlay
 * object. The static isInNoviceGuide flag and UITask.canXun are toggled around a guide's lifetime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//辅助类
public class NoviceGuideNode
{
    public int nStep = 0; //步骤
    public int nType = 0;  //类型  0点击下一步  1点击对应的组件
    public int nArg = 0;  //类型为0 时 调用指定方法的参数
    public string strInfo = "点这里"; //显示文字
    public string componentName = string.Empty;  //点击组件的名字
    /// <summary>
    /// GuidePressHandler skips the call only when this is empty. The default text "null" is
    /// therefore sent as a method name, and DontRequireReceiver keeps the send from raising an
    /// error when nothing handles it.
    /// </summary>
    public string strCallFunction = "null";   //点击后  执行的方法名称
    /// <summary>
    /// x and y are filled by UpdateGuide with the target's position in the anchor's local space.
    /// </summary>
    public float x = 0f;
    public float y = 0f;
}

public class UIGameNoviceGuide : MonoBehaviour
{
    /// <summary>
    /// Loaded once by InitView. It is shown at y 0 and hidden at y 2000, and OnDestroy destroys it.
    /// </summary>
    GameObject m_View;   //指引界面

    /// <summary>
    /// Static, so it is shared by every instance. UpdateGuideAnsyc sets it to true, and CloseView
    /// and MoveView set it to false.
    /// </summary>
    public static bool isInNoviceGuide = false;   //  是否在指引

    GameObject m_objHelp;    //小手
    UILabel m_labelInfo;  //显示文字

    /// <summary>
    /// When this array is non-null, GuidePressHandler follows it instead of the teach table. nIndex
    /// is the step within it.
    /// </summary>
    public NoviceGuideNode[] m_NGuideNodes;  //步骤数组
    public int nIndex = 0; //所在位置


    /// <summary>
    /// Current teach-table id. UpdateGuideAnsyc reads it after its first wait, and
    /// GuidePressHandler advances it by one per step.
    /// </summary>
    public int ansycId;
    public DataBase m_DataBase;


    /// <summary>
    /// Built once by InitData. InitGuideNode indexes it directly, so InitData must run first.
    /// </summary>
    public static Dictionary<int, NoviceGuideNode[]> m_DictionaryGuideNodes = null;


    //初始化
    void Awake()
    {
        // Set to false while a guide is active; GuidePressHandler, CloseView and MoveView set it
        // back to true.
        MainScript.GetAnchor.GetComponent<UITask>().canXun = false;

        InitView();
    }

    void Start()
    {
    }

    void Update()
    {

    }
    //初始化
    void InitView()
    {
        // The panel is loaded only when none exists, so MoveView can call this again just to hide
        // the overlay and refresh m_DataBase.
        if (null == m_View)
        {
            m_View = LoadResources.GetResourceObject("Windows/NoviceGuidePanel/NoviceGuidePanel", MainScript.GetAnchor.transform);
        }
        m_View.transform.localPosition = new Vector3(0, 2000, -500);
        m_DataBase = MainScript.GetDataBase;
    }


    public void ExcuteGuide(int id)
    {
        if (!m_DataBase.teach.ContainsKey(id))
        {
            Debug.LogWarning("不存在该指引");
        }
        else
        {
            ansycId = id;
        }
        // The coroutine starts whether or not the id was found; UpdateGuideAnsyc checks the table
        // again and does nothing further for a missing id.
        StartCoroutine(UpdateGuideAnsyc());
    }

    //显示任务指引界面(异步)
    public IEnumerator UpdateGuideAnsyc()
    {
        // Started by string name so that GuidePressHandler can cancel the seven-second auto-close
        // with StopCoroutine by the same name.
        StartCoroutine("DeleteNoviceGuide");
        isInNoviceGuide = true;
        OpenTaskPanel();
        yield return new WaitForSeconds(0.2f);
        MainScript.GetAnchor.GetComponent<UITask>().Npc_CloseBt_Event(0);
        Debug.LogWarning("开始指引！！！");
        // The id is read only after the 0.2 s wait and the NPC window close, so a change to
        // ansycId during that wait is picked up.
        int id = ansycId;

        if (m_DataBase.teach.ContainsKey(id))
        {
            //如果指引类型是遇怪的话 等待
            int type = m_DataBase.teach[id].m_nType;
            // Type 2 guides wait an extra 3 s, but only on their first step.
            if (type == 2 && m_DataBase.teach[id].m_nStep == 1)
            {
                yield return new WaitForSeconds(3f);
            }


            //如果有新功能开放的话  开启那个动画
            int isOpen = m_DataBase.teach[id].m_nOpen;   //如果是0 的话  就不开启任何功能
            // The icon animation is awaited before the arrow is placed. Guides whose info text is
            // exactly 点击装备 skip both it and the menu expansion below.
            if (isOpen != 0 && m_DataBase.teach[id].m_sInfo != "点击装备")
            {
                Debug.LogWarning("有新功能开放   开放的功能为  ： " + isOpen);
                yield return StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOpenIcon(isOpen));
            }

            //展开菜单栏
            if (m_DataBase.teach[id].m_nType == 1 && m_DataBase.teach[id].m_sInfo != "点击装备")
            {
                Debug.LogWarning("如果指引功能，切功能界面没有展开的时候  先展开界面");
                // Expands the menu only when it is collapsed, then waits 0.4 s before the target
                // is looked up.
                if (!MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_isShowMenu)
                {
                    MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_PanelBt_Event();
                    yield return new WaitForSeconds(0.4f);
                }

            }


            //如果等待时间不为0的话
            if (float.Parse(m_DataBase.teach[id].m_nTime) != 0)
            {
                Debug.LogWarning("精练   等待   id  ： " + id);
                m_View.transform.localPosition = new Vector3(0, 2000f, -500);
                yield return new WaitForSeconds(float.Parse(m_DataBase.teach[id].m_nTime));
            }

            Debug.LogWarning("组件名称为  ： " + m_DataBase.teach[id].m_sComponent);
            // The target is looked up only after all the waits above, so objects that appear
            // during those waits can still be found.
            GameObject obj = GameObject.Find(m_DataBase.teach[id].m_sComponent);
            Vector3 vpos;
            if (null != obj)
            {

                //Main_Quest0 存在 表名有新任务出现 要滚动UIDraggablePanel
                if (obj.name == "MainPanel_Quest0")
                {
                    GameObject dragPanel = GameObject.Find("MainPanelQuestListpanel");
                    if (!dragPanel) {
                        Debug.LogError("can not find the dragPanel!");
                        yield break;
                    }
                    UIDraggablePanel UIDrag = dragPanel.GetComponent<UIDraggablePanel>();
                    if (UIDrag == null)
                    {
                        Debug.LogError("can not get the draggablePanel component!");
                        yield break;
                    }
                    // Scrolls the quest list so that its local y becomes 6.2. For example, a panel
                    // at y 2 is moved by 4.2.
                    UIDrag.MoveRelative(new Vector3(0f, 6.2f - dragPanel.transform.localPosition.y, 0f));
                }
            }
            else
            {
                vpos = Vector3.zero;
                Debug.LogWarning("没有找到对应组件");
                CloseView();
                yield break;
            }


            // Blocks until the target lies inside the on-screen bounds checked by CheckComponent.
            yield return StartCoroutine(CheckComponent(obj));

            m_View.transform.localPosition = new Vector3(0, 0f, -500);

            // Converts the target into the anchor's local space, which is the space used by the
            // highlight rect and the arrow.
            vpos = MainScript.GetAnchor.transform.InverseTransformPoint(obj.transform.position);

            GameObject objRect = m_View.transform.FindChild("NoviceGuidePanel_rect").gameObject;
            objRect.transform.localPosition = new Vector3(vpos.x, vpos.y, -5);
            // Targets scaled above 1 size the highlight by their own scale. Otherwise the
            // BoxCollider size is used, so such targets must carry a BoxCollider.
            if (obj.transform.localScale.x > 1f)
            {
                objRect.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, 0);
            }
            else
            {
                objRect.transform.localScale = new Vector3(obj.GetComponent<BoxCollider>().size.x, obj.GetComponent<BoxCollider>().size.y, 0);
            }

            //小手的位置
            if (null == m_objHelp)
            {
                m_objHelp = m_View.transform.FindChild("NoviceGuidePanel_arrow/NoviceGuidePanel_help").gameObject;
            }

            if (null == m_labelInfo)
            {
                m_labelInfo = m_View.transform.FindChild("NoviceGuidePanel_arrow/NoviceGuidePanel_label").GetComponent<UILabel>();
            }
            Debug.Log("按钮文字为 : " + m_DataBase.teach[id].m_sInfo);
            m_labelInfo.text = m_DataBase.teach[id].m_sInfo;

            // A target on the left half gets the hand on its right side, facing it; the else
            // branch mirrors this. For example, a rect at x −200 with width 100 tweens the hand
            // from −200+125+50 = −25 to 5.
            if (vpos.x < 0)
            {
                //文字的位置
                m_labelInfo.transform.localPosition = new Vector3(15f, 0f, -10);
                //小手的位置
                m_objHelp.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                //小手位置的动画
                TweenPosition HelpPosition = m_objHelp.transform.parent.GetComponent<TweenPosition>();
                HelpPosition.from = new Vector3(objRect.transform.localPosition.x + 125 + objRect.transform.localScale.x / 2, objRect.transform.localPosition.y, 0f);
                HelpPosition.to = new Vector3(objRect.transform.localPosition.x + 125 + objRect.transform.localScale.x / 2 + 30f, objRect.transform.localPosition.y, 0f);


            }
            else
            {
                //文字的位置
                m_labelInfo.transform.localPosition = new Vector3(-15f, 0f, -10);
                //小手的位置
                m_objHelp.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                //小手位置的动画
                TweenPosition HelpPosition = m_objHelp.transform.parent.GetComponent<TweenPosition>();
                // Mirrored case: a rect at x 200 with width 100 tweens the hand from 200−125−50 =
                // 25 to −5, rotated 180° about y.
                HelpPosition.from = new Vector3(objRect.transform.localPosition.x - 125 - objRect.transform.localScale.x / 2, objRect.transform.localPosition.y, 0f);
                HelpPosition.to = new Vector3(objRect.transform.localPosition.x - 125 - objRect.transform.localScale.x / 2 - 30f, objRect.transform.localPosition.y, 0f);
            }

        }



    }

    //异步方法检查指引的图片看是否已经可见以出现
    IEnumerator CheckComponent(GameObject obj)
    {
        // The bounds assume UI world coordinates centred on the origin. The recursive call is
        // awaited, so the caller resumes only once the target is inside the bounds.
        Vector3 pos = obj.transform.position;

        if (pos.x < 1.5 && pos.x > -1.5 && pos.y > -1.5 && pos.y < 1.5)
        {
            yield break;
        }

        // Polls every 0.2 s with no retry limit for as long as obj stays outside the bounds; each
        // retry nests one more awaited coroutine.
        Debug.LogWarning("组件不在屏幕中！！！！");
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(CheckComponent(obj));


    }

    //一个特级的任务（物品指引），如果主界面没有展开，先展开主界面
    public void OpenTaskPanel()
    {
        // Does nothing when bIsTask is already true.
        if (!MainScript.GetAnchor.GetComponent<UITask>().bIsTask)
        {
            MainScript.GetAnchor.GetComponent<UITask>().MainPanel_TaskHide();
        }
    }


    /// <summary>
    /// Counterpart of UpdateGuideAnsyc for the static node arrays. It has a single 0.25 s wait,
    /// applies no teach-table waits or menu handling, and stores the target position in the node.
    /// </summary>
    public IEnumerator UpdateGuide()
    {

        OpenTaskPanel();
        Debug.LogWarning("开始指引！！");

        Debug.LogWarning("显示  ：  " + m_NGuideNodes[nIndex].strInfo);

        yield return new WaitForSeconds(0.25f);
        // m_NGuideNodes must be set and nIndex must be within it before this runs.
        NoviceGuideNode node = m_NGuideNodes[nIndex];
        if (node.componentName != null)
        {
            GameObject obj = GameObject.Find(node.componentName);
            Vector3 vpos;
            if (null != obj)
            {
                //Main_Quest0 存在 表名有新任务出现 要滚动UIDraggablePanel
                if (node.componentName == "MainPanel_Quest0")
                {
                    GameObject dragPanel = GameObject.Find("MainPanelQuestListpanel");
                    if (!dragPanel) {
                        Debug.LogError("can not find the dragPanel!");
                        yield break;
                    }
                    UIDraggablePanel UIDrag = dragPanel.GetComponent<UIDraggablePanel>();
                    if (UIDrag == null)
                    {
                        Debug.LogError("can not get the draggablePanel component!");
                        yield break;
                    }
                    UIDrag.MoveRelative(new Vector3(0f, 6.2f - dragPanel.transform.localPosition.y, 0f));
                }
                vpos = MainScript.GetAnchor.transform.InverseTransformPoint(obj.transform.position);

            }
            else
            {
                vpos = Vector3.zero;
                Debug.LogWarning("没有找到对应组件");
                CloseView();
                yield break;
            }

            node.x = vpos.x;
            node.y = vpos.y;

            m_View.transform.localPosition = new Vector3(0, 0f, -500);
            GameObject objRect = m_View.transform.FindChild("NoviceGuidePanel_rect").gameObject;


            objRect.transform.localPosition = new Vector3(node.x, node.y, -5);

            if (obj.transform.localScale.x > 1f)
            {
                // Unlike the teach-table path, targets scaled above 1 get a fixed 100×100
                // highlight.
                objRect.transform.localScale = new Vector3(100, 100, 0);
            }
            else
            {
                objRect.transform.localScale = new Vector3(obj.GetComponent<BoxCollider>().size.x, obj.GetComponent<BoxCollider>().size.y, 0);
            }

            //小手的位置
            if (null == m_objHelp)
            {
                m_objHelp = m_View.transform.FindChild("NoviceGuidePanel_arrow/NoviceGuidePanel_help").gameObject;
            }

            if (null == m_labelInfo)
            {
                m_labelInfo = m_View.transform.FindChild("NoviceGuidePanel_arrow/NoviceGuidePanel_label").GetComponent<UILabel>();
            }
            // Same left/right placement as in UpdateGuideAnsyc, but based on the stored node.x.
            if (node.x < 0)
            {
                //文字的位置
                m_labelInfo.transform.localPosition = new Vector3(15f, 0f, -10);
                //小手的位置
                m_objHelp.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                //小手位置的动画
                TweenPosition HelpPosition = m_objHelp.transform.parent.GetComponent<TweenPosition>();
                HelpPosition.from = new Vector3(objRect.transform.localPosition.x + 125 + objRect.transform.localScale.x / 2, objRect.transform.localPosition.y, 0f);
                HelpPosition.to = new Vector3(objRect.transform.localPosition.x + 125 + objRect.transform.localScale.x / 2 + 30f, objRect.transform.localPosition.y, 0f);

            }
            else
            {
                //文字的位置
                m_labelInfo.transform.localPosition = new Vector3(-15f, 0f, -10);
                //小手的位置
                m_objHelp.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                //小手位置的动画
                TweenPosition HelpPosition = m_objHelp.transform.parent.GetComponent<TweenPosition>();
                HelpPosition.from = new Vector3(objRect.transform.localPosition.x - 125 - objRect.transform.localScale.x / 2, objRect.transform.localPosition.y, 0f);
                HelpPosition.to = new Vector3(objRect.transform.localPosition.x - 125 - objRect.transform.localScale.x / 2 - 30f, objRect.transform.localPosition.y, 0f);
            }


            m_labelInfo.text = node.strInfo;

        }
    }

    void GuidePressHandler()
    {
        MainScript.GetAnchor.GetComponent<UITask>().canXun = true;
        Debug.Log("点击了指引的按钮");
        // The overlay is hidden and the auto-close timer is stopped before the step's method runs,
        // so that method can open or close other UI without the overlay on top.
        m_View.transform.localPosition = new Vector3(0, 2000, -500);
        StopCoroutine("DeleteNoviceGuide");
        if (null != m_NGuideNodes)
        {
            NoviceGuideNode node = m_NGuideNodes[nIndex];
            if (node.strCallFunction != string.Empty)
            {
                //执行其他类的方法(Call Function)
                SendMessageUpwards(node.strCallFunction, node.nArg, SendMessageOptions.DontRequireReceiver);
                Debug.LogWarning("发送的方法名为  ： " + node.strCallFunction + "  参数为  ： " + node.nArg);
            }
            // After the last node, for example index 0 of a single-node array, nIndex becomes 1,
            // which equals Length and closes the guide.
            nIndex++;
            if (nIndex >= m_NGuideNodes.Length)
            {
                CloseView();
            }
            else
            {
                StartCoroutine(UpdateGuide());
            }

        }
        else if (m_DataBase.teach.ContainsKey(ansycId))
        {
            // The literal "void" marks a method with no argument; any other value must parse as an
            // int, or int.Parse throws.
            if (m_DataBase.teach[ansycId].m_sParameter != "void")
            {
                SendMessageUpwards(m_DataBase.teach[ansycId].m_sMethod, int.Parse(m_DataBase.teach[ansycId].m_sParameter), SendMessageOptions.DontRequireReceiver);
                Debug.LogWarning("发送的方法名为  ： " + m_DataBase.teach[ansycId].m_sMethod + "  参数为  ： " + int.Parse(m_DataBase.teach[ansycId].m_sParameter));
            }
            else
            {
                SendMessageUpwards(m_DataBase.teach[ansycId].m_sMethod, SendMessageOptions.DontRequireReceiver);
                Debug.LogWarning("发送的方法名为  ： " + m_DataBase.teach[ansycId].m_sMethod + "  没有参数 ！");
            }

            Debug.LogWarning("发送的方法名为  ： " + m_DataBase.teach[ansycId].m_sMethod);
            // A guide ends when the next id is missing or starts again at step 1, which begins a
            // different guide. For example, after 102701 the guide continues to 102702 only if it
            // exists with a step other than 1.
            if (!m_DataBase.teach.ContainsKey(ansycId + 1) || m_DataBase.teach[ansycId + 1].m_nStep == 1)
            {
                Debug.LogWarning("指引结束");
                CloseView();
            }
            else
            {
                ansycId = ansycId + 1;
                Debug.LogWarning("开始指引  当前步数为 : " + m_DataBase.teach[ansycId].m_nStep);
                StartCoroutine(UpdateGuideAnsyc());
            }
        }
        else
        {
            Debug.LogWarning("新手指引id不正确  id为  ： " + ansycId);
        }

    }

    //两个特殊指引点击伙伴的回调方法
    void Click_Partner_Event(int count)
    {
        MainScript.GetAnchor.transform.FindChild("BattlePanel(Clone)").GetComponent<UIBattleHandle>().Click_Partner(count);
    }


    //7秒后关闭指引
    IEnumerator DeleteNoviceGuide()
    {
        yield return new WaitForSeconds(7);
        CloseView();
    }

    public void CloseView()
    {
        // Requires at least one task in taskList.
        TaskManageNode t = MainScript.m_GameSocket.taskCon.taskList[0];
        int nId = t.nid;
        GameObject view = MainScript.GetAnchor.GetComponent<UITask>().m_NpcWindow;
        if (view != null)
            if (nId == 100001 || nId == 100002 || nId == 100003 || nId == 100004)
            {
                MainScript.GetAnchor.GetComponent<UITask>().m_NpcWindow.transform.FindChild("NpcQuestTemplate/TaskBt").GetComponent<BoxCollider>().enabled = true;
            }

        isInNoviceGuide = false;
        MainScript.GetAnchor.GetComponent<UITask>().canXun = true;
        // Destroys only this component. OnDestroy then destroys the overlay object, so no separate
        // cleanup call is needed.
        Destroy(this);
    }

    /// <summary>
    /// Resets the same flags as CloseView but keeps the component and overlay, and only hides the
    /// overlay.
    /// </summary>
    public void MoveView()
    {
        isInNoviceGuide = false;
        MainScript.GetAnchor.GetComponent<UITask>().canXun = true;
        InitView();
    }

    void OnDestroy()
    {
        Debug.Log("OnDestroy 新手指引");
        if (null != m_View)
        {
            Destroy(m_View);
            m_View = null;
        }
    }

    //初始化页面数据
    public static void InitData()
    {
        // The null check makes repeated calls do nothing; without it, the second call would throw
        // on the duplicate keys in Add.
        if (null == m_DictionaryGuideNodes)
        {
            m_DictionaryGuideNodes = new Dictionary<int, NoviceGuideNode[]>();

            //初始化
            NoviceGuideNode[] nodes = new NoviceGuideNode[1];
            NoviceGuideNode node = new NoviceGuideNode();
            node.nType = 0;
            node.strInfo = "点击自动寻路";
            node.componentName = "MainPanel_Quest0";
            node.strCallFunction = "Quest_OperateBt_Evetn";
            node.nArg = 1;
            nodes[0] = node;

            //添加到字典
            m_DictionaryGuideNodes.Add(0, nodes);

            //初始化
            nodes = new NoviceGuideNode[1];
            node = new NoviceGuideNode();
            node.nType = 0;
            node.strInfo = "点击完成";
            node.componentName = "NpcQuestTemplate/TaskBt";
            node.strCallFunction = "Npc_QuestBt_Event";
            node.nArg = 0;
            nodes[0] = node;

            //添加到字典
            m_DictionaryGuideNodes.Add(1, nodes);

            //初始化
            nodes = new NoviceGuideNode[1];
            node = new NoviceGuideNode();
            node.nType = 0;
            node.strInfo = "点击接取";
            node.componentName = "NpcQuestTemplate/TaskBt";
            node.strCallFunction = "Npc_QuestBt_Event";
            node.nArg = 0;
            nodes[0] = node;

            //添加到字典
            m_DictionaryGuideNodes.Add(2, nodes);

            nodes = new NoviceGuideNode[1];
            node = new NoviceGuideNode();
            node.nType = 0;
            node.strInfo = "点击伙伴";
            node.componentName = "BattlePanel(Clone)/B_MiddleRight/Parnter/PartnerItem0/PartnerPartner0";
            node.strCallFunction = "Click_Partner_Event";
            node.nArg = 0;
            nodes[0] = node;

            //添加到字典
            m_DictionaryGuideNodes.Add(3, nodes);

            nodes = new NoviceGuideNode[1];
            node = new NoviceGuideNode();
            node.nType = 0;
            node.strInfo = "召请大侠相助";
            node.componentName = "BattlePanel(Clone)/B_MiddleRight/Parnter/PartnerItem0/PartnerPartner0";
            node.strCallFunction = "Click_Partner_Event";
            node.nArg = 0;
            nodes[0] = node;

            //添加到字典
            m_DictionaryGuideNodes.Add(4, nodes);

            nodes = new NoviceGuideNode[1];
            node = new NoviceGuideNode();
            node.nType = 0;
            node.strInfo = "召请伙伴战斗";
            node.componentName = "BattlePanel(Clone)/B_MiddleRight/Parnter/PartnerItem0/PartnerPartner0";
            node.strCallFunction = "Click_Partner_Event";
            node.nArg = 0;
            nodes[0] = node;

            //添加到字典
            m_DictionaryGuideNodes.Add(5, nodes);
        }

    }

    /// <summary>
    /// The parameter shadows the field of the same name. It selects the dictionary key, while the
    /// field nIndex keeps its current value as the step index.
    /// </summary>
    public void InitGuideNode(int nIndex)
    {
        if (m_DictionaryGuideNodes.ContainsKey(nIndex))
        {
            m_NGuideNodes = m_DictionaryGuideNodes[nIndex];
        }
        else
        {
            Debug.LogError(" Error  QuestIndex" + nIndex);
        }

        // UpdateGuide starts even when the key is missing, in which case m_NGuideNodes keeps its
        // previous array.
        StartCoroutine(UpdateGuide());
    }


    //添加指引的条件
    public bool CheckCondition(int teachID)
    {
        // Only id 102701 has a condition, which depends on IsNeedGuide; every other id returns
        // true.
        switch (teachID)
        {
            case 102701:
                    if (MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().IsNeedGuide())  
                    {
                        return true;
                    }
                    return false;
            default:
                    return true;
        }
    }
}
