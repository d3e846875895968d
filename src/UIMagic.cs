/*
 * Drives a cultivation window with three tabs: a paged view of citta books (eight levels per book,
 * UIMoveCount pages), a spirit-grade (huigen) upgrade panel for the displayed book, and a
 * seven-book physique carousel. Main_Open loads the window, caches child transforms and asks
 * MagicHandle to send an open request. ReceiveData then dispatches server replies, whose results
 * sit in m_GameSocket.m_MagicMessage and in the static *HANDLE_* fields, into refresh and effect
 * methods. Update counts the citta training timer down once per real second and turns mouse press
 * and release on the training panel into carousel rotations. Panels are hidden by parking them at
 * y=2000, so several methods test localPosition.y == 0 to learn which tab is visible, and every
 * display method relies on Main_Open having run first.
 */
using System;
using UnityEngine;
using System.Collections;

public class UIMagic : MonoBehaviour
{

	/// <summary>
	/// When true, tapping the train button for a VIP level 5+ player opens a confirm prompt before
	/// instant finish; DeleteCittaTime clears it once the prompt's checkbox was ticked, so later
	/// taps finish without asking.
	/// </summary>
	private bool showTrainningAtOnceTip_vip5 = true;
	/// <summary>
	/// Same prompt switch as the VIP field above, used for players below VIP level 5.
	/// </summary>
	private bool showTrainningAtOnceTip = true;
	/// <summary>
	/// Set to "vip" or "normal" when the confirm prompt opens; DeleteCittaTime reads it to know
	/// which of the two prompt flags to clear.
	/// </summary>
	private string currentTip; 

    /// <summary>
    /// Indexed by a template's m_nAttribute; labels show only the first two characters via
    /// Substring(0, 2), so every entry must be at least two characters long.
    /// </summary>
    public static string[] BATTLE_PROPERTY = { "根骨", "体质", "武力", "耐力", "悟性", "当前生命", "生命上限", "当前内力", "内力上限", "攻击", "防御", "命中", "闪避", "暴击", "格挡", "暴击系数", "格挡系数", "穿透", "坚韧" };

    /// <summary>
    /// Bonus multiplier per spirit grade, indexed by m_nSpiritLevel[book] from 0 to 10. Example: a
    /// level worth 20 points at grade 3 gives 20 * 0.47 = 9.4, which rounds to a bonus of 9.
    /// </summary>
    public static float[] HUIGENSHUXING = { 0, 0.1f, 0.27f, 0.47f, 0.69f, 0.95f, 1.25f, 1.6f, 2.0f, 2.47f, 3.00f };

    /// <summary>
    /// Seven local slots for the physique carousel, converted to world space through this
    /// component's transform. Slot 3 is the front slot, the one the rotation code scales up to 1
    /// while the book leaving it scales to 0.6.
    /// </summary>
    private static Vector3[] TRAINING_POS = { new Vector3(-73, 177, 0), new Vector3(-284, 72, 0), new Vector3(-350, -91, 0), new Vector3(12, -71, 0),
											new Vector3(344, -88, 0), new Vector3(274, 80, 0), new Vector3(97, 174, 0) };

    private GameSocket m_GameSocket;

    public GameObject m_MagicWindow;
    /// <summary>
    /// Index of the citta book page on display, starting from 0; most label and lookup methods use
    /// it to pick meridian template ids as page * 8 + 1.
    /// </summary>
    private int m_nMagicCurrentCitta = 0;
    /// <summary>
    /// Index of the physique book in front of the carousel; MoveBookToLeft and MoveBookToRight wrap
    /// it within 0..6.
    /// </summary>
    private int m_nMagicCurrentPhysique = 0;

    /// <summary>
    /// Time.realtimeSinceStartup of the last countdown tick, compared in Update to step the timer
    /// once per second.
    /// </summary>
    private float m_nMagicTime = 0;

    public long m_nCurrentCittaTimeLength = 0;

    /// <summary>
    /// Remaining citta training seconds. While it is above 0 the server's m_nCittaLevel already
    /// counts the level being trained, which is why many methods subtract 1 from the level before
    /// using it.
    /// </summary>
    public int xinFaTime = 0;

    private Transform HuiGenEffect;
    private Transform TrainingPanelEffect;
    private Transform XinFaEffect;

    private UILabel ConsumeTime;
    private UIFilledSprite BarLength;

    private Transform HuiGenPanel_Button;

    private Transform UpGradeButton;

    private UISprite UseCheckmark;
    private UISprite BuyCheckmark;

    private UIMove m_MagicUIMove;

    private GameObject m_SpiritPublicEffect;
    private GameObject m_SpiritSuccessEffect;
    private GameObject m_SpiritFaildEffect;

    private GameObject m_PhysiqueEffect;

    private GameObject m_CittaEffect;

    private GameObject m_CittaingEffect;

    private Transform MagicMove;
    private Transform TrainingPanel;
    private Transform HuiGenPanel;
    private Transform XinFaPanel;


    private Transform currentBg;

    /// <summary>
    /// Silver cost of the next spirit grade, cached by ShowHuiGenPanelData and checked by
    /// Magic_HuiGenTrainingBt_Event before sending the upgrade request.
    /// </summary>
    private int huiGenCon;

    private Transform HuiGenVariabel;

    /// <summary>
    /// Results of the latest server replies, stored here statically and read by ReceiveData and by
    /// the PlayHuiGenEffectContinue coroutine.
    /// </summary>
    public static bool XINFAHANDLE_success;
    public static int XINFAHANDLE_nCostTime;
    public static int XINFAHANDLE_xinFaTime;
    public static int XINFAHANDLE_flag;
    public static int HUIGENHANDLE_flag;
    public static bool LIANTIHANDLE_success;

    /// <summary>
    /// Number of citta book pages; it sets UIMove's page count and the number of page dots drawn.
    /// </summary>
    private int UIMoveCount = 14;

    private void Start()
    {
        // The socket is cached once here; every data read in this class goes through it.
        m_GameSocket = MainScript.m_GameSocket;
    }

	void Update()
	{
		// Nothing to update or detect until Main_Open has created the window, or after
		// Magic_CloseBt_Event has destroyed it.
		if (m_MagicWindow == null)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			// A press on an object tagged "trainbody" only records the mouse position; the
			// rotation is decided on release.
			if (UICamera.lastHit.transform != null && UICamera.lastHit.transform.tag == "trainbody")
			{
				Magic_Training_Event();
			}
		}


		if (Input.GetMouseButtonUp(0))
		{
			// A zero vector means no press was recorded, so a release with no matching press does
			// nothing; DisposeMagicPanelMouseUp resets it to zero afterwards.
			if (m_nMagicPhysiqueMousePos != Vector3.zero)
			{
				// Only handled while the training panel sits at y == 0, the visible position.
				if (TrainingPanel.localPosition.y == 0)
				{
					DisposeMagicPanelMouseUp();
				}
			}
		}


		// ui界面打开，并且已经修炼
		if (m_MagicWindow != null && m_MagicWindow.active && xinFaTime > 0)
		{
			// Once at least one real second has passed, the timer steps. If the displayed page
			// holds the book in training, UpdateMagicTime decrements and redraws the time label
			// and bar; otherwise the count drops silently, so the timer keeps running while
			// another page is shown.
			float realTime = Time.realtimeSinceStartup;
			bool effecting = ComputeMagicEffecting();

			if (realTime - m_nMagicTime >= 1)
			{
				if (effecting)
				{
					UpdateMagicTime();
				}
				else
				{
					xinFaTime--;
				}

				m_nMagicTime = Time.realtimeSinceStartup;
			}

			// Turns the citta wheel one degree per frame, but only while the displayed page is the
			// book being trained.
			if (effecting && m_CittaEffect != null)
			{
				m_CittaEffect.transform.localEulerAngles += new Vector3(0, 0, 1);
			}
		}
	}

	/// <summary>
	/// Reports whether the displayed page holds the level in training, taking the server level as
	/// 1-based. Level 8 gives 8 % 8 == 0 and 8 / 8 - 1 = 0, so book 0; level 9 gives 9 / 8 = 1, so
	/// book 1; level 0 matches no page.
	/// </summary>
	private bool ComputeMagicEffecting()
	{
		int currentLevel = m_GameSocket.m_MagicMessage.magicInfo.m_nCittaLevel;

		if (currentLevel % 8 == 0)
		{
			if (m_nMagicCurrentCitta + 1 == currentLevel / 8)
			{
				return true;
			}
		}
		else
		{
			if (m_nMagicCurrentCitta == currentLevel/8)
			{
				return true;
			}
		}

		return false;
	}
	
#region 初始化
    /// <summary>
    /// Loads the window prefab once under the anchor and registers it as the open UI, then caches
    /// child transforms and components by path. The open request sent here is answered later
    /// through ReceiveData (CMD_Magic_OPEN), which fills the data, so the panels stay unfilled
    /// until that reply arrives.
    /// </summary>
    public void Main_Open()
    {
        if (null == m_MagicWindow)
        {
            m_MagicWindow = LoadResources.GetResourceObject("Windows/MagicPanel", MainScript.GetAnchor.transform);
			MainScript.SetCurOpenUI(m_MagicWindow);
        }

		MagicMove = m_MagicWindow.transform.Find("MagicPanel_MagicMove");
		
		XinFaPanel = m_MagicWindow.transform.Find("MagicPanel_XinFaPanel");
		
		HuiGenPanel = m_MagicWindow.transform.Find("MagicPanel_HuiGenPanel");
		
		TrainingPanel = m_MagicWindow.transform.Find("MagicPanel_TrainingPanel");
		
		TrainingPanelEffect = TrainingPanel.FindChild("TrainingPanelEffect");
		
		XinFaEffect = m_MagicWindow.transform.FindChild("XinFaEffect");

        MainScript.GetAnchor.GetComponent<MagicHandle>().SendOpenMagic();

		m_MagicWindow.transform.localPosition = new Vector3(0, 0, 0);

		// The citta wheel is rotated by Update, PlayXinFaEffect and UpdateMagicTime through this
		// reference.
		m_CittaEffect = XinFaPanel.transform.Find("XinFaPanelBg/XinfaPanelRoundEffect").gameObject;

		HuiGenEffect = m_MagicWindow.transform.FindChild("HuiGenEffect");

		ConsumeTime = XinFaPanel.Find("Variable/ConsumeTime").GetComponent<UILabel>();

		BarLength = XinFaPanel.Find("Variable/BarLength").GetComponent<UIFilledSprite>();

		HuiGenPanel_Button = HuiGenPanel.FindChild("HuiGenPanel_Button");

		UpGradeButton = HuiGenPanel_Button.FindChild("UpGradeButton");

		UseCheckmark = HuiGenPanel_Button.FindChild("UseAmuletButton/UseCheckmark").GetComponent<UISprite>();
		BuyCheckmark = HuiGenPanel_Button.FindChild("BuyAmuletButton/BuyCheckmark").GetComponent<UISprite>();

		currentBg = m_MagicWindow.transform.FindChild("MagicPanel_Button/MagicPanel_XinFaButton/bg");

        // The front physique index restarts at 0 each time the window opens.
        m_nMagicCurrentPhysique = 0;

	}


	/// <summary>
	/// Initialization must come before display, because the display reads the page index and the
	/// UIMove reference that InitializeMagicDate sets.
	/// </summary>
	public void updateMagic()
	{
		if (null != m_MagicWindow)
		{
			InitializeMagicDate();

			ShowMagicPanelData();
		}
	}

	/// <summary>
	/// The parameters share names with the static fields of the same name. The time is stored
	/// before the redraw so the labels show the server's new remaining time.
	/// </summary>
	public void xinfaMagicHandle(int XINFAHANDLE_flag, int XINFAHANDLE_xinFaTime)
	{
		PlayXinFaEffect(XINFAHANDLE_flag);

		xinFaTime = XINFAHANDLE_xinFaTime;

		ShowMagicPanelData();
	}



	/// <summary>
	/// 初始化心法数据，计算当前页码
	/// </summary>
	public void InitializeMagicDate()
	{
		// Works out which book page to open on from the server level and training time, then
		// arranges UIMove's three reusable frames and clip window around that page.
		MagicType magicInfo = m_GameSocket.m_MagicMessage.magicInfo;
		// A negative training time from the server counts as not training.
		if(magicInfo.m_nCittaTime >=0 ){
			xinFaTime = magicInfo.m_nCittaTime;
		}else{
			xinFaTime = 0;
		}


		if (null == m_MagicUIMove)
		{
			m_MagicUIMove = MagicMove.GetComponent<UIMove>();
		}

		m_MagicUIMove.m_nPageCount = UIMoveCount;

		int citta = magicInfo.m_nCittaLevel;
		// While training, the level includes the one in progress, so 1 is subtracted. Example:
		// level 16 while training gives 15, so page 1; level 16 idle gives 16 / 8 = 2, so page 2,
		// the next book to start.
		if (xinFaTime > 0 && magicInfo.m_nCittaLevel > 0)
		{
			citta -= 1;
		}

		m_nMagicCurrentCitta = citta / 8;

		// Keeps the page inside the last page index by stepping back once. Example: an idle level
		// 112 gives 14, which becomes page 13.
		m_nMagicCurrentCitta = (m_nMagicCurrentCitta >= UIMoveCount) ? (m_nMagicCurrentCitta - 1) : m_nMagicCurrentCitta;

		Debug.Log("m_nMagicCurrentCitta:" + m_nMagicCurrentCitta);
		
		// Page 0 returns here, so UIMove's position, clip range and frame order keep whatever
		// UIMove already holds.
		if (m_nMagicCurrentCitta == 0)
		{
			return;
		}

		// UIMove counts panels from 1, so page index 3 is panel 4.
		m_MagicUIMove.m_nCurrentPanel = m_nMagicCurrentCitta + 1;

		// The first three characters of the returned string are single digits naming the frames to
		// use, parsed in the loop below.
		string temp = m_MagicUIMove.GetMovePos(m_nMagicCurrentCitta);

		// Each page is 440 units wide. Example for page 2: the container moves to x = -880 and the
		// clip centre to 2 * 440 + 225 = 1105.
		m_MagicUIMove.m_GameObj.transform.localPosition = new Vector3(-m_nMagicCurrentCitta * 440, 0, 0);

		m_MagicUIMove.m_Panel.clipRange = new Vector4(m_nMagicCurrentCitta * 440 + 225, -25, 420, 550);

        for (int i = 0; i < 3; ++i)
        {
            m_MagicUIMove.m_nMoveIndex[i] = int.Parse(temp.Substring(i, 1));

            // Frames are laid out on pages page-1, page and page+1, except on the last page, where
            // they take page-2, page-1 and page. Example for page 5: x = 1760, 2200 and 2640.
            if (m_nMagicCurrentCitta > 0 && m_nMagicCurrentCitta != m_MagicUIMove.m_nPageCount - 1)
            {
                MagicMove.Find("MagicPanel_AllFrame/MagicPanel_Frame" + m_MagicUIMove.m_nMoveIndex[i]).transform.localPosition = new Vector3((m_nMagicCurrentCitta - 1 + i) * 440, 0, 0);
            }
            else
            {
                MagicMove.Find("MagicPanel_AllFrame/MagicPanel_Frame" + m_MagicUIMove.m_nMoveIndex[i]).transform.localPosition = new Vector3((m_nMagicCurrentCitta - 2 + i) * 440, 0, 0);
            }
        }

        // The frame holding the current page is the middle one, or the third one on the last page,
        // matching the layout above.
        if (m_nMagicCurrentCitta == 0)
        {
            m_MagicUIMove.m_nCurrentGameObject = m_MagicUIMove.m_nMoveIndex[0];
        }
        else if (m_nMagicCurrentCitta + 1 == m_MagicUIMove.m_nPageCount)
        {
            m_MagicUIMove.m_nCurrentGameObject = m_MagicUIMove.m_nMoveIndex[2];
        }
        else
        {
            m_MagicUIMove.m_nCurrentGameObject = m_MagicUIMove.m_nMoveIndex[1];
        }

        m_MagicUIMove.ConcelBoxCollider(m_MagicUIMove.m_nCurrentGameObject);
	}
#endregion


#region  按钮响应



    /// <summary>
    /// 关闭按钮响应
    /// </summary>
    public void Magic_CloseBt_Event(int index)
    {
        // Resets UIMove and the page index, then destroys the window. After that m_MagicWindow is
        // null, so Update and the null-guarded display methods do nothing until Main_Open runs
        // again.
        if (m_MagicUIMove != null)
        {
            m_MagicUIMove.Initialize();
        }

        m_nMagicCurrentCitta = 0;

        if (m_MagicWindow != null)
        {
            Destroy(m_MagicWindow);
            m_MagicWindow = null;
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1.0f);
    }


    /// <summary>
    /// 心法按钮响应
    /// </summary>
    private void Magic_XinFaBt_Event(GameObject obj)
    {
		// Each tab handler follows the same pattern: restore the previous tab's background sprite,
		// highlight the clicked one, remember it in currentBg, then move panels in or out.
		if (currentBg)
		{
			currentBg.GetComponent<UISprite>().spriteName = "mbtnbg_02";
		}

		currentBg = obj.transform;

		obj.GetComponent<UISprite>().spriteName = "mbtnbg_01";

		// Hidden panels are parked at y = 2000; other methods use y == 0 to tell which tab is
		// showing.
		TrainingPanel.localPosition = new Vector3(0, 2000, 0);
		MagicMove.transform.localPosition = new Vector3(64.2f,  -5.7f, 0);
		HuiGenPanel.localPosition = new Vector3(0, 2000, 0);
		XinFaPanel.transform.localPosition = Vector3.zero;

		// Flag 1 selects the citta labels and flag 0 the spirit labels, both in the frames and in
		// the side panel.
		ShowMagicPublicData(1);
	}


	/// <summary>
	/// 回根按钮响应
	/// </summary>
	private void Magic_HuiGenBt_Event(GameObject obj)
	{
		if (currentBg)
		{
			currentBg.GetComponent<UISprite>().spriteName = "mbtnbg_02";
		}

		currentBg = obj.transform;

		obj.GetComponent<UISprite>().spriteName = "mbtnbg_01";

		TrainingPanel.localPosition = new Vector3(0, 2000, 0);
		MagicMove.transform.localPosition = new Vector3(64.2f,  -5.7f, 0);
		HuiGenPanel.localPosition = Vector3.zero;
		XinFaPanel.localPosition = new Vector3(0, 2000, 0);

		ShowMagicPublicData(0);

		// The in-progress effect is destroyed while this tab is shown. Unity's overloaded null
		// check then treats the destroyed field as null, so PlayXinFaEffect(2) loads a fresh copy
		// later.
		if (m_CittaingEffect != null)
		{
			Destroy(m_CittaingEffect);
		}
        
	}



    /// <summary>
    /// 公用部分的显示数据
    /// </summary>
    private void ShowMagicPublicData(int flag)
    {
        // Fills the side panel, then the three frames, giving each frame the book its page
        // position implies. Example on middle page 5: frame slot 1 gets book 5, slot 0 gets book 4
        // and slot 2 gets book 6; on page 0 the slots get books 0, 1 and 2.
        Debug.Log("m_nMagicCurrentCitta " + m_nMagicCurrentCitta);

        if (m_nMagicCurrentCitta == 0)
        {
			if (flag == 1)
			{
				ShowXinFaPanelData();
			}
			else
			{
				ShowHuiGenPanelData();
			}
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[0], m_nMagicCurrentCitta);
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[1], m_nMagicCurrentCitta + 1);
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[2], m_nMagicCurrentCitta + 2);
        }
        else if (m_MagicUIMove.m_nPageCount == m_nMagicCurrentCitta + 1)
        {
			if (flag == 1)
			{
				ShowXinFaPanelData();
			}
			else
			{
				ShowHuiGenPanelData();
			}
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[2], m_nMagicCurrentCitta);
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[1], m_nMagicCurrentCitta - 1);
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[0], m_nMagicCurrentCitta - 2);
        }
        else
        {
			if (flag == 1)
			{
				ShowXinFaPanelData();
			}
			else
			{
				ShowHuiGenPanelData();
			}
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[1], m_nMagicCurrentCitta);
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[0], m_nMagicCurrentCitta - 1);
			
			ShowMagicPublic(flag, m_MagicUIMove.m_nMoveIndex[2], m_nMagicCurrentCitta + 1);
        }
    }



    /// <summary>
    /// 公用部分心法数据
    /// </summary>
    private void ShowMagicPublic(int flag, int index, int book)
    {
		// Draws one frame's eight level nodes. Each node's global index book * 8 + i is compared
		// with the reached level (less 1 while training): equal is marked with cir_01 and a blue
		// line, lower with cir_03 and a yellow line, higher with cir_02 and a gray line. Node 0
		// has no line. Example: an idle level 10 on book 1 makes node 2 current and nodes 0 and 1
		// done.
		MagicType magicInfo = m_GameSocket.m_MagicMessage.magicInfo;

        Transform tran = MagicMove.Find("MagicPanel_AllFrame/MagicPanel_Frame" + index + "/MagicPanel_UISprite");

        int currentLevel = magicInfo.m_nCittaLevel;
        if (xinFaTime > 0)
        {
            currentLevel -= 1;
        }
        for (int i = 0; i < 8; ++i)
        {
            if ((book * 8 + i) == currentLevel)
            {
                if (i > 0)
                {
                    tran.Find("Magic" + index + "Item" + (i + 1) + "/line").GetComponent<UISprite>().spriteName = "line_blue";
                }

                tran.Find("Magic" + index + "Item" + (i + 1) + "/Magic" + index + "ItemDot" + (i + 1)).GetComponent<UISprite>().spriteName = "cir_01";

                ShowXinFaAttribute(flag, index, i, book, tran);
            }
            else if ((book * 8 + i) < currentLevel)
            {
                ShowXinFaAttribute(flag, index, i, book, tran);

                tran.Find("Magic" + index + "Item" + (i + 1) + "/Magic" + index + "ItemDot" + (i + 1)).GetComponent<UISprite>().spriteName = "cir_03";

                if (i > 0)
                {
                    tran.Find("Magic" + index + "Item" + (i + 1) + "/line").GetComponent<UISprite>().spriteName = "line_yellow";
                }
            }
            else
            {
                ShowXinFaAttribute(flag, index, i, book, tran);

                tran.Find("Magic" + index + "Item" + (i + 1) + "/Magic" + index + "ItemDot" + (i + 1)).GetComponent<UISprite>().spriteName = "cir_02";

                if (i > 0)
                {
                    tran.Find("Magic" + index + "Item" + (i + 1) + "/line").GetComponent<UISprite>().spriteName = "line_gray";
                }
            }
        }

        // Template id book * 8 + 1 is the book's first level; its name is the one drawn on the
        // frame.
        BaseMeridianTemplate bookTemplate = MainScript.GetDataBase.meridian[book * 8 + 1];

        tran.Find("CurrentXinFaIcon").GetComponent<UISprite>().spriteName = GetXinFaBook(book);

        string str = string.Empty;

        // Builds a vertical label with one character per line, so a three-character name becomes
        // "A\nB\nC".
        for (int i = 0; i < bookTemplate.m_nName.Length; ++i)
        {
            // 当是一个字时。str是第一个字
            if (i == 0)
            {
                str = bookTemplate.m_nName[i].ToString();
            }
            else
            {
                str = str + "\n" + bookTemplate.m_nName[i];
            }
        }

        tran.Find("CurrentXinFaName").GetComponent<UILabel>().text = str;
    }


    /// <summary>
    /// 心法数据
    /// </summary>
    private void ShowXinFaAttribute(int flag, int index, int i, int book, Transform tran)
    {
		// Writes one node's label from meridian template book * 8 + i + 1, adding the spirit-grade
		// bonus of that book.
		MagicType magicInfo = m_GameSocket.m_MagicMessage.magicInfo;

        // The grade indexes HUIGENSHUXING, so it must stay within 0..10.
        int huiGenGrade = magicInfo.m_nSpiritLevel[book];

		BaseMeridianTemplate cittaTemplate = MainScript.GetDataBase.meridian[book * 8 + i + 1];

		// A missing template is logged and the node label is left as it was.
		if (cittaTemplate == null)
		{
			Debug.LogError("心法错误: " + (book * 8 + i + 1));
			
			return;
		}

		Debug.LogWarning("huiGenGrade" + huiGenGrade);

		//加成的属性点的数量
		float huiGenAttribute = cittaTemplate.m_nNumber * HUIGENSHUXING[huiGenGrade];

		// The citta view shows the rounded total, while the spirit view shows base and bonus in
		// two colours. Example, base 20 at grade 3: "+29" versus "+20" followed by "+9".
		if (flag == 1)
		{
            tran.Find("Magic" + index + "Item" + (i + 1)).GetComponentInChildren<UILabel>().text = "[eff600] " + BATTLE_PROPERTY[cittaTemplate.m_nAttribute].Substring(0, 2) + "+" + (cittaTemplate.m_nNumber + Mathf.Round(huiGenAttribute));
		}
		else
		{
			tran.Find("Magic" + index + "Item" + (i + 1)).GetComponentInChildren<UILabel>().text = "[eff600] " + BATTLE_PROPERTY[cittaTemplate.m_nAttribute].Substring(0, 2) + "+" + cittaTemplate.m_nNumber + "[-][32b432]+" + Mathf.Round(huiGenAttribute);
		}
		
	}


	/// <summary>
	/// 心法图片
	/// </summary>
	private string GetXinFaBook(int index)
	{
        // Book pages share icons in pairs; pages 10 to 13 all use book_06, and any other index
        // gets an empty sprite name.
        if (index == 0 || index == 1)
        {
            return "book_01";
        }
        else if (index == 2 || index == 3)
        {
            return "book_02";
        }
        else if (index == 4 || index == 5)
        {
            return "book_03";
        }
        else if (index == 6 || index == 7)
        {
            return "book_04";
        }
        else if (index == 8 || index == 9)
        {
            return "book_05";
        }
        else if (index == 10 || index == 11 || index == 12 || index == 13)
        {
            return "book_06";
        }

        return string.Empty;
	}


	/// <summary>
	/// 筋骨按钮响应
	/// </summary>
	private void Magic_TrainingBt_Event(GameObject obj)
	{
        // Unlike the other two tabs, this one also parks the book pager (MagicMove) out of view.
        if (currentBg)
        {
            currentBg.GetComponent<UISprite>().spriteName = "mbtnbg_02";
        }

        currentBg = obj.transform;

        obj.GetComponent<UISprite>().spriteName = "mbtnbg_01";

        MagicMove.localPosition = new Vector3(0, 2000, 0);
        TrainingPanel.localPosition = Vector3.zero;
        XinFaPanel.localPosition = new Vector3(0, 2000, 0);
        HuiGenPanel.localPosition = new Vector3(0, 2000, 0);
        
        if (m_CittaingEffect != null)
        {
            Destroy(m_CittaingEffect);
        }

        // The carousel is rotated before the labels are drawn, so ShowPhysiquePanel reads the
        // updated front index.
        sortFirstBook();
        
		ShowPhysiquePanel();
	}


	/// <summary>
	/// 显示心法数据
	/// </summary>
	public void ShowMagicPanelData()
	{
		// Full refresh: frames and side panel for whichever of the spirit or citta tab is visible,
		// then physique labels, currencies and page dots.
		if (null == m_MagicWindow)
		{
			return;
		}

        //公用部分
        if (HuiGenPanel.localPosition.y == 0)
        {
            ShowMagicPublicData(0);
        }
        else
        {
            ShowMagicPublicData(1);
        }

        //筋骨面板
        ShowPhysiquePanel();

        //银两和修为
        ShowMagicSilverAndCulure();

        //页码
        ShowMagicAllPage();
    }



    /// <summary>
    /// 心法面板数据
    /// </summary>
    private void ShowXinFaPanelData()
    {
		// Chooses among three states by comparing the displayed page with the book of the reached
		// level: the same book shows the start or finish-now controls, an earlier book shows a
		// completed message, and a later book shows a not-started message with the button hidden.
		MagicType magicInfo = m_GameSocket.m_MagicMessage.magicInfo;

        Debug.Log(" xinFa " + xinFaTime);

        // This first-level template of the page is used only by the not-started branch; the
        // same-book branch replaces it with the next level's template.
        BaseMeridianTemplate cittaTemplate = MainScript.GetDataBase.meridian[m_nMagicCurrentCitta * 8 + 1];

        //心法开始修炼的当前坐标
        int currentCitta = magicInfo.m_nCittaLevel;
        if (xinFaTime > 0)
        {
            currentCitta -= 1;
        }

        // Example: an idle level 17 stays 17, which is book 2; on page 2 the start button shows
        // template 18's cost and time.
        if (m_nMagicCurrentCitta == currentCitta / 8)
        {
            XinFaPanel.localPosition = Vector3.zero;

            XinFaPanel.Find("XinFaPanelLabel/icon_clture").active = true;
            cittaTemplate = MainScript.GetDataBase.meridian[currentCitta + 1];

            // The cost figure turns red when the player's culture is below the cost.
            if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_CULTURE] >= cittaTemplate.m_nCost)
            {
                XinFaPanel.Find("XinFaPanelLabel/ConsumeCount").GetComponent<UILabel>().text = "消耗           修为:[ffe600]" + cittaTemplate.m_nCost;
            }
            else
            {
                XinFaPanel.Find("XinFaPanelLabel/ConsumeCount").GetComponent<UILabel>().text = "消耗           修为:[ff3232]" + cittaTemplate.m_nCost;
            }
            
            // Seconds to HH:MM:SS. Example: 3725 gives 01:02:05.
            string str = string.Format("{0:00}:{1:00}:{2:00}", cittaTemplate.m_nTime / 3600, (cittaTemplate.m_nTime % 3600) / 60, (cittaTemplate.m_nTime % 3600) % 60);

            XinFaPanel.Find("XinFaPanel_TrainingButton").transform.localPosition = new Vector3(-225, -240, 0);
			XinFaPanel.Find("vipLabel").localPosition = new Vector3(-220,-301,0);

            if (xinFaTime == 0)
            {
				XinFaPanel.Find("XinFaPanel_TrainingButton").GetComponentInChildren<UILabel>().text = "开始修炼";
                ConsumeTime.text = "修炼时间: " + str;

                BarLength.fillAmount = 1;
            }
            else
            {
				XinFaPanel.Find("XinFaPanel_TrainingButton").GetComponentInChildren<UILabel>().text = "马上完成";
                // UpdateMagicTime decrements xinFaTime by one as part of drawing the remaining
                // time.
                UpdateMagicTime();

                PlayXinFaEffect(2);
            }

            BaseMeridianTemplate xinfaNewTemplate = MainScript.GetDataBase.meridian[currentCitta + 1];
            if (xinfaNewTemplate != null)
            {
                XinFaPanel.Find("XinFaPanelLabel/XinAttribute").GetComponent<UILabel>().text = (BATTLE_PROPERTY[xinfaNewTemplate.m_nAttribute].Substring(0, 2) + "+" + xinfaNewTemplate.m_nNumber);
            }

            XinFaPanel.Find("Variable/XinFaPrompt").GetComponent<UILabel>().text = string.Empty;

        }
        else if (m_nMagicCurrentCitta < currentCitta / 8)
        {
            XinFaPanel.Find("XinFaPanelLabel/icon_clture").active = false;

            XinFaPanel.Find("XinFaPanelLabel/ConsumeCount").GetComponent<UILabel>().text = "[-]本套心法已修炼完成";
            ConsumeTime.text = " ";

            XinFaPanel.Find("XinFaPanel_TrainingButton").transform.localPosition = new Vector3(0, 2000, 0);
            XinFaPanel.Find("vipLabel").localPosition = new Vector3(0,2000,0);
            XinFaPanel.Find("Variable/XinFaPrompt").GetComponent<UILabel>().text = "本套心法已修炼完成";

            // Hides the training effect only if it was loaded and active.
            if (m_CittaingEffect != null && m_CittaingEffect.active)
            {
                m_CittaingEffect.SetActiveRecursively(false);
            }

            BarLength.fillAmount = 1;
        }
        else
        {
            if (m_CittaingEffect != null && m_CittaingEffect.active)
            {
                m_CittaingEffect.SetActiveRecursively(false);
            }

            XinFaPanel.Find("XinFaPanelLabel/ConsumeCount").GetComponent<UILabel>().text = "消耗           修为:[ffe600]" + cittaTemplate.m_nCost;
            XinFaPanel.Find("XinFaPanelLabel/XinAttribute").GetComponent<UILabel>().text = (BATTLE_PROPERTY[cittaTemplate.m_nAttribute].Substring(0, 2) + "+" + cittaTemplate.m_nNumber);

            XinFaPanel.localPosition = Vector3.zero;
			
			ConsumeTime.text = string.Empty;
			XinFaPanel.Find("XinFaPanel_TrainingButton").localPosition = new Vector3(0, 2000, 0);
		    XinFaPanel.Find("vipLabel").localPosition = new Vector3(0,2000,0);
            XinFaPanel.Find("Variable/XinFaPrompt").GetComponent<UILabel>().text = "本套心法未开始修炼";

            BarLength.fillAmount = 1;
        }
    }


    /// <summary>
    /// 修炼心法倒计时更新
    /// </summary>
    private void UpdateMagicTime()
    {
        // One countdown step. At zero it clamps, redraws everything if the citta tab is visible
        // and stops the wheel; otherwise it updates the time label and the progress bar.
        xinFaTime--;

        if (0 >= xinFaTime)
        {
            Debug.Log("心法修练结束 -------------");
            xinFaTime = 0;

            if (XinFaPanel.localPosition.y == 0)
            {
                ShowMagicPanelData();

                m_CittaingEffect.SetActiveRecursively(false);
            }

            m_CittaEffect.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            string str = "修炼时间: " + string.Format("{0:00}:{1:00}:{2:00}", xinFaTime / 3600, (xinFaTime % 3600) / 60, (xinFaTime % 3600) % 60);

			// The time label changes only when the displayed page is the book of the level in
			// training, (level - 1) / 8.
			if (m_nMagicCurrentCitta == (m_GameSocket.m_MagicMessage.magicInfo.m_nCittaLevel-1)/8)
			{
				ConsumeTime.text = str;
			}

            // The bar fills by the share of time remaining, measured against the duration of the
            // page's first template. Example: 1800 seconds left of 3600 gives 0.5.
            BarLength.fillAmount = (float)xinFaTime / (float)MainScript.GetDataBase.meridian[m_nMagicCurrentCitta * 8 + 1].m_nTime;
        }
    }



    /// <summary>
    /// 播放心法特效
    /// </summary>
    public void PlayXinFaEffect(int flag)
    {
		// Flag 1 spins the wheel, flag 2 shows the looping training effect (loaded on first use),
		// and any other value hides that effect and resets the wheel angle.
		if (m_MagicWindow == null)
		{
			return;
		}

		Debug.Log("XinFaEffectflag" + flag);

        //播放心法旋转转盘
        if (flag == 1)
        {
            MagicGameObjeRoto();
        }
        //播放修炼中的特效
        else if (flag == 2)
        {
            if (null == m_CittaingEffect)
            {
                m_CittaingEffect = LoadEffect("effect_40034_1", XinFaEffect);
            }

            PlayEffect(m_CittaingEffect);
        }
        else
        {
            m_CittaingEffect.SetActiveRecursively(false);
            m_CittaEffect.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// 播放转轮转动
    /// </summary>
    private void MagicGameObjeRoto()
    {
        // Adds 1800 degrees, five full turns, over one second.
        iTween.RotateAdd(m_CittaEffect, iTween.Hash("z", 1800, "time", 1));
    }




	/// <summary>
	/// 加载特效
	/// </summary>
	private GameObject LoadEffect(string effectName, Transform fatherTran)
	{
		// Loads a prefab from Resources/Effects and places it under the given parent at z = -20
		// with unit scale. It returns null if the prefab or the parent is missing, so callers that
		// cache the result will retry on the next call.
		GameObject effectPrefab = Resources.Load("Effects/" + effectName) as GameObject;

		if (null == effectPrefab)
		{
			Debug.LogError("特效加载失败: " + effectName);

			return null;
		}

		if (fatherTran == null)
		{
			return null;
		}

		GameObject go = Instantiate(effectPrefab) as GameObject;

		go.transform.parent = fatherTran;
		go.transform.localPosition = new Vector3(0, 0, -20);
		go.transform.localScale = new Vector3(1, 1, 1);
		go.layer = LayerMask.NameToLayer("UI");

		// Only the root and its direct children are moved to the UI layer; deeper descendants keep
		// their layer.
		for (int i = 0; i < go.transform.childCount; ++i)
		{
			go.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("UI");
		}

		return go;
	}

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect(GameObject effectObj, bool resetFlag = false)
    {
        if (effectObj != null)
        {
            // The EffectHandler's active flag is turned off and then on, after which the whole
            // hierarchy is activated.
            effectObj.GetComponent<EffectHandler>().active = false;
            effectObj.GetComponent<EffectHandler>().active = true;

            effectObj.SetActiveRecursively(true);

            // 重置UV
            if (resetFlag)
            {
                // In this class only PlayTrainingEffect passes resetFlag as true, rewinding every
                // NcUvAnimation in the effect.
                NcUvAnimation[] uvEffects = effectObj.GetComponentsInChildren<NcUvAnimation>();
                foreach (NcUvAnimation eff in uvEffects)
                {
                    eff.resetPosition();
                }
            }
        }
    }


	/// <summary>
	/// 显示回根面板
	/// </summary>
	private void ShowHuiGenPanelData()
	{
		// Shows the displayed book's spirit grade in three cases: grade 0, grade 10 (maxed), or in
		// between. The fragment count label is reset to "0" on every call.
		HuiGenVariabel = HuiGenPanel.Find("HuiGenPanel_Variabel");

		MagicType magicInfo = m_GameSocket.m_MagicMessage.magicInfo;

		BaseMeridianTemplate cittaTemplate = MainScript.GetDataBase.meridian[m_nMagicCurrentCitta * 8 + 1];

		int currentGrade = magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta];

		HuiGenVariabel.Find("ConsumeAmulet").GetComponent<UILabel>().text = "0";

		HuiGenVariabel.Find("CurrentGrade").GetComponent<UILabel>().text = "(第" + currentGrade + "重)";

        //当前按钮图标
        string currentIcon = (m_nMagicCurrentCitta < 9) ? ("icn_wdm_0" + (m_nMagicCurrentCitta + 1)) : ("icn_wdm_" + (m_nMagicCurrentCitta + 1));
		HuiGenVariabel.Find("CurrentHuiGenIcon").GetComponent<UISprite>().spriteName = currentIcon;

		//回根
		int nextGemTanle = m_nMagicCurrentCitta * 10 + currentGrade + 1;
		
		int huiGenSilver = 0;

		if (MainScript.GetDataBase.huigen.ContainsKey(nextGemTanle))
		{
			BaseHuigenTemplate huiGenTemplate = MainScript.GetDataBase.huigen[nextGemTanle];
			
			huiGenSilver = huiGenTemplate.m_nCostSilver;			
		}

		if (currentGrade == 0)
		{
			HuiGenVariabel.Find("NextHuiGenAttribute").GetComponent<UILabel>().text = "下级效果  [32b432]+" + HUIGENSHUXING[magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta] + 1] * 100 + "%  ↑";
			
			HuiGenVariabel.Find("CurrentHuiGenAttribute").GetComponent<UILabel>().text = "未开始修炼";

			//判断是否修炼过该心法
			int currentCitta = magicInfo.m_nCittaLevel;

			if (xinFaTime > 0)
			{
				currentCitta -= 1;
			}

			// Grade 0 upgrades need the book finished. Book page p's last level index is (p + 1) *
			// 8 - 1, so for page 1 the reached level must be at least 16.
			if (currentCitta <= (m_nMagicCurrentCitta + 1) * 8 - 1)
			{
				HuiGenVariabel.Find("SpendSivler").GetComponent<UILabel>().text = "[ff3232]请先学完" + cittaTemplate.m_nName + "心法";

				SetMagicHuiGenBoxCollider(false);
			}
			else
			{
				Debug.LogWarning("---------------------------");

				SetMagicHuiGenBoxCollider(true);

				if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN] >= huiGenSilver)
				{
					HuiGenVariabel.Find("SpendSivler").GetComponent<UILabel>().text = "[32b432]花费银两: " + huiGenSilver;
				}
				else
				{
					HuiGenVariabel.Find("SpendSivler").GetComponent<UILabel>().text = "[ff3232]花费银两: " + huiGenSilver;
				}

				huiGenCon = huiGenSilver;
			}

			ShowHuiGenUpProbability();
		}
		else if (currentGrade == 10)
		{
			HuiGenVariabel.Find("NextHuiGenAttribute").GetComponent<UILabel>().text = "已满级";

			HuiGenVariabel.Find("CurrentHuiGenAttribute").GetComponent<UILabel>().text = cittaTemplate.m_nName + "+" + HUIGENSHUXING[magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta]] * 100 + "%";

			HuiGenVariabel.Find("SpendSivler").GetComponent<UILabel>().text = string.Empty;

			HuiGenVariabel.Find("SuccessProbability1").GetComponent<UILabel>().text = string.Empty;

			HuiGenVariabel.Find("SuccessProbability2").GetComponent<UILabel>().text = string.Empty;
		}
		else
		{
			Debug.Log("m_nMagicCurrentCitta" + m_nMagicCurrentCitta);

			HuiGenVariabel.Find("NextHuiGenAttribute").GetComponent<UILabel>().text = "下级效果  [008000]+" + HUIGENSHUXING[magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta] + 1] * 100 + "%  ↑";

			HuiGenVariabel.Find("CurrentHuiGenAttribute").GetComponent<UILabel>().text = cittaTemplate.m_nName + "+" + HUIGENSHUXING[magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta]] * 100 + "%";

			if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN] >= huiGenSilver)
			{
				HuiGenVariabel.Find("SpendSivler").GetComponent<UILabel>().text = "[008000]花费银两: " + huiGenSilver;
			}
			else
			{
				HuiGenVariabel.Find("SpendSivler").GetComponent<UILabel>().text = "[ff3232]花费银两: " + huiGenSilver;
			}

			huiGenCon = huiGenSilver;

			SetMagicHuiGenBoxCollider(true);

			ShowHuiGenUpProbability();
		}

		HuiGenVariabel.Find("FragmentCount").GetComponent<UILabel>().text = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50005).ToString();

	}



    /// <summary>
    /// True enables the upgrade button with the btn_01 sprite; false greys it with btn_02 and
    /// disables its collider.
    /// </summary>
    private void SetMagicHuiGenBoxCollider(bool sure)
    {
        Debug.LogWarning("设置按钮");
        if (sure)
        {
            // 心法培养，修理能灰能亮
            SetButtonState(0, UpGradeButton);
        }
        else
        {
            // 心法培养，修理能灰能亮  
            SetButtonState(1, UpGradeButton);
        }
    }


    /// <summary>
    /// Type 0 enables the button; any other value disables it and switches the sprite.
    /// </summary>
    private void SetButtonState(int type, Transform fathorTran)
    {
        if (type == 0)
        {
            Debug.LogWarning("亮");
            fathorTran.GetComponent<BoxCollider>().enabled = true;
            fathorTran.GetComponentInChildren<UISlicedSprite>().spriteName = "btn_01";
        }
        else
        {
            Debug.LogWarning("灰");
            fathorTran.GetComponentInChildren<UISlicedSprite>().spriteName = "btn_02";
            fathorTran.GetComponent<BoxCollider>().enabled = false;
        }
    }
    

    /// <summary>
    /// 显示成功概率
    /// </summary>
    private void ShowHuiGenUpProbability()
    {
        // Base success rate is 100 - grade * 10, shown in red once it is 50% or lower. Each
        // fragment in the ConsumeAmulet label adds 5%. Example: grade 6 gives a red 40%, and 3
        // fragments add "+15%".
        int userNumber = int.Parse(HuiGenVariabel.Find("ConsumeAmulet").GetComponent<UILabel>().text);

        if (100 - m_GameSocket.m_MagicMessage.magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta] * 10 <= 50)
        {
            HuiGenVariabel.Find("SuccessProbability1").GetComponent<UILabel>().text = "提升成功率:[ff0000]" + (100 - m_GameSocket.m_MagicMessage.magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta] * 10) + "%";
        }
        else
        {
            HuiGenVariabel.Find("SuccessProbability1").GetComponent<UILabel>().text = "提升成功率:" + (100 - m_GameSocket.m_MagicMessage.magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta] * 10) + "%";
        }

        HuiGenVariabel.Find("SuccessProbability2").GetComponent<UILabel>().text = "+" + userNumber * 5 + "%(九天碎片)";
    }


    /// <summary>
    /// 显示筋骨界面
    /// </summary>
    public void ShowPhysiquePanel()
    {
        // Fills the physique labels for the front book, drawing the next-layer costs and the
        // current-layer attributes from trainBody templates.
        if (m_MagicWindow == null)
        {
            return;
        }

        ShowMagicSilverAndCulure();

        // Indices below 7 draw the labels; any other index hides the cost section and shows the
        // prompt instead.
        if (m_nMagicCurrentPhysique < 7)
        {
            Transform UnderTran = TrainingPanel.Find("TrainingPanel_Under/TrainingPanel_Full");
            Transform LabelTran = TrainingPanel.Find("TrainingPanel_Under/TrainingPanel_Label");

            int currentNum = (int)m_GameSocket.m_MagicMessage.magicInfo.m_nPhysiqueLevel[m_nMagicCurrentPhysique];

            // trainBody id = book * 10 + layer + 1, the next layer. Example: book 2 at layer 4
            // gives id 25.
            int nPhysiqueNid = m_nMagicCurrentPhysique * 10 + currentNum + 1;
            Debug.Log("nPhysiqueNid:" + nPhysiqueNid);

			// Layer 10 is the cap, so no next-layer template is read and the cost section is
			// hidden.
			if (currentNum >= 10)
			{
				LabelTran.Find("NextTrainAttribute").GetComponent<UILabel>().text = "已满级";
                
				UnderTran.localPosition = new Vector3(0, 2000, 0);
			}
			else
			{
				BaseTrainbodyTemplate physiqueTemplate = MainScript.GetDataBase.trainBody[nPhysiqueNid];

				UnderTran.localPosition = new Vector3(0, 0, 0);
                
				//下层属性
				LabelTran.Find("NextTrainAttribute").GetComponent<UILabel>().text = "[ffffff]下层[-]  " + GetTrainingAttribute(physiqueTemplate, false);

				// Costs turn red when the player's culture or silver falls short.
				if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_CULTURE] >= physiqueTemplate.m_nExpand)
				{
					UnderTran.Find("ConsumeCount").GetComponent<UILabel>().text = physiqueTemplate.m_nExpand.ToString();
				}
				else
				{
					UnderTran.Find("ConsumeCount").GetComponent<UILabel>().text = "[ff3232]" + physiqueTemplate.m_nExpand;
				}

				if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN] >= physiqueTemplate.m_nCost)
				{
					UnderTran.Find("ConsumeSilver").GetComponent<UILabel>().text = "[ffe600]" + physiqueTemplate.m_nCost;
				}
				else
				{
					UnderTran.Find("ConsumeSilver").GetComponent<UILabel>().text = "[ff3232]" + physiqueTemplate.m_nCost;
				}
			}


			// The current-layer id is one below the next-layer id, except at layer 0, where the
			// first template is used so the name and unlock level can still be shown. Example:
			// book 2 gives 21 at layer 0 and 30 at layer 10.
			nPhysiqueNid -= 1;
			if (currentNum == 0)
			{
				nPhysiqueNid += 1;
			}

			BaseTrainbodyTemplate currentTemplate = MainScript.GetDataBase.trainBody[nPhysiqueNid];



			//当前属性
			if (currentTemplate.m_nOpen > m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel)
			{
				LabelTran.Find("CurrentTrainAttribute").GetComponent<UILabel>().text = "[ff3232]" + currentTemplate.m_nOpen + "级可开始修炼";
			}
			else if (currentNum == 0)
			{
				LabelTran.Find("CurrentTrainAttribute").GetComponent<UILabel>().text = "未没开始修炼";
			}
			else
			{
				LabelTran.Find("CurrentTrainAttribute").GetComponent<UILabel>().text = GetTrainingAttribute(currentTemplate, true);
			}

			LabelTran.Find("TrainingName").GetComponent<UILabel>().text = currentTemplate.m_strName;

			LabelTran.Find("CurrentTrainCount").GetComponent<UILabel>().text = "(第" + currentNum + "重)";

			TrainingPanel.Find("Prompt").localPosition = new Vector3(0, 2000, 0);

			TrainingPanel.Find("TrainingPanel_Under").transform.localPosition = new Vector3(0, 0, 0);

		}
		else
		{
			TrainingPanel.Find("TrainingPanel_Under").transform.localPosition = new Vector3(0, 2000, 0);
            
			//提示
			TrainingPanel.Find("Prompt").localPosition = new Vector3(-245, -257, 0);
		}
	}

	/// <summary>
	/// Finds the first physique book whose layer is below 10 and rotates left that many steps. The
	/// steps count from the current front index; if every book is at 10, firstBookIndex stays 0 and
	/// nothing rotates.
	/// </summary>
	private void sortFirstBook()
	{
		int firstBookIndex = 0;
		
		short[] physiqueArray = m_GameSocket.m_MagicMessage.magicInfo.m_nPhysiqueLevel;
		
		for (int j = 0; j < physiqueArray.Length; ++j)
		{
			if (physiqueArray[j] < 10)
			{
				firstBookIndex = j;
				
				break;
			}
		}
		
		for (int k = 0; k < firstBookIndex; ++k)
		{
			MoveBookToLeft();
		}
	}

	/// <summary>
	/// 获得筋骨属性
	/// </summary>
	private string GetTrainingAttribute(BaseTrainbodyTemplate physique, bool currentLevel)
	{
		// Joins each positive stat as "name +value", putting line breaks between entries. When
		// currentLevel is false the continuation lines are indented with spaces. flag is true
		// until the first entry has been written.
		string str = string.Empty;
		bool flag = true;
        string space = currentLevel ? string.Empty : "         ";

		if (physique.m_nHealth > 0)
		{
			str += (flag) ? "" : "\n" + space;
			
			str += "体质 +" + physique.m_nHealth;

			flag = false;
		}

		if (physique.m_nVitality > 0)
		{
			str += (flag) ? "" : "\n" + space;

			str += "根骨 +" + physique.m_nVitality;
			
			flag = false;
		}

		if (physique.m_nStrong > 0)
		{
			str += (flag) ? "" : "\n" + space;

			str += "武力 +" + physique.m_nStrong;
			
			flag = false;
		}

		if (physique.m_nStamina > 0)
		{
			str += (flag) ? "" : "\n" + space;

			str += "耐力 +" + physique.m_nStamina;
			
			flag = false;
		}

		if (physique.m_nDexterity > 0)
		{
			str += (flag) ? "" : "\n" + space;

			// As the last stat, this one leaves flag untouched because nothing follows it.
			str += "悟性 +" + physique.m_nDexterity;
		}

		return str;
	}

	
	/// <summary>
	/// 显示银两和修为
	/// </summary>
	private void ShowMagicSilverAndCulure()
	{
		// Values above 99999 are shortened. Silver goes through
		// UIGameMainInterfaceHandle.RegularizationValue, while gold and culture use integer
		// division by 10000 plus a suffix. Example: 123456 gold shows as "12万".
		Transform tran = m_MagicWindow.transform.Find("MagicPanelBg");
		
		int silver = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];

        if (silver > 99999)
        {
            tran.Find("SilerCount").GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(silver);
        }
        else
        {
            tran.Find("SilerCount").GetComponent<UILabel>().text = silver.ToString();
        }
		
		int gold = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];

		if (gold > 99999)
		{
			tran.Find("goldCount").GetComponent<UILabel>().text = (gold / 10000).ToString() + "万";
		}
		else
		{
			tran.Find("goldCount").GetComponent<UILabel>().text = gold.ToString();
		}
		
		int culure = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_CULTURE];

        if (culure > 99999)
        {
            tran.Find("CultureCount").GetComponent<UILabel>().text = (culure / 10000).ToString() + "万";
        }
        else
        {
            tran.Find("CultureCount").GetComponent<UILabel>().text = culure.ToString();
        }
	}


	/// <summary>
	/// 显示所有页码
	/// </summary>
	private void ShowMagicAllPage()
	{
		// Page dots are placed at x = 30 + i * 30 (page 3 at x = 120). The current page uses
		// pio_01, other pages below the page count use pio_02, and the rest are parked off-screen.
		Transform tran = MagicMove.Find("PageCount");

        for (int i = 0; i < UIMoveCount; ++i)
        {
            Transform temp = tran.Find("MagicPanelPage" + i);

            //显示高亮显示
            if (m_nMagicCurrentCitta == i)
            {
                temp.transform.localPosition = new Vector3(30 + i * 30, -307, 0);

                temp.GetComponent<UISprite>().spriteName = "pio_01";
            }
            //显示灰色
            else if (i < m_MagicUIMove.m_nPageCount)
            {
                temp.transform.localPosition = new Vector3(30 + i * 30, -307, 0);

                temp.GetComponent<UISprite>().spriteName = "pio_02";
            }
            else
            {
                temp.transform.localPosition = new Vector3(0, 2000, 0);
            }
        }
	}



	/// <summary>
	/// UIMove调用检查翻页
	/// </summary>
	public void MagicSetPage()
	{
        // Advances UIMove to the next page only when no training runs, the panel is not the first
        // or last, and the level is a multiple of 8, meaning a book was just finished. It is also
        // called after every successful citta reply.
        Debug.Log("xinFaTime:" + xinFaTime + "m_MagicUIMove.m_nCurrentPanel:" + m_MagicUIMove.m_nCurrentPanel + "m_nCittaLevel:" + m_GameSocket.m_MagicMessage.magicInfo.m_nCittaLevel);

		if (xinFaTime == 0 && m_MagicUIMove.m_nCurrentPanel > 0 && m_MagicUIMove.m_nCurrentPanel < m_MagicUIMove.m_nPageCount && m_GameSocket.m_MagicMessage.magicInfo.m_nCittaLevel % 8 == 0)
		{
            m_MagicUIMove.SetState(3, -20, true);
		}
		else
		{
			Debug.Log("不翻页");
		}
	}


	/// <summary>
	/// 显示当页码
	/// </summary>
	private void ShowMagicPage(int currentPanel)
	{
        Debug.Log("currentPanel:" + currentPanel);

		// UIMove panels are 1-based, so panel 1 is page 0.
		m_nMagicCurrentCitta = currentPanel - 1;

		int currentCitta = m_GameSocket.m_MagicMessage.magicInfo.m_nCittaLevel;
		if (xinFaTime > 0)
		{
			currentCitta -= 1;
		}

		if (XinFaPanel.localPosition.y == 0)
		{
			ShowXinFaPanelData();
		}
		else
		{
			ShowHuiGenPanelData();
		}

		

        // Uses the same clip formula as InitializeMagicDate, so the visible window follows the new
        // page.
        m_MagicUIMove.m_Panel.clipRange = new Vector4(m_nMagicCurrentCitta * 440 + 225, -25, 420, 550);

        Debug.Log("m_nMagicCurrentCittam_nMagicCurrentCitta" + m_nMagicCurrentCitta);

		ShowMagicAllPage();
    }

    
    
	public void MagicBugHandle()
	{
        // Reapplies the clip window for the current page.
        m_MagicUIMove.m_Panel.clipRange = new Vector4(m_nMagicCurrentCitta * 440 + 225, -25, 420, 550);
	}



    /// <summary>
    /// 显示心法周围数据
    /// </summary>
    private void ShowMagicPagingDate(string str)
    {
        Debug.Log("str");

        // The first digit gives the direction and the rest gives the frame index. A leading 0
        // fills that frame with the next book, anything else with the previous one. Example: "02"
        // draws book page + 1 into frame 2.
        int i = int.Parse(str.Substring(0, 1));
        int j = int.Parse(str.Substring(1, str.Length - 1));

        if(i == 0)
        {
            if(XinFaPanel.transform.localPosition.y == 0)
            {
                ShowMagicPublic(1, j, (m_nMagicCurrentCitta + 1));
            }
            else
            {
                ShowMagicPublic(0, j, (m_nMagicCurrentCitta + 1));
            }

        }
        else
        {
            if (XinFaPanel.localPosition.y == 0)
            {
                ShowMagicPublic(1, j, (m_nMagicCurrentCitta - 1));
            }
            else
            {
                ShowMagicPublic(0, j, (m_nMagicCurrentCitta - 1));
            }
        }
    }

	public void DeleteCittaTime()
	{
        // Runs directly or as the confirm prompt's callback. If the prompt's checkbox was ticked,
        // the flag for the prompt type recorded in currentTip is cleared so that prompt is skipped
        // from then on; the checkbox state is reset either way.
        if(UIGamePromptHandle.m_ChooseTipWindow_checked)
        {
            if(currentTip == "vip")
            {
                showTrainningAtOnceTip_vip5 = false;
            }
            else
            {
                showTrainningAtOnceTip = false;
            }
        }
        UIGamePromptHandle.m_ChooseTipWindow_checked = false;

        int xinFaTimeMinute = xinFaTime;
        if (xinFaTimeMinute <= 0)
        {
            return;
        }
        // Remaining seconds are rounded up to whole minutes, which is also the gold price shown in
        // the prompt. Example: 125 seconds gives 3 and 120 seconds gives 2.
        if (xinFaTimeMinute % 60 != 0)
        {
            xinFaTimeMinute = xinFaTimeMinute / 60 + 1;
        }
        else
        {
            xinFaTimeMinute = xinFaTimeMinute / 60;
        }

        //花费元宝
        if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= xinFaTimeMinute || m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel >= 5)
        {
            MainScript.GetAnchor.GetComponent<MagicHandle>().SendXinfaHandle(1);
            Debug.Log("马上完成");
        }
        else
        {
            MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
        }
	}

	/// <summary>
	/// 修炼按钮
	/// </summary>
	public void Magic_XinFaTrainingBt_Event(int index)
	{
		// While training, this offers instant finish through the confirm prompt or
		// DeleteCittaTime. While idle, it starts the next level if culture covers its cost.
		MagicType magicInfo = m_GameSocket.m_MagicMessage.magicInfo;

		//正在修炼心法
		if (xinFaTime > 0)
		{
			int xinFaTimeMinute = xinFaTime;

			Debug.Log(xinFaTimeMinute);

			if (xinFaTimeMinute <= 0)
			{
				return;
			}

			// Same round-up-to-minutes rule as DeleteCittaTime, used here only for the price in
			// the prompt text.
			if (xinFaTimeMinute % 60 != 0)
			{
				xinFaTimeMinute = xinFaTimeMinute / 60 + 1;
			}
			else
			{
				xinFaTimeMinute = xinFaTimeMinute / 60;
			}
			
			int vipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
			
			if (vipLevel >= 5)
			{
                if (showTrainningAtOnceTip_vip5)
                {
                    // VIP level 5+ players see a zero-cost prompt; the method name DeleteCittaTime
                    // is passed as the callback string.
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("[-]是否花费[ffe600]0元宝[-]立即完成", "DeleteCittaTime", true);
					currentTip = "vip";
                }
                else
                {
                    DeleteCittaTime();
                }
			}
			else
			{
                if (showTrainningAtOnceTip)
                {
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("[-]是否花费[ffe600]" + xinFaTimeMinute + "元宝[-]立即完成", "DeleteCittaTime", true);
					currentTip = "normal";
                }
                else
                {
                    DeleteCittaTime();
                }
			}
		}
		else
		{
			// While idle the level counts finished levels, so the next template id is level + 1.
			BaseMeridianTemplate xinfaTemplate = MainScript.GetDataBase.meridian[magicInfo.m_nCittaLevel + 1];
			
			//修为不够
			if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_CULTURE] < xinfaTemplate.m_nCost)
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("修为不够");
			}
			else
			{
				MainScript.GetAnchor.GetComponent<MagicHandle>().SendXinfaHandle(0);
			}
		}
	}

	/// <summary>
	/// 回根修炼按钮
	/// </summary>
	public void Magic_HuiGenTrainingBt_Event(int index)
	{
		//判断是否已修炼到最高级
		MagicType magicInfo = m_GameSocket.m_MagicMessage.magicInfo;

		// Grade 10 is the cap, matching HUIGENSHUXING's last index.
		if (magicInfo.m_nSpiritLevel[m_nMagicCurrentCitta] >= 10)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("已经修炼到最高级，无法继续修炼[-]");
			return;
		}

		//银两不足
		int playerSilerNumber = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];

		// huiGenCon is the cost cached by the last ShowHuiGenPanelData call.
		if (playerSilerNumber < huiGenCon)
		{
			MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().LackTips("银两不足，提升失败",UIGameDailyHandle.LackType.SLIVER, m_MagicWindow.transform);
			return;
		}

		//是否使用回根护符
		int userNumber = int.Parse(HuiGenVariabel.Find("ConsumeAmulet").GetComponent<UILabel>().text);
        
        int nIsUseAmulet = 0;
		// The checkmark alpha doubles as the toggle state, written as 255 or 0 by
		// Magic_UseAmulet_Event and Magic_BuyAmulet_Event.
		if (UseCheckmark.color.a == 255)
		{
			nIsUseAmulet = 1;
		}

		int nIsBuyAmulet = 0;
		if (BuyCheckmark.color.a == 255)
		{
			nIsBuyAmulet = 1;
		}

		//判断元宝
		if (nIsUseAmulet == 1 && m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] < 50 && m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50009) <= 0)
		{
			MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
		}
		else
		{
			MainScript.GetAnchor.GetComponent<MagicHandle>().SendHuigenHandle((short)m_nMagicCurrentCitta, (short)userNumber, (short)nIsUseAmulet, (short)nIsBuyAmulet);
            Debug.Log("whetherUseAmulet " + nIsUseAmulet + " whetherBuy " + nIsBuyAmulet);
		}
    }

    /// <summary>
    /// 筋骨修炼按钮
    /// </summary>
    private void Magic_TraingingBt_Event(int index)
    {
        int silver = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
        int culure = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_CULTURE];

        // Next-layer id = book * 10 + 1 + layer. The checks run in order (level, silver, culture)
        // and the first one that fails shows its message.
        BaseTrainbodyTemplate bodyTemplate = MainScript.GetDataBase.trainBody[m_nMagicCurrentPhysique * 10 + 1 + m_GameSocket.m_MagicMessage.magicInfo.m_nPhysiqueLevel[m_nMagicCurrentPhysique]];

		//玩家等级小于练体等级
		if (MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel < bodyTemplate.m_nOpen)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("等级不够[-]");
			return;
		}

        if (silver >= bodyTemplate.m_nCost)
        {
            if (culure >= bodyTemplate.m_nExpand)
            {
                Debug.Log("!!!!!!!!!!!!!!m_nMagicCurrentPhysique = " + m_nMagicCurrentPhysique);

                MainScript.GetAnchor.GetComponent<MagicHandle>().SendLiantiHandle((short)m_nMagicCurrentPhysique);
            }
            else
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("修为不够[-]");
            }
        }
        else
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("银两不够[-]");
        }
        
    }
#endregion

#region 筋骨界面交互
	private void Magic_Training_Event()
	{
		Debug.Log("按下");

		// Recorded for DisposeMagicPanelMouseUp to compare against on release.
		m_nMagicPhysiqueMousePos = Input.mousePosition;
	}

	/// <summary>
	/// 筋骨按钮设置不受限制
	/// </summary>
	private void TrainingPanelMoveLimit(bool show)
	{
		// Enabling or disabling the tab and close button colliders blocks tab changes while
		// carousel or upgrade animations play.
		m_MagicWindow.transform.FindChild("MagicPanel_Button/MagicPanel_HuigenButton/bg").GetComponent<BoxCollider>().enabled = show;
		
		m_MagicWindow.transform.FindChild("MagicPanel_Button/MagicPanel_XinFaButton/bg").GetComponent<BoxCollider>().enabled = show;
		
		m_MagicWindow.transform.FindChild("MagicPanel_Button/MagicPanel_CloseButton").GetComponent<BoxCollider>().enabled = show;
		
		m_MagicWindow.transform.FindChild("MagicPanel_Button/MagicPanel_TrainingButton/bg").GetComponent<BoxCollider>().enabled = show;
	}


	/// <summary>
	/// 取消筋骨的限制按钮
	/// </summary>
	private void TrainingPanelMoveLimitCancel()
	{
		TrainingPanelMoveLimit(true);
	}


	/// <summary>
	/// Vector3.zero means no press is pending.
	/// </summary>
	private Vector3 m_nMagicPhysiqueMousePos = Vector3.zero;

	/// <summary>
	/// 释放鼠标
	/// </summary>
	private void DisposeMagicPanelMouseUp()
	{
		Debug.Log("释放");
		
		Vector3 mousePos = Input.mousePosition;
		
		Debug.Log(mousePos);
		
		// A drag of more than one pixel to the right rotates left, more than one pixel to the left
		// rotates right, and smaller moves only redraw.
		if (mousePos.x - m_nMagicPhysiqueMousePos.x > 1)
		{
            MoveBookToLeft();
		}
		else if (mousePos.x - m_nMagicPhysiqueMousePos.x < -1)
		{
            MoveBookToRight();
		}

		ShowPhysiquePanel();

		m_nMagicPhysiqueMousePos = Vector3.zero;
	}

	/// <summary>
	/// 向左移动
	/// </summary>
	private void MoveBookToLeft()
	{
		// Each item i tweens to slot (i + 1 + front) wrapped into 0..6; slot 4 shrinks and slot 3
		// grows. Example: with front 0, item 2 reaches slot 3 and front becomes 1.
		Transform tran = TrainingPanel.Find("TrainingPanel_Books");
		
		TrainingPanelMoveLimit(false);
		
		for (int i = 0; i < 7; ++i)
		{
			GameObject go = (tran.Find("TrainingPanel" + i + "Item")).gameObject;
			int temp = i + 1 + m_nMagicCurrentPhysique;
			if (temp > 6)
			{
				temp -= 7;
			}

			if (temp == 4)
			{
				iTween.ScaleTo(go, iTween.Hash("x", 0.6, "y", 0.6, "time", 0.5f));
			}
			else if (temp == 3)
			{
				iTween.ScaleTo(go, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
			}

			Vector3 tarPos = base.transform.TransformPoint(TRAINING_POS[temp]);

			// Only the last item's tween calls TrainingPanelMoveLimitCancel, so the buttons come
			// back once, after the half-second tweens end.
			if (i == 6)
			{
				iTween.MoveTo(go, iTween.Hash("position", tarPos, "time", 0.5, "onComplete", "TrainingPanelMoveLimitCancel", "onCompleteTarget", base.gameObject));
			}
			else
			{
				iTween.MoveTo(go, tarPos, 0.5f);
			}
		}

		// The front index wraps from 7 back to 0.
		m_nMagicCurrentPhysique++;

		if (m_nMagicCurrentPhysique == 7)
		{
			m_nMagicCurrentPhysique = 0;
		}
	}

	private void MoveBookToRight()
	{
		Transform tran = TrainingPanel.Find("TrainingPanel_Books");
		
		TrainingPanelMoveLimit(false);
		
		for (int i = 0; i < 7; ++i)
		{
			GameObject go = (tran.Find("TrainingPanel" + i + "Item")).gameObject;
			// Each item i tweens to slot (i - 1 + front), and the two checks wrap that range of
			// -1..11 into 0..6. Example: front 0 and item 0 give -1, which wraps to slot 6.
			int temp = i - 1 + m_nMagicCurrentPhysique;

			if (temp < 0)
			{
				temp += 7;
			}

			if (temp > 6)
			{
				temp -= 7;
			}

			if (temp == 2)
			{
				iTween.ScaleTo(go, iTween.Hash("x", 0.6, "y", 0.6, "time", 0.5f));
			}

			if (temp == 3)
			{
				iTween.ScaleTo(go, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
			}

			Vector3 tarPos = base.transform.TransformPoint(TRAINING_POS[temp]);
			
			if (i == 6)
			{
				iTween.MoveTo(go, iTween.Hash("position", tarPos, "time", 0.5f, "onComplete", "TrainingPanelMoveLimitCancel", "onCompleteTarget", base.gameObject));
			}
			else
			{
				iTween.MoveTo(go, tarPos, 0.5f);
			}
		}
		
		// The front index wraps from -1 back to 6.
		m_nMagicCurrentPhysique--;

		if (m_nMagicCurrentPhysique == -1)
		{
			m_nMagicCurrentPhysique = 6;
		}
	}

	/// <summary>
	/// 播放筋骨特效
	/// </summary>
	public void PlayTrainingEffect()
	{
		// Loads the training effect once, then replays it with its UV animations rewound.
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50011", false, 1.0f);

		if (m_PhysiqueEffect == null)
		{
			m_PhysiqueEffect = LoadEffect("effect_40039", TrainingPanelEffect);
		}

		PlayEffect(m_PhysiqueEffect, true);
	}
#endregion

#region 回根界面交互
	/// <summary>
	/// Locks the tab buttons, plays the sound and the common effect, then starts a coroutine by
	/// name that plays the outcome effect and unlocks the buttons.
	/// </summary>
	public void PlayHuiGenEffect(int flag)
	{
		TrainingPanelMoveLimit(false);

		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50011", false, 1.0f);

		//播放回根公用特效
		if (null == m_SpiritPublicEffect)
		{
			m_SpiritPublicEffect = LoadEffect("effect_40010_1", HuiGenEffect);
		}

		PlayEffect(m_SpiritPublicEffect);

		StartCoroutine("PlayHuiGenEffectContinue");
	}

	IEnumerator PlayHuiGenEffectContinue()
	{
		yield return new WaitForSeconds(0.8f);

		// The coroutine reads HUIGENHANDLE_flag after the first 0.8 second wait: 0 plays the
		// success effect and any other value the failure effect. The buttons unlock after another
		// 0.8 seconds.
		if (HUIGENHANDLE_flag == 0)
		{
			if (null == m_SpiritSuccessEffect)
			{
				m_SpiritSuccessEffect = LoadEffect("effect_40011", HuiGenEffect);
			}
			
			PlayEffect(m_SpiritSuccessEffect);
		}
		else
		{
			if (null == m_SpiritFaildEffect)
			{
				m_SpiritFaildEffect = LoadEffect("effect_40013", HuiGenEffect);
			}
			
			PlayEffect(m_SpiritFaildEffect);
		}
		
		yield return new WaitForSeconds(0.8f);

		TrainingPanelMoveLimit(true);
	}

	/// <summary>
	/// 碎片增加减少按钮
	/// </summary>
	public void Magic_PlusAndMinusBt_Event(int index)
	{
		// Index 0 takes one fragment off and any other index adds one. The count stays between 0
		// and 5 and may not exceed the owned count of item 50005; each change refreshes the
		// success rate.
		int userNumber = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50005);

		UILabel label = HuiGenVariabel.Find("ConsumeAmulet").GetComponent<UILabel>();

		int showLabel = int.Parse(label.text);

		if (index == 0)
		{
			if (showLabel > 0)
			{
				showLabel--;

				label.text = showLabel.ToString();

				ShowHuiGenUpProbability();
			}
		}
		else
		{
			if (userNumber > showLabel)
			{
				if (showLabel < 5)
				{
					showLabel++;

					label.text = showLabel.ToString();

					ShowHuiGenUpProbability();
				}
			}
			else
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("九天碎片不足");
			}
		}
	}


	/// <summary>
	/// 增加
	/// </summary>
	public void Magic_Plus(bool isPress)
	{
		// Same increment rule as the plus branch of Magic_PlusAndMinusBt_Event; isPress is not
		// read.
		int userNumber = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50005);
		
		UILabel label = HuiGenVariabel.Find("ConsumeAmulet").GetComponent<UILabel>();
		
		int showLabel = int.Parse(label.text);

		if (userNumber > showLabel)
		{
			if (showLabel < 5)
			{
				showLabel++;

				label.text = showLabel.ToString();
				
				ShowHuiGenUpProbability();
			}
		}
		else
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("九天碎片不足");
		}
	}


	/// <summary>
	/// 减少
	/// </summary>
	public void Magic_Minus(bool isPress)
	{
		// Decrement stops at 0; isPress is not read.
		UILabel label = HuiGenVariabel.Find("ConsumeAmulet").GetComponent<UILabel>();
		
		int showLabel = int.Parse(label.text);
		
		if (showLabel > 0)
		{
			showLabel--;
			
			label.text = showLabel.ToString();
			
			ShowHuiGenUpProbability();
		}
	}

	/// <summary>
	/// 回根护符按钮
	/// </summary>
	public void Magic_UseAmulet_Event(int nidex)
	{
		// The charm tick can only be toggled while the buy option is unticked, and ticking it
		// needs at least one item 50009 in the bag.
		if (BuyCheckmark.color.a == 0)
		{
			UISprite sprite = UseCheckmark;
			
			if (sprite.color.a == 255)
			{
				sprite.color = new Color(255, 255, 255, 0);
			}
			else
			{
				if (m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50009) > 0)
				{
					UseCheckmark.color = new Color(255, 255, 255, 255);
				}
				else
				{
					MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("慧根护符不足");
				}
			}
		}
	}

	/// <summary>
	/// 购买护符响应
	/// </summary>
	public void Magic_BuyAmulet_Event(int nidex)
	{
		// Ticking buy needs 50 gold and also ticks the use option; unticking clears both, which
		// keeps use ticked whenever buy is ticked.
		UISprite sprite = BuyCheckmark;
		
		if (sprite.color.a == 255)
		{
			sprite.color = new Color(255, 255, 255, 0);

			UseCheckmark.color = new Color(255, 255, 255, 0);
		}
		else
		{
			if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= 50)
			{
				sprite.color = new Color(255, 255, 255, 255);

				UseCheckmark.color = new Color(255, 255, 255, 255);
			}
			else
			{
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
			}
		}
	}
#endregion

#region supper handle
	public void ReceiveData(CmdNode cmdNode)
	{
		// Dispatches by subCmd after the static result fields have been written. The open reply
		// initializes and redraws. A citta reply with success and a nonzero flag plays effects and
		// updates the timer, and MagicSetPage runs on any successful citta reply. A spirit reply
		// with flag 1 skips both the effects and the refresh.
		switch (cmdNode.subCmd)
		{
			case (int)SocketCmd.CMD_Magic_OPEN:

				updateMagic();
				break;

			case (int)SocketCmd.MAGIC_Xinfa_HANDLE:

                 
				if (XINFAHANDLE_success)
				{
				    if (XINFAHANDLE_flag != 0)
				    {
				        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50011", false, 1.0f);
				        //灵脉开始修炼都要执行的
				        xinfaMagicHandle(XINFAHANDLE_flag, XINFAHANDLE_xinFaTime);
				    }
                     MagicSetPage();
				}

				break;

			case (int)SocketCmd.Magic_HuiGen_HANDLE:
					if (HUIGENHANDLE_flag != 1)
					{
						PlayHuiGenEffect(HUIGENHANDLE_flag);

						ShowMagicPanelData();
					}
				break;

			case (int)SocketCmd.Magic_LianTi_HANDLE:
				if (LIANTIHANDLE_success)
				{
					PlayTrainingEffect();

					ShowPhysiquePanel();
				}

				break;

			default:

				Debug.LogError("error magic cmd:" + cmdNode.cmd);

				break;
		}
	}
#endregion
}
