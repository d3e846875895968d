/*
 * Runs the move ("招式") window: it asks the server for the player's move data, draws up to five
 * move trees and a move bar from the reply, and lets the player learn, equip, unequip, upgrade and
 * drag moves. Each request is written to m_GameSocket.m_SendCache under command 21 with its own
 * subcommand, and ReceiveData routes each reply by subCmd to the matching response handler. The
 * handlers change the shared MoveListNode in m_GameSocket.m_moveMessage in place, then redraw with
 * SetCurrentTree, setSkillBar and SetRightPanel. m_currentTreeIndex and m_currentMoveIndex pick
 * which tree and slot those redraws and the buttons act on. The node fields filled by GetAllChild
 * must be set, which ReturnSkillWindow does, before any drawing handler runs. Most panels are
 * hidden by moving them to y = 2000 or x = 20000 and shown again by moving them back to the
 * origin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

/// <summary>
/// A MonoBehaviour that holds the window's node references, the selected tree and slot, and the
/// drag state between the UI callbacks and the server replies.
/// </summary>
public class UIGameMoveHandle : MonoBehaviour
{
    
    /// <summary>
    /// 套招等级上限
    /// </summary>
    private const int MAX_LEVEL = 10;
    /// <summary>
    /// Both references are copied from MainScript in Start and are used by almost every method, so
    /// Start must run before any handler.
    /// </summary>
    private GameSocket m_GameSocket;
    private DataBase m_DataBase;

    //人物职业
    private int roleProfession;

    /// <summary>
    /// Filled on first use by GetSkillAtlas and reused afterwards.
    /// </summary>
    protected UIAtlas m_skillAtlas;

    //记录掌控界面节点
    private GameObject Button;
    /// <summary>
    /// These window nodes stay null until GetAllChild runs in ReturnSkillWindow; the drawing
    /// methods dereference them without checks.
    /// </summary>
    private GameObject CoverSkill;
    private GameObject CurrentSkill;
    private GameObject Select;
    private GameObject SkillOrder;
    private GameObject Understand;
    private GameObject Upgrade;
    private GameObject LearnTip;

    /// <summary>
    /// 主渔界面 招式按钮闪光提示特效
    /// </summary>
    public GameObject newskill = null;

    /// <summary>
    /// 领悟特效
    /// </summary>
	private GameObject m_LearnEffect = null;

    /// <summary>
    /// 圆满特效
    /// </summary>
	private GameObject m_FinalEffect = null;

    /// <summary>
    /// 招式提示面板
    /// </summary>
    private GameObject m_TipPanel = null;

	/// <summary>
	/// 解锁新的套招 的共享面板
	/// </summary>
	private GameObject m_NewSkillTipPanel = null;

	/// <summary>
	/// 解锁新的套招 的确认面板
	/// </summary>
	public GameObject m_SkillPromptPanel = null;

	/// <summary>
	/// Created and destroyed inside New_Skill_Bar_Event; it is non-null only during that
	/// coroutine's two-second wait.
	/// </summary>
	private GameObject m_NewSkillBarPanel = null;

    /// <summary>
    /// 招式窗口
    /// </summary>
	public GameObject m_MoveWindow = null;

	/// <summary>
	/// Root of the instantiated window, found by its "(Clone)" name. GetGameObject looks it up
	/// again if it is still null.
	/// </summary>
	private Transform m_MyTransform = null;

	/// <summary>
	/// 套招最大的
	/// </summary>
    private int m_maxTreeLen;

    /// <summary>
    /// 当前技能树    上图标显示节点
    /// </summary>
	private GameObject m_currentTree = null;

    /// <summary>
    /// 当前升级节点
    /// </summary>
	private GameObject m_currentUp = null;

    /// <summary>
    /// 当前100行  
    /// </summary>
	private GameObject m_currentEquip = null;

    /// <summary>
    /// 记录鼠标按下
    /// </summary>
	private bool mIsPress = false;

    /// <summary>
    /// 记录招式的当前index
    /// </summary>
	private int m_currentMoveIndex = 1;

    /// <summary>
    /// 记录当前处于哪棵套招上
    /// </summary>
	private int m_currentTreeIndex = 1;

	/// <summary>
	/// 拖放招式的遮罩
	/// </summary>
	public UISprite dragSkillIcon = null;

	/// <summary>
	/// Drag state. "Skill" marks a tree icon and "Lock" marks a bar slot. SkillDrag_Event sets
	/// these on press and clears them after release.
	/// </summary>
	public string sSrcTag = string.Empty;
	public string sTargetTag = string.Empty;

	/// <summary>
	/// Collider names of the press and release targets; when the two are equal the drop does
	/// nothing.
	/// </summary>
	public string sSrcName = string.Empty;
	public string sTargetName = string.Empty;

	/// <summary>
	/// 图标移动UI条目所对应的招式id
	/// </summary>
	public int pressMoveId = -1;

	public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameMoveHandle));

    /// <summary>
    /// m_MyTransform may still be null here if the window has not been opened yet. GetGameObject
    /// retries the lookup later.
    /// </summary>
    private void Start()
    {
        this.m_GameSocket = MainScript.m_GameSocket;
        this.m_DataBase = MainScript.GetDataBase;
        this.roleProfession = m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession;
        m_MyTransform = MainScript.GetAnchor.transform.FindChild("SkillPanelNew(Clone)");
    }

    /// <summary>
    /// 处理拖动招式图标的效果
    /// </summary>
    private void Update()
    {
        // While the left button is held during a drag, the drag icon follows the cursor. The
        // screen position is turned into world space with the camera that renders this object's
        // layer.
        if (Input.GetMouseButton(0) && mIsPress && dragSkillIcon != null)
        {
            Vector3 mousePos = Input.mousePosition;
			mousePos  = NGUITools.FindCameraForLayer(this.gameObject.layer).ScreenToWorldPoint(mousePos);
			dragSkillIcon.transform.position = mousePos;
        }

        // Once SkillDrag_Event has cleared mIsPress on release, the leftover drag icon is
        // destroyed on the frame the button goes up.
        if (Input.GetMouseButtonUp(0) && !mIsPress && dragSkillIcon != null)
        {
			Destroy(dragSkillIcon.gameObject);
			this.dragSkillIcon = null;
        }
    }

    /// <summary>
    /// 获取界面节点
    /// </summary>
    /// <param name="childName"></param>
    /// <returns></returns>
	private GameObject GetGameObject(string childName){
		// The window root is looked up lazily because this component can be asked for nodes before
		// the window exists.
		if(m_MyTransform == null)
		{
			m_MyTransform = MainScript.GetAnchor.transform.FindChild("SkillPanelNew(Clone)");
		}
		// Returns null only when the window is not instantiated. The child path itself must exist,
		// because the result of FindChild is dereferenced directly.
		if(m_MyTransform == null)
		{
			return null;
		}
		return m_MyTransform.FindChild(childName).gameObject;
	}

    /// <summary>
    /// Loads the atlas prefab once and caches its UIAtlas component for every icon this class
    /// draws.
    /// </summary>
    public UIAtlas GetSkillAtlas()
    {
        if (null == m_skillAtlas)
        {
             m_skillAtlas = (Resources.Load("UI/skillicon/SkillIconAtlas_New", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();          
        }
        return m_skillAtlas;
    }

    /// <summary>
    /// 存储所有节点
    /// </summary>
    private void GetAllChild()
    {
        // Paths may be nested, as with "Understand/LearnTip". Each call goes through
        // GetGameObject, so an absent window leaves every field null.
        this.Button = this.GetGameObject("Button");
        this.CoverSkill = this.GetGameObject("CoverSkill");
        this.CurrentSkill = this.GetGameObject("CurrentSkill");
        this.Select = this.GetGameObject("Select");
        this.SkillOrder = this.GetGameObject("SkillOrder");
        this.Understand = this.GetGameObject("Understand");
        this.Upgrade = this.GetGameObject("Upgrade");
        this.LearnTip = this.GetGameObject("Understand/LearnTip");
    }

    /// <summary>
    /// 点击技能按钮，打开技能窗口
    /// </summary>
    ///
    public void OpenSkillWindow(int index)
    {
        log.Debug("点击了招式按钮");

        // The window prefab is instantiated once and reused until a close handler destroys it.
        if (null == m_MoveWindow)
        {
			m_MoveWindow = LoadResources.GetResourceObject("Windows/SkillPanel/SkillPanelNew", MainScript.GetAnchor.transform);
        }
		// The window is put back at the origin because hidden parts of the UI are kept off-screen
		// by offset rather than deactivated.
		m_MoveWindow.transform.localPosition = new Vector3(0, 0, 0);
		MainScript.SetCurOpenUI(m_MoveWindow);

        //发送获取信息的协议
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 21, 2);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");

    }

    /// <summary>
    /// 在接受招式信息后绘制窗口
    /// </summary>
    public void ReturnSkillWindow()
    {
        log.Debug("开始绘制招式面板");

        // The profession is read again because ids built from it must match the data that just
        // arrived.
        this.roleProfession = m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession;
        log.Debug("人物的职业为  ： " + this.roleProfession);
        
        // Must run before any code below, since CoverSkill, Upgrade, Understand and the other
        // nodes are used without null checks.
        GetAllChild();

        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;

        // coverLen is the number of unlocked trees. It becomes both the selected tree and the
        // upper bound that Skill_Select_Event checks.
        int currentLen = mNode.coverLen;
        log.Debug("打开界面  共有套招数  ： " + currentLen);
        this.m_currentTreeIndex = currentLen;
        this.m_maxTreeLen = currentLen;

        // Always five tabs. Each tab label gets a color tag plus the tree name from the skill
        // database, looked up by profession, "0" and the tab number; for example profession 2 and
        // tab 3 give "203", which parses to 203.
        for (int i = 1; i <= 5; i++)
        {
            string colorStr = i <= currentLen ? "[e0be61]" : "[969696]";
            CoverSkill.transform.FindChild("CoverSkill" + i + "/name").GetComponent<UILabel>().text = colorStr + m_DataBase.GetSkill(int.Parse(this.roleProfession.ToString() + "0" + i)).m_strName;

            // Unlocked tabs get their tree prefab instantiated under the window and parked at y =
            // 2000. Skill_Select_Event later finds it by its "(Clone)" name.
            if (i <= currentLen)
            {
				GameObject path =  LoadResources.GetResourceObject("Windows/SkillPanel/Arts_skill" + i.ToString(),m_MyTransform);
				path.transform.localPosition = new Vector3(0, 2000, 0);

            }
            else
            {
                // Locked tabs get their checkbox disabled and a grey background sprite, so they
                // cannot be checked.
                this.CoverSkill.transform.FindChild("CoverSkill" + i).GetComponent<UICheckbox>().enabled = false;
                this.CoverSkill.transform.FindChild("CoverSkill" + i + "/Background").GetComponent<UISprite>().spriteName = "btnl_03";
            }
        }
        log.Debug("初始化套招列表成功");

        // The last unlocked tab starts selected. The order matters: Skill_Select_Event draws that
        // tree and its first slot before setSkillBar fills the bar.
        this.CoverSkill.transform.FindChild("CoverSkill" + currentLen).GetComponent<UICheckbox>().isChecked = true;
        this.Skill_Select_Event(this.m_currentTreeIndex);
        this.setSkillBar();

    }


    /// <summary>
    /// 关闭招式窗口
    /// </summary>
   public void Skill_Close_Event()
    {
        // Clearing mIsPress ends any drag in progress, and stopping coroutines halts learn
        // animations that would otherwise touch destroyed nodes.
        this.mIsPress = false;
        this.StopAllCoroutines();

        if (m_MoveWindow)
        {
			GameObject.Destroy(m_MoveWindow);
			this.m_MoveWindow = null;
            // Unloading assets and forcing a collection frees what the destroyed window held.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001",false,1);
    }

   /// <summary>
   /// Same teardown as Skill_Close_Event, but it does not check for an open window, does not stop
   /// coroutines and plays no sound.
   /// </summary>
   public void Skill_Close_Event2()
   {
       this.mIsPress = false;
       GameObject.Destroy(m_MoveWindow);
       this.m_MoveWindow = null;
       Resources.UnloadUnusedAssets();
       System.GC.Collect();
   }

    /// <summary>
    /// 切换技能树
    /// </summary>
    /// <param name="index"></param>
   public void Skill_Select_Event(int index)
    {
        log.Debug("当前选择套招：   "+index+"!!!");

        // Tabs past the unlocked count only show an unlock tip; the selection and the drawn tree
        // stay as they were.
        if (index > m_maxTreeLen)
        {
            log.Debug("次套招还未开启");

            TheLockSkill(index);

            return;
        }

        this.m_currentTreeIndex = index;

        // The tab is checked here as well so that selection from code, such as a bar click, also
        // moves the tab highlight.
        this.CoverSkill.transform.FindChild("CoverSkill" + index).GetComponent<UICheckbox>().isChecked = true;

        // Swap pattern used three times: the previous tree, upgrade group and equip group are
        // parked at y = 2000, and the ones for the new index are moved to the origin.
        if(this.m_currentTree != null)
            m_currentTree.transform.localPosition = new Vector3(0, 2000, 0);
		// The tree object is found by the clone name ReturnSkillWindow gave it; it can be null,
		// and both the swap and SetCurrentTree allow for that.
		m_currentTree = GetGameObject("Arts_skill" + index.ToString()+"(Clone)");
        if(this.m_currentTree != null)
            m_currentTree.transform.localPosition = new Vector3(0, 0, 0);

        if(m_currentUp != null)
            this.m_currentUp.transform.localPosition = new Vector3(0, 2000, 0);     
        this.m_currentUp = Upgrade.transform.FindChild("cover" + index.ToString()).gameObject;
        this.m_currentUp.transform.localPosition = Vector3.zero;

        if(m_currentEquip != null)
            this.m_currentEquip.transform.localPosition = new Vector3(0, 2000, 0);
        this.m_currentEquip = this.Understand.transform.FindChild("equip" + index.ToString()).gameObject;
        // The equip group is placed at z = -10, a little in front of the rest of the panel.
        this.m_currentEquip.transform.localPosition = new Vector3(0, 0, -10);

        // The tree is drawn first, then slot 1 is selected and highlighted, so the right panel
        // always shows the first move of a newly chosen tree.
        this.SetCurrentTree(index);

        this.SkillClick_Event(1);
        this.SetSelectPos(1);
    }


    public void TheLockSkill(int index)
    {
        // Maps the locked tab to the level shown in the tip: tab 2 gives 30, tab 3 gives 40, tab 4
        // gives 46 and tab 5 gives 68. Any other index leaves 0.
        int levelLim = 0;
        switch (index)
        {
            case 2:
                levelLim = 30;
                break;
            case 3:
                levelLim = 40;
                break;
            case 4:
                levelLim = 46;
                break;
            case 5:
                levelLim = 68;
                break;
        }
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(levelLim + "级主线任务开启", new Vector3(0, 0, -1), Color.red);
    }
    /// <summary>
    /// 设置当前技能树
    /// </summary>
    public void SetCurrentTree(int index)
    {
        log.Debug("刷新技能树！");
        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;

        // The tree is found by the id profession * 100 + index. If none matches, the freshly made
        // TreeListNode is used and its sLen decides how much is drawn.
        TreeListNode tNode = new TreeListNode();
        int currentId = this.roleProfession * 100 + index;
        log.Debug("选择技能树  " + index + "  时候的套招id为  ： " + currentId + "技能树的长度为  ： " + mNode.treeList.Count + " node.coverLen  :   " + mNode.coverLen);
        for (int i = 0; i < mNode.coverLen; i++)
        {
            log.Debug("套招id为  ： " + mNode.treeList[i].nCoverId);
            if (mNode.treeList[i].nCoverId == currentId)
            {
                tNode = mNode.treeList[i];
                break;
            }
        }
        log.Debug("该套招已经领悟的技能个数为  ： " + tNode.sLen);
        log.Debug("该套招的id为  ： " + tNode.nCoverId);
        if (tNode.sLen == 0)
        {
            log.Debug("该套招一个招式都未领悟");
        }
        if (m_currentTree != null)
        {
            // Only learned moves are drawn. Slot y + 1 gets its move's icon and an enabled
            // collider, and slots missing from the prefab are skipped.
            for (int y = 0; y < tNode.sLen; y++)
            {
                Transform skill = m_currentTree.transform.FindChild("Arts" + (y + 1));
                if (skill == null)
                {
                    continue;
                }
                GameObject current = skill.gameObject;

                int id = tNode.moveMessageList[y].nId;
                log.Debug("第 " + (y + 1) + "个招式的 id  ： " + id);
                current.GetComponent<UISprite>().atlas = GetSkillAtlas();
                current.GetComponent<UISprite>().spriteName = m_DataBase.GetSkill(id).m_strIcon;
                current.GetComponent<BoxCollider>().enabled = true;




                // From the second move on, the connector "Line" + y between slots y and y + 1
                // turns yellow. At the last slot (y = 5 in trees 1 and 2, y = 9 in later trees)
                // the connector after it is lit too.
                if (y > 0)
                {
                    m_currentTree.transform.FindChild("Line" + y).GetComponent<UISprite>().spriteName = "line_yellow";
                    if ((index <= 2 && y == 5) || (index > 2 && y == 9))
                    {
                        m_currentTree.transform.FindChild("Line" + (y + 1).ToString()).GetComponent<UISprite>().spriteName = "line_yellow";
                    }
                }


                // Below the level cap the upgrade marker is shown and the level badge is named
                // "tip_gn_0" plus the level; level 3, for example, gives "tip_gn_03".
                if (tNode.moveMessageList[y].sLevel != MAX_LEVEL)
                {

                    GameObject upgrade = Upgrade.transform.FindChild("cover" + index + "/upgrade" + y).gameObject;
                    if (!upgrade.activeSelf)
                    {
                        upgrade.SetActive(true);
                    }
                    GameObject upTip = Upgrade.transform.FindChild("cover" + index + "/tip" + y).gameObject;
                    if (!upTip.activeSelf)
                    {
                        upTip.SetActive(true);
                    }
                    log.Debug("第 " + (y + 1) + "个招式的 等级  ： " + tNode.moveMessageList[y].sLevel);
                    upTip.GetComponent<UISprite>().spriteName = "tip_gn_0" + tNode.moveMessageList[y].sLevel;
                }
                else
                {
                    // At the cap the two-digit name "tip_gn_10" is used and the max-level effect
                    // is attached next to the slot icon.
                    GameObject upTip = Upgrade.transform.FindChild("cover" + index + "/tip" + y).gameObject;
                    if (!upTip.activeSelf)
                    {
                        upTip.SetActive(true);
                    }
                    upTip.GetComponent<UISprite>().spriteName = "tip_gn_" + tNode.moveMessageList[y].sLevel;
                    AddMaxLevelEffect(current.transform.parent, current.transform.localPosition, y);

                }

                log.Warn("第 " + (y + 1) + "个招式的 位置在  ： " + tNode.moveMessageList[y].sPos);
                // sPos holds the move's position on the bar, with 0 meaning it is not on the bar;
                // only moves on the bar show the equip label for their slot.
                if (tNode.moveMessageList[y].sPos != 0)
                {
                    GameObject put = Understand.transform.FindChild("equip" + index + "/label" + y).gameObject;
                    if (!put.activeSelf)
                    {
                        put.SetActive(true);
                    }
                }
                else
                {    
                    GameObject put = Understand.transform.FindChild("equip" + index + "/label" + y).gameObject;
                    if (put.activeSelf)
                    {
                        put.SetActive(false);
                    }
                }
            }
        }

        // These run after the loop and use the tree node that was found; they update the finish
        // sprite, the description and the learn marker.
        this.SetFinalText(tNode, index);
        this.setLearnTip(tNode, index);
    }

    private void AddMaxLevelEffect(Transform parent, Vector3 pos, int index)
    {
        if (parent == null)
        {
            return;
        }

        string effectName = @"effect_40021";
        // The effect's name carries the slot number, so each slot gets at most one copy even
        // though SetCurrentTree calls this on every redraw.
        string effectFullName = effectName + "@" + (index);

        // If a child with the same name already exists, nothing more is done.
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform child = parent.GetChild(i);
            if (child && child.name.Equals(effectFullName))
            {
                return;
            }
        }


        // Layer 8 is set on the effect's direct children only, so that UI cameras render the
        // particles.
        int UItLayer = 8;
        GameObject g = Resources.Load("Effects/" + effectName) as GameObject;
        if (g != null)
        {
            GameObject effect = Instantiate(g) as GameObject;
            //修改特效的层
            for (int j = 0; j < effect.transform.childCount; j++)
            {
                effect.transform.GetChild(j).gameObject.layer = UItLayer;
            }
            if (parent == null)
            {
                DestroyObject(effect);
                return;
            }

            effect.name = effectFullName;
            effect.transform.parent = parent;
            // Placed one unit in front of the slot icon (z - 1) so it draws over it.
            effect.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - 1);
            effect.transform.localScale = new Vector3(1, 1, 1);
        }
    }

	/// <summary>
	/// Uses the clone name directly, so it works even when m_currentTree points at another tree.
	/// </summary>
	public void SetFinalText(TreeListNode treeNode, int index){
		GameObject currentTreeObj = GetGameObject("Arts_skill" + index + "(Clone)");
		if(currentTreeObj == null)
		{
			return;
		}
		//圆满特效
		Transform arMoveNum = currentTreeObj.transform.FindChild("Final");
		// The tree counts as finished when the learned count equals the number of slot objects in
		// the prefab, which GetArtsNum counts by the "Arts" prefix.
		int artsCount = this.GetArtsNum(currentTreeObj.transform);

		if(arMoveNum && treeNode.sLen == artsCount)
		{
			arMoveNum.GetComponent<UISprite>().spriteName = "finmove_01";
		}
		int skillId = treeNode.nCoverId;
		log.Debug("设置套招说明   套招id为 ： " + skillId);
		
		// The description comes from the forms table keyed by the tree id, not from the skill
		// table.
		string explainStr = ConversionState.GetTextWithNewLine(m_DataBase.forms[skillId].m_nDesc.ToString());
		GameObject UIlabel1 = GetGameObject("Arts_skill"  + index + "(Clone)/Label");
		if(UIlabel1){
			UIlabel1.GetComponentInChildren<UILabel>().text = explainStr;
		}
	}

	/// <summary>
	/// 获取技能树的箭头节点
	/// </summary>
	/// <returns>The arts number.</returns>
	/// <param name="parent">Parent.</param>
	private int GetArtsNum(Transform parent){
		// Counts direct children whose names start with "Arts". Connectors ("Line...") and
		// attached effects ("effect_...") do not match.
		if(parent == null)
		{
			return 0;
		}
		int num = 0 ;
		int childCount = parent.childCount;
		for(int i = 0 ; i < childCount ; i++){
			Transform tmpTran = parent.GetChild(i);
			if(tmpTran && tmpTran.name.StartsWith("Arts")){
				num ++ ;
			}
		}
		return num;
	}

	/// <summary>
	/// 设置领悟提示框
	/// </summary>
    public void setLearnTip(TreeListNode treeNode, int index)
    {
        // Hides the marker when the tree is finished: 6 moves for trees 1 and 2, MAX_LEVEL moves
        // for later trees.
        if (treeNode.sLen == 6 && index < 3)
        {
            LearnTip.SetActive(false);
        }
        else if (treeNode.sLen == MAX_LEVEL)
        {
            LearnTip.SetActive(false);
        }
        else
        {
            // Otherwise the marker moves over the next unlearned slot; for example sLen 2 places
            // it over "Arts3". If that slot does not exist, the marker is left where it was.
            GameObject currentSkill = GetGameObject("Arts_skill"+index+ "(Clone)/Arts" + (treeNode.sLen + 1));
            if (currentSkill)
            {
               LearnTip.transform.localPosition = currentSkill.transform.localPosition;
				LearnTip.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置出招表
    /// </summary>
    public void setSkillBar()
    {
        log.Debug("刷新出招栏");

        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;
        int sum = 0;
        // nMaxRates is the cap that the summed cost of the bar is compared against.
        int maxSkilLem = m_GameSocket.m_roleMessage.m_roleInfoNode.nMaxRates;
        int currentLen = mNode.barLen;
        log.Debug("出招表的长度为  ： " + currentLen);
        // barLen entries are drawn into "order" slots numbered from 1, while barList is indexed
        // from 0.
        for (int i = 0; i < currentLen; i++)
        {
            int id = mNode.barList[i].nId;
            log.Debug("出招栏上   第  " + (i + 1) + "  个技能的id为 ： " + id);
            // Adds each bar move's m_nSkillem cost; for example costs 10, 15 and 20 give 45 in the
            // cost label.
            sum += m_DataBase.GetSkill(id).m_nSkillem;

            GameObject go1 = SkillOrder.transform.FindChild("order" + (i + 1).ToString()).gameObject;
            go1.GetComponent<UISprite>().atlas = GetSkillAtlas();
            go1.GetComponent<UISprite>().spriteName = m_DataBase.GetSkill(id).m_strIcon;

            GameObject tip = SkillOrder.transform.FindChild("tip" + (i + 1).ToString()).gameObject;
            // Ids 0 to 4 are treated as basic entries and get no level badge. Other moves use the
            // same one- or two-digit badge naming as SetCurrentTree.
            if (id == 0 || id == 1 || id == 2 || id == 3 || id == 4)
            {
                tip.SetActive(false);
            }
            else
            {
                tip.SetActive(true);
                int moveLevel = m_DataBase.GetSkill(id).m_nLevel;
                if (moveLevel != MAX_LEVEL)
                {
                    tip.GetComponent<UISprite>().spriteName = "tip_gn_0" + moveLevel;
                }
                else
                {
                    tip.GetComponent<UISprite>().spriteName = "tip_gn_" + moveLevel;
                }
            }

            // The arrow before slot i + 1 shows arr_01 when this move and the previous one belong
            // to the same tree (m_nForms), and arr_02 otherwise.
            if (i > 0)
            {
                GameObject direction = SkillOrder.transform.FindChild("forward" + i.ToString()).gameObject;
                direction.SetActive(true);
                if (m_DataBase.GetSkill(id).m_nForms == m_DataBase.GetSkill(mNode.barList[i - 1].nId).m_nForms)
                {
                    direction.GetComponent<UISprite>().spriteName = "arr_01";
                }
                else
                {
                    direction.GetComponent<UISprite>().spriteName = "arr_02";
                }
            }

            // From the fourth slot on, slot i + 1 needs role level i * 5; slot 4 needs 15 and slot
            // 5 needs 20. Meeting the level enables the slot and hides its lock.
            if (i >= 3)
            {
                int roleLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
                if (roleLevel >= i * 5)
                {
                    SkillOrder.transform.FindChild("order" + (i + 1).ToString()).GetComponent<BoxCollider>().enabled = true;
                    SkillOrder.transform.FindChild("lock" + (i + 1).ToString()).gameObject.SetActive(false);
                }
                else
                {
                    SkillOrder.transform.FindChild("order" + (i + 1).ToString()).GetComponent<BoxCollider>().enabled = false;
                }

            }
        }

        // The total turns red when it is over the cap; for example 45/40 is red and 40/40 is
        // yellow.
        string colorStr = sum > maxSkilLem ? "[ff0000]" : "[ffe600]";
        SkillOrder.transform.FindChild("cost").GetComponent<UILabel>().text = "内力消耗 ：" + colorStr + sum.ToString() + "/" + maxSkilLem;
    }


    public IEnumerator Skill_New_Event(CmdNode cmdNode)
    {
        // Reply for subcommand 4; nId is the id of the newly unlocked move, used to show its name.
        NewTreeNode node = cmdNode as NewTreeNode;
        int id = node.nId;
        log.Debug("解锁的套招的id   :  " + id);

        log.Debug("处理新技能事件");

        // The marker on the main screen is created the first time, next to "MainPanel_btn_5" and
        // offset by (+40, +50). Later calls only show it again. If that button is not found, no
        // marker is made.
        if (newskill == null)
        {
            //在右边添加新技能提示按钮
            GameObject MainPanel_btn_5 = GameObject.Find("MainPanel_btn_5");
            if (MainPanel_btn_5 != null)
            {
                GameObject M_BottomRight = GameObject.Find("M_BottomRight");

                UISprite us = NGUITools.AddSprite(M_BottomRight, (Resources.Load("UI/Main/MainAtlasNew", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>(), "subs");
                us.MakePixelPerfect();
                us.transform.localPosition = new Vector3(MainPanel_btn_5.transform.localPosition.x + 40, MainPanel_btn_5.transform.localPosition.y + 50, 1);
                us.transform.name = "newskill";
                newskill = us.transform.gameObject;
            }

        }
        else
        {
            this.newskill.SetActive(true);
        }


        //显示新套招解锁提示
		if (null == m_NewSkillTipPanel) {
			// The tip panel stays in front at z = -20 for two seconds, then it is parked and
			// destroyed. The null check after the wait allows for the field having been cleared
			// during the wait.
			m_NewSkillTipPanel = LoadResources.GetResourceObject("Windows/TipPanel/NewSkillTipPanel",MainScript.GetAnchor.transform);
		}
		m_NewSkillTipPanel.transform.localPosition = new Vector3(0, 0, -20);
        m_NewSkillTipPanel.transform.FindChild("name").GetComponent<UILabel>().text = m_DataBase.GetSkill(id).m_strName;
        yield return new WaitForSeconds(2.0f);
        if (m_NewSkillTipPanel != null)
        {
            m_NewSkillTipPanel.transform.localPosition = new Vector3(0, 2000, 0);
            GameObject.Destroy(m_NewSkillTipPanel);
            this.m_NewSkillTipPanel = null;
        }
    }

    public IEnumerator New_Skill_Bar_Event()
    {
        // Nothing is shown while a battle is running.
        if (BattleHandle.m_bBattleState)
        {
            yield break;
        }
		if (null == m_NewSkillBarPanel) {
			m_NewSkillBarPanel = LoadResources.GetResourceObject("Windows/TipPanel/NewSkillBarPanel",MainScript.GetAnchor.transform);
		}
		// Shown below the center at y = -180 for two seconds, then removed the same way as the
		// new-move tip.
		m_NewSkillBarPanel.transform.localPosition = new Vector3(0, -180, -20);
		yield return new WaitForSeconds(2.0f);
        if (m_NewSkillBarPanel != null)
        {
            m_NewSkillBarPanel.transform.localPosition = new Vector3(0, 2000, 0);
            GameObject.Destroy(m_NewSkillBarPanel);
            this.m_NewSkillBarPanel = null;
        }
    }

	/// <summary>
	/// 显示 --- 当前技能(内功)
	/// </summary>
	public void Show_CurrentSkill()
	{
		log.Debug("欲练此功必先自宫");

		MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;

		// With no unlocked trees there is nothing to describe.
		if(mNode.coverLen == 0)
		{
			return ;
		}
		//添加技能提示信息窗口
		if (null == m_TipPanel) {
			m_TipPanel = LoadResources.GetResourceObject("Windows/TipPanel/SkillTipPanel", MainScript.GetAnchor.transform);
		}
		m_TipPanel.transform.localPosition = new Vector3 (-90, 70, -10);

		// Same id scheme as the tab names: profession, "0" and the selected tree number.
		int index = int.Parse(m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession.ToString() + "0" + this.m_currentTreeIndex);
		m_TipPanel.transform.FindChild("TipPanel_name").GetComponent<UILabel>().text = m_DataBase.GetSkill(index).m_strName;
		m_TipPanel.transform.FindChild("TipPanel_Property").GetComponent<UILabel>().text = ConversionState.GetTextWithNewLine(m_DataBase.GetSkill(index).m_strDesc);

	}

	/// <summary>
	/// 关闭内功说明窗口
	/// </summary>
	public void CloseSkillTipWindows() {
		log.Debug("关闭技能提示窗口");
		if (null != m_TipPanel) {
			// The panel is moved off-screen before Destroy, which only takes effect at the end of
			// the frame.
			m_TipPanel.transform.localPosition = new Vector3 (20000, 0, 0);
			GameObject.Destroy (m_TipPanel);
			m_TipPanel = null;
		}
    }

    public void SetSelectPos(int index)
    {
		// Moves the Select highlight onto slot index of the selected tree, keeping z = 0. If the
		// slot is absent, nothing happens.
		GameObject artPos = GetGameObject("Arts_skill" + this.m_currentTreeIndex + "(Clone)/Arts" + index);
		if(artPos)
        this.Select.transform.localPosition = new Vector3(artPos.transform.localPosition.x,artPos.transform.localPosition.y, 0);
    }


    /// <summary>
    /// 领悟界面
    /// </summary>
    public void SkillPanel_Understand_Event()
    {
        log.Debug("点击了领悟界面按钮，切换为领悟界面");

        // The two sub-panels share one place: the chosen one goes to the origin and the other is
        // parked at y = 2000.
        Understand.transform.localPosition = new Vector3(0, 0, 0);
        Upgrade.transform.localPosition = new Vector3(0, 2000, 0);
    }

    /// <summary>
    /// 升级界面
    /// </summary>
    public void SkillPanel_Upgrade_Event()
    {
        log.Debug("点击了升级界面按钮，切换为升级界面");

        Upgrade.transform.localPosition = new Vector3(0, 0, 0);
        Understand.transform.localPosition = new Vector3(0, 2000, 0);
    }

    /// <summary>
    /// 领悟界面添加按钮
    /// </summary>
    public void Understand_Event()
    {
        log.Debug("首先判断是领悟，还是装备，还是卸下");

        log.Debug("当前点击的技能套招index为  ： " + this.m_currentTreeIndex);
        log.Debug("当前点击的技能index为  ： " + this.m_currentMoveIndex);
        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;

        // The tree id is rebuilt from the profession and m_currentTreeIndex, so the button acts on
        // whatever slot SkillClick_Event last selected.
        int id = this.roleProfession * 100 + this.m_currentTreeIndex;

        TreeListNode tNode = new TreeListNode();
        for (int i = 0; i < mNode.coverLen; i++)
        {
            if (mNode.treeList[i].nCoverId == id)
            {
                tNode = mNode.treeList[i];
            }
        }
        // A selected slot past the learned count means learning. SkillClick_Event only lets the
        // next unlearned slot be selected.
        if (this.m_currentMoveIndex > tNode.sLen)
        {
            //执行战斗和抢夺时不能领悟招式
            if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())
            {
                return;
            }

            log.Debug("领悟招式！！");
            // The move id is the tree id, a three-digit slot and "01". For example tree 302 at
            // slot 4 gives "30200401", and slot 10 gives "30201001".
            string strM = this.m_currentMoveIndex == MAX_LEVEL ? "010" : "00" + this.m_currentMoveIndex.ToString();
            int moveId = int.Parse(id.ToString() + strM + "01");
            log.Debug("需要领悟招式的id为  ： " + moveId);
            this.MoveLearnSend(moveId);
        }
        else
        {
            // For a learned slot, sPos decides the action: 0 sends an equip request, and any other
            // value sends an unequip request.
            for (int i = 0; i < tNode.sLen; i++)
            {
                if ((i + 1) == this.m_currentMoveIndex)
                {
                    int pos = tNode.moveMessageList[i].sPos;
                    log.Debug("当前技能的位置为： 是否在出招列表0 - 不是, 其他 - 是   " + pos);
                    if (pos == 0)
                    {
                        log.Debug("装备招式！！");
                        int equipId = tNode.moveMessageList[i].nId;
                        log.Debug("需要装备的招式id为  ： " + equipId);
                        this.EquipMoveSend(equipId);
                    }
                    else
                    {
                        log.Debug("卸下招式！！");
                        int disId = tNode.moveMessageList[i].nId;
                        log.Debug("需要卸下的招式id为  ： " + disId);
                        this.DischargeMoveSend(disId);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 领悟招式协议
    /// </summary>
    public void MoveLearnSend(int id)
    {
        //阅历不足
        if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_PRACTICE] < m_DataBase.GetSkill(id).m_nPractice)
        {
            // The learn cost in MT_PRACTICE is checked before sending. When the balance is short,
            // level 26 and above get the prompt panel, and lower levels only get a floating tip.
            if (m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel >= 26)
            {
                SkillPromtp_Event("阅历不足，领悟失败\n古洞奇遇可获得大量阅历", "HoldAdventure_Open_Event");

            }   
            else
            {
                log.Debug("人物等级不足，古洞还未开启！");
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("阅历不足，无法领悟招式！", new Vector3(0, 0, -1));
            }
            return;
        }
        //发送获取信息的协议
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 21, 0);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 领悟招式返回
    /// </summary>
    public void MoveLearnResponse(CmdNode cmdNode)
    {
        MoveLearnNode node = cmdNode as MoveLearnNode;
        int state = node.sState;

        log.Debug("招式领悟的返回状态(0失败1成功2阅历不足)  ： " + state);
        // State 1 locks every button and runs the success animation; state 3 runs the failure
        // animation. States 0 and 2 are only logged.
        switch (state)
        {
            case 0:
                log.Debug("领悟失败");
                break;
            case 1:
                log.Debug("领悟成功");
                this.SetAllButtonState(false);
                StartCoroutine(this.MoveLearnSucess(node));
                break;
            case 2:
                log.Debug("阅历不足");
                break;
            case 3:
                log.Debug("概率领悟失败");
                StartCoroutine(this.LearnFailed(node));
                break;
        }
    }

    /// <summary>
    /// 领悟招式 成功
    /// </summary>
    public IEnumerator MoveLearnSucess(MoveLearnNode node)
    {
        // The window may have been closed before the reply arrived; nothing is drawn then.
        if(m_MoveWindow == null)
        {
            yield break;
        }

        int learnId = node.nId;
        log.Debug("领悟成功   招式的id为  : " + learnId);

        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;
        // The learn button stays disabled until the animation ends, so it cannot be pressed twice.
        this.Understand.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;

        // The local model is updated without asking the server again: the tree that the learned
        // move belongs to gets sLen + 1 and a new entry at level 1 that is not on the bar.
        int coverId = m_DataBase.GetSkill(learnId).m_nForms;
        log.Debug("套招id为 ： " + coverId);
        for (int i = 0; i < mNode.coverLen; i++)
        {
            if (mNode.treeList[i].nCoverId == coverId)
            {
                mNode.treeList[i].sLen++;
                MoveMessageNode mNode2 = new MoveMessageNode();
                mNode2.nId = learnId;
                mNode2.sLevel = 1;
                mNode2.sPos = 0;
                mNode.treeList[i].moveMessageList.Add(mNode2);
            }
        }

        //显示领悟的发光特效，然后把图片变成相应的招式图片(根据所处于的层)
        yield return StartCoroutine(LearnEffect(node, 1));

        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50011", false, 1);

        //播放圆满特效
		if((this.m_currentTreeIndex <= 2 && this.m_currentMoveIndex == 6)||(this.m_currentTreeIndex > 2 && this.m_currentMoveIndex == MAX_LEVEL))
		{
			if(this.m_FinalEffect==null){
				this.m_FinalEffect = LoadEffect("effect_40072", "FinalEffect");
			}
			PlayEffect(this.m_FinalEffect);
			yield return new WaitForSeconds(1.0f);
		}

        this.SetAllButtonState(true);

        // The window is checked again because it may have closed during the waits. The redraw then
        // shows the new move as learned and offers to equip it (type 2).
        if (m_MoveWindow == null)
        {
            yield break;
        }
        this.Understand.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
        this.SetCurrentTree(this.m_currentTreeIndex);
        this.SetRightPanel(learnId, 2);
    }

    /// <summary>
    /// 领悟招式 失败
    /// </summary>
    /// <returns></returns>
    public IEnumerator LearnFailed(MoveLearnNode node)
    {
        // Type 0 plays the glow without swapping the icon. The money labels are refreshed because
        // the failed attempt still cost resources.
        yield return StartCoroutine(LearnEffect(node, 0));

        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("领悟失败！大侠请重新来过！", new Vector3(0, 0, -1));

        this.SetMoney();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50010", false, 1);
    }

    /// <summary>
    /// 领悟 特效
    /// </summary>
    public IEnumerator LearnEffect(MoveLearnNode node, int type)
    {
        // Targets the slot selected by m_currentTreeIndex and m_currentMoveIndex, not the id in
        // node; the two must still match when the reply arrives.
        GameObject currentObj = GetGameObject("Arts_skill" + this.m_currentTreeIndex + "(Clone)/Arts"+ this.m_currentMoveIndex);
        if (currentObj == null)
        {
            yield break;
        }
		GameObject learnEffect = GetGameObject("LearnEffect");
        if (learnEffect == null)
        {
			yield break;
        }
		// The anchor node is moved onto the slot. The effect itself is loaded once under the
		// "LearnEffect" object and activated again on each attempt.
		learnEffect.transform.localPosition = currentObj.transform.localPosition;
		if(this.m_LearnEffect == null){
			this.m_LearnEffect = LoadEffect("effect_40020","LearnEffect");
		}
		PlayEffect(this.m_LearnEffect);

        // 1.2 seconds of glow before the result is shown.
        yield return new WaitForSeconds(1.2f);

        if (type == 1)
        {
            if (currentObj != null)
            {
                currentObj.GetComponent<UISprite>().atlas = GetSkillAtlas();
                currentObj.GetComponent<UISprite>().spriteName = m_DataBase.GetSkill(node.nId).m_strIcon;
            }
            // On success the icon changes and the connector leading into this slot, "Line" + (slot
            // − 1), turns yellow; slot 1 has no incoming connector.
            if (this.m_currentMoveIndex > 1)
            {
                GameObject line = GetGameObject("Arts_skill" + this.m_currentTreeIndex + "(Clone)" + "/" + "Line" + (this.m_currentMoveIndex - 1));
                if (line)
                {
                    line.GetComponent<UISprite>().spriteName = "line_yellow";
                }

            }
        }

    }

    /// <summary>
    /// 继续  学习新套招  按钮  事件
    /// </summary>
    public void SkillPromtp_Event(string msg, string strCallBackFunction)
    {
        // The panel is created once and its label gets the message text.
        if (null == m_SkillPromptPanel)
        {
			m_SkillPromptPanel = LoadResources.GetResourceObject("Windows/TipPanel/SkillPromptPanel", MainScript.GetAnchor.transform);
        }
		m_SkillPromptPanel.transform.localPosition = new Vector3(0, 0, -10);
        m_SkillPromptPanel.transform.FindChild("Label").GetComponent<UILabel>().text = msg;
    }

    /// <summary>
    /// ok按钮 调用继续日常委托
    /// </summary>
    public void SkillPrompt_Ok()
    {
        if (m_SkillPromptPanel != null)
        {
            m_SkillPromptPanel.transform.localPosition = new Vector3(20000, 0, 0);
            GameObject.Destroy(m_SkillPromptPanel);
            this.m_SkillPromptPanel = null;
        }
        // Passes MAX_LEVEL, whose value is 10, on to the daily handler.
        MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().Day_EnterBt_Event(MAX_LEVEL);
    }

    /// <summary>
    /// 新技能提示框 关闭
    /// </summary>
    public void SkillPrompt_Close()
    {
        if (m_SkillPromptPanel != null )
        {
            m_SkillPromptPanel.transform.localPosition = new Vector3(20000, 0, 0);
            GameObject.Destroy(m_SkillPromptPanel);
            this.m_SkillPromptPanel = null;
        }
    }

    /// <summary>
    /// 招式装备协议
    /// </summary>
    public void EquipMoveSend(int id)
    {
        log.Debug("点击了装备按钮");

        // Subcommand 3 with the move id; the reply comes back through ReceiveData case 3.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 21, 3);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 招式装备返回
    /// </summary>
    public void EquipMoveResponse(CmdNode cmdNode)
    {
        log.Debug("招式装备返回");
        EquipMoveNode node = cmdNode as EquipMoveNode;

        int state = node.sState;
        log.Debug("招式装备状态  ： " + state);
        if (state == 1)
        {
            this.EquipMoveSucess(node);
        }
        else
        {
            log.Debug("装备失败");
        }

    }

    /// <summary>
    /// 设置装备成功的招式
    /// </summary>
    /// <param name="equipNode"></param>
    public void EquipMoveSucess(EquipMoveNode equipNode)
    {
        // sBarIndex is the bar position, counted from 1, that the server placed the move in.
        int equipSucessId = equipNode.nMoveId;
        int sBarIndex = equipNode.sBarIndex;
        int sDisLen = equipNode.sDisLen;

        log.Debug("装备成功,装备技能的id 为  ： " + equipSucessId);
        log.Debug("装备技能在" + sBarIndex);
        log.Debug("装备的同时需要卸下招式的个数" + sDisLen);
        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;
        int sucessCoverId = m_DataBase.GetSkill(equipSucessId).m_nForms;
        log.Debug("升级技能的套招id为  ： " + sucessCoverId);

        // The equipped move's entry in its tree gets sPos = sBarIndex.
        for (int i = 0; i < mNode.coverLen; i++)
        {
            if (mNode.treeList[i].nCoverId == sucessCoverId)
            {
                for (int j = 0; j < mNode.treeList[i].sLen; j++)
                {
                    if (equipSucessId == mNode.treeList[i].moveMessageList[j].nId)
                    {
                        mNode.treeList[i].moveMessageList[j].sPos = (short)sBarIndex;
                    }

                }

            }
        }
        // When the server reports a displaced move, only the first entry of disList is read, and
        // that move's sPos goes back to 0.
        if (sDisLen != 0)
        {
            int disSucessId = equipNode.disList[0].nDisId;
            log.Debug("装备的同时   需要卸下的招式id为 ： " + disSucessId);
            int coverId = m_DataBase.GetSkill(disSucessId).m_nForms;
            for (int i = 0; i < mNode.coverLen; i++)
            {
                if (mNode.treeList[i].nCoverId == coverId)
                {
                    for (int j = 0; j < mNode.treeList[i].sLen; j++)
                    {
                        if (disSucessId == mNode.treeList[i].moveMessageList[j].nId)
                        {
                            mNode.treeList[i].moveMessageList[j].sPos = 0;
                        }

                    }

                }
            }
        }

        // sBarIndex counts from 1, so bar position 2 writes barList[1].
        mNode.barList[sBarIndex - 1].nId = equipSucessId;

        // The redraw shows the equip label, sets the right panel to unequip mode (type 1) and
        // recounts the bar cost.
        SetCurrentTree(m_currentTreeIndex);
        SetRightPanel(equipSucessId, 1);
        this.setSkillBar();
    }

    /// <summary>
    /// 招式卸下协议
    /// </summary>
    public void DischargeMoveSend(int id)
    {
        log.Debug("点击了卸下按钮");

        // Subcommand 6 with the move id; the reply comes back through ReceiveData case 6.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 21, 6);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 卸下招式返回
    /// </summary>
    public void DischargeMoveResponse(CmdNode cmdNode)
    {
        log.Debug("卸下招式返回！");
        DischargeMoveNode disNode = cmdNode as DischargeMoveNode;
        int state = disNode.sState;
        log.Debug("卸下招式状态  ： " + state);
        if (state == 1)
        {
            this.DischargeMoveSucess(disNode);
        }
        else
        {
            log.Debug("卸下失败");
        }

    }

    /// <summary>
    /// 设置卸下成功的招式
    /// </summary>
    /// <param name="disNode"></param>
    public void DischargeMoveSucess(DischargeMoveNode disNode)
    {
        int disSucessId = disNode.nMoveId;
        int sBarIndex = disNode.sBarIndex;
        log.Debug("卸下技能的id为 ： " + disSucessId);
        log.Debug("卸下技能在出招栏的位置" + sBarIndex);
        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;

        int sucessCoverId = m_DataBase.GetSkill(disSucessId).m_nForms;

        for (int i = 0; i < mNode.coverLen; i++)
        {
            if (mNode.treeList[i].nCoverId == sucessCoverId)
            {
                for (int j = 0; j < mNode.treeList[i].sLen; j++)
                {
                    if (disSucessId == mNode.treeList[i].moveMessageList[j].nId)
                    {
                        mNode.treeList[i].moveMessageList[j].sPos = 0;
                    }

                }

            }
        }

        // The emptied bar slot gets roleProfession as its id.
        mNode.barList[sBarIndex - 1].nId = this.roleProfession;

        // The tree number comes back out of the tree id; for example tree 302 with profession 3
        // gives 2. Selecting the tree resets the slot to 1, so the slot is looked up again below.
        this.m_currentTreeIndex = sucessCoverId - 100 * this.roleProfession;
        this.Skill_Select_Event(this.m_currentTreeIndex);
        this.SetRightPanel(disSucessId, 2);

        for (int i = 0; i < mNode.coverLen; i++)
        {
            if (sucessCoverId == mNode.treeList[i].nCoverId)
            {
                for (int j = 0; j < mNode.treeList[i].sLen; j++)
                {
                    if (mNode.treeList[i].moveMessageList[j].nId == disSucessId)
                    {
                        // The 1-based slot of the unequipped move is found again, then selected so
                        // the panel stays on that move.
                        this.m_currentMoveIndex = j + 1;
                    }
                }
            }

        }
        this.SkillClick_Event(this.m_currentMoveIndex);

        this.setSkillBar();

    }

    /// <summary>
    /// 升级按钮添加事件
    /// </summary>
    /// <param name="id"></param>
    public void Upgrade_Event(int id)
    {
        //执行战斗和抢夺时不能升级招式
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())
        {
            return;
        }

        log.Debug("当前点击的技能套招index为  ： " + this.m_currentTreeIndex);
        log.Debug("当前点击的技能index为  ： " + this.m_currentMoveIndex);
        log.Debug("当前升级的技能id  为 ： " + id);

        // Moves at or above MAX_LEVEL are rejected here, before any request is sent.
        int level = m_DataBase.GetSkill(id).m_nLevel;
        if (level >= MAX_LEVEL)
        {
            log.Debug("技能已经满级，无法继续升级！");
            return;
        }
        MoveUpgradeSend(id);

    }

    /// <summary>
    /// 招式升级协议
    /// </summary>
    /// <param name="id"></param>
    public void MoveUpgradeSend(int id)
    {
        log.Debug("点击了升级按钮");

        // Subcommand 1 with the move id; the reply comes back through ReceiveData case 1.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 21, 1);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 招式升级返回
    /// </summary>
    /// <param name="cmdNode"></param>
    public void MoveUpgradeResponse(CmdNode cmdNode)
    {
        MoveUpgradeNode node = cmdNode as MoveUpgradeNode;

        int state = node.sState;
        log.Debug("招式升级状态0--失败  1--成功  2--达到顶级  3--历练不足 ： " + state);
        // Only state 1 changes anything. Buttons are locked first, and MoveUpgradeSucess unlocks
        // them after its redraw.
        switch (state)
        {
            case 0:
                log.Debug("升级失败");
                break;
            case 1:
                log.Debug("升级成功");
                SetAllButtonState(false);
                this.MoveUpgradeSucess(node);
                break;
            case 2:
                log.Debug("达到顶级");
                break;
            case 3:
                log.Debug("历练不足");
                break;
        }
    }

    /// <summary>
    /// 招式升级成功返回
    /// </summary>
    /// <param name="upNode"></param>
    public void MoveUpgradeSucess(MoveUpgradeNode upNode)
    {
        int upgradeId = upNode.nId;
        log.Debug("需要升级的技能的id为  ： " + upgradeId);
        // An upgrade swaps in a different move id: m_nChangeID of the current id gives the next
        // one, and the new level is read from that next record.
        int nextId = m_DataBase.GetSkill(upgradeId).m_nChangeID;
        log.Debug("升级之后的招式id为  ： " + nextId);

        int sPos = upNode.sPos;
        log.Debug("升级技能在出招栏的位置" + sPos);
        int outType = -1;
        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;

        int sucessCoverId = m_DataBase.GetSkill(upgradeId).m_nForms;
        for (int i = 0; i < mNode.coverLen; i++)
        {
            if (mNode.treeList[i].nCoverId == sucessCoverId)
            {
                for (int j = 0; j < mNode.treeList[i].sLen; j++)
                {
                    if (upgradeId == mNode.treeList[i].moveMessageList[j].nId)
                    {
                        mNode.treeList[i].moveMessageList[j].nId = nextId;
                        mNode.treeList[i].moveMessageList[j].sLevel = (short)m_DataBase.GetSkill(nextId).m_nLevel;
                    }
                }

            }
        }
        // A move on the bar (sPos counted from 1) also has its bar slot rewritten. outType 1 shows
        // the panel in unequip mode and 2 in equip mode.
        if (sPos != 0)
        {
            mNode.barList[sPos - 1].nId = nextId;
            outType = 1;
        }
        else
        {
            outType = 2;
        }

        SetAllButtonState(true);
        this.SetCurrentTree(this.m_currentTreeIndex);
        this.setSkillBar();

        SetRightPanel(nextId, outType);

        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50011", false, 1);
    }


    /// <summary>
    /// 点击技能按钮
    /// </summary>
    /// <param name="index"></param>
    public void SkillClick_Event(int index)
    {
        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;

        TreeListNode tNode = new TreeListNode();

        log.Debug("当前点击的技能index为  ：  " + index);
        log.Debug("当前套招的index为  ： " + this.m_currentTreeIndex);
        log.Debug("当前职业编号为  ： " + this.roleProfession);
        int type = 0;

        int currentId = this.roleProfession * 100 + this.m_currentTreeIndex;
        log.Debug("当前套招的id为  ： " + currentId);

        int currentLen = 0;
        // The learned count of the selected tree splits slots into three cases; with 3 learned,
        // slots 1 to 3 are learned, slot 4 can be learned, and 5 and above are blocked.
        for (int i = 0; i < mNode.coverLen; i++)
        {
            if (mNode.treeList[i].nCoverId == currentId)
            {
                currentLen = mNode.treeList[i].sLen;
                tNode = mNode.treeList[i];
            }
        }

        if (index < (currentLen + 1))
        {
            log.Debug("点击了已经领悟的技能");
            this.m_currentMoveIndex = index;

            int id = tNode.moveMessageList[index - 1].nId;

            // The panel type follows the bar state: on the bar gives 1 (unequip) and off the bar
            // gives 2 (equip).
            if (tNode.moveMessageList[index - 1].sPos == 0)
            {
                type = 2;
            }
            else
            {
                type = 1;
            }
			SetRightPanel(id, type);

			this.SetSelectPos(index);

        }
        else if (index == (currentLen + 1))
        {
            log.Debug("点击了还未领悟的技能");
            this.m_currentMoveIndex = index;

            // The unlearned slot's id is built the same way as in Understand_Event and shown with
            // type 3.
            string str = this.m_currentMoveIndex == MAX_LEVEL ? "010" : "00" + this.m_currentMoveIndex.ToString();
            int moveId = int.Parse(currentId.ToString() + str + "01");

            type = 3;
            this.SetRightPanel(moveId, type);
            this.SetSelectPos(index);

        }
        else
        {
            log.Debug("点击了无法查看的技能");

			// A blocked slot only shows a tip; the selected slot stays the same.
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("此招式前面还有招式没领悟  不能查看！", new Vector3(0, 0, -1));
        }

    }

    /// <summary>
    /// 点击出招表技能按钮
    /// </summary>
    /// <param name="index"></param>
    public void SkillBarClick_Event(int index)
    {
        log.Debug("当前点击的出招表index为   ：   " + index);

        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;
        // Here index counts from 0 into barList.
        int moveId = mNode.barList[index].nId;
        log.Debug("当前点击的招式id为  ： " + moveId);

        this.SetRightPanel(moveId, 1);
        int moveIndex = 0;
        int coverId = m_DataBase.GetSkill(moveId).m_nForms;
        log.Debug("点击出招表   点击招式的套招id为  ： " + coverId);

        // Finds the 1-based slot of that move in its own tree; moveIndex stays 0 if the move is
        // not found.
        for (int i = 0; i < mNode.coverLen; i++)
        {
            if (coverId == mNode.treeList[i].nCoverId)
            {
                for (int j = 0; j < mNode.treeList[i].sLen; j++)
                {
                    if (mNode.treeList[i].moveMessageList[j].nId == moveId)
                    {
                        moveIndex = j + 1;
                        log.Warn("moveIndex  " + moveIndex);
                    }

                }
            }
        }

        // For moves other than the basic ids 0 to 4, the window switches to that move's tree.
        // SkillClick_Event runs after Skill_Select_Event because selecting the tree resets the
        // slot to 1.
        if (moveId != 0 && moveId != 1 && moveId != 2 && moveId != 3 && moveId != 4)
        {
            this.m_currentTreeIndex = coverId - this.roleProfession * 100;
            this.Skill_Select_Event(this.m_currentTreeIndex);
            log.Warn("点击出招栏的时候切换到对应技能树的对应技能上！");
            log.Warn("对应技能的index为  ： " + moveIndex);
            this.SkillClick_Event(moveIndex);
            this.m_currentMoveIndex = moveIndex;
        }
    }

	/// <summary>
	/// 拖动改变招式位置
	/// </summary>
	/// <param name="isPress">If set to <c>true</c> is press.</param>
	private void SkillDrag_Event(bool isPress)
	{
		MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;
		
		if(isPress)
		{
			this.mIsPress = true;
			// Sprites named as placeholders (blank, unknown and the two basic icons) cannot be
			// dragged.
			UISprite tmpObj = UICamera.lastHit.collider.gameObject.GetComponent<UISprite>();
			if(tmpObj == null)
			{
				return ;
			}
			log.Debug(tmpObj.spriteName);
			if(tmpObj.spriteName == "icon_catt" || tmpObj.spriteName == "icon_skg" ||tmpObj.spriteName == "icon_blank" ||tmpObj.spriteName == "icon_unknow")
			{
				return ;
			}
			sSrcTag = UICamera.lastHit.collider.gameObject.tag;
			log.Debug("sSrcTag   :  " + sSrcTag);
			// Only tree icons ("Skill") and bar slots ("Lock") start a drag.
			if(sSrcTag == "Skill" || sSrcTag == "Lock")
			{
				sSrcName = UICamera.lastHit.collider.gameObject.name;
				
				Vector3 mousePos = Input.mousePosition;
				
				mousePos  = NGUITools.FindCameraForLayer(this.gameObject.layer).ScreenToWorldPoint(mousePos);
				if (dragSkillIcon == null)
				{
					// For a tree icon, the button index counts from 1 into the selected tree's
					// move list.
					if(sSrcTag == "Skill")
					{
						int srcIndex = UICamera.lastHit.collider.gameObject.GetComponent<UIGameButtonMessage>().index;
						int currentId = this.roleProfession * 100 + this.m_currentTreeIndex;
						for(int i = 0 ; i < mNode.coverLen ; i++)
						{
							if(currentId == mNode.treeList[i].nCoverId)
							{
								this.pressMoveId = mNode.treeList[i].moveMessageList[srcIndex-1].nId;
								
								this.dragSkillIcon = NGUITools.AddSprite(GameObject.Find("DragSkill"), GetSkillAtlas(), MainScript.GetDataBase.GetSkill(pressMoveId).m_strIcon);
							}
						}
					}
					// For a bar slot, the button index counts from 0 into barList.
					if(sSrcTag == "Lock")
					{
						int srcIndex = UICamera.lastHit.collider.gameObject.GetComponent<UIGameButtonMessage>().index;
						this.pressMoveId = mNode.barList[srcIndex].nId;
						this.dragSkillIcon = NGUITools.AddSprite(GameObject.Find("DragSkill"), GetSkillAtlas(), MainScript.GetDataBase.GetSkill(pressMoveId).m_strIcon);
						log.Debug("取得出招栏招式id  为   ： " + pressMoveId);
					}

					// The icon is drawn 1.1 times larger, pulled forward to z − 7 and given depth
					// 30, so it stays above the window while following the cursor.
					dragSkillIcon.MakePixelPerfect();
					this.dragSkillIcon.transform.localScale = new Vector3(
						this.dragSkillIcon.transform.localScale.x * 1.1f,
						this.dragSkillIcon.transform.localScale.y * 1.1f, 1);
					//物体在上图层
					this.dragSkillIcon.transform.localPosition = mousePos + new Vector3(0, 0, -7);
					this.dragSkillIcon.depth = 30;

				}
				log.Debug("已经取得图标");

			}
		}
		if(!isPress)
		{
			// A release without an accepted press is ignored; clearing mIsPress here is what lets
			// Update destroy the icon.
			if(!this.mIsPress)
			{
				return ;
			}
			this.mIsPress = false;
			
			sTargetTag = UICamera.lastHit.collider.gameObject.tag;
			log.Debug("sTargetTag   :  " + sTargetTag);
			// Dropping on the panel background cancels the drag and resets the drag state.
			if(sTargetTag == "Panel"){
				//松开的位置为panel---放手
				this.sSrcTag = string.Empty;
				this.sTargetTag = string.Empty;
				pressMoveId = -1;
				return ;
			}
			log.Debug("已经松开按钮");
			this.sTargetName = UICamera.lastHit.collider.gameObject.name;
			
			log.Debug(sTargetName);
			
			// Dropping on the same collider it started from does nothing.
			if (this.sSrcName == this.sTargetName) {
				log.Debug("同样技能之间无法拖动");
			}
			else
			{
				if(sSrcTag == "Skill" && sTargetTag == "Skill")
				{
					log.Debug("技能树之间无法拖动");
				}
				if(sSrcTag == "Lock" && sTargetTag == "Lock")
				{
					log.Debug("出招栏之间相互拖动");
					// Moves within the bar and moves from a tree onto the bar both send the move
					// with the target slot index plus one, so the server gets a bar position
					// counted from 1.
					MoveDragSend(this.pressMoveId, (short)(UICamera.lastHit.collider.gameObject.GetComponent<UIGameButtonMessage>().index+1));
				}
				if(sSrcTag == "Skill" && sTargetTag == "Lock")
				{
					log.Debug("技能树拖动到出招栏");
					MoveDragSend(this.pressMoveId, (short)(UICamera.lastHit.collider.gameObject.GetComponent<UIGameButtonMessage>().index+1));
				}
				// A bar move dropped on a tree icon or an untagged object is unequipped.
				if(sSrcTag == "Lock")
				{
					if(sTargetTag == "Panel" || sTargetTag == "Skill" || sTargetTag ==null || sTargetTag == "Untagged")
					{
						log.Debug("从出招栏上卸下");
						log.Debug("卸下招式   id为  ： " + this.pressMoveId);
						this.DischargeMoveSend(this.pressMoveId);
					}
				}
				
			}
			this.sSrcTag = string.Empty;
			this.sTargetTag = string.Empty;
			this.pressMoveId = -1;
		}
		
	}

	/// <summary>
	/// 招式拖动协议
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="index">Index.</param>
	public void MoveDragSend(int id, short index)
	{
		log.Debug("拖动了招式");
		
		// The short bar position is written before the int id; the order of the writes is the
		// payload layout.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1,1), 21, 7);
		m_GameSocket.m_SendCache.WriteShort(index);
		log.Debug("拖到的位置  ： " + index);

		m_GameSocket.m_SendCache.WriteInt(id);
		log.Debug("id   " + id);

		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		log.Debug("数据发送成功");
	}

	/// <summary>
	/// 招式拖动返回
	/// </summary>
	/// <param name="cmdNode">Cmd node.</param>
    public void MoveDragResponse(CmdNode cmdNode)
    {
        MoveDragNode node = cmdNode as MoveDragNode;
        int state = node.sState;
        log.Debug("招式拖动  返回状态为 ： " + state);
        // Only state 1 changes anything.
        if (state == 1)
        {
            this.MoveDragSucess(node);
        }

    }

	/// <summary>
	/// 招式拖动成功
	/// </summary>
	/// <param name="dragNode">Drag node.</param>
    public void MoveDragSucess(MoveDragNode dragNode)
    {
        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;

        int sBarLen = dragNode.sBarLen;
        log.Debug("出招栏改变的个数为  ： " + sBarLen);

        int sDisLen = dragNode.sDisLen;
        log.Debug("卸下招式的数量为  ： " + sDisLen);

        int moveIndex = 0;
        //处理下招式
        if (sDisLen != 0)
        {
            int disId = dragNode.disList[0].nDisId;
            log.Debug("拖动的同时   需要卸下的招式id为 ： " + disId);
            int coverId = m_DataBase.GetSkill(disId).m_nForms;
            for (int i = 0; i < mNode.coverLen; i++)
            {
                if (mNode.treeList[i].nCoverId == coverId)
                {
                    for (int j = 0; j < mNode.treeList[i].sLen; j++)
                    {
                        if (disId == mNode.treeList[i].moveMessageList[j].nId)
                        {
                            mNode.treeList[i].moveMessageList[j].sPos = 0;
                        }

                    }

                }
            }
        }

        // Each dragList entry writes one bar slot at its sIndex, counted from 1.
        for (int i = 0; i < sBarLen; i++)
        {
            int PosIndex = dragNode.dragList[i].sIndex;
            int MoveId = dragNode.dragList[i].nId;

            mNode.barList[PosIndex - 1].nId = MoveId;

            // Only the first entry updates its tree's sPos and moves the selection to that tree
            // and slot; the other entries change only the bar.
            if (i == 0)
            {
                int coverId = m_DataBase.GetSkill(MoveId).m_nForms;

                for (int j = 0; j < mNode.coverLen; j++)
                {
                    if (coverId == mNode.treeList[j].nCoverId)
                    {
                        for (int k = 0; k < mNode.treeList[j].sLen; k++)
                        {
                            if (mNode.treeList[j].moveMessageList[k].nId == MoveId)
                            {
                                moveIndex = k + 1;
                                mNode.treeList[j].moveMessageList[k].sPos = (short)PosIndex;
                            }
                        }
                    }
                }
                int index = coverId - this.roleProfession * 100;
                this.Skill_Select_Event(index);
                this.m_currentMoveIndex = moveIndex;
                this.SkillClick_Event(moveIndex);
                this.SetRightPanel(MoveId, 1);
            }
            
        }
        this.setSkillBar();
    }

	/// <summary>
	/// 设置右边面板
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="type">Type.</param>
	public void SetRightPanel(int id,int type)
	{
		log.Debug("设置右面板！");
		log.Debug("当前的套招索引为  ： " + this.m_currentTreeIndex);
		log.Debug("当前的招式索引为  ： " + this.m_currentMoveIndex);
		log.Debug("右边面板的id为  ： " + id);

		GameObject bg = GetGameObject("Bg");
		// Without the window's Bg node or the cached Understand node, nothing is drawn.
		if(bg == null  || Understand == null)
		{
			return ;
		}
		this.SetMoney();
		//设置服水
		int practice = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_PRACTICE];
		//设置真气
		int experience = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_EXPERIENCE];


		// Filled with a yellow or red cost string depending on whether the current balance covers
		// the cost.
		string costColor = string.Empty;

		this.CurrentSkill.transform.FindChild("Skill").GetComponent<UISprite>().atlas = GetSkillAtlas();
		this.CurrentSkill.transform.FindChild("Skill").GetComponent<UISprite>().spriteName = m_DataBase.GetSkill(id).m_strIcon;
		// The name color depends on the selected slot number, not on the id being shown; see
		// setMoveColor.
		this.CurrentSkill.transform.FindChild("Name").GetComponent<UILabel>().text = this.setMoveColor() +m_DataBase.GetSkill(id).m_strName;
		bg.transform.FindChild("SkillPanel_describe_cost").GetComponent<UILabel>().text = "消耗: [ffe600]" + m_DataBase.GetSkill(id).m_nSkillem.ToString() + " [-]内力";

		bg.transform.FindChild("SkillPanel_describe_effect").GetComponent<UILabel>().text = ConversionState.GetTextWithNewLine(m_DataBase.GetSkill(id).m_strDesc);

		//设置内功面板
		if (id == 0 || id == 1 || id == 2 || id == 3 || id == 4)
		{
			log.Debug("右边面板 设置普通攻击");
			this.Understand.transform.FindChild("Button").GetComponentInChildren<UILabel>().text = "卸下";
			this.Understand.transform.FindChild("Button").GetComponentInChildren<UISprite>().spriteName = "btns_02";
			this.Understand.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;

			this.Understand.transform.FindChild("costicon").gameObject.SetActive(false);
			this.Understand.transform.FindChild("Probability").GetComponent<UILabel>().text = "[-]";
			this.Understand.transform.FindChild("Use").GetComponent<UILabel>().text = "[-]";

			
			this.Upgrade.transform.FindChild("addition_add").gameObject.SetActive(false);
			this.Upgrade.transform.FindChild("effect_add").gameObject.SetActive(false);
			this.Upgrade.transform.FindChild("Button").GetComponentInChildren<UISprite>().spriteName = "btns_02";
			this.Upgrade.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
			this.Upgrade.transform.FindChild("costicon").gameObject.SetActive(false);
			this.Upgrade.transform.FindChild("Current").GetComponent<UILabel>().text = string.Empty;
			this.Upgrade.transform.FindChild("Use").GetComponent<UILabel>().text = string.Empty;
			return ;
		}
		//设置招式面板
		log.Debug("右边面板 设置招式");

		// Type 3 turns the understand button into a learn button and shows the learn chance and
		// the MT_PRACTICE cost; the upgrade group is greyed out because the move is not learned
		// yet.
		if (type == 3)//领悟界面
		{
			this.Understand.transform.FindChild("Button").GetComponentInChildren<UILabel>().text = "领悟";
			this.Understand.transform.FindChild("costicon").gameObject.SetActive(true);

			this.Understand.transform.FindChild("Button").GetComponentInChildren<UISprite>().spriteName = "btns_01";
			this.Understand.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
			// The button's index carries the id being shown.
			this.Understand.transform.FindChild("Button").GetComponent<UIGameButtonMessage>().index = id;
			this.Understand.transform.FindChild("Probability").GetComponent<UILabel>().text = "[-]领悟概率： [ffe600]" + m_DataBase.GetSkill(id).m_nProbability.ToString() + " %";

			int practiceLen = m_DataBase.GetSkill(id).m_nPractice;
			costColor = practice >= practiceLen ? GameColor.ColorStrYellow(practiceLen.ToString()) : GameColor.ColorStrRed(practiceLen.ToString());

			this.Understand.transform.FindChild("Use").GetComponent<UILabel>().text = "[-]领悟消耗:            " + costColor;

			this.Upgrade.transform.FindChild("addition_add").gameObject.SetActive(false);
			this.Upgrade.transform.FindChild("effect_add").gameObject.SetActive(false);
			this.Upgrade.transform.FindChild("time_add").gameObject.SetActive(false);
			this.Upgrade.transform.FindChild("Button").GetComponentInChildren<UISprite>().spriteName = "btns_02";
			this.Upgrade.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
			this.Upgrade.transform.FindChild("costicon").gameObject.SetActive(false);
			this.Upgrade.transform.FindChild("Current").GetComponent<UILabel>().text = "[-]当前重数：";
			this.Upgrade.transform.FindChild("Use").GetComponent<UILabel>().text = "[-]升级消耗：";


		}
		else{
			// Types 1 and 2 only change the button caption: "卸下" for a move on the bar, "装备" for
			// one off it.
			if(type == 1)
			{
				this.Understand.transform.FindChild("Button").GetComponentInChildren<UILabel>().text = "卸下" ;
			}
			if(type == 2)
			{
				this.Understand.transform.FindChild("Button").GetComponentInChildren<UILabel>().text = "装备" ;
			}

			this.Understand.transform.FindChild("Button").GetComponentInChildren<UISprite>().spriteName = "btns_01";
			this.Understand.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = true;

			this.Understand.transform.FindChild("Button").GetComponent<UIGameButtonMessage>().index = id;
			this.Understand.transform.FindChild("costicon").gameObject.SetActive(false);

			this.Understand.transform.FindChild("Probability").GetComponent<UILabel>().text = "[-]";
			this.Understand.transform.FindChild("Use").GetComponent<UILabel>().text = "[-]";

			int level = m_DataBase.GetSkill(id).m_nLevel;
			log.Debug("设置右边面板   当前技能的等级为  ： " + level);


			// At the cap the upgrade button is disabled and the cost line shows the capped text
			// instead of a number.
			if(level == MAX_LEVEL)
			{

				this.Upgrade.transform.FindChild("addition_add").gameObject.SetActive(false);
				this.Upgrade.transform.FindChild("effect_add").gameObject.SetActive(false);
				this.Upgrade.transform.FindChild("time_add").gameObject.SetActive(false);
				this.Upgrade.transform.FindChild("Button").GetComponentInChildren<UISprite>().spriteName = "btns_02";
				this.Upgrade.transform.FindChild("Button").GetComponentInChildren<UILabel>().text = "[969696]升级";
				this.Upgrade.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
				this.Upgrade.transform.FindChild("costicon").gameObject.SetActive(false);

				this.Upgrade.transform.FindChild("Current").GetComponent<UILabel>().text = "[-]当前重数： [ffe600]" + level;
				this.Upgrade.transform.FindChild("Use").GetComponent<UILabel>().text = "[-]升级消耗：[ffe600]已达上限";
			}
			else
			{
				string str = m_DataBase.GetSkill(id).m_strBuffAdd;
				// caculateMinus splits the bonus text into up to three rows shown in effect_add,
				// addition_add and time_add; other counts leave the rows as they were.
				string[] arr = this.caculateMinus(str);
				if(arr != null)
				{
					int count = arr.Length;

					if (count == 1)
					{
						this.Upgrade.transform.FindChild("effect_add").gameObject.SetActive(true);
						this.Upgrade.transform.FindChild("effect_add").GetComponentInChildren<UILabel>().text = arr[0];

						this.Upgrade.transform.FindChild("addition_add").gameObject.SetActive(false);
						this.Upgrade.transform.FindChild("time_add").gameObject.SetActive(false);

					}
					if (count == 2)
					{
						this.Upgrade.transform.FindChild("effect_add").gameObject.SetActive(true);
						this.Upgrade.transform.FindChild("effect_add").GetComponentInChildren<UILabel>().text = arr[0];

						this.Upgrade.transform.FindChild("addition_add").gameObject.SetActive(true);
						this.Upgrade.transform.FindChild("addition_add").GetComponentInChildren<UILabel>().text = arr[1];

						this.Upgrade.transform.FindChild("time_add").gameObject.SetActive(false);

					}
					if (count == 3)
					{
						this.Upgrade.transform.FindChild("effect_add").gameObject.SetActive(true);
						this.Upgrade.transform.FindChild("effect_add").GetComponentInChildren<UILabel>().text = arr[0];

						this.Upgrade.transform.FindChild("addition_add").gameObject.SetActive(true);
						this.Upgrade.transform.FindChild("addition_add").GetComponentInChildren<UILabel>().text = arr[1];

						this.Upgrade.transform.FindChild("time_add").gameObject.SetActive(true);
						this.Upgrade.transform.FindChild("time_add").GetComponentInChildren<UILabel>().text = arr[2];
					}
				}
				else {
					this.Upgrade.transform.FindChild("effect_add").gameObject.SetActive(false);
					this.Upgrade.transform.FindChild("addition_add").gameObject.SetActive(false);
					this.Upgrade.transform.FindChild("time_add").gameObject.SetActive(false);
				}

				this.Upgrade.transform.FindChild("Button").GetComponentInChildren<UISprite>().spriteName ="btns_01";
				this.Upgrade.transform.FindChild("Button").GetComponentInChildren<UILabel>().text = "[e0be61]升级";
				this.Upgrade.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
				this.Upgrade.transform.FindChild("Button").GetComponent<UIGameButtonMessage>().index = id;
				this.Upgrade.transform.FindChild("costicon").gameObject.SetActive(true);

				this.Upgrade.transform.FindChild("Current").GetComponent<UILabel>().text = "[-]当前重数： [ffe600]" + level;
				// The upgrade cost in MT_EXPERIENCE is shown yellow when the balance covers it,
				// red otherwise.
				int experienceLen = m_DataBase.GetSkill(id).m_nExperience;
				costColor = experience >= experienceLen ? GameColor.ColorStrYellow(experienceLen.ToString()) : GameColor.ColorStrRed(experienceLen.ToString());
				this.Upgrade.transform.FindChild("Use").GetComponent<UILabel>().text = "[-]升级消耗：            " + costColor;
			}
		}
	}

	/// <summary>
	/// 设置面板字体颜色(根据自身等级)
	/// </summary>
	/// <returns>The move color.</returns>
	public string setMoveColor()
	{
		string strColor = string.Empty;
		// Four bands by slot: 1–4, 5–7, 8–9 and exactly MAX_LEVEL; slot 6, for example, gives
		// "[00dfff]". Slots outside these give an empty string.
		if(this.m_currentMoveIndex <= 4)
		{
			strColor = "[32b432]";
		}
		else if(this.m_currentMoveIndex > 4 && this.m_currentMoveIndex <= 7)
		{
			strColor = "[00dfff]";
		}
		else if(this.m_currentMoveIndex > 7 && this.m_currentMoveIndex <= 9)
		{
			strColor = "[fb95ff]";
		}
		else if(this.m_currentMoveIndex == MAX_LEVEL)
		{
			strColor = "[f39800]";
		}

		return strColor;
	}

    /// <summary>
    /// 计算字符串的个数
    /// </summary>
    public string[] caculateMinus(string buffAdd)
    {
        // Square brackets are removed, then the text is split on the full-width comma "，"; for
        // example "[a]，[b]" gives {"a", "b"}. Empty text gives null.
        buffAdd = buffAdd.Replace("[", string.Empty);
        buffAdd = buffAdd.Replace("]", string.Empty);
        string[] arr;

        if (buffAdd != string.Empty)
        {
            if (buffAdd.IndexOf("，") > -1)
            {
                arr = buffAdd.Split('，');
            }
            else
            {
                arr = new string[1];
                arr[0] = buffAdd;
            }
            
        }
        else
        {
            arr = null;
        }

        return arr;
        
    }

    /// <summary>
    /// 设置领悟界面的服水真气
    /// </summary>
    public void SetMoney()
    {
        // Both labels are formatted by RegularizationValue from the money map.
        MoneyInfoNode mNode = m_GameSocket.m_itemMessage.m_moneyInfoNode;

        GameObject bg = GetGameObject("Bg");
        if (bg == null)
        {
            return;
        }
        bg.transform.FindChild("yueliNum").GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(mNode.moneyMap[MoneyType.MT_PRACTICE]);
        bg.transform.FindChild("PraNum").GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(mNode.moneyMap[MoneyType.MT_EXPERIENCE]);

    }

	private GameObject LoadEffect(string effectName,string fatherObj)
	{
		// Returns null if the prefab is missing. The parent is found by GameObject.Find, so an
		// object with that name must exist in the scene.
		GameObject g = Resources.Load("Effects/" + effectName) as GameObject;
		if(null == g)
		{        
			log.Error("特效加载失败: " + effectName);
			return null;
		}
		GameObject go = Instantiate(g) as GameObject;
		go.transform.parent = GameObject.Find(fatherObj).transform;
		go.transform.localPosition = new Vector3(0, 0, -20);
		go.transform.localScale = new Vector3(1, 1, 1);
		// Here the UI layer is looked up by name and set on the root and its direct children;
		// deeper descendants keep their own layer.
		int UItLayer = LayerMask.NameToLayer("UI");
		go.layer = UItLayer;

		for(int i = 0; i <go.transform.childCount; ++i)
		{
			go.transform.GetChild(i).gameObject.layer = UItLayer;
		}
		return go;
	}

	public void PlayEffect(GameObject effectObj)
	{
		//播放特效
		if (effectObj != null)
		{
			// Activates the effect and all of its children, which starts it again each time this
			// is called.
			effectObj.SetActiveRecursively(true);
		}
	}

    /// <summary>
    /// 设置当前界面按钮的状态
    /// </summary>
    /// <param name="state"></param>
    public void SetAllButtonState(bool state)
    {
        // Does nothing when the window is closed, so coroutines that end after closing can still
        // call it.
        if(this.m_MoveWindow == null)
        {
            return ;
        }
        MoveListNode mNode = m_GameSocket.m_moveMessage.m_moveListNode;
        int currentLen = mNode.coverLen;

        BoxCollider[] coverSkillbox = this.CoverSkill.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in coverSkillbox)
        {
            // Tab names are "CoverSkill" followed by one digit; Substring(10, 1) reads that digit,
            // so "CoverSkill3" gives 3. Only unlocked tabs are toggled, so locked ones stay
            // disabled.
            int index = int.Parse(c.gameObject.transform.name.Substring(10, 1));
			if(index <=currentLen)
            c.enabled = state;
        }

        // Every collider under the bar, the two sub-panels and the bottom buttons follows the
        // state.
        BoxCollider[] orderbox = this.SkillOrder.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in orderbox)
        {
            c.enabled = state;
        }

        BoxCollider[] understandbox = this.Understand.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in understandbox)
        {
            c.enabled = state;
        }

        BoxCollider[] upgradebox = this.Upgrade.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in upgradebox)
        {
            c.enabled = state;
        }

        BoxCollider[] btnbox = this.Button.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in btnbox)
        {
            c.enabled = state;
        }



        // Trees 1 to 5 are checked by clone name, because only unlocked trees were instantiated.
        for (int i = 1; i < 6; i++)
        {


			if(this.m_MoveWindow.transform.FindChild("Arts_skill" + i + "(Clone)") != null)
			{
				BoxCollider[] tmp = this.m_MoveWindow.transform.FindChild("Arts_skill" + i + "(Clone)").GetComponentsInChildren<BoxCollider>();
				foreach (BoxCollider c in tmp)
				{
					c.enabled = state;
				}
			}
            
        }
    }


    /// <summary>
    /// 玩法说明   --- 招式
    /// </summary>
    void ShowExplain()
    {
        // Only writes a log line.
        log.Debug("打印玩法说明");
    }   

    /// <summary>
    /// 接受服务器数据
    /// </summary>
    /// <param name="cmdNode"></param>
    public void ReceiveData(CmdNode cmdNode)
    {
        // Replies are matched by subcommand to the request that produced them: 0 learn, 1 upgrade,
        // 2 window data, 3 equip, 4 newly unlocked move, 6 unequip, 7 drag. Any other subcommand
        // is ignored.
        switch (cmdNode.subCmd)
        {
            case 0:
                MoveLearnResponse(cmdNode);
                break;
            case 1:
                MoveUpgradeResponse(cmdNode);
                break;
            case 2:
                ReturnSkillWindow();
                break;
            case 3:
                EquipMoveResponse(cmdNode);
                break;
            case 4:
                StartCoroutine(Skill_New_Event(cmdNode));
                break;
            case 6:
                DischargeMoveResponse(cmdNode);
                break;
            case 7:
                MoveDragResponse(cmdNode);
                break;
        }
    }

}
