/*
 * Builds and sends the school-lesson requests on main message type 44 through the shared
 * GameSocket send cache, and checks a guild building level before the open request. Each send
 * follows the same order: BeginWrite with a length and sub-type, write any payload, EndWrite, then
 * Send. The socket is taken from MainScript in Start, so no send can run before Start.
 */
using UnityEngine;

public class SchoolLessonHandle : MonoBehaviour
{
	
		
	public GameSocket m_GameSocket;
	
	
	
	
	// Use this for initialization
	void Start ()
	{
				
		m_GameSocket = MainScript.m_GameSocket;
		
	}
	
	
	#region 发送请求
		
	/// <summary>
	/// 发送开启养心课信息
	/// </summary>
	public void SendOpenSchoolLensson()
	{
		Debug.Log("发送开启养心课信息");
		// Sub-type 0 has no payload, and SchoolLessonMessage reads its reply as sub-type 0.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 44, 0);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
	}
	
	
	/// <summary>
	/// 玩家进入和离开范围
	/// </summary>
	public void SendEnterAndExitSchoolLensson(byte flag)
	{
		Debug.Log("发送玩家进入养心课范围");
		// Sub-type 1 carries one flag byte: UISchoolLesson sends 0 on entering the area and 1 on
		// leaving it.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1,0,0), 44, 1);
        m_GameSocket.m_SendCache.WriteByte(flag);
		m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
	}
	
	/// <summary>
	/// 领取宝箱
	/// </summary>
	public void SendGetSchoolLenssonBox(int id)
	{
		Debug.Log("发送领取宝箱"+id);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 44, 4);
        m_GameSocket.m_SendCache.WriteInt(id);
		m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
	}
	
	#endregion
	
	
	#region 养心课UI界面
	
	public void SendOpenSchoolLessonHandle()
	{
		int yxkLv = GetGuildBuildingYxkLv();
		Debug.Log("开启帮会养心课等级 ： " + yxkLv);
		// A level of 0 or less blocks the request, including the -1 returned when building data is
		// missing.
		if(yxkLv <= 0)
		{
			Debug.Log("养心殿无等级 无法开启");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("养心殿等级不足，无法开启养心课", new Vector3(0f,0f,-1f));
		}
		else
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("开启养心课需要消耗资金：[ffe600]" + 3000,"SendOpenSchoolLensson", false);
		}
	}
	
	
	
	/// <summary>
	/// 获取养心科目前等级状态
	/// </summary>
	/// <returns>The guild building yxk lv.</returns>
	public int GetGuildBuildingYxkLv()
	{
		
		MySchoolInfo mySchoolInfo = m_GameSocket.m_SchoolMessage.m_MySchoolInfo;
		int mylv = 0;
		if(mySchoolInfo  != null && mySchoolInfo.buildingLvList != null && mySchoolInfo.buildingLvList.Count > 5)
		{
			// The entry at index 2 is used only when the list has more than five entries;
			// otherwise the method falls through to -1.
			mylv = mySchoolInfo.buildingLvList[2];
			return mylv;
		}
		return -1;
	}
	
	
	#endregion
	
	
	
	
}
