/*
 * Runs the client side of the school lesson: a countdown panel, a mirror character with rotating
 * captions at a fixed point, reports when the player enters or leaves the area, and buff effects
 * on players. Network updates arrive through ReceiveData, which maps each ReceiveState to a method
 * on the UISchoolLesson attached to MainScript.GetAnchor. StartSchoolLesson starts the timers and
 * the self-restarting coroutines, and ClearSchoolLesson stops them by name and destroys the panel,
 * the mirror and the effects. The string names passed to StartCoroutine and StopCoroutine must
 * match, or a loop cannot be stopped. Data comes from the SchoolLessonMessage held by the
 * GameSocket taken in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISchoolLesson : MonoBehaviour {

	//养心课的BUFF效果
	private const string STR_EFFECT = "effect_16001";
	/// <summary>
	/// Holds every buff effect created by UpdateBuffEffect, so that ClearBuffEffect can destroy
	/// them.
	/// </summary>
	private List<GameObject> m_buffEffects = new List<GameObject>();

	//GameSocket
	private GameSocket m_GameSocket;
	/// <summary>
	/// True while the player is known to be inside the area, which makes EnteredHandle send a
	/// report only when the player crosses between inside and outside.
	/// </summary>
	private bool isEntered;
	private Transform m_transfrom;
	private Transform m_SchoolLessonPanel;
	private UILabel m_schoolLessonLabel;
	
	private UILabel surTimeLabel;
	private GameObject surTimePanel;
	
	//镜像对象
	private GameObject Image;
	
	//养心课UI界面出现位置
	private Vector3 central = new Vector3(611f, 4751f, -2150f);
	/// <summary>
	/// Seconds left on the countdown; it stays 500 until SetSurTime copies the server value.
	/// </summary>
	public int surTime = 500;
	
	//区域半径
	private int DISTANCE = 450;
	/// <summary>
	/// Index of the next caption in the yxk table, running from 1 up to its Count.
	/// </summary>
	private int labelCount = 1;
	
	
	
	
	/// <summary>
	/// Local scale applied to the mirror model loaded in RoleCreat.
	/// </summary>
	private Vector3 m_vModelScal = new Vector3(220f,220f,220f);
	
	void Awake()
	{
		
	}
	
	// Use this for initialization
	void Start () {
		m_GameSocket = MainScript.m_GameSocket;
	}

	
	//---------------------------------------------------------
	//开始养心课
	public void StartSchoolLesson()
	{
		//防止出现镜像的时候
		labelCount = 1;
		// Reset so that the first EnteredHandle pass after a start reports entry again if the
		// player is already inside.
		isEntered = false;
		
		StartCoroutine(StartSurTime()); 
		// Stopping each loop by name before starting it keeps a repeated start from running two
		// copies of the loop.
		StopCoroutine("EnteredIe");
		StopCoroutine("UpdateSurTimeIE");
		StartCoroutine("EnteredIe");
		StartCoroutine("UpdateSurTimeIE");
		// The mirror is created one second later from the payload stored in schoolLessonJingxiang.
		Invoke("CreatImage", 1f);
	}
	
	
	private IEnumerator StartSurTime()
    {
		yield return new WaitForSeconds(0.5f);
		GameObject mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
		// If the main window is not built yet, the coroutine starts itself again and waits another
		// 0.5 seconds; the panel is loaded only while surTimePanel is null.
		if(mainPanel != null)
		{
			Transform middleRight = mainPanel.transform.FindChild("M_MiddleRight");
			if(surTimePanel == null)
			{
				surTimePanel = LoadResources.GetResourceObject("Windows/School/SchoolLessonTime",middleRight);
				surTimeLabel = surTimePanel.transform.FindChild("surtime").GetComponent<UILabel>();
			}
		}
		else
		{
			Debug.LogError("界面还没加载完成");
			StartCoroutine(StartSurTime());
		}
		
	}
	
	
	//请求时间
	private IEnumerator UpdateSurTimeIE()
	{
		UpdateSurTime();
		yield return new WaitForSeconds(1f);
		// Starting itself again each second gives a one-second tick that runs until it is stopped
		// by name.
		StartCoroutine("UpdateSurTimeIE");
	}
	
	
	
	
	public void UpdateSurTime()
    {
		// Formats minutes and seconds, so 125 gives 02:05; the label shows the value from before
		// the decrement.
		string str = " 倒计时：[ffe600]" + string.Format("{0:00}:{1:00}", surTime / 60, surTime % 60);
		if(surTimeLabel != null)
		{
			surTimeLabel.text = str;
		}
		surTime = surTime - 1;
		
		// Clamped so that the label keeps showing 00:00 once the count reaches zero.
		if(surTime < 0)
		{
			surTime = 0;
		}
    }
	
	
	//---------------------------------------------------------
	public void SetSurTime()
    {
		SchoolLessonTime schooltime = m_GameSocket.m_schoolLessonMessage.schoolLessonTime;
		// Later ticks count down from this server value.
		surTime = schooltime.surTime;
    }
	
	public void ClearSchoolLesson()
	{
		Debug.LogWarning("清理养心课内容");
		// Stops all three loops started by name before destroying the objects they update.
		StopCoroutine("UpdateLabelIE");
		StopCoroutine("EnteredIe");
		StopCoroutine("UpdateSurTimeIE");
		if(surTimePanel != null)
		{
			Destroy(surTimePanel);
		}
			
		if(Image != null)
		{
			Destroy(Image);
		}
		
		isEntered = false;
		
		
		//清理BUFF
		ClearBuffEffect();
		LoadResources.UnloadUnusedAssets();
	}
	
	//创建一个镜像
	//---------------------------------------------------------
	public void CreatImage()
	{
		
		SchoolLessonJingxiang schooleul = m_GameSocket.m_schoolLessonMessage.schoolLessonJingxiang;
		
		// Image is set at the end of RoleCreat and becomes null only after ClearSchoolLesson
		// destroys it, so a second call keeps the first mirror.
		if(Image != null)
		{
			Debug.LogError("已经创建了镜像");
			return;
		}
		RoleCreat(schooleul.career,schooleul.clotheId,schooleul.weaponId,schooleul.name);
		


		// The caption loop is restarted so it uses the label that RoleCreat has just found.
		StopCoroutine("UpdateLabelIE");
		StartCoroutine("UpdateLabelIE");
		
		//停止创建就开始更新镜像文字
	}
	
	private IEnumerator UpdateLabelIE()
	{
		UpdateLabel();
		yield return new WaitForSeconds(5f);
		// Shows a new caption every five seconds until UpdateLabel stops the loop.
		StartCoroutine("UpdateLabelIE");
	}
	//---------------------------------------------------------
	
	/// <summary>
	/// 每隔几秒更新镜像文字
	/// </summary>
	public void UpdateLabel()
	{
		// Wraps the counter, so with three yxk entries the captions go 1, 2, 3, 1 and so on.
		if(labelCount > MainScript.GetDataBase.yxk.Count)
		{
			labelCount = 1;
		}
		
		if(m_schoolLessonLabel != null)
		{
			m_schoolLessonLabel.text = ConversionState.GetTextWithNewLine(MainScript.GetDataBase.yxk[labelCount].m_nContent);
		}
		else
		{
			// Without a label the loop stops itself rather than trying again.
			StopCoroutine("UpdateLabelIE");
			Debug.LogError("找不到m_schoolLessonLabel");
		}
		labelCount++;
	}
		


	
	
	//创建镜像
	/// <summary>
	/// 创建角色
	/// </summary>
	/// <param name="job">角色职业</param>
	/// 
	public void RoleCreat(int job,int clotheId ,int weaponId,string name)
	{
			
		Debug.LogWarning("创建镜像");
	
		m_transfrom =  MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_transfrom;
		GameRoleInfoHandle grh = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>();
		// The default model name is built from the job, so job 2 gives role2001; a known nonzero
		// clotheId replaces it with the model of that clothing.
		string model = "role" + job + "001";
		int clotheID = clotheId;
		// 阵营 时装判断
		if (clotheID != 0)
		{
			if (MainScript.GetDataBase.clothes.ContainsKey(clotheID))
			{
				model = MainScript.GetDataBase.clothes[clotheID].m_model;
			}
			else
			{
				Debug.LogError("找不到该时装"+clotheID );
			}
		}
		GameObject roleObj = LoadResources.GetResourceObject("Model/" + model, m_transfrom,central,m_vModelScal,new Vector3(330f,0f,0f));
	
		GameRoleInfoHandle.LoadWeapon(job,weaponId,roleObj,0);
		//影子
		roleObj = grh.SetRoleShadow(roleObj,false);
		//设置镜像名称
		m_SchoolLessonPanel = roleObj.transform.FindChild("shadow(Clone)/schoolLesson");
		// The caption panel is looked up under the shadow child on the object that SetRoleShadow
		// returns, so this lookup must come after that call.
		m_SchoolLessonPanel.active = true;
		
		
		m_schoolLessonLabel = m_SchoolLessonPanel.FindChild("Label").GetComponent<UILabel>();
		
		roleObj.transform.FindChild("Role").localEulerAngles =  new Vector3(0f,200f,0f);

		
		Role m_Role = roleObj.AddComponent<Role>();
		m_GameSocket.m_sceneMessage.sceneMosterList.Add(m_Role);
			

		m_Role.m_sName = "[f39800]" + name + "[-]";
		m_Role.m_type = RoleType.NONE;
		m_Role.m_Animation = roleObj.transform.FindChild("Role").GetComponent<Animation>();
        m_Role.Play("WAIT", WrapMode.Loop);
		//------------------------------------------------------------
		//创建一个养心课对象
		GameObject yangxinkeObj = LoadResources.GetResourceObject("Effects/effect_16003",m_Role.transform,new Vector3(23f,26.5f,0f),new Vector3(1.4f,0.4f,1.4f),Vector3.zero);
		yangxinkeObj.transform.localEulerAngles =  new Vector3(0f,0f,0f);
		
		
		// Storing the Role's object marks the mirror as created for CreatImage and lets
		// ClearSchoolLesson destroy it.
		Image = m_Role.gameObject;
			
	}
	
	
	
	
	
	//检测玩家进入区域和离开区域
	//---------------------------------------------------------
	
	
	private IEnumerator EnteredIe()
	{
		EnteredHandle();
		yield return new WaitForSeconds(0.1f);
		// Checks the player's position every 0.1 seconds until the loop is stopped by name.
		StartCoroutine("EnteredIe");
	}
	private void EnteredHandle()
	{
		
		Vector3 selfPos = Vector3.zero; 
		if(MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine != null)
		{
			selfPos = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform.position;
		}
		else
		{
			Debug.LogError("人物还没加载出来");
			return;
		}
		
		
		if( isEntered == false )
		{
			// Vector2.Distance drops z, so only the x and y of the player and the centre are
			// compared against the 450 radius.
			if( Mathf.Abs( Vector2.Distance( selfPos, central) ) <= DISTANCE )
			{
				Debug.LogWarning("进入范围");
				MainScript.GetAnchor.GetComponent<SchoolLessonHandle>().SendEnterAndExitSchoolLensson(0);
				isEntered = true;
			}
		}
		else
		{
			if( Mathf.Abs( Vector2.Distance( selfPos, central) ) > DISTANCE )
			{
				// Leaving sends flag 1 and clears isEntered, so the next entry is reported again.
				MainScript.GetAnchor.GetComponent<SchoolLessonHandle>().SendEnterAndExitSchoolLensson(1);
				Debug.LogWarning("走出范围");
				isEntered = false;
			}
		}	
		
	}
	
	
	//buff显示间隔方法 
	//------------------------------------
	public void UpdateBuffEffectWait()
	{
		// The buff is shown three seconds after its message arrives, and each call dequeues one
		// buff, so scheduled calls and queued messages pair up one to one.
		Invoke("UpdateBuffEffect",3f);
	}
	
	//更新BUFF效果
	public void UpdateBuffEffect()
	{
		//先清理 -----
		ClearBuffEffect();
		
		//显示 -------
		GameObject go = Resources.Load("Effects/" + STR_EFFECT) as GameObject;
		//从队列中取出要显示的特效缓存库
		SchoolLessonBuff buff = m_GameSocket.m_schoolLessonMessage.schoolLessonBuffQueue.Dequeue();
		
		// Queue.Dequeue throws when the queue is empty, so this relies on one queued buff for each
		// scheduled call.
		int[] player = buff.playerId;
		
		//自己player myself
		int mySelf = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
		//其他人 other players
		Dictionary<int, Role> otherPlayers = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_otherList;
		
		
		
		// Each listed id gets one effect: on the local player when it matches the player's own
		// role id, otherwise on a known other player; unknown ids are skipped.
		for(int i = 0; i < buff.playerLen ; i++)
		{
			if(player[i] == mySelf)
			{
				GameObject effectObj = Object.Instantiate(go) as GameObject;
				effectObj.transform.parent = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.transform;
				m_buffEffects.Add(effectObj);
				effectObj.transform.localPosition = Vector3.zero;
				effectObj.transform.localScale = new Vector3(1f, 1f, 1f);
				continue;
			}
			
			if(otherPlayers.ContainsKey(player[i]))
			{
				GameObject effectObj = Object.Instantiate(go) as GameObject;
				effectObj.transform.parent = otherPlayers[player[i]].transform;
				m_buffEffects.Add(effectObj);
				effectObj.transform.localPosition = Vector3.zero;
				effectObj.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
		
		
	}
	
	
	
	
	//清理BUFF效果
	public void ClearBuffEffect()
	{
		foreach(GameObject e in m_buffEffects)
		{
			if(e != null)
			{
				Destroy(e);
			}
		}
		m_buffEffects.Clear();
		
		// Also removes direct children of SceneRoot whose name contains the effect name, which
		// covers effects that are not held in the list.
		GameObject roleContainer = GameObject.Find("SceneRoot");
		if(roleContainer != null)
		{
			int allChildCount = roleContainer.transform.childCount;
			List<Transform> lists = new List<Transform>();
			for(int i =0;i < allChildCount ; i++)
			{
				Transform child = roleContainer.transform.GetChild(i);
				if(child != null)
				{
				   if(child.name.Contains(STR_EFFECT))
				   {
						lists.Add(child);
				   }
				}
			}
			foreach(Transform d in lists)
			{
				Destroy(d.gameObject);
			}
		}
	}
	
	//---------------------------------------------------------
	
	
	//判断是否中养心课
	public bool IsSchoolLessonMap()
	{
		int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(m_GameSocket.m_roleMessage.m_roleInfoNode);
		// Returns true only when SetSceneId gives the scene id 17.
		if(m_GameSocket != null && sceneId == 17)
		{
			return true;
		}
		return false;
	}
	
	private GameObject m_SchoolLessonIcon;
	//养心课状态
	//---------------------------------------------------------
	public void SchoolLessonStateIcon()
	{
		// State 0 shows the lesson button on the main panel; any other value hides it.
		int value = m_GameSocket.m_schoolLessonMessage.schoolLessonState.state;
		//0表示开启中
		if(value == 0)
		{
			StartCoroutine(SchoolLessonBegin_Event());
		}
		else
		{
			HideSchoolLesson_Event();
		}
		
	}
	
	
	//等0.5秒
	private IEnumerator SchoolLessonBegin_Event()
	{
		// Tries again every 0.5 seconds until the main window exists, then turns on the top-right
		// button and lays out the top buttons again.
		if(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow != null)
		{
			MainScript.GetAnchor.transform.Find ("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_10").active =true;
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
			
		}
		else
		{
			Debug.LogError("界面还没加载完成");
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(SchoolLessonBegin_Event());
		}
		
	}
	
	public void HideSchoolLesson_Event()
	{
		// Does nothing if the main window is not loaded yet.
		if(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow != null)
		{
			MainScript.GetAnchor.transform.Find ("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_10").active =false;
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
		}
		
	}
	
	public void GetBoxFailTips()
	{
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("采集失败", new Vector3(0f,0f,-1f),Color.yellow);
	}
	//---------------------------------------------------------
	
	
	
	//---------------------------------------------------------
	
	public void ReceiveData(ReceiveState state)
	{
		// Each state calls the UISchoolLesson found on the anchor object, which is not necessarily
		// this instance.
		switch(state)
		{
			case ReceiveState.SchoolLessonImage:
				MainScript.GetAnchor.GetComponent<UISchoolLesson>().StartSchoolLesson();
				break;
			case ReceiveState.SchoolLessonBuff:
				MainScript.GetAnchor.GetComponent<UISchoolLesson>().UpdateBuffEffectWait();
				break;	
			case ReceiveState.SchoolLessonEnd:
				MainScript.GetAnchor.GetComponent<UISchoolLesson>().ClearSchoolLesson();
				break;
			case ReceiveState.SchoolLessonBox:
				// The box state is raised only for result 1, and it shows the floating prompt from
				// GetBoxFailTips.
				MainScript.GetAnchor.GetComponent<UISchoolLesson>().GetBoxFailTips();
				break;
			case ReceiveState.SchoolLessonState:
				MainScript.GetAnchor.GetComponent<UISchoolLesson>().SchoolLessonStateIcon();
				break;
			case ReceiveState.SchoolLessonSurTime:
				MainScript.GetAnchor.GetComponent<UISchoolLesson>().SetSurTime();
				break;
		
		}
	}
	//---------------------------------------------------------
}
