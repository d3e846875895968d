/*
 * Runs the bag window: it opens the window, builds the slot grid, draws bag pages from the shared
 * bag state on m_GameSocket.m_itemMessage, sends bag commands to the server and applies the
 * server's replies. ReceiveData is the single entry point for replies; it routes each sub-command
 * to an Update* method, and those methods redraw pages with ShowBagPanelData and ShowBagOnePage.
 * Selection state is shared across handlers: m_sItemIndex holds the selected 1-based bag position,
 * m_nBagCurrentPage the zero-based page, and m_BagUIMove the three-frame pager. OpenWindow must
 * have run before the handlers that touch m_transInfo, m_objSelected or the buttons. Item-gain
 * messages are queued in FloatQueue and shown as floating texts, one dequeued per frame by Update.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Lib.Log;
using System.Collections.Generic;

/// <summary>
/// UIGameBagHandle.
/// 游戏背包系统脚本
/// </summary>

public class UIGameBagHandle : MonoBehaviour 
{	
	/// <summary>
	/// Sprite names that mark slot states; ShowBagOnePage writes them, and Bag_BagItem_Event
	/// compares a clicked cell's sprite to STR_ICON_LOCK to decide whether the click buys cells or
	/// selects an item.
	/// </summary>
	private const string STR_ICON_BLANK 	= "icon_blank";
	private const string STR_ICON_LOCK 		= "icon_lock";
	private const string STR_ICON_FREEZE	= "icon_freeze";
	
	/// <summary>
	/// Template IDs that the use logic branches on; the gem range is exclusive at both ends, so
	/// only 40001..49999 count as gems in Bag_Use_Event and ShowItemInfoPanel.
	/// </summary>
	private const int 	GEM_START_TID			= 40000;
	private const int 	GEM_END_TID				= 50000;
	private const int   DAN_TEMPLATE_ID			= 50001;
	private const int	XIAYIDAN_TID 			=	60009;
	private const int   ZUAN_TEMPLATE_ID		= 60003;
		
	/// <summary>
	/// Each page is a 30-cell grid of 6 columns by 5 rows; DEFAULT_SIZE is the bag size from which
	/// ComputeOpenLock starts pricing rows.
	/// </summary>
	private const short MAX_PAGE_ITEM_SIZE 		= 30;
	private const int  DEFAULT_SIZE				= 24;
	private const int   TYPE_GEM				= 4;
	private const int   BAG_COL_NUM 			= 6;
	
	/// <summary>
	/// Assigned from MainScript in Start; every bag, money and task lookup in this class goes
	/// through it.
	/// </summary>
	public  GameSocket m_GameSocket				= null;
    private Transform m_Transform            	= null;

	public 	GameObject 	m_bagWindow   			= null;
    public  GameObject  m_danTips               = null;
    private Transform 	m_transInfo    			= null;
	private GameObject  m_itemInfoPanel  		= null;
	private GameObject	m_objSelected    		= null;	
	
	/// <summary>
	/// m_sItemIndex is 1-based because that is what GetItemInfoByPos and SetItemNumByPos take; -1
	/// means nothing is selected.
	/// </summary>
	private short 		m_sItemIndex    		= -1;
	private short 		m_sPageIndex   			= -1;
	
	/// <summary>
	/// Zero-based; ShowBagPage converts from the 1-based page number it receives.
	/// </summary>
	private int 		m_nBagCurrentPage    	= 0;
	
	/// <summary>
	/// Maps an on-page cell index to its zero-based absolute bag slot; on page 1, entry 4 holds 34.
	/// </summary>
	private int[] 		m_nBagCurrentPageIndex_List 	= new int[MAX_PAGE_ITEM_SIZE]; 

    /// <summary>
    /// Hashtable.Add throws on a duplicate key, so InitResource may run only once per instance.
    /// </summary>
    public  Hashtable   resourceHash            = new Hashtable();
	
	/// <summary>
	/// Template IDs of the recipe popup currently shown; Partner_DanItem_Event indexes it by
	/// clicked cell. ShowDanTips and ShowMaterialMergePanel put the product at 0 and ingredients
	/// from 1, while ShowNianTips puts ingredients from 0.
	/// </summary>
	private int[] 		m_danItemArr   			= null;
	
	private UIMove 		m_BagUIMove				= null;
	
	/// <summary>
	/// On-page index of the locked cell last clicked, kept until the confirm callback Bag_OpenLock
	/// reads it; reset to 0 after size updates.
	/// </summary>
	private int 		m_nOpenLockIndex  		= 0;
	
	public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameBagHandle));
	
	private GameObject 	m_useBtn  				= null;
	private GameObject 	m_sellBtn   			= null;
	private GameObject 	m_sortBtn    			= null;
	
	/// <summary>
	/// Indexed by the server's use result minus 2 in UpdateUseBag, so results 2..6 each pick one
	/// message.
	/// </summary>
	private string[] 	STR_USE_INFO 			= null;

	/// <summary>
	/// Number of floating texts scheduled in the current burst; WordFly waits 1.01 s times this
	/// count so texts appear one after another.
	/// </summary>
	public int			m_nCount         		= 0;
	
	/// <summary>
	/// Static, so all instances share one queue; InsertQueueItem fills it and NewResourceAndItem
	/// drains it.
	/// </summary>
	public static Queue FloatQueue    			= new Queue();
	
	/// <summary>
	/// Template ID of the item whose use was last requested; UpdateUseBag compares the slot's item
	/// against it to tell whether the slot still holds that item.
	/// </summary>
	public int 			m_nUsedItem        		= 0;
	
	/// <summary>
	/// Time.time of the last remaining-time refresh; throttles UpdateItemInfoPanel to once per 30
	/// seconds.
	/// </summary>
	private float 		m_refreshLeftTime    	= 0;
	
	public int currentItemId;
	
	/// <summary>
	/// Cleared permanently once the player ticks the prompt's checkbox; from then on a locked-cell
	/// click opens cells without asking.
	/// </summary>
	private bool showBuyBagTip = true;
	
	void Start () 
	{
		// The BagPanel child is resolved here or lazily in GetGameObject, whichever runs first.
		m_GameSocket = MainScript.m_GameSocket;
		
		if(m_Transform == null)
		{
			m_Transform = MainScript.GetAnchor.transform.FindChild("BagPanel");
		}
		
		// Must run only once because resourceHash.Add rejects duplicate keys.
		InitResource();
		
		STR_USE_INFO = new string[]
		{
			"物品数量不足",
			"物品不可使用",
			"玩家等级不够",
			"数据异常",
			"VIP2才能使用"
		};
	}

	/// <summary>
	/// Runs every frame: shows at most one queued floating text, drops the info panel once the
	/// window is gone, dismisses any choose-tip prompt while in battle, and refreshes timed items.
	/// </summary>
	void Update()
	{
		NewResourceAndItem();
		
		// m_itemInfoPanel is a child of the window, so it is destroyed and nulled together with
		// it; OpenWindow finds it again when it is null.
		if(m_bagWindow == null)
		{
			LoadResources.DestoryObject(m_itemInfoPanel);
			
			m_itemInfoPanel = null;
		}

		if(BattleHandle.m_bBattleState)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ChooseTipWindow_No();
		}

		UpdateItemInfoPanel();
	}
	
	private void UpdateItemInfoPanel()
	{
		// Only while the window exists, and at most every 30 seconds, so remaining-time text is
		// recomputed without per-frame work.
		if(m_bagWindow != null && 
			(Time.time - m_refreshLeftTime) > 30)
		{		
			m_refreshLeftTime = Time.time;
			//刷新剩余时间
			m_GameSocket.m_itemMessage.m_bagInfoNode.RefreshLeftTime();
			//刷新道具信息面板
			if(m_itemInfoPanel != null && m_itemInfoPanel.activeSelf)
			{
				// ShowItemInfoPanel adds 1 to its argument, so subtracting 1 here re-renders the
				// same selected position.
				ShowItemInfoPanel((short)(m_sItemIndex - 1));
			}
		}
	}
	
	public void InitResource()
    {
		// Keys are strings "1".."9", so lookups must use string keys, not ints.
		resourceHash.Add("1", "元宝");
		resourceHash.Add("2", "银两");
		resourceHash.Add("3", "修为");
		resourceHash.Add("4", "历练");
		resourceHash.Add("5", "江湖令");
		resourceHash.Add("6", "阅历");
		resourceHash.Add("7", "血玉");
		resourceHash.Add("8", "声望");
		resourceHash.Add("9", "经验");
    }
	
    GameObject GetGameObject(string childName)
	{
		// Resolved lazily in case this runs before Start; FindChild returns null for a missing
		// child, so childName must exist or the .gameObject access throws.
		if(m_Transform == null)
		{
			m_Transform = MainScript.GetAnchor.transform.FindChild("BagPanel");
		}

		return m_Transform.FindChild(childName).gameObject;
	}
	GameObject GetGameObject(GameObject parent, string childName)
	{
		return parent.transform.FindChild(childName).gameObject;
	}
	
	
	#region 窗口初始化
	
	/// <summary>
	/// A coroutine, so it must be started with StartCoroutine; the steps after the wait run a tick
	/// later, so callers cannot rely on the window being filled when they get control back.
	/// </summary>
	public IEnumerator OpenWindow(int index)
	{	
		// The window prefab is loaded only when no window exists; Bag_CloseBt_Event destroys it
		// and nulls the field, so each open after a close loads it again.
		if(m_bagWindow == null)
		{
			//加载背包窗口资源
			m_bagWindow = LoadResources.GetResourceObject
				("Windows/BagPanel/BagPanel",  MainScript.GetAnchor.transform);
			
			//当前打开的窗口
			MainScript.SetCurOpenUI(m_bagWindow);
		}
		
		// UpdateBagMoney, ResetResPosition and UpdateBagSize all read m_transInfo; the last one
		// has no null guard, so it needs this assignment first.
		m_transInfo = m_bagWindow.transform.FindChild("Bag/BagInfo");
		
		// Unity's overloaded == treats a destroyed object as null, so after the window is
		// destroyed this selection sprite, and the cached buttons below, are looked up again.
		if(m_objSelected == null)
		{
			//道具选择框
			m_objSelected = GameObject.Find("BagPanel/SelectedSprite");
			m_objSelected.SetActive(false);
		}
	
		yield return new WaitForSeconds(0.1f);     
				
		// Order matters: the cells must exist before ShowBagPanelData finds them by name, and
		// BagPanelInitialize must set m_BagUIMove first because ShowBagPanelData returns early
		// while it is null.
		LoadItemPanel();
		//背包移动初始化
		BagPanelInitialize();
		ShowBagPanelData();
		
		m_bagWindow.SetActive(true);
		m_bagWindow.transform.localPosition = Vector3.zero;
		
		//加载道具信息面板
		if(m_itemInfoPanel == null)
		{
			m_itemInfoPanel = GameObject.Find("Bag/ItemInfoPanel");
			
			Vector3 pos = m_itemInfoPanel.transform.localPosition;
			
			m_itemInfoPanel.transform.localPosition = pos;
			
			// Hidden until an item is selected; EnableItemInfoPanel(true) shows it together with
			// the sell and use buttons.
			m_itemInfoPanel.SetActive(false);
		}
		
		//出售、使用按钮
		GameObject btnPanel = 	GameObject.Find("Bag/Button");
		
		// Sell and use start hidden because they act on m_sItemIndex; sort stays visible because
		// it needs no selection.
		if(m_sellBtn == null)
		{
			m_sellBtn = btnPanel.transform.FindChild("BtnSell").gameObject;
			m_sellBtn.SetActive(false);
		}
		
		if(m_useBtn == null)
		{
			m_useBtn = btnPanel.transform.FindChild("BtnUse").gameObject;
			m_useBtn.SetActive(false);
		}
		
		if(m_sortBtn == null)
		{
			m_sortBtn = btnPanel.transform.FindChild("BtnSort").gameObject;
			m_sortBtn.SetActive(true);
		}
		
		//显示第一页第一个物品选择框
		ShowFirstPageFirstItem();
	}
	
	/// <summary>
	/// Builds 3 frames of 30 cells from the BagItem prefab, one set under each of Frame0..Frame2
	/// for the sliding pager; other methods find the cells by the same "BagPage{frame}/Item{cell}"
	/// string.
	/// </summary>
	void LoadItemPanel()
	{
		GameObject resource = Resources.Load("Windows/BagPanel/BagItem") as GameObject;
		
		for(int i = 0; i < 3; ++i)
		{
			GameObject parentObject = GameObject.Find("BagPanel/Frame" + i);
		
			for(int j = 0; j < MAX_PAGE_ITEM_SIZE; ++j)
			{
				GameObject item = Instantiate(resource) as GameObject;
				item.name = "BagPage" + i + "/Item" + j;
				
				//layer
				item.layer = 8;
				for(int k = 0; k < item.transform.childCount; ++k)
				{
					item.transform.GetChild(k).gameObject.layer = 8;
				}
				
				//index
				UIGameButtonMessage script = item.GetComponent<UIGameButtonMessage>();
				// The on-page cell index that the click handlers such as Bag_BagItem_Event receive
				// back.
				script.index = j;
				
				// When a frame is missing, all 30 of its cells are destroyed, so finds for that
				// frame return nothing.
				if (parentObject == null) 
				{
					Destroy(item);
				} 
				else 
				{
					item.transform.parent = parentObject.transform;
					// Column is j % 6 and row is j / 6, 86 units apart from (-172, 178); for
					// example j = 13 gives column 1, row 2, so the cell sits at (-86, 6, -2).
					item.transform.localPosition = new Vector3(-172 + j % BAG_COL_NUM * 86, 178 - j/BAG_COL_NUM*86 , -2);
					item.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}
	}
    //显示第一个物品
	public void ShowFirstPageFirstItem()
	{
		// Only positions 1..30 are scanned, so this selects the first occupied slot of the first
		// page whatever page is current; an empty bag returns at once with nothing selected.
		BagInfoNode bag = m_GameSocket.m_itemMessage.m_bagInfoNode;
		
		if(bag.sItemNum == 0)
		{
			return;
		}
		
		for(short i = 0; i < MAX_PAGE_ITEM_SIZE; i++)
		{
			ItemInfoNode item = bag.GetItemInfoByPos((short)(i + 1));
		
			if(item != null)
			{
				ShowItemInfoPanel(i);
				ShowSelectedState(i);
				return;
			}
		}
	}
	
	#endregion
	
	#region 背包分页显示
	
	public void ShowBagPagingData(string str)
	{
		// str is a one-digit flag followed by a frame index: "02" draws the next page into frame 2
		// and "10" draws the previous page into frame 0. int.Parse throws if either part is not a
		// number.
		int flag = int.Parse(str.Substring(0, 1));
		
		//右边界
		if(flag == 0)
		{
			ShowBagOnePage(m_nBagCurrentPage + 1, 
							int.Parse(str.Substring(1, str.Length - 1)));
		}
		//左边界
		else 
		{
			ShowBagOnePage(m_nBagCurrentPage - 1, 
							int.Parse(str.Substring(1, str.Length - 1)));
		}
	}
	
	void ProcessPage_Index_List(int page)
	{
		// Entry i becomes i + 30 * page, the zero-based absolute slot of on-page cell i.
		for(int i = 0; i < MAX_PAGE_ITEM_SIZE; i++)
		{
			m_nBagCurrentPageIndex_List[i] = i + MAX_PAGE_ITEM_SIZE * page;
		}
	}
	
	//显示背包一页信息
	void ShowBagOnePage(int page, int index)
	{
		// page is the zero-based bag page and index the frame whose cells are written. Cells below
		// sBagSize show the item icon or a blank, and the rest show the lock; with sBagSize 24 on
		// page 0, cells 0..23 are open and 24..29 are locked.
		BagInfoNode bag = m_GameSocket.m_itemMessage.m_bagInfoNode;
		for(short i = 0; i < MAX_PAGE_ITEM_SIZE; i++)
		{
			GameObject node = GameObject.Find("BagPage" + index +"/Item" + i);
			
			//背包开启格子
			if((i + MAX_PAGE_ITEM_SIZE * page) < bag.sBagSize)
			{
				// Bag positions are 1-based, so cell 0 of page 1 reads position 31.
				short pos = (short)(i + MAX_PAGE_ITEM_SIZE * page + 1);
				ItemInfoNode item = bag.GetItemInfoByPos(pos);
				
				if(item != null && item.sNum > 0)
				{
					node.GetComponentInChildren<UISprite>().spriteName 	= GetItemIcon(item.nTemplateID);
					node.GetComponentInChildren<UILabel>().text 		= ReturnArticleCount(item.sNum);
				}
				else
				{
					node.GetComponentInChildren<UISprite>().spriteName 	= STR_ICON_BLANK;
					node.GetComponentInChildren<UILabel>().text 		= string.Empty;
				}
			}
			//背包未开启格子
			else
			{
				
				node.GetComponentInChildren<UISprite>().spriteName 	= STR_ICON_LOCK;
				node.GetComponentInChildren<UILabel>().text 		= string.Empty;
			}
		}
	}
	
	private string GetItemIcon(int itemID)
	{
		// Falls back to the blank icon when the template is missing, so unknown items still draw.
		string res = STR_ICON_BLANK;
		
		if(!MainScript.GetDataBase.item.ContainsKey(itemID))
		{
			return 	res;
		}
		
		res = MainScript.GetDataBase.item[itemID].m_strIcon;
		
		return res;
	}
	
	private string ReturnArticleCount(short myCount)
	{
		// A count of 0 or 1 shows no label; only stacks of two or more display a number.
		if(myCount > 1)
		{
			return myCount.ToString();
		}
	
		return string.Empty;
	}

	#endregion
	
	void InitializeBagMove()
	{
		// Resets the pager and ticks the first page tab so the tab state agrees with page 0.
		m_BagUIMove.Initialize();
	
		GameObject.Find("Bag/Page0").GetComponent<UICheckbox>().isChecked = true;
	}
	
	public void ShowBagPage(int currentPage)
	{
		// ShowBagPage receives a 1-based page; the info panel is hidden only when the page really
		// changes, because the selected cell is no longer on screen.
		if(m_nBagCurrentPage != currentPage - 1)
		{
			EnableItemInfoPanel(false);
		}
	
		m_nBagCurrentPage = currentPage - 1;
	
		// Rebuilds the cell-to-slot map so later clicks resolve to the new page's slots.
		ProcessPage_Index_List(m_nBagCurrentPage);
	
		GameObject.Find("Bag/Page" + (currentPage - 1)).GetComponent<UICheckbox>().isChecked = true;
	}
	
	public void ShowBagPanelData()
	{
		// Without the pager, which frame shows which page is unknown, so nothing is drawn.
		if(m_BagUIMove == null)
		{
			return;
		}
		
		// m_nCurrentPanel is 1-based, hence the -1.
		m_nBagCurrentPage = m_BagUIMove.m_nCurrentPanel - 1;
	
		// Fills the current page and its neighbours into the three frames. On the first page the
		// frames hold pages 0, 1 and 2. On the last page frame 2 holds the current page and the
		// two frames before it hold the earlier pages. Otherwise frame 1 holds the current page;
		// with 4 pages and page 2 current, frames 0, 1 and 2 get pages 1, 2 and 3.
		if(m_nBagCurrentPage == 0)
		{
			ShowBagOnePage(m_nBagCurrentPage, m_BagUIMove.m_nMoveIndex[0]);
			ShowBagOnePage(m_nBagCurrentPage + 1, m_BagUIMove.m_nMoveIndex[1]);
			ShowBagOnePage(m_nBagCurrentPage + 2, m_BagUIMove.m_nMoveIndex[2]);
		}
		else if(m_BagUIMove.m_nPageCount == (m_nBagCurrentPage + 1))
		{
			ShowBagOnePage(m_nBagCurrentPage, m_BagUIMove.m_nMoveIndex[2]);
			ShowBagOnePage(m_nBagCurrentPage - 1, m_BagUIMove.m_nMoveIndex[1]);
			ShowBagOnePage(m_nBagCurrentPage - 2, m_BagUIMove.m_nMoveIndex[0]);
		}
		else
		{
			ShowBagOnePage(m_nBagCurrentPage, m_BagUIMove.m_nMoveIndex[1]);
			ShowBagOnePage(m_nBagCurrentPage - 1, m_BagUIMove.m_nMoveIndex[0]);
			ShowBagOnePage(m_nBagCurrentPage + 1, m_BagUIMove.m_nMoveIndex[2]);
		}
	
		UpdateBagMoney();
		
		UpdateBagSize();
		
		// Done last so that the cell-to-slot map follows the page the pager reports.
		ProcessPage_Index_List(m_nBagCurrentPage);
	}
	
	public void UpdateBagMoney()
    {
		// Returns quietly before the window has been opened once, because ReceiveData can call
		// this on any money update.
		if(m_transInfo == null)
		{
			return;
		}
        MoneyInfoNode moneyInfo = m_GameSocket.m_itemMessage.m_moneyInfoNode;

		Transform tabGoldCount = m_transInfo.FindChild("GoldCount");
			
		if(tabGoldCount != null)
		{
			int GOLD = moneyInfo.moneyMap[MoneyType.MT_GOLD];
			tabGoldCount.GetComponent<UILabel>().text = GOLD.ToString();
		}

		Transform tabSilverCount = m_transInfo.FindChild("SilverCount");
			
		if(tabSilverCount != null)
		{
			int COIN = moneyInfo.moneyMap[MoneyType.MT_COIN];
			tabSilverCount.GetComponent<UILabel>().text = COIN.ToString();
		}

		Transform tabStarCount = m_transInfo.FindChild("BWCount");
			
		if(tabStarCount != null)
		{
			int starNum = moneyInfo.moneyMap[MoneyType.MT_BW];
			tabStarCount.GetComponent<UILabel>().text = starNum.ToString();
		}
		//动态排版
		ResetResPosition();
    }
	//动态排版
	private void ResetResPosition()
	{
		// Places the items right to left from x = 194: each label at y = -7, then x moves left by
		// its width + 5; each icon is centered half its width + 5 further left at y = 0, then x
		// moves by its full width. With a silver label 40 wide and an icon 20 wide, the label sits
		// at 194, x goes to 149, and the icon sits at 134; the gold label then starts at 114. All
		// six named children must exist.
		if(m_transInfo == null)
		{
			return;
		}
		float x = 194;
		//银币
		Transform resource = m_transInfo.FindChild("SilverCount");
		resource.localPosition = new Vector3(x,-7,0);
		float width = ConversionState.WidgetWidth(resource);
		x -= width + 5;
		//银币icon
		resource = m_transInfo.FindChild("SpriteSilver");
		width = ConversionState.WidgetWidth(resource);
		x -= width/2 + 5;
        log.Debug("x2:"+ x);
		resource.localPosition = new Vector3(x,0,0);
		
		x -= width;
		//金币
		resource = m_transInfo.FindChild("GoldCount");
		resource.localPosition = new Vector3(x,-7,0);
		width = ConversionState.WidgetWidth(resource);
		x -= width + 5;
		//金币icon
		resource = m_transInfo.FindChild("SpriteGold");
		width = ConversionState.WidgetWidth(resource);
		x -= width/2 + 5;
		resource.localPosition = new Vector3(x,0,0);
		
		x -= width;
		//星星
		resource = m_transInfo.FindChild("BWCount");
		resource.localPosition = new Vector3(x,-7,0);
		width = ConversionState.WidgetWidth(resource);
		x -= width + 5;
		//星星icon
		resource = m_transInfo.FindChild("SpriteBW");
		width = ConversionState.WidgetWidth(resource);
		x -= width/2 + 5;
		resource.localPosition = new Vector3(x,0,0);
	}
	
	private int BagUseCount()
	{
		// Counts non-null entries among the first sItemNum of itemArr; UpdateBagSize shows the
		// result as the used-slot count.
		BagInfoNode bag = m_GameSocket.m_itemMessage.m_bagInfoNode;
		int ret = 0;
		for(short i = 0; i < bag.sItemNum; i++)
		{
			if(bag.itemArr[i] != null)
			{
				ret++;
			}
		}
		return ret;
	}
	
	public void BagPanelInitialize()
	{
		// Found once and reused until the window is destroyed, when Unity's null check makes it
		// resolve again.
		if(m_BagUIMove == null)
		{
			m_BagUIMove = GameObject.Find("BagPanel/BagMove").GetComponent<UIMove>(); 
		}
		
		// Rebuilds the cell-to-slot map even when the pager was already cached.
		ProcessPage_Index_List(m_nBagCurrentPage);
	}
	
	#region 信息刷新
	
	public void UpdateSortBag()
	{
		// Sorting moves items to other positions, so the selection and the info panel no longer
		// match any item and are cleared before the redraw.
		ShowSelectedState(-1);
		
		EnableItemInfoPanel(false);
		
		ShowBagPanelData();
	}
	
	public void UpdateUseBag(CmdNode cmdNode)
	{
		UseItemNode node = cmdNode as UseItemNode;
	   	
		short sState 	= node.sResult;
	   	short nPos 		= node.sPos;
		
		// Result 1 with a real position is success; results 2..6 pick a message from STR_USE_INFO,
		// and any other result is ignored.
		if(sState == 1 && nPos != -1)//使用成功
	   	{
			BagInfoNode bag = m_GameSocket.m_itemMessage.m_bagInfoNode;
			
			ItemInfoNode item = bag.GetItemInfoByPos(nPos);
			
			// On-page cell of the used slot; position 35, for example, is cell 4.
			int index = (nPos - 1) % MAX_PAGE_ITEM_SIZE;
			
			// If the slot is now empty or holds another template, the used stack is gone, so the
			// panel and selection are cleared instead of updating a count.
			if(item == null || item.nTemplateID != m_nUsedItem)
			{
				EnableItemInfoPanel(false);
			
				ShowSelectedState(-1);
				
				m_nUsedItem = 0;	
			}
			else
			{
				m_nUsedItem = 0;

				//当前数量
				short sNum = item.sNum;
				
				// The cell is looked up in the frame the pager currently shows.
				int page = m_BagUIMove.m_nCurrentGameObject;
				
				GameObject go = GameObject.Find("BagPage" + page +"/Item" + index);

				if(sNum <= 0)
				{
					EnableItemInfoPanel(false);
				
					ShowSelectedState(-1);

					// The local count is written to the selected position m_sItemIndex rather than
					// to nPos.
					bag.SetItemNumByPos(m_sItemIndex, 0);
					
					go.GetComponentInChildren<UISprite>().spriteName = STR_ICON_BLANK;
					go.GetComponentInChildren<UILabel>().text  = string.Empty;
					
					UpdateBagSize();
				}	
				else
				{
					bag.SetItemNumByPos(m_sItemIndex, sNum);

					go.GetComponentInChildren<UILabel>().text = sNum > 1 ? sNum.ToString() : string.Empty;
				}
			}
	   	}
		else if(sState - 2 >= 0 && sState - 2 < STR_USE_INFO.Length)
	   	{
			string str = STR_USE_INFO[sState - 2];
			
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(str, new Vector3(0, 0, -0.1f));
	   	}
	}
	
    private void UpdateBagSize()
    {
		// Shows "used/total"; when used reaches or passes the size the text turns red. m_transInfo
		// must be set, because this method has no null guard.
		int sBagSize = m_GameSocket.m_itemMessage.m_bagInfoNode.sBagSize;
		Transform tabSizeCount = m_transInfo.FindChild("SizeCount");
		if(tabSizeCount)
		{
			UILabel tmpLabel = tabSizeCount.GetComponent<UILabel>();
			int useCount = BagUseCount();
			if(useCount < sBagSize)
			{
				tmpLabel.text = useCount + "/" + sBagSize;
			}
			else 
			{
				tmpLabel.text = GameColor.ColorStrRed(useCount + "/" + sBagSize);
			}
		}   
    }
	
	public void UpdateAddBagSize(CmdNode cmdNode)
	{
		AddBagSizeNode node = cmdNode as AddBagSizeNode;
		
		// State 1 adopts the server's new size and redraws so the unlocked cells lose their lock
		// icon; state 0 shows a failure tip; other states do nothing.
		if(node.sState == 1)
		{
			m_GameSocket.m_itemMessage.m_bagInfoNode.sBagSize = node.sBagSize;
			
			ShowBagPanelData();
			
			// The pending locked-cell index is consumed.
			m_nOpenLockIndex = 0;
		}
		else if(node.sState == 0)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("开格失败", new Vector3(0, 0, -0.1f));
		}
	}
	
	public void UpdateDeleteItem()
	{
		// If the selected slot has become empty, ShowItemInfoPanel looks up the same position
		// again, finds nothing and hides the panel and buttons; the open prompt, such as a pending
		// sell confirmation, is then dismissed.
		ItemInfoNode node = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemInfoByPos(m_sItemIndex);
		
		if(node == null)
		{
			ShowItemInfoPanel((short)(m_sItemIndex - 1));
		
			ShowSelectedState(-1);
		
			m_nUsedItem = 0;
		
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ChooseTipWindow_No();
		}
		
		// Runs whether or not the selected item was affected, because the deleted item may sit
		// anywhere.
		ShowBagPanelData();
		
		m_nOpenLockIndex = 0;
	}
	
	private void EnableItemInfoPanel(bool show)
	{
		// Panel and sell/use buttons are always toggled together, and each step tolerates a
		// reference that is not yet cached.
		if(m_itemInfoPanel != null)
		{
			m_itemInfoPanel.SetActive(show);
		}
		
		if(m_sellBtn != null)
		{
			m_sellBtn.SetActive(show);
		}
		
		if(m_useBtn != null)
		{
			m_useBtn.SetActive(show);
		}
	}
	
	public void UpdateSellBag(CmdNode cmdNode)
	{
		SellItemNode node = cmdNode as SellItemNode;
		
		short sState = node.sState;
		short nPos 	 = node.sPos;
		
		// Any reply other than state 1 with a real position, including state 1 with position -1,
		// shows the not-sellable tip.
		if(sState == 1 && nPos != -1)
		{
			MusicManager musicManager = MainScript.GetAnchor.GetComponent<MusicManager>();
			musicManager.PlayEffect("sound_50018");//玩家出售物品
			
			BagInfoNode bag = m_GameSocket.m_itemMessage.m_bagInfoNode;
			// The UI is cleared only when the local bag confirms that the position was zeroed.
			if(bag.SetItemNumByPos (nPos,0))
			{
				EnableItemInfoPanel(false);

				ShowSelectedState(-1);

				int page = m_BagUIMove.m_nCurrentGameObject;
				// On-page cell of the sold position; the cell may be absent, hence the null check
				// below.
				int index = (nPos - 1) % MAX_PAGE_ITEM_SIZE;
				
				GameObject go = GameObject.Find("BagPage" + page +"/Item" + index);
				
				if(go!=null)
				{
					go.GetComponentInChildren<UISprite>().spriteName = STR_ICON_BLANK;
					go.GetComponentInChildren<UILabel>().text  = string.Empty;
				}

				UpdateBagSize();
			}
		}
		else
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("该道具不可出售", new Vector3(0, 0, -0.1f));
		}
	}
	
	public void UpdateAddItem()
	{
		// A new item can land in any slot, so the whole visible range is redrawn.
		ShowBagPanelData();
	}
	

	#endregion
	#region 界面控制
	public void Bag_CloseBt_Event()
	{
		// Destroys the window and the info panel and nulls both, so the next OpenWindow loads
		// fresh copies and re-resolves every cached child.
		if(m_bagWindow)
		{
			m_bagWindow.SetActive(false);
		}
		
		LoadResources.DestoryObject(m_bagWindow);
		m_bagWindow = null;
		
		if(m_itemInfoPanel)
		{
			m_itemInfoPanel.SetActive(false);
			LoadResources.DestoryObject(m_itemInfoPanel);
		}
		
		m_itemInfoPanel = null;
		
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001");
	}
	#endregion
	
	#region 物品操作相关
	public void Bag_BagItem_Event(int index)
	{
		// Clicks are ignored while the pager is sliding, because the current frame and page are
		// then in flux.
		if(m_BagUIMove == null || m_BagUIMove.IsMoving())
		{
			return;	
		}
		
		m_sPageIndex = (short)index;
		
		m_sItemIndex = -1;
		
		log.Debug ("显示道具信息:" + index);
		
		string TargetPath = "BagPage" + m_BagUIMove.m_nCurrentGameObject +"/Item" + index;
		
		GameObject item = GameObject.Find(TargetPath);
		
		ShowSelectedState(index);
		
		string spriteName = item.GetComponentInChildren<UISprite>().spriteName;

		
		// A locked cell starts a purchase instead of a selection: the cost is computed and either
		// confirmed through a prompt that calls Bag_OpenLock by name, or bought at once when
		// prompts are turned off.
		if(spriteName == STR_ICON_LOCK)
		{
			m_nOpenLockIndex = index;
			
			int[] info = ComputeOpenLock(index);
			
			string colorString1 = GameColor.ColorStrYellow(info[1].ToString());
			
			string colorString2 = GameColor.ColorStrYellow(info[0] + "个格子");
			
			string showStr = "是否花费" + colorString1 + "元宝开启" + colorString2;

			if(showBuyBagTip)
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow(showStr, "Bag_OpenLock", true);
			}
			else
			{
				Bag_OpenLock();
			}
		}
		else
		{
			// The map gives a zero-based slot, and ShowItemInfoPanel adds 1; page 1 cell 4 maps to
			// 34 and selects position 35.
			m_sItemIndex = (short)m_nBagCurrentPageIndex_List[index];
			
			ShowItemInfoPanel(m_sItemIndex);
		}
	}
	
	private int[] ComputeOpenLock(int index)
	{
		// num starts as the 1-based slot clicked and is rounded up to the end of its 6-cell row,
		// so whole rows are bought; for example 28 becomes (28 + 6) / 6 * 6 = 30, while 30 stays
		// 30.
		int num = m_nBagCurrentPage * MAX_PAGE_ITEM_SIZE + index + 1;
		
		if(num%BAG_COL_NUM!=0)
		{
			num = (num + BAG_COL_NUM ) / BAG_COL_NUM * BAG_COL_NUM;
		}
		
		BagInfoNode bag = m_GameSocket.m_itemMessage.m_bagInfoNode;
		
		// Number of cells bought: from the current size up to the end of the clicked row.
		int COLSIZE = num - bag.sBagSize;
		
		int cost = 0;
		
		// Walks row ends from 24 in steps of 6 up to num; each row end beyond the current size
		// costs 2 * (rowEnd - 24) / 6. With size 24 and num 36, the row ending at 30 costs 2 and
		// the one ending at 36 costs 4, giving {12, 6}.
		for(int i = DEFAULT_SIZE; i <= num; i+=BAG_COL_NUM)
		{
			if(i > bag.sBagSize)
			{
				int temp = (i - DEFAULT_SIZE)/BAG_COL_NUM;
				
				cost += temp * 2;
			}
		}
		
		//第一个为格子，第二个是消耗的元宝
		int[] openLock = new int[2];
		openLock[0] = COLSIZE;
		openLock[1] = cost;
		
		return openLock;
	}
	
	public void Bag_OpenLock()
	{
	
		// The prompt's checkbox flag is shared and static, so it is read once to disable later
		// prompts and then cleared for the next prompt.
		if(UIGamePromptHandle.m_ChooseTipWindow_checked)
		{
			showBuyBagTip = false;
		}
	
		UIGamePromptHandle.m_ChooseTipWindow_checked = false;
	
		int[] openLock = ComputeOpenLock(m_nOpenLockIndex);

		// Gold is checked locally before sending; the request carries the clicked 1-based
		// position, not the row end, and the server works out the size.
		if(m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= openLock[1])
		{
			short sPos = (short)(m_nBagCurrentPage * MAX_PAGE_ITEM_SIZE + m_nOpenLockIndex + 1);
		
			SendAddBagSize(sPos);
			
		}
        #region 没有足够的元宝
        else
            MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
        #endregion

	}
	
	public void ShowSelectedState(int index)
	{	
		// -1 hides the selection frame. Any other index needs m_BagUIMove and m_objSelected to be
		// set and the cell to exist in the current frame.
		if(index != -1)
		{			
			int page = m_BagUIMove.m_nCurrentGameObject;
			
			GameObject go = GameObject.Find("BagPage" + page +"/Item" + index);

			m_objSelected.transform.localPosition = go.transform.localPosition;
			
			// The frame's position is the cell's position shifted 510 units in x per page index
			// and pulled forward 4 units in z so it draws over the cell.
			m_objSelected.transform.localPosition += 
				new Vector3(510 * m_nBagCurrentPage, 0, -4);
		}

		if(m_objSelected != null)
		{
			m_objSelected.SetActive((index != -1) ? true : false);
		}
	}
	
	//显示道具信息面板
	public void ShowItemInfoPanel(short index)
	{
		//从1开始
		m_sItemIndex = (short)(index + 1);
		
		log.Debug(" pos m_sItemIndex:" + m_sItemIndex);
		
		// index is the zero-based absolute slot; m_sItemIndex keeps the 1-based value even when
		// the slot is empty, and an empty slot only hides the panel.
		BagInfoNode bag = m_GameSocket.m_itemMessage.m_bagInfoNode;
		
		ItemInfoNode node = bag.GetItemInfoByPos(m_sItemIndex);
		
		if(node == null)
		{
			EnableItemInfoPanel(false);
			
			return;
		}
		
		log.Debug("item num:" + node.sNum);
	
		// Unlike GetItemIcon, this lookup has no ContainsKey check, so the template must be in the
		// item database.
		BaseItemTemplate item = MainScript.GetDataBase.item[node.nTemplateID];
		
		log.Debug("ItemIndex:" + m_sItemIndex + " tid:" + node.nTemplateID + " type:" + item.m_nType);
		
		UISprite 	icon = GetGameObject(m_itemInfoPanel,"TipPanel_icon").GetComponent<UISprite>();
		icon.spriteName	= GetItemIcon(node.nTemplateID);
		
		UILabel 	name = GetGameObject(m_itemInfoPanel,"TipPanel_name").GetComponent<UILabel>();
		Color32 color = GameColor.GetRefineColor( item.m_nValueLv);
		name.text = GameColor.GetColorStr(node.strName, color);
		
		string text1 = string.Empty;
		
		// The [rrggbb]...[-] tags set text colour inside the label.
		text1 =  "使用等级：" + "[ffe600]" + item.m_nUseLv + "[-]" +"\n"; 
		
		text1 += "道具效果：" + item.m_strTips1 + "\n";

		text1 += "道具来源：" + item.m_strTips2 + "\n";
		
		if(item.m_nSale == 0)
		{
			text1 +=  "[ff3232]不可出售[-]" +"\n"; 
		}
		else
		{
			text1 += "出售价格：" + "[ffe600]" + item.m_nSalep + "[-]" +"\n";			
		}
		

		// A remaining-time line is added only for timed templates, those with m_nTime other than
		// 0.
		if(item.m_nTime != 0)
		{
			text1 += LeftTimeStr(node);
		}
		
		UILabel 	text_1 = GetGameObject(m_itemInfoPanel,"Panel/TipPanel_Property").GetComponent<UILabel>();
		text_1.text = text1;
			
		EnableItemInfoPanel(true);

		if(item != null)
		{
			//设置是否可以使用
			if(item.m_nAv == 1)
			{
				if((item.m_nId <= GEM_START_TID || item.m_nId >= GEM_END_TID) 
					&& item.m_nId != XIAYIDAN_TID)
				{
					m_useBtn.GetComponent<BoxCollider >().enabled = false;
					
					m_useBtn.GetComponentInChildren<UISprite>().spriteName = "btns_02";
					
					m_useBtn.GetComponentInChildren<UILabel>().text   = "[b3b3b3]使  用[-]";	
				}
				else
				{
					m_useBtn.GetComponent<BoxCollider >().enabled = true;
					
					m_useBtn.GetComponentInChildren<UISprite>().spriteName = "btns_01";
					
					m_useBtn.GetComponentInChildren<UILabel>().text   = "[e0be61]使  用[-]";
				}
			}
			else
			{
				m_useBtn.GetComponent<BoxCollider >().enabled = true;
				
				m_useBtn.GetComponentInChildren<UISprite>().spriteName = "btns_01";
				
				m_useBtn.GetComponentInChildren<UILabel>().text   = "[e0be61]使  用[-]";
			}
			
			//设置是否可以出售
			if(item.m_nSale == 0)
			{
				m_sellBtn.GetComponent<BoxCollider >().enabled = false;
				
				m_sellBtn.GetComponentInChildren<UISprite>().spriteName 	= "btns_02";
				
				m_sellBtn.GetComponentInChildren<UILabel>().text   = "[b3b3b3]出  售[-]";	
			}
			else
			{
				m_sellBtn.GetComponent<BoxCollider >().enabled = true;
				
				m_sellBtn.GetComponentInChildren<UISprite>().spriteName 	= "btns_01";
				
				m_sellBtn.GetComponentInChildren<UILabel>().text   = "[e0be61]出  售[-]";	
			}
		}
	}
	
	private string LeftTimeStr(ItemInfoNode node)
	{
		// nLeftTime is in seconds; below 60 it prints a fixed text, otherwise days, hours within
		// the day and minutes within the hour, leaving out zero parts. For 90061 s that gives 1
		// day, 1 hour and 1 minute; exactly 3600 s prints just 1 hour.
		int time = node.nLeftTime;
		
		string str = "剩余时间：";
		
		if(time < 60)
		{
			str += "小于1分钟";
			
			return str;
		}

		// Minutes within the hour; 150 s gives 2.
		int minute = time / 60;
		
		if(minute != 0)
		{
			minute %= 60;
		}
		
		int hour = time / 3600;
		
		if(hour != 0)
		{
			// Keeps hours within one day.
			hour %= 24;
		}
		
		int day = time / (3600 * 24);
		
		if(day != 0)
		{
			str += day + "天";
		}
		
		if(hour != 0)
		{
			str += hour + "小时";
		}
		
		if(minute != 0)
		{
			str += minute + "分钟";
		}
		
		return str;
	}
	
	//排序按钮响应
	public void Bag_Sort_Event (){
		// Ignored while the pager slides; the redraw happens when the server's sort reply reaches
		// UpdateSortBag.
		if(m_BagUIMove == null ||m_BagUIMove.IsMoving())
		{
			return;	
		}
		SendSortItem();
	}
    public void Bag_Email_Event()
    {
        MainScript.GetAnchor.GetComponent<EmailHandle>().EmailListRequest();
    }
	//出售按钮响应
	public void Bag_Sell_Event(int index)
	{
		#region MyRegion
		// Only asks for confirmation; the prompt calls SellItem_Callback by name, which sells
		// whatever m_sItemIndex holds when the player confirms.
		if(m_BagUIMove == null || m_BagUIMove.IsMoving())
		{
			return;
		}
		
		ItemInfoNode nodeItem = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemInfoByPos(m_sItemIndex);
		
		if(nodeItem == null)
		{
			return;
		}
		
		if(MainScript.GetDataBase.item.ContainsKey(nodeItem.nTemplateID))
		{
			BaseItemTemplate templateItems =  MainScript.GetDataBase.item[nodeItem.nTemplateID];
			string strText = "是否确定要出售 " +templateItems.m_strName + "x" + nodeItem.sNum + "？";
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow(strText,"SellItem_Callback",false);
		}
		#endregion
	}
	
	void SellItem_Callback()
	{
		SendSellItem(m_sItemIndex);
	}
	
	//使用道具 默认点击使用
	public void Bag_Use_Event(int index)
	{
		// Each special template is handled in turn and most branches open another window and
		// return without a server request; only items that pass every check with m_nAv 2 reach
		// SendUseItem.
		if(m_GameSocket == null || m_BagUIMove == null ||m_BagUIMove.IsMoving())
		{
			return;
		}
		
		ItemInfoNode nodeItem = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemInfoByPos(m_sItemIndex);
		
		if(nodeItem ==null)
		{
			return;
		}
		
		currentItemId = nodeItem.nTemplateID;
		
		// Gem items open the strengthen window only after the task-based unlock in
		// IsStrengthPanelOpen; the bag is closed first.
		if(currentItemId > GEM_START_TID && currentItemId < GEM_END_TID)
		{	
			if(IsStrengthPanelOpen())
			{
				Bag_CloseBt_Event();
			
				MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().OpenStrengthenWindow(1);
			}
			else
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("强化界面解锁才能使用", new Vector3(0, 0, -1));
			}
			
			return ;
		}

		//打开钻石购买面板
		if(currentItemId == ZUAN_TEMPLATE_ID)
		{
			Bag_CloseBt_Event();
			
			MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().OpenStrengthenWindow(2);
			
			return ;
		}
		else if(currentItemId == XIAYIDAN_TID)
		{
			log.Debug("打开伙伴界面");
			
			MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().m_openWndType = 0;
			
			MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().SendGetPartnerInfo();

			MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().OpenType = 1;
			
			return ;			
		}
		//换装卷轴
		else if(currentItemId == 60014 || currentItemId == 50080)
		{
			MainScript.GetAnchor.GetComponent<RolePropertyHandle>().UseClothRoll();
			return;
		}
		else if(currentItemId == 60015 || currentItemId == 60016)
		{
			if(currentItemId == 60015)
			{
				MainScript.GetAnchor.GetComponent<RenameHandle>().OpenRenameWindow(1);
			}
			else
			{
				MainScript.GetAnchor.GetComponent<RenameHandle>().OpenRenameWindow(2);
			}
			return;
			
		}else if(currentItemId == 80016)        // 门派名称更改卡
        {
            // An empty school name blocks the card; for a role in a school the branch falls
            // through to the checks below.
            if (m_GameSocket.m_roleMessage.m_roleInfoNode.schoolName.Length == 0)     // 非门派成员
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("非门派成员不能使用", new Vector3(0, 0, -0.1f));
                return;
            }
            
        }
        // 庄园钥匙
		else if(currentItemId == 50076)
		{
			int nMyLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
			if (nMyLevel >= 35)
			{
				MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Role_Event();
			}
			else
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("35级才能使用", new Vector3(0, 0, -1));
			}
			return;
		}

        // Recorded only on paths that may lead to a use request, so UpdateUseBag can tell whether
        // the slot still holds the item.
        m_nUsedItem = currentItemId;

        if (currentItemId == DAN_TEMPLATE_ID)
        {
            ShowDanTips();
            return;
        }

        if (currentItemId >= 50055 && currentItemId <= 50057)
        {
            ShowNianTips();
            return;
        }

		if(currentItemId == 70001 ||currentItemId == 70002) //门派
		{
			string str1 = "在 " + "[ffe600]【门派商店】[-]" + "可购买钢锭合成配方";
			string str2 = "未锻炼的钢、五彩石可以在游戏日常玩法与活动中获得";
			
			ShowMaterialMergePanel(60001 , true, str1, str2);
			
			return ;
		}

		if(currentItemId == 60018)//陨铁纸
		{
			string str1 = "在高级江湖挑战和"+"[ffe600]门派商店[-]"+"可获得陨铁图纸";
			string str2 = "钢锭、五彩石可在游戏日常玩法与活动中获得";
			ShowMaterialMergePanel(60017 , true, str1, str2);

			return;
		}

		// An item found in any template's recipe sends a make request for that template and
		// returns, so such items never reach SendUseItem; the match is a plain substring search of
		// the recipe text.
		int mixupId = IsMixUpContainsItem(currentItemId);
		if(mixupId != 0)
		{
			SendMakeItem(mixupId);
			return;
		}

		if(currentItemId >= 70004 && currentItemId <= 70024)
		{
			// When mount items are still locked, the tip is shown and the code continues to the
			// checks below instead of returning.
			if(m_GameSocket.taskCon.taskList[0].nid < 100083)
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("坐骑系统还未解锁！", new Vector3(0, 0, -1));
			}
			else
			{
				MainScript.GetAnchor.GetComponent<MountHandle>().OpenMountWindow();

				StartCoroutine(MainScript.GetAnchor.GetComponent<MountHandle>().BagIntoSoma());
				return;
			}
		}

		if(currentItemId == 70003)
		{
			//坐骑系统解锁
			if(m_GameSocket.taskCon.taskList[0].nid < 100083)
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("坐骑系统还未解锁！", new Vector3(0, 0, -1));
			}
			else
			{
				MainScript.GetAnchor.GetComponent<MountHandle>().OpenMountWindow();
				return;
			}
		}

		// Only templates with m_nAv 2 are sent to the server for use.
		if(MainScript.GetDataBase.item.ContainsKey(nodeItem.nTemplateID) 
			&& MainScript.GetDataBase.item[nodeItem.nTemplateID].m_nAv == 2)
        {
            SendUseItem(m_sItemIndex);
        }
		//使用坐骑道具打开坐骑界面
		if(m_GameSocket.taskCon.taskList[0].nid > 100083)
		{
			// Mount items 70025..70034, except 70027, also open the mount window after the use
			// request.
			if(currentItemId >= 70025 && currentItemId <= 70034 && currentItemId != 70027)
			{
				MainScript.GetAnchor.GetComponent<MountHandle>().OpenMountWindow();

				StartCoroutine(MainScript.GetAnchor.GetComponent<MountHandle>().BagIntoMount(currentItemId));
			}
		}
	}
	private bool IsStrengthPanelOpen()
	{
		// The strengthen feature counts as unlocked once the first task's id is past 100019.
		if(m_GameSocket != null)
		{
			if(m_GameSocket.taskCon.taskList[0].nid > 100019)
			{
				return true;
			}
		}
		
		return false;
	}
	
	#region MIXUP
	
	public void ShowMaterialMergePanel(int itemId, bool showIcon, string label1, string label2)
	{
		// Builds a recipe popup for itemId: slot 0 shows the product and slots 1..n the
		// ingredients with "(have/need)" counts, red when short. m_strMixupNumber must have at
		// least as many entries as m_strMixup, and the popup is attached to the anchor rather than
		// the bag window.
		GameObject resource = Resources.Load("Windows/PartnerPanel/GangMake") as GameObject;
		
		if (resource == null)
		{
			log.Error("gang tip path error");
			
			return;
		}
		
		if(!MainScript.GetDataBase.item.ContainsKey(itemId))
		{
			return;
		}
		
		BaseItemTemplate item = MainScript.GetDataBase.item[itemId];
		
		if(item.m_strMixup.Length == 0 || item.m_strMixupNumber.Length == 0)
		{
			return;
		}
		
		int[] mixups = GetStringInt(item.m_strMixup);
		int[] mixupNumbers = GetStringInt(item.m_strMixupNumber);
		
		if(mixups == null || mixupNumbers == null)
		{
			return;
		}

		int length = mixups.Length + 1;
		
		m_danItemArr = new int[length];
		
		m_danItemArr[0] = itemId;
		
		for(int i = 1; i < length; ++i)
		{
			m_danItemArr[i] = mixups[i - 1];
		}
		
		m_danTips = Instantiate(resource) as GameObject;
		
		//layer
		for(int i = 0; i < m_danTips.transform.childCount; ++i)
		{
			m_danTips.transform.GetChild(i).gameObject.layer = 8;
		}
		m_danTips.transform.parent = MainScript.GetAnchor.transform;
		m_danTips.transform.localPosition = new Vector3(0, 0, -7);
		m_danTips.transform.localScale = new Vector3(1, 1, 1);
		
		if(showIcon)
		{
			GameObject go = m_danTips.transform.FindChild("Item0/Icon").gameObject;
			
			go.SetActive(true);
			
			go.GetComponent<UISprite>().spriteName = MainScript.GetDataBase.item[itemId].m_strIcon;
		}
		
		//标签文本
		m_danTips.transform.FindChild("Label1").GetComponent<UILabel>().text = label1;
		
		m_danTips.transform.FindChild("Label2").GetComponent<UILabel>().text = label2;
		
		for(int i = 1; i < length; ++i)
		{
			int itemTid = m_danItemArr[i];
			if(MainScript.GetDataBase.item.ContainsKey(itemTid))
			{
				BaseItemTemplate itemTemp = MainScript.GetDataBase.item[itemTid];
				
				m_danTips.transform.FindChild("Item" +i +"/Icon").GetComponent<UISprite>().spriteName = itemTemp.m_strIcon;
				
				m_danTips.transform.FindChild("Item" +i +"/Name").GetComponent<UILabel>().text = itemTemp.m_strName;	
				
				int currentNumber = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(itemTid);
				
				int totalNumber = mixupNumbers[i - 1];
				
				string str = "(" + currentNumber + "/" + totalNumber + ")";
				
				if(currentNumber < totalNumber)
				{
					str = GameColor.ColorStrRed(str);
				}
				
				m_danTips.transform.FindChild("Item" +i +"/Num").GetComponent<UILabel>().text = str;
			}
		}
	}

	//点击合成按钮
	private void ExecuteMergeEvent()
	{
		// Maps the item being used to the template to craft, then closes the popup whether or not
		// the ID was known.
		switch(currentItemId)
		{
		case 60018:SendMakeItem(60017);break;
		case 70001:
		case 70002:SendMakeItem(60001);break;
		default:log.Error("未知合成图纸Id:"+currentItemId);break;
		}
		Partner_DanTips_Close(0);
	}
	
	private int IsMixUpContainsItem(int templateID)//配方所用到的id
	{
		// Returns the first match in the dictionary's enumeration order, or 0 when no recipe
		// mentions the ID; 0 means "not an ingredient" to Bag_Use_Event.
		foreach(BaseItemTemplate item in MainScript.GetDataBase.item.Values)
		{
			if(item.m_strMixup.Contains(templateID.ToString()))
			{
				log.Debug("mixup:"+ item.m_strMixup);
				
				return item.m_nId;
			}
		}
		
		return 0;
	}
	
	public	void ShowMakeDrugTips(CmdNode cmdNode)
	{
		PartnerMakeDrugNode node = cmdNode as PartnerMakeDrugNode;
	
		// Only failure gets a message; success is shown through the bag updates that follow.
		if(node.sResult == 0)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("材料不足，合成失败", new Vector3(0, 0, -0.1f));
		}
	}
	
	#endregion
	
	//合成物品消息
	public void UpdateMakeItem(CmdNode cmdNode)
	{
		MakeItemNode node = cmdNode as MakeItemNode;
		
		//0 材料不足 1 合成成功 
		if(node.bResult == 0)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("材料不足，合成失败", new Vector3(0, 0, -0.1f));
		}
		else if(node.bResult == 1)
		{
			ShowBagPanelData();
			
			ShowFirstPageFirstItem();
		}
	}

	#endregion
	#region 发包

	//向服务器发送请求背包信息
	//协议体格式
	//空
	//
	public void SendGetBagInfo()
	{	
		// Every request follows the same order: BeginWrite with length, main command and
		// sub-command, then the body fields, EndWrite and Send. This one has an empty body.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(), CmdType.SCT_BAG_MESSAGE, 0);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	
	//使用道具
	//协议体格式
	//sPos sNum	
	public void SendUseItem(short sPos)
	{
		// The whole stack count is sent with the position; an empty position sends nothing.
		ItemInfoNode item = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemInfoByPos (sPos);
		
		if(item == null)
		{
			return;
		}
		
		log.Debug("使用道具");

		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2, 0), CmdType.SCT_BAG_MESSAGE, 1);
		
		m_GameSocket.m_SendCache.WriteShort(sPos);
		
		m_GameSocket.m_SendCache.WriteShort(item.sNum);

		m_GameSocket.m_SendCache.EndWrite();
		
		m_GameSocket.Send();
	}

	//出售道具
	//协议体格式
	//sPos
	public void SendSellItem(short sPos)
	{
		log.Debug ("出售道具 pos:" + sPos);
		
		// The body is just the 1-based position to sell.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), CmdType.SCT_BAG_MESSAGE, 2);
		
		m_GameSocket.m_SendCache.WriteShort(sPos);

		m_GameSocket.m_SendCache.EndWrite();
		
		m_GameSocket.Send();
	}

	//整理背包
	//协议体格式
	
	//空
	public void SendSortItem()
	{
		log.Debug("整理道具");
		
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(), CmdType.SCT_BAG_MESSAGE, 3);

		m_GameSocket.m_SendCache.EndWrite();
		
		m_GameSocket.Send();
	}
	
	//为背包开格

	public void SendAddBagSize(short sPos)
	{	
		log.Debug("背包开格");
		
		// The body is the clicked 1-based position; Bag_OpenLock checks the gold beforehand.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), CmdType.SCT_BAG_MESSAGE, 4);

		m_GameSocket.m_SendCache.WriteShort(sPos);
		
		m_GameSocket.m_SendCache.EndWrite();
		
		m_GameSocket.Send();
	}


	//道具合成
	public void SendMakeItem(int itemID)
	{
		log.Debug("道具合成:" + itemID);
		
		// The body is the int template ID to craft, unlike the short positions of the other
		// requests.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), CmdType.SCT_BAG_MESSAGE, (int)SUB_BAGCMD.SUB_BAG_MAKEITEM);//协议号12
		
		m_GameSocket.m_SendCache.WriteInt(itemID);

		m_GameSocket.m_SendCache.EndWrite();
		
		m_GameSocket.Send();
	} 


	#endregion
	private IEnumerator WordFly(int nCount , string word)
	{
		// Each text waits its turn in the burst, and it is dropped if a battle has started by
		// then.
		yield return new WaitForSeconds(1.01f * nCount);
		if(!BattleHandle.m_bBattleState)
		{	
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(word, new Vector3(0, 0, -1), Color.yellow);
		}
	}
	
	public void InsertQueueItem()
	{
		// Each added template becomes one "name x count" line; the node is cleared afterwards so
		// the same gains are not queued twice.
		log.Debug("-----------------开始在队列中插入道具数据");
		string str = string.Empty;
		
		ItemAddNumNode node = m_GameSocket.m_itemMessage.m_itemAddNumNode;
	
		foreach(int id in node.itemAddHash.Keys)
		{
			str = MainScript.GetDataBase.item[id].m_strName + "  x  " + node.itemAddHash[id].ToString();

			FloatQueue.Enqueue(str);
		}
		
		node.Clear();
	}
	
	public void NewResourceAndItem()
	{
		// Dequeues one text per frame outside battle; three queued texts get delays of 0, 1.01 and
		// 2.02 s, and each dequeue also starts a 1 s check that resets the counter once the queue
		// is empty.
		if(!BattleHandle.m_bBattleState)
		{
			string str = string.Empty;
			
			if(FloatQueue.Count > 0)
			{
				StopCoroutine("NewMessage");
				
				str = FloatQueue.Dequeue().ToString();

				log.Debug("飘字的内容为   ：    " + str);
				
				StartCoroutine(WordFly(m_nCount , str));
				
				m_nCount++;
				
				StartCoroutine(NewMessage());
				
			}
		}
		
	}
	
	public IEnumerator NewMessage()
	{
		// After a second with nothing left in the queue, the next burst starts again at delay 0.
		yield return new WaitForSeconds(1.0f);
		if(FloatQueue.Count <= 0)
		{
			m_nCount = 0;
		}
	}
	public void Partner_DanItem_Event(int index)
	{
		// index comes from the popup cell and is not range-checked beyond the empty-array test.
		if(m_danItemArr == null || m_danItemArr.Length == 0)
		{
			return;
		}
		
		int itemId = m_danItemArr[index];
		
		if(MainScript.GetDataBase.item.ContainsKey(itemId))
		{
			BaseItemTemplate item = MainScript.GetDataBase.item[itemId];
		
			string title 	= item.m_strName;
			string icon 	= item.m_strIcon;
			string strInfo	=  "[-]使用等级：[ffe600]" + item.m_nUseLv +
							"\n[-]道具效果：[-]" + item.m_strTips1 +
							"\n[-]道具获得：[-]" + item.m_strTips2+
							"\n[-]出售价格：[ffe600]" + item.m_nSalep;
			
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>()
				.ShowTipWindow(title, icon, strInfo);
			
			GameObject tips = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
			
			// The shared tip window is reused, so its star icons are hidden here.
			tips.transform.FindChild("Stars/star1").gameObject.SetActive(false);
			tips.transform.FindChild("Stars/star2").gameObject.SetActive(false);
			tips.transform.FindChild("Stars/star3").gameObject.SetActive(false);
		}
	}

	public void ShowDanTips()
	{
		// Same layout as ShowMaterialMergePanel for the XIAYIDAN_TID recipe, but attached to
		// m_bagWindow, so the bag window must be open.
		GameObject resource = Resources.Load("Windows/PartnerPanel/PartnerDan") as GameObject;
		
		if (resource == null)
		{
			log.Warn("dan tip path error");
			
			return;
		}
		
			
		if(!MainScript.GetDataBase.item.ContainsKey(XIAYIDAN_TID))
		{
			return;
		}
		BaseItemTemplate item = MainScript.GetDataBase.item[XIAYIDAN_TID];
		
		if(item.m_strMixup.Length == 0 || item.m_strMixupNumber.Length == 0)
		{
			return;
		}
		
		int[] mixups = GetStringInt(item.m_strMixup);
		int[] mixupNumbers = GetStringInt(item.m_strMixupNumber);
		
		if(mixups == null || mixupNumbers == null)
		{
			return;
		}

		int length = mixups.Length + 1;
		
		m_danItemArr = new int[length];
		
		m_danItemArr[0] = XIAYIDAN_TID;
		
		for(int i = 1; i < length; ++i)
		{
			m_danItemArr[i] = mixups[i-1];
		}
		
		m_danTips = Instantiate(resource) as GameObject;
		
		//layer
		for(int i = 0; i < m_danTips.transform.childCount; ++i)
		{
			m_danTips.transform.GetChild(i).gameObject.layer = 8;
		}
		m_danTips.transform.parent = m_bagWindow.transform;
		m_danTips.transform.localPosition = new Vector3(0, 0, -7);
		m_danTips.transform.localScale = new Vector3(1, 1, 1);

		
		for(int i = 1; i < length; ++i)
		{
			int itemTid = m_danItemArr[i];
			
			if(MainScript.GetDataBase.item.ContainsKey(itemTid))
			{
				BaseItemTemplate itemTemp = MainScript.GetDataBase.item[itemTid];
				
				m_danTips.transform.FindChild("Item" +i +"/Icon").GetComponent<UISprite>().spriteName = itemTemp.m_strIcon;
				
				m_danTips.transform.FindChild("Item" +i +"/Name").GetComponent<UILabel>().text = itemTemp.m_strName;	
				
				int currentNumber = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(itemTid);
				
				int totalNumber = mixupNumbers[i - 1];
				
				string str = "(" + currentNumber + "/" + totalNumber + ")";
				
				if(currentNumber < totalNumber)
				{
					str = GameColor.ColorStrRed(str);
				}
				
				m_danTips.transform.FindChild("Item" +i +"/Num").GetComponent<UILabel>().text = str;
			}
		}
	}
	
	public void ShowNianTips()
	{
		// Shows the recipe of template 50058; ingredients start at slot 0 with no product slot, so
		// cell i matches mixups[i] and mixupNumbers[i].
		GameObject resource = Resources.Load("Windows/PartnerPanel/NianBox") as GameObject;
		
		if (resource == null)
		{
			log.Warn("nian tip path error");
			
			return;
		}
		
			
		if(!MainScript.GetDataBase.item.ContainsKey(50058))
		{
			return;
		}
		BaseItemTemplate item = MainScript.GetDataBase.item[50058];
		
		if(item.m_strMixup.Length == 0 || item.m_strMixupNumber.Length == 0)
		{
			return;
		}
		
		int[] mixups = GetStringInt(item.m_strMixup);
		int[] mixupNumbers = GetStringInt(item.m_strMixupNumber);
		
		if(mixups == null || mixupNumbers == null)
		{
			return;
		}

		int length = mixups.Length;
		
		m_danItemArr = new int[length];
		
		for(int i = 0; i < length; ++i)
		{
			m_danItemArr[i] = mixups[i];
		}
		
		m_danTips = Instantiate(resource) as GameObject;
		
		//layer
		for(int i = 0; i < m_danTips.transform.childCount; ++i)
		{
			m_danTips.transform.GetChild(i).gameObject.layer = 8;
		}
		m_danTips.transform.parent = m_bagWindow.transform;
		m_danTips.transform.localPosition = new Vector3(0, 0, -7);
		m_danTips.transform.localScale = new Vector3(1, 1, 1);
		
		for(int i = 0; i < length; ++i)
		{
			int itemTid = m_danItemArr[i];
			
			if(MainScript.GetDataBase.item.ContainsKey(itemTid))
			{
				BaseItemTemplate itemTemp = MainScript.GetDataBase.item[itemTid];
				
				m_danTips.transform.FindChild("Item" +i +"/Icon").GetComponent<UISprite>().spriteName = itemTemp.m_strIcon;
				
				m_danTips.transform.FindChild("Item" +i +"/Name").GetComponent<UILabel>().text = itemTemp.m_strName;	
				
				int currentNumber = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(itemTid);
				
				int totalNumber = mixupNumbers[i];
				
				string str = "(" + currentNumber + "/" + totalNumber + ")";
				
				if(currentNumber < totalNumber)
				{
					str = GameColor.ColorStrRed(str);
				}
				
				m_danTips.transform.FindChild("Item" +i +"/Num").GetComponent<UILabel>().text = str;
			}
		}
	}
	
	//[32，33]转化成{32,33}
	private int[] GetStringInt(string str)
	{
		// Drops the first and last characters, then splits on the full-width comma '，' and parses
		// each part, so "[32，33]" gives {32, 33}. An empty string gives null, which callers check
		// for.
		int[] ret = null;
		if(str.Length == 0)
		{
			return ret;
		}
		
		string comma = string.Empty;
		comma = str.Substring(1, str.Length - 2);
		
		string [] commaArr= comma.Split('，');
		
		ret = new int[commaArr.Length];
		for(int i  = 0; i < commaArr.Length; ++i)
		{
			ret[i] = int.Parse(commaArr[i]);
		}
		return ret;
	}
	
	private void PartnerDan_Make(int index)
	{
		log.Debug("发送合成侠义丹");

		// The craft request goes through the partner handler; the popup is closed at once without
		// waiting for the reply.
		MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().SendMakeDrug();
		
		Partner_DanTips_Close(0);
	}
	
	private void Partner_DanTips_Close(int index)
	{
		if (m_danTips)
		{
			// Nulling the field lets the next popup call create a fresh instance.
			DestroyObject(m_danTips);
			m_danTips = null;
		}
	}

	public bool IsBagSizeFull()
	{
		// Shows the full-bag tip and returns true so callers can stop before adding items.
		if(m_GameSocket.m_itemMessage.m_bagInfoNode.IsBagFull())
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("背包已满", new Vector3(0, 0, -0.1f));
			return true;
		}
		
		return false;
	}
	
	private void CheckBagFull()
	{
		// Called after every bag change so the main interface's full-bag indicator always follows
		// the current state.
		if(m_GameSocket.m_itemMessage.m_bagInfoNode.IsBagFull())
		{
			StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowBagFullTips());
		}
		else
		{
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().HideBagFullTips();
		}
	}
	
	public void NianBox_Make(int index)
	{
		// Crafts template 50058, the box whose recipe ShowNianTips displays, then closes the
		// popup.
		SendMakeItem(50058);
		
		Partner_DanTips_Close(0);
	}
	
	public void ReceiveData(CmdNode cmdNode)
	{
		// Dispatches a bag reply by sub-command. Sub-commands that change contents re-check the
		// full state at the end; the window-specific cases first confirm that this component is on
		// the anchor.
		switch (cmdNode.subCmd)
		{
		//请求整包道具信息
		case (int)SUB_BAGCMD.SUB_BAG_INFO_REQ:		GameLoginHandle.rate = 0.22f; 	CheckBagFull();break;
		//添加一个道具与删除一个道具
		case (int)SUB_BAGCMD.SUB_BAG_ADDITEM:
		case (int)SUB_BAGCMD.SUB_BAG_DELITEM:
			
			// While the gem state is set, added counts are discarded instead of shown as floating
			// text.
			if(!UIGameStrengthenHandle.m_GemState)
			{
				log.Debug("开始道具飘字");
				InsertQueueItem();
			}
			else
			{
				//不飘字不记录数据
				MainScript.m_GameSocket.m_itemMessage.m_itemAddNumNode.Clear();
			}
			
			//更新金锤子个数
			MainScript.GetAnchor.GetComponent<SmashEggHandle>().UpdateHammerNum();
			
            // Additions redraw the bag, and hole-making tools also trigger the strengthen window's
            // fast hole making; deletions go through UpdateDeleteItem so a removed selection is
            // cleared.
            if (cmdNode.subCmd == (int)SUB_BAGCMD.SUB_BAG_ADDITEM)
            {
                AddItemNode nodeItem = (AddItemNode)cmdNode;
                //该道具为孔打制工具，那么直接调用强化界面的制孔方法
                if (nodeItem.IsHoleMaker())
                {
                    MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().FastMakeHole();
                }
                UpdateAddItem();
            }
            else if (cmdNode.subCmd == (int)SUB_BAGCMD.SUB_BAG_DELITEM)
            {
                UpdateDeleteItem();
            }
            //检测 背包满了
            CheckBagFull();
		break;
		//刷新货币信息
		case (int)SUB_BAGCMD.SUB_BAG_MONEY_REQ:
		
			//底部界面的游戏币进行更新
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().UpdateRoleInfo();
			
			//商店界面游戏币实时更新
			MainScript.GetAnchor.GetComponent<UIGameShopHandle>().UpdateMoneyInfo();
			//伙伴界面游戏币实时更新
			MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().UpdateMoneyInfo();
			//成就界面游戏币实时更新
			MainScript.GetAnchor.GetComponent<UIGameAchievementHandle>().UpdateMoney();
			
			// Every window that shows currency is refreshed, the bag window included;
			// UpdateBagMoney returns quietly if the bag was never opened.
			UpdateBagMoney();
			
			MainScript.GetAnchor.GetComponent<SmashEggHandle>().UpdateEggMoney();
			
			//门派面板游戏币实时更新
            MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().UpdateSchoolMainMoney();
			
		break;
		case (int)SUB_BAGCMD.SUB_BAG_MAKEITEM:	UpdateMakeItem(cmdNode); 		CheckBagFull();break;
		//使用道具
		case (int)SUB_BAGCMD.SUB_BAG_USE:	
			if(MainScript.GetAnchor.GetComponent<UIGameBagHandle>() != null)
			{
				UpdateUseBag(cmdNode);
				CheckBagFull();
			}
			
			break;
		//整理背包
		case (int)SUB_BAGCMD.SUB_BAG_SORT:			
			if(MainScript.GetAnchor.GetComponent<UIGameBagHandle>() != null)
			{
				UpdateSortBag();
				CheckBagFull();
			}	
			break;
		//出售道具
		case (int)SUB_BAGCMD.SUB_BAG_SELL:			
			if(MainScript.GetAnchor.GetComponent<UIGameBagHandle>() != null)
			{
				UpdateSellBag(cmdNode);
				CheckBagFull();
			}	
			break;
		//背包开格
		case (int)SUB_BAGCMD.SUB_BAG_ADDBAGSIZE:	
		
			if(MainScript.GetAnchor.GetComponent<UIGameBagHandle>() != null)
			{
				UpdateAddBagSize(cmdNode);
				CheckBagFull();
			}
			break;
		}
	}
}
