/*
 * Drives the mail panel: requests go out over the shared game socket, and ReceiveData routes each
 * reply state to a handler that reads the decoded message from m_GameSocket.m_emailMessage and
 * updates the panel. EmailListRequest has to run first, because it creates the panel window, and
 * the list, delete and content handlers depend on m_EmailPanelWindows and on the Main and Content
 * views that EmailListResponse finds. List rows and attachment slots are found by name with an
 * index appended, so row i shows mailList[i] after sorting. postDel holds the ids chosen for
 * deletion and is shared by the choose, select-all and delete paths, while m_currentEmailIndex
 * ties the open mail to the read and extract paths.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

/// <summary>
/// 邮件系统
/// </summary>
public class EmailHandle : MonoBehaviour
{

	#region//类成员属性
	/// <summary>
	/// One logger shared by every instance and tagged with this type.
	/// </summary>
	public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(EmailHandle));
	/// <summary>
	/// Taken from MainScript in Start; every request written and every reply read goes through it,
	/// so no handler can work before Start has run.
	/// </summary>
	private GameSocket m_GameSocket;//通信管理脚本
	private DataBase m_DataBase;//数据仓库
	/// <summary>
	/// Set only by EmailListRequest and cleared on close; while it is null the refresh, initial and
	/// response handlers return without doing anything.
	/// </summary>
	private GameObject m_EmailPanelWindows;//邮件主面板
	/// <summary>
	/// Found under the panel clone by EmailListResponse; it stays null until the first list reply
	/// arrives.
	/// </summary>
	private GameObject m_EmailMainInterface;//邮件主界面
	/// <summary>
	/// Same source as the main view; SetEmailContent does nothing while it is null.
	/// </summary>
	private GameObject m_EmailContentInterface;//邮件内容界面
	/// <summary>
	/// Cached by GetGameObject on its first lookup and reused after that.
	/// </summary>
	private Transform m_MyTransform;
	/// <summary>
	/// Holds each chosen mail id at most once, because both add paths check Exists first; its Count
	/// is sent as the delete count and is subtracted from sMailNum on success.
	/// </summary>
	private List<DeleteNode> postDel = new List<DeleteNode>();//record the email index that you want to delete
	/// <summary>
	/// Item attachment count of the mail shown last; DeleteAllItems uses it to know how many
	/// indexed slots to look for.
	/// </summary>
	private int emailAffixCount = 0;//邮件中附件的总数
	/// <summary>
	/// Flipped by SelectAllEmail; unchoosing a single mail, deleting, closing the content view or
	/// closing the panel set it back to false.
	/// </summary>
	public bool isChooseAll = false;//check whether select all the email
	/// <summary>
	/// Index into mailList of the open mail, or -1 when none is open; Email_DrawAll_Event indexes
	/// with it and EmailContentInitial matches against it.
	/// </summary>
	private int m_currentEmailIndex = -1;//当前阅读邮件的Index
	#endregion
	#region//类成员方法

	// Use this for initialization
	void Start ()
	{
	
		m_GameSocket = MainScript.m_GameSocket;
		m_DataBase = MainScript.GetDataBase;
	}
	/// <summary>
	/// Finds a direct child of the panel clone under the anchor by name, using the clone transform
	/// cached on the first call.
	/// </summary>
	private GameObject GetGameObject (string childName)
	{
		if (m_MyTransform == null) {
			m_MyTransform = MainScript.GetAnchor.transform.FindChild ("EmailPanel(Clone)");
		}
		return m_MyTransform.FindChild (childName).gameObject;
	}
	/// <summary>
	/// Emails the list request.
	/// 邮件——打开邮件面板并请求邮件列表
	/// </summary>
	public void EmailListRequest ()
	{
		// The panel is created only once, so a second call while it is open just asks for the list
		// again.
		if (m_EmailPanelWindows == null) {
			m_EmailPanelWindows = LoadResources.GetResourceObject ("Windows/EmailPanel", MainScript.GetAnchor.transform);
			MainScript.SetCurOpenUI (m_EmailPanelWindows);
		}
		log.Debug ("接收邮件列表请求");
		// Writes a packet header whose body length comes from GetByteLenght(0), with message code
		// 18 and subcode 0; EndWrite and then Send finish and dispatch it.
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (0), 18, 0);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
		log.Debug ("数据发送成功");
	}
	/// <summary>
	/// Emails the list refresh.
	/// 邮件——刷新邮件列表（面板已打开时）
	/// </summary>
	public void EmailListRefresh ()
	{
		// Unlike EmailListRequest it never opens the panel, so a successful extract-all asks for a
		// new list only while the panel is open.
		if (m_EmailPanelWindows == null) {
			return;
		}
		log.Debug ("接收邮件列表请求");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (0), 18, 0);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
		log.Debug ("数据发送成功");
	}
	/// <summary>
	/// Emails the list initial.
	/// 邮件的初始化
	/// </summary>
	public void EmailListInitial ()
	{
		if (m_EmailPanelWindows == null) {
			return;		
		}
		// Fills rows 0 to sMailNum - 1 from the cached mail list.
		MailNode mail = m_GameSocket.m_emailMessage.m_mail;
		// Sorting in place with MailMessageNode as the comparer before any row is filled makes row
		// i, mailList[i] and the index stored on each row refer to the same mail.
		mail.mailList.Sort (new MailMessageNode ());
		// With no mail it returns before any row is made or filled.
		if (mail.sMailNum == 0)
			return;
		// Makes any missing rows first, so the Find below returns a row for each index.
		EmailListAdd ();
		for (int i = 0; i < mail.sMailNum; i++) {
			log.Debug ("生成邮件   邮件id为 ： " + mail.mailList [i].nId);
			log.Debug ("是否读过邮件(1 - 未读 2 - 已读)  ： " + mail.mailList [i].sRstate);
			log.Debug ("i  is  :  " + i);
			// Rows are looked up across the scene by the indexed name that EmailListAdd gave them.
			GameObject Email = GameObject.Find ("EmailPanelMainShow" + i);
			UILabel Subject = Email.transform.FindChild ("Subject" + i).GetComponent<UILabel> ();
			Subject.text = mail.mailList [i].mTitle;//邮件主题（标题）
			UISprite Affix = Email.transform.FindChild ("Affix" + i).GetComponent<UISprite> ();
			// Attachment states 0 and 2 hide the attachment icon and 1 shows it; any other value
			// leaves the icon as it was.
			if (mail.mailList [i].sAstate == 2 || mail.mailList [i].sAstate == 0) {
				Affix.enabled = false;
			}
			if (mail.mailList [i].sAstate == 1) {
				Affix.enabled = true;
			}
			UISlicedSprite chooseIcon = Email.transform.FindChild ("Choose" + i + "/Background" + i).GetComponent<UISlicedSprite> ();
			// Each fill resets the choose mark to sl_not, but postDel is not changed here.
			chooseIcon.spriteName = "sl_not";
			UISlicedSprite readIcon = Email.transform.FindChild ("Read/Background" + i).GetComponent<UISlicedSprite> ();
			// 1 is unread and 2 is read, as the log line above states; any other value keeps the
			// current icon.
			if (mail.mailList [i].sRstate == 2) {
				readIcon.spriteName = "icn_rd";
			}
			if (mail.mailList [i].sRstate == 1) {
				readIcon.spriteName = "icn_unrd";
			}
			UILabel Sendman = Email.transform.FindChild ("Sendman" + i).GetComponent<UILabel> ();
			Sendman.text = mail.mailList [i].mName;//发信人名称
			UILabel time = Email.transform.FindChild ("TimeValue" + i).GetComponent<UILabel> ();
			time.text = mail.mailList [i].nTime.ToString ();//收信时间
			// Hides the selection highlight so it matches the cleared choose mark.
			Email.transform.FindChild ("list_pt").gameObject.SetActive (false);
			// Stacks rows 80 units apart going down, offset by the parent's own y so the first row
			// sits in the same place wherever the parent is; for example, i = 2 with a parent y of
			// 40 gives a local y of -80*2 - 40 = -200.
			Email.transform.localPosition = new Vector3 (0, -80 * i - Email.transform.parent.transform.localPosition.y, 0);
			log.Debug ("坐标为  ： " + Email.transform.localPosition.y);
		}
	}
	public void EmailListAdd ()
	{
		// Creates one row for each mail index that has no row yet and renames the row's children
		// with the index, so lookups such as Subject3 or Choose3/Background3 find them.
		GameObject Main = m_EmailMainInterface.transform.FindChild ("Content/MainList").gameObject;//邮件列表（父类）
		GameObject original = Resources.Load ("Windows/Exchange/EmailPanelMainShow") as GameObject;//预加载体		
		for (int i = 0; i < m_GameSocket.m_emailMessage.m_mail.sMailNum; i++) {
			string name = "EmailPanelMainShow" + i;
			GameObject EmailPanelMainShow = GameObject.Find (name);
			// Existing rows are kept, so calling this again only adds the rows that are missing at
			// the end.
			if (!EmailPanelMainShow) {
				GameObject emailBox = UnityEngine.Object.Instantiate (original) as GameObject;
				emailBox.transform.parent = Main.transform;
				emailBox.name = "EmailPanelMainShow" + i;//邮件条目的名称
				// Assigning the parent keeps the world scale, so the local scale is set back to
				// one afterwards.
				emailBox.transform.localScale = new Vector3 (1, 1, 1);
				
				GameObject Subject = emailBox.transform.FindChild ("Subject").gameObject;
				Subject.name = "Subject" + i;//邮件的标题名称
				GameObject Affix = emailBox.transform.FindChild ("Affix").gameObject;
				Affix.name = "Affix" + i;//附件是否领取提示
				
				GameObject chooseTip = emailBox.transform.FindChild ("Choose/Background").gameObject;
				// The choose and read backgrounds both become Background i; they stay apart
				// because they sit under different parents (Choose i and Read).
				chooseTip.name = "Background" + i;
				
				GameObject readTip = emailBox.transform.FindChild ("Read/Background").gameObject;
				readTip.name = "Background" + i;
				
				GameObject Sendman = emailBox.transform.FindChild ("Sendman").gameObject;
				Sendman.name = "Sendman" + i;//邮件发送者的名称
				GameObject time = emailBox.transform.FindChild ("TimeValue").gameObject;
				time.name = "TimeValue" + i;//邮件发送的时间
				
				// The row and its choose button both store the mail index i.
				UIGameButtonMessage script = emailBox.GetComponent<UIGameButtonMessage> ();
				script.index = i;
				GameObject Choose = emailBox.transform.FindChild ("Choose").gameObject;
				Choose.name = "Choose" + i;
				UIGameButtonMessage chooseButton = Choose.GetComponent<UIGameButtonMessage> ();
				chooseButton.index = i;
			}			
		}
	}

	/// <summary>
	/// Emails the list response.
	/// 邮件——显示邮件窗口
	/// </summary>
	public void EmailListResponse ()
	{
		if (m_EmailPanelWindows == null) {
			return;
		}
		// Main and Content are looked up on each list reply.
		m_EmailMainInterface = GetGameObject ("Main");
		m_EmailContentInterface = GetGameObject ("Content");

		// The panel goes to z -1 and the main list to the origin, while the content view is moved
		// 2000 units up out of sight; EmailContentUI brings it back when a mail is opened.
		m_EmailPanelWindows.transform.localPosition = new Vector3 (0, 0, -1);
		m_EmailMainInterface.transform.localPosition = new Vector3 (0, 0, 0);
		m_EmailContentInterface.transform.localPosition = new Vector3 (0, 2000, 0);
		EmailListInitial ();
	}
	/// <summary>
	/// Checks the email state.
	/// 检测是否要显示信封
	/// </summary>
	public bool CheckAllEmailState ()
	{
		// Returns true as soon as any mail is unread (read state 1) or still has attachments to
		// take (attachment state 1); with no mail it returns false.
		bool iscanshow = false;
		int rstate = 0;
		int astate = 0;
		MailNode mail = m_GameSocket.m_emailMessage.m_mail;
		for (int i = 0; i < mail.sMailNum; i++) {
			rstate = mail.mailList [i].sRstate;
			astate = mail.mailList [i].sAstate;
			log.Warn ("rstate : " + rstate);
			log.Warn ("astate : " + astate);
			if (rstate == 1 || astate == 1) {
				iscanshow = true;
				break;
			}
		}
		log.Warn ("是否要显示邮件 " + iscanshow);
		return iscanshow;
	}
	/// <summary>
	/// Checks the delete email state.
	/// 检测要删除的邮件列表中是否有未提取的附件和未读状态
	/// </summary>
	public bool CheckDelEmailState ()
	{
		// True when any id in postDel matches a mail that is unread or still has attachments; the
		// break leaves only the inner loop, but once set the result never goes back to false.
		bool haveUnget = false;
		int rstate = 0;
		int astate = 0;
		MailNode mail = m_GameSocket.m_emailMessage.m_mail;
		for (int i = 0; i < postDel.Count; i++) {
			int id = postDel [i].nId;
			for (int j = 0; j < mail.sMailNum; j++) {
				if (id == mail.mailList [j].nId) {
					rstate = mail.mailList [j].sRstate;
					astate = mail.mailList [j].sAstate;
					if (rstate == 1 || astate == 1) {
						haveUnget = true;
						break;
					}
				}
			}
		}
		return haveUnget;
	}
	/// <summary>
	/// 点击关闭按钮
	/// </summary>
	public void Email_ListClose_Event ()
	{

		// While some mail needs attention, the letter icon on the main panel is shown with its
		// alpha tween on; otherwise it is hidden with the tween off and its alpha reset to 1, so
		// it does not stay faded.
		if (CheckAllEmailState ()) {
			MainScript.GetAnchor.transform.FindChild ("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").gameObject.SetActive (true);
			MainScript.GetAnchor.transform.FindChild ("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").GetComponent<TweenAlpha> ().enabled = true;
		} else {
			MainScript.GetAnchor.transform.FindChild ("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").gameObject.SetActive (false);
			MainScript.GetAnchor.transform.FindChild ("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").GetComponent<TweenAlpha> ().enabled = false;
			MainScript.GetAnchor.transform.FindChild ("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").GetComponent<UIWidget> ().alpha = 1;
		}
		// Clears the cached mail data, destroys the panel and resets the selection, so the next
		// EmailListRequest starts with a new panel and a new list.
		m_GameSocket.m_emailMessage.m_mail.Clear ();
		Destroy (m_EmailPanelWindows);
		m_EmailPanelWindows = null;
		isChooseAll = false;
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
		postDel.Clear ();
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50001", false, 1f);

	}
	/// <summary>
	/// 邮件的单个选择按钮，将邮件添加到删除列表中
	/// </summary>
	/// <param name="index">Index.</param>
	public void Email_Choose_Event (int index)
	{
		// A click on a row's choose box toggles its mark. Going from sl_not to sl_yes adds the
		// mail id to postDel; going back removes it and clears the select-all state, since the
		// chosen set is no longer complete.
		GameObject EmailPanelMainShow = GameObject.Find ("EmailPanelMainShow" + index);
		MailNode mail = m_GameSocket.m_emailMessage.m_mail;
		if (EmailPanelMainShow == null) {
			return;
		}
		UISlicedSprite chooseIcon = EmailPanelMainShow.transform.FindChild ("Choose" + index + "/Background" + index).GetComponent<UISlicedSprite> ();
		if (chooseIcon.spriteName == "sl_not") {
			chooseIcon.spriteName = "sl_yes";
			EmailPanelMainShow.transform.FindChild ("list_pt").gameObject.SetActive (true);
			//将邮件放入列表
			if (!postDel.Exists (n => n.nId == mail.mailList [index].nId)) {
				DeleteNode deleteNode = new DeleteNode ();
				deleteNode.nId = mail.mailList [index].nId;
				postDel.Add (deleteNode);
			}
		} else {
			chooseIcon.spriteName = "sl_not";
			EmailPanelMainShow.transform.FindChild ("list_pt").gameObject.SetActive (false);
			for (int i = 0; i < postDel.Count; i++) {
				if(mail.mailList[index].nId == postDel[i].nId){
					postDel.RemoveAt(i);
				}
			}
			isChooseAll = false;
			m_EmailPanelWindows.transform.FindChild("Main/Content/SelectAll").GetComponent<UISlicedSprite>().spriteName = "sl_not";
		}
		
	}
	/// <summary>
	/// 选择全部邮件，将其添加到删除列表中
	/// </summary>
	public void SelectAllEmail ()
	{
		MailNode mail = m_GameSocket.m_emailMessage.m_mail;
		// With no mail the select-all state is left as it is.
		if (mail.sMailNum == 0) {
			log.Debug ("没有邮件！");
			return;
		}
		// The state is toggled before acting, so the first press selects and the next one clears.
		isChooseAll = !isChooseAll;
		GameObject SelectAll = m_EmailPanelWindows.transform.FindChild ("Main/Content/SelectAll").gameObject;
		int select = 0;
		if (isChooseAll) {
			for (int i = 0; i < mail.sMailNum; i++) {
				// Only mail with attachment state 0 or 2 is selected; mail still holding an
				// attachment (state 1) is left out of a select-all delete.
				if (mail.mailList [i].sAstate == 2 || mail.mailList [i].sAstate == 0) {
					GameObject EmailPanelMainShow = GameObject.Find ("EmailPanelMainShow" + i);
					if (EmailPanelMainShow.transform.FindChild ("Choose" + i + "/Background" + i).GetComponent<UISlicedSprite> ().spriteName == "sl_not") {
						//将邮件放入列表
						if (!postDel.Exists (n => n.nId == mail.mailList [i].nId)) {
							DeleteNode deleteNode = new DeleteNode ();
							deleteNode.nId = mail.mailList [i].nId;
							postDel.Add (deleteNode);
						}
						EmailPanelMainShow.transform.FindChild ("Choose" + i + "/Background" + i).GetComponent<UISlicedSprite> ().spriteName = "sl_yes";
					}
					
					
					
					
					EmailPanelMainShow.transform.FindChild ("list_pt").gameObject.SetActive (isChooseAll);
					select ++;
				}
			}
            // The select-all button turns sl_yes only when at least one mail was selected.
            if (select > 0)
            {
                SelectAll.GetComponent<UISlicedSprite>().spriteName = "sl_yes";
            }
            else
            {
                log.Debug("没有选中邮件！");
                return;
            }
		} else {
			// Clearing empties postDel entirely, including mail chosen one at a time.
			postDel.Clear();
			SelectAll.GetComponent<UISlicedSprite> ().spriteName = "sl_not";
			for (int i = 0; i < mail.sMailNum; i++) {
				GameObject EmailPanelMainShow = GameObject.Find ("EmailPanelMainShow" + i);
				UISlicedSprite chooseIcon = EmailPanelMainShow.transform.FindChild ("Choose" + i + "/Background" + i).GetComponent<UISlicedSprite> ();
				chooseIcon.spriteName = "sl_not";
				
				EmailPanelMainShow.transform.FindChild ("list_pt").gameObject.SetActive (isChooseAll);
			}

		}
	}
	/// <summary>
	/// 删除按钮
	/// </summary>

	public void Email_Del_Event ()
	{
		// If the chosen mail includes unread or unextracted mail, a confirm prompt is shown and
		// given the method name AffirmDelete; otherwise the request goes out at once.
		if (CheckDelEmailState ()) {
			MainScript.GetAnchor.GetComponent <UIGamePromptHandle> ().ShowChooseTipWindow ("您删除的邮件中还包含未领取附件 \n或者未读的邮件，\n是否确认删除?", "AffirmDelete", false);
		} else {
			AffirmDelete();
		}
	}
	
	/// <summary>
	/// Sends every chosen id, with the size of postDel as the count.
	/// </summary>
	private void AffirmDelete(){
		EmailDeleteRequest ((short)postDel.Count, postDel);
	}

	/// <summary>
	/// Emails the delete request.
	/// 邮件——删除
	/// </summary>
	/// <param name="nCount">N count.</param>
	/// <param name="deleteList">Delete list.</param>
	public void EmailDeleteRequest (short nCount, List<DeleteNode> deleteList)
	{
		log.Debug ("删除邮件请求");
		// Subcode 1 under code 18; the body length depends on nCount through GetByteLenght.
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1, nCount), 18, 1);
		
		// The count is written before the nodes, and each node then writes itself into the send
		// cache.
		m_GameSocket.m_SendCache.WriteShort (nCount);
		log.Debug ("删除邮件的数量   ：  " + nCount);
		for (int i=0; i<deleteList.Count; i++) {
			deleteList [i].Write (m_GameSocket.m_SendCache);
		}
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
		log.Debug ("数据发送成功");
	}
	/// <summary>
	/// Emails the delete response.
	/// </summary>
	public void EmailDeleteResponse ()
	{
		// sState 1 means success; any other value leaves the list and postDel as they are and
		// shows a floating error.
		DeleteNode delNode = m_GameSocket.m_emailMessage.m_delete;
		int eType = delNode.sState;
		if (eType == 1) {
			EmailDeleteUI ();
		} else {
			log.Warn ("删除邮件响应: eType = " + eType);
			MainScript.GetAnchor.GetComponent <UIGamePromptHandle> ().ShowFloatingTipWindow ("删除失败", new Vector3 (0, 0, -0.1f));
			log.Debug ("删除失败");
		}
	}

	/// <summary>
	/// 发送删除请求后服务器返回成功后，删除所选邮件列表中的其他邮件
	/// </summary>
	public void EmailDeleteUI ()
	{
		MailNode mail = m_GameSocket.m_emailMessage.m_mail;
		// Destroys as many rows as there are chosen ids, taken from the end, while sMailNum still
		// holds the old count; EmailListInitial then refills the rows that remain from the
		// shortened list. For example, with 5 mails and 2 chosen, rows 4 and 3 are destroyed and
		// rows 0 to 2 are refilled.
		EmailDeleteClone ();//删除邮件item
		// Removes from mailList the entries whose ids were chosen.
		for (int j=0; j<postDel.Count; j++) {
			for (int i = 0; i < mail.mailList.Count; i++) {
				if (mail.mailList [i].nId == postDel [j].nId) {
					mail.mailList.RemoveAt(i);
				}
			}
		}
		// The count is lowered by the number selected, which holds each id once.
		mail.sMailNum -= (short)postDel.Count;
		// The selection and the select-all button are reset before the rows are rebuilt, so both
		// match the refreshed list.
		postDel.Clear ();
		isChooseAll = false;
		m_EmailPanelWindows.transform.FindChild ("Main/Content/SelectAll").GetComponent<UISlicedSprite> ().spriteName = "sl_not";
		EmailListInitial ();
	}

	/// <summary>
	/// 删除本地的邮件
	/// </summary>
	public void EmailDeleteClone ()
	{
		for (int i = 0; i < postDel.Count; i ++) {
			// The row index counts down from sMailNum - 1, so i = 0 removes the last row; this
			// relies on sMailNum not being lowered yet.
			GameObject EmailPanelMainShow = GameObject.Find ("EmailPanelMainShow" + (m_GameSocket.m_emailMessage.m_mail.sMailNum - 1 - i));
			if (EmailPanelMainShow != null) {
				Destroy (EmailPanelMainShow);
				EmailPanelMainShow = null;
				Resources.UnloadUnusedAssets ();
				GC.Collect ();
			}
		}
	}
	/// <summary>
	/// 禁用按钮和可拖动列表
	/// </summary>
	/// <param name="state">If set to <c>true</c> state.</param>
	public void SetButtonState (bool state)
	{
		// Turns every BoxCollider under Main/Content on or off, which blocks clicks on list rows
		// and buttons while the content view is open.
		BoxCollider[] button = m_EmailPanelWindows.transform.FindChild ("Main/Content").GetComponentsInChildren<BoxCollider> ();
		foreach (BoxCollider box in button) {
			box.enabled = state;
		}
	}
	/// <summary>
	/// 单独邮件的阅读
	/// </summary>
	/// <param name="index">Index.</param>
	public void Email_Read_Event (int index)
	{
		// Sends the id of the mail in the clicked row and records the row index, which
		// EmailContentInitial later requires to match.
		EmailReadRequest (m_GameSocket.m_emailMessage.m_mail.mailList [index].nId);
		m_currentEmailIndex = index;
	}
	/// <summary>
	/// Emails the read request.
	/// 邮件——阅读（领取）
	/// </summary>
	/// <param name="nId">N identifier.</param>
	public void EmailReadRequest (int nId)
	{
		log.Debug ("阅读、领取邮件请求");
		// Subcode 4; the body is the mail id.
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 18, 4);
		
		m_GameSocket.m_SendCache.WriteInt (nId);
		log.Debug ("请求阅读的邮件id为  ： " + nId);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
		log.Debug ("数据发送完成");
	}
	/// <summary>
	/// Emails the read response.
	/// </summary>
	public void EmailReadResponse ()
	{
		MailReadNode mailRead = m_GameSocket.m_emailMessage.m_mailRead;
		int eType = mailRead.sState;
		// sState 0 is failure, and every other value is treated as success.
		if (eType == 0) {
			log.Debug ("读取邮件失败！");
			MainScript.GetAnchor.GetComponent <UIGamePromptHandle> ().ShowFloatingTipWindow ("读取邮件失败", new Vector3 (0, 0, -0.1f));
		} else {
			log.Debug ("读取邮件成功！");
			EmailReadSucess (mailRead);
		}
	}
	/// <summary>
	/// Emails the read sucess.
	/// </summary>
	/// <param name="node">Node.</param>
	public void EmailReadSucess (MailReadNode node)
	{
		MailNode mail = m_GameSocket.m_emailMessage.m_mail;
		// Marks the local copy as read (2) so that the refilled list and CheckAllEmailState
		// reflect it without a new list request.
		for (int i = 0; i < mail.sMailNum; i++) {
			if (node.nId == mail.mailList [i].nId) {
				//设置本地的邮件状态
				log.Debug ("将邮件设置为已读");
				mail.mailList [i].sRstate = 2;
			}
		}
		EmailContentUI (node);
		// The colliders are turned off after the content is filled; Email_ContentClose_Event turns
		// them back on.
		SetButtonState (false);//禁用按钮和可拖动列表

	}
	/// <summary>
	/// Emails the content UI.
	/// 阅读邮件
	/// </summary>
	/// <param name="node">Node.</param>
	public void EmailContentUI (MailReadNode node)
	{
		EmailContentInitial (node);
		// Moving to z -3 brings the content view in front of the list.
		m_EmailContentInterface.transform.localPosition = new Vector3 (0, 0, -3);
	}
	/// <summary>
	/// Emails the content initial.
	/// 初始化查看的邮件
	/// </summary>
	/// <param name="node">Node.</param>
	public void EmailContentInitial (MailReadNode node)
	{
		MailNode mail = m_GameSocket.m_emailMessage.m_mail;
		log.Debug ("选中阅读邮件的id为  ： " + node.nId);
		for (int i = 0; i < mail.sMailNum; i++) {
			// Both the id and the recorded row index have to match, so a reply for a mail other
			// than the one clicked shows nothing.
			if(node.nId == mail.mailList[i].nId && i == m_currentEmailIndex){
				SetEmailContent(mail.mailList[i]);
				break;
			}
		}
	}
	
	public void SetEmailContent (MailMessageNode node)
	{
		if (m_EmailContentInterface == null) {
			return;
		}
		MoneyInfoNode m_moneyInfoNode = m_GameSocket.m_itemMessage.m_moneyInfoNode;
		UILabel sendMan = m_EmailContentInterface.transform.FindChild ("Matter/Sendman").GetComponent<UILabel> ();
		sendMan.text = node.mName;
		UILabel subject = m_EmailContentInterface.transform.FindChild ("Matter/Subject").GetComponent<UILabel> ();
		subject.text = node.mTitle;
		UILabel txList = m_EmailContentInterface.transform.FindChild ("Matter/MatterTextList/LabelPanel/label").GetComponent<UILabel> ();
		txList.text = node.mContent;
		// Resource slots are cleared before filling, so a mail with fewer resources does not show
		// values left from the one before.
		ClearAllResource ();
		// Extracted mail shows only its text, and the method returns before any resource or item
		// slot is filled.
		if (node.sAstate == 2) {
			//已提取
			return;
		}
		if (node.sResLen != 0) {
			for (int i = 0; i < node.sResLen; i ++) {
				// The view has resource slots Item0 to Item2, the same three that ClearAllResource
				// clears; from the fourth resource on, the method returns before item slots are
				// built.
				if(i > 2)
					return;
				log.Debug ("邮件的第  " + i + "个资源");
				log.Debug ("资源类型为  ： " + node.moneyList [i].sId);
				UISprite subIcon = m_EmailContentInterface.transform.FindChild ("Matter/Item" + i + "/Icon").GetComponent<UISprite> ();
				subIcon.enabled = true;
				// The resource id sId keys both the icon map and the name map.
				subIcon.spriteName = m_moneyInfoNode.resourceIconMap [(int)node.moneyList [i].sId].ToString ();
				UILabel subLabel = m_EmailContentInterface.transform.FindChild ("Matter/Item" + i + "/Label").GetComponent<UILabel> ();
				subLabel.text = m_moneyInfoNode.resourceMap [(int)node.moneyList [i].sId].ToString ();
				UILabel subvalueLabel = m_EmailContentInterface.transform.FindChild ("Matter/Item" + i + "/ValueLabel").GetComponent<UILabel> ();
				subvalueLabel.text = node.moneyList [i].nNum.ToString ();
			}
		}
		// Stored so that DeleteAllItems can later look up these slots.
		emailAffixCount = node.sItemLen;
		EmailAffixClone (node);
		for (int i = 0; i < emailAffixCount; i ++) {
			// Slots made by EmailAffixClone are found by their indexed name.
			GameObject Match = m_EmailContentInterface.transform.FindChild ("Matter/MatterList/EmailPanelContentMatterp" + i).gameObject;
			UISprite MatterIcon = Match.GetComponentInChildren<UISprite> ();
			log.Debug ("生成附件道具   id为  ： " + node.itemList [i].nId);
			MatterIcon.spriteName = m_DataBase.item [node.itemList [i].nId].m_strIcon;
			UILabel MatterLable = Match.GetComponentInChildren<UILabel> ();
			MatterLable.text = node.itemList [i].sNum.ToString ();
            // 获取道具id
            Match.GetComponent<UIGameButtonMessage> ().index = node.itemList [i].nId ;
		}
	}
	/// <summary>
	/// Clears all resource.
	/// 清空资源条目
	/// </summary>
	public void ClearAllResource ()
	{
		// Hides the three resource icons and empties their labels.
		for (int i = 0; i < 3; i ++) {
			UISprite subIcon = m_EmailContentInterface.transform.FindChild ("Matter/Item" + i + "/Icon").GetComponent<UISprite> ();
			subIcon.enabled = false;
			subIcon.spriteName = string.Empty;
			UILabel subLabel = m_EmailContentInterface.transform.FindChild ("Matter/Item" + i + "/Label").GetComponent<UILabel> ();
			subLabel.text = string.Empty;
			UILabel subvalueLabel = m_EmailContentInterface.transform.FindChild ("Matter/Item" + i + "/ValueLabel").GetComponent<UILabel> ();
			subvalueLabel.text = string.Empty;
		}
	}
	/// <summary>
	/// Emails the affix clone.
	/// </summary>
	/// <param name="node">Node.</param>
	public void EmailAffixClone (MailMessageNode node)
	{
		// Creates a slot for each item attachment that has no slot yet, placed 90 units apart
		// along x; for example, the third slot sits at x 180.
		GameObject Main = m_EmailContentInterface.transform.FindChild ("Matter/MatterList").gameObject;//用以存储附件的父类
		GameObject original = Resources.Load ("Windows/Exchange/EmailPanelContentMatterp") as GameObject;//预加载体
		log.Debug ("有附件的时候  当前邮件的id为   ： " + node.nId);
		log.Debug ("有附件的时候  当前邮件的提取状态为   ： " + node.sAstate);
		// Extracted mail gets no slots.
		if (node.sAstate == 2) {
			return;
		}
		for (int i = 0; i < emailAffixCount; i++) {
			string name = "EmailPanelContentMatterp" + i;
			GameObject EmailPanelContentMatterp = GameObject.Find (name);
			if (!EmailPanelContentMatterp) {
				GameObject emailAffixItem = UnityEngine.Object.Instantiate (original) as GameObject;
				emailAffixItem.transform.parent = Main.transform;
				emailAffixItem.name = "EmailPanelContentMatterp" + i; // 邮件条目的名称
				// 添加位置
				emailAffixItem.transform.localPosition = new Vector3 (90 * i, 0, 0);
				emailAffixItem.transform.localScale = new Vector3 (1, 1, 1);
				// 获取图标，数量
				GameObject Icon = emailAffixItem.transform.FindChild ("Icon").gameObject;
				// The children are renamed with the index, while SetEmailContent reaches them
				// through GetComponentInChildren, which does not depend on names.
				Icon.name = "Icon" + i;
				GameObject Label = emailAffixItem.transform.FindChild ("Label").gameObject;
				Label.name = "Label" + i;
			}
		}
	}

    public void ItemClick(int id)
    {
        // Builds a tooltip for a clicked attachment from the item table entry with this id, the
        // index that SetEmailContent stores on each slot.
        log.Debug("当前点击物品的id为  " + id);


        string mapping = m_DataBase.item[id].m_strName;
        string iconMapping = m_DataBase.item[id].m_strIcon;
        int salem = m_DataBase.item[id].m_nSalep;//出售价格
        string money = string.Empty;
        // A sale price of 0 is shown as not sellable; the bracketed hex codes are NGUI colour tags
        // and [-] restores the previous colour.
        if (salem == 0)
        {
            money = "[ff3232]不可出售";
        }
        else
        {
            money = "[-]出售价格：[ffe600]" + salem;
        }

        string content = "[-]使用等级：[ffe600]" + m_DataBase.item[id].m_nUseLv + "\n[-]道具效果：[-]"
            + m_DataBase.item[id].m_strTips1 + "\n[-]道具获得：[-]" + m_DataBase.item[id].m_strTips2 + "\n" + money;
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowTipWindow (mapping, iconMapping, content);
    }


	/// <summary>
	/// Emails the content close_ event.
	/// </summary>
	public void Email_ContentClose_Event ()
	{
		// Removes the attachment slots and refills the list so read icons show the new state, then
		// swaps the views back and clears the selection and the open index.
		DeleteAllItems ();
		EmailListInitial ();
		m_EmailMainInterface.transform.localPosition = new Vector3 (0, 0, 0);
		m_EmailContentInterface.transform.localPosition = new Vector3 (0, 2000, 0);
		isChooseAll = false;
		postDel.Clear ();
		SetButtonState (true);
		m_currentEmailIndex = -1;
	}

	/// <summary>
	/// Emails the draw all_ event.
	/// </summary>
	public void Email_DrawAll_Event ()
	{
		log.Debug ("点击了提取附件按钮");
		// Uses m_currentEmailIndex, which holds a row index only while a mail is open.
		EmailExtractRequest (m_GameSocket.m_emailMessage.m_mail.mailList [m_currentEmailIndex].nId);
	}

	public void Email_GetAll_Event ()
	{
        log.Debug("点击了领取全部附件按钮");
        EmailAllExtractRequest();
	}
	private bool CanPutIntoBag(int _index)
	{
		// Returns true at once if the free slots are at least the number of attachment entries;
		// otherwise it sums NeedBagCount over the entries and compares that sum with the free
		// slots. For example, a bag size of 30 with 28 items gives 2 free slots.
		List<AccessoryNode> mItem = m_GameSocket.m_emailMessage.m_mail.mailList [_index].itemList;
		BagInfoNode bag = m_GameSocket.m_itemMessage.m_bagInfoNode;
		
		
		// 背包剩余的格子
		int bagNum = bag.sBagSize - bag.sItemNum;
		// 需要的格子，第一次是0，每次都要加  注意：只要能叠加的，仅占一个格子
		int num = 0;
		if (mItem.Count <= bagNum) {
			return true;
		}
		
		for (int i = 0; i < mItem.Count; i++) {
			// 物品数量
			num += NeedBagCount (mItem [i], bag);
		}
		if (num <= bagNum) {
			return true;
		}
		
		return false;
	}
	
	private int NeedBagCount (AccessoryNode _node, BagInfoNode _bag)
	{
		// Stack limit from the item table; a limit of 1 means each unit takes its own slot.
		int maxNum = m_DataBase.item [_node.nId].m_nMwrap;
		
		// 该道具不可叠加，每个占一格
		if (maxNum == 1) {
			return _node.sNum;
		}
		
		int count = 0;
		int itemNum = _node.sNum;
		
		// 叠加物品
		for (short i = 0; i < _bag.sItemNum; i++) {
			if (_bag.itemArr [i].nTemplateID == _node.nId 
			    && _bag.itemArr [i].sNum < maxNum) {
				itemNum -= (maxNum - _bag.itemArr [i].sNum);
			}
		}
		// Clamped so that stacks with more room than needed give 0 slots rather than a negative
		// count.
		itemNum = itemNum > 0 ? itemNum : 0;
		count = Mathf.CeilToInt ((float)itemNum / maxNum);
	
		return count;
	}
	/// <summary>
	/// Emails the extract request.
	/// 邮件——提取附件
	/// </summary>
	/// <param name="nId">N identifier.</param>
	public void EmailExtractRequest (int nId)
	{
		log.Debug ("领取附件请求");
		// Subcode 3; the body is the mail id.
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 18, 3);
		m_GameSocket.m_SendCache.WriteInt (nId);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
		log.Debug ("数据发送完成");
	}
	/// <summary>
	/// Emails the extract all request.
	/// 邮件——一键提取所有附件
	/// </summary>
	public void EmailAllExtractRequest ()
	{
		log.Debug ("一键提取所有附件请求");
		// Subcode 5 with no body.
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (0), 18, 5);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
		log.Debug ("数据发送完成");
	}

	/// <summary>
	/// Emails the extract response.
	/// </summary>
	public void EmailExtractResponse ()
	{
		MailExtractNode nodeExtract = m_GameSocket.m_emailMessage.m_mailExtract;
		int eType = nodeExtract.sState;
		int id = nodeExtract.nId;
		// Only state 1 changes local data; states 0, 2, 3 and 4 each show a matching tip, and any
		// other value does nothing.
		switch (eType) {
		case 0:
			log.Debug ("邮件不存在或者不是自己的");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("邮件不存在或者不是自己的", new Vector3 (0, 0, -0.1f));
			break;
		case 1:
			log.Debug ("提取附件成功！");
			EmailExtractSucess (id);
			break;
		case 2:
			log.Debug ("附件不存在");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("附件不存在", new Vector3 (0, 0, -0.1f));
			break;
		case 3:
			log.Debug ("附件已经提取");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("附件已经提取", new Vector3 (0, 0, -0.1f));
			break;
		case 4:
			log.Debug ("背包空间不足");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("背包空间不足", new Vector3 (0, 0, -0.1f));
			break;
		}
	}
	/// <summary>
	/// Emails the all extract response.
	/// </summary>
	public void EmailAllExtractResponse ()
	{
		MailAllExtractNode nodeAllExtract = m_GameSocket.m_emailMessage.m_mailAllExtract;
		int eType = nodeAllExtract.sState;
		switch (eType) {
		case 0:
			log.Debug ("邮件不存在或者不是自己的");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("邮件不存在或者不是自己的", new Vector3 (0, 0, -0.1f));
			break;
		case 1:
			log.Debug ("提取附件成功！");
			// On success the cached mail is cleared and the list is requested again, so the
			// server's states replace the local ones.
			m_GameSocket.m_emailMessage.m_mail.Clear ();
			EmailListRefresh ();
			break;
		case 2:
			log.Debug ("附件不存在");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("附件不存在", new Vector3 (0, 0, -0.1f));
			break;
		case 3:
			log.Debug ("附件已经提取");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("附件已经提取", new Vector3 (0, 0, -0.1f));
			break;
		case 4:
			log.Debug ("背包空间不足");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("背包空间不足", new Vector3 (0, 0, -0.1f));
			break;
		default:
			log.Error ("一键提取附件，收到不能识别的状态 state = " + eType);
			break;
		}
	}
	/// <summary>
	/// Emails the extract sucess.
	/// </summary>
	/// <param name="id">Id.</param>
	public void EmailExtractSucess (int id)
	{
		// Clears the attachment slots and marks the mail extracted locally, then redraws the open
		// mail, matched by the last read reply's id and the open index, which now shows no
		// attachments.
		EmailAffixDelete (id);
		if (m_currentEmailIndex > -1) {
			EmailContentInitial (m_GameSocket.m_emailMessage.m_mailRead);
		}
	}
	/// <summary>
	/// Emails the affix delete.
	/// </summary>
	/// <param name="id">Id.</param>
	public void EmailAffixDelete (int id)
	{
		// The slots are destroyed first, while emailAffixCount still holds this mail's count.
		DeleteAllItems ();
		for (int i = 0; i < m_GameSocket.m_emailMessage.m_mail.mailList.Count; i ++) {
			if (m_GameSocket.m_emailMessage.m_mail.mailList [i].nId == id) {
				// Zeroed lengths and sAstate 2 make SetEmailContent show no attachments, and
				// sRstate 2 also marks the mail read.
				m_GameSocket.m_emailMessage.m_mail.mailList [i].sResLen = 0;
				m_GameSocket.m_emailMessage.m_mail.mailList [i].sItemLen = 0;
				m_GameSocket.m_emailMessage.m_mail.mailList [i].sAstate = 2;//附件已经提取
				m_GameSocket.m_emailMessage.m_mail.mailList [i].sRstate = 2;
				break;
			}
		}
	}
	/// <summary>
	/// 删除附件条目
	/// </summary>
	public void DeleteAllItems ()
	{
		// Looks up slots 0 to emailAffixCount - 1 by name and destroys those it finds.
		for (int i = 0; i < emailAffixCount; i ++) {
			GameObject EmailPanelContentMatterp = GameObject.Find ("EmailPanelContentMatterp" + i);
			if (EmailPanelContentMatterp != null) {
				Destroy (EmailPanelContentMatterp);
				EmailPanelContentMatterp = null;
				Resources.UnloadUnusedAssets ();
				GC.Collect ();
			}
		}

	}


    /// <summary>
    /// Gets the new email.
    /// 获取新邮件消息
    /// </summary>
    public void GetNewEmail ()
    {
        log.Debug("有新邮件！！");
        MailNewPrompt mailNew = m_GameSocket.m_emailMessage.m_mailNew;
        int eType = mailNew.sState;
        log.Debug("新邮件状态为  ： " + eType);
        // Only state 1 starts the new-mail prompt coroutine on the prompt handler.
        if (eType == 1) {

            StartCoroutine(MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowEmailTip());
        }
    }
    public void ReceiveData(ReceiveState state)
    {
        // Maps each reply state to its handler; EmailGet has no handler, and states not listed are
        // ignored.
        switch (state) {
            case ReceiveState.NewGetEmail:

                GetNewEmail();
                break;

            case ReceiveState.EmailInit:

            EmailListResponse();
            break;
            case ReceiveState.EmailDel:

            EmailDeleteResponse();

                break;
            case ReceiveState.EmailGet:


                break;
            case ReceiveState.EmailExtract:
            EmailExtractResponse();

                break;
            case ReceiveState.EmailRead:
            EmailReadResponse();

                break;

            case ReceiveState.EmailAllExtract:
            EmailAllExtractResponse();

                break;
            default:
                break;
        }
    }
	#endregion
}
