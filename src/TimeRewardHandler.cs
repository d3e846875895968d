/*
 * Manages the timed online reward. A state message saves the remaining seconds, then waits for the
 * main window to show or hide the reward button and start its countdown. An info reply fills the
 * reward panel with silver, gold and item slots, then restarts both countdowns. When the button
 * countdown reaches zero, the reward becomes claimable, so the next click sends a claim request
 * instead of an info request. Both countdowns read and update the shared cdTime and beginCaleTime.
 */
using UnityEngine;
using System.Collections;

public class TimeRewardHandler : MonoBehaviour {

	private UnityEngine.Transform TimeRewardPanel;
    private GameObject mainPanel;

	private TimeRewardInfo timeRewardInfo;
	/// <summary>
	/// Seconds left until the reward, decreased by the countdown coroutines.
	/// </summary>
	private int cdTime;
	/// <summary>
	/// Real time of the last countdown update. Elapsed time is measured from this point.
	/// </summary>
	private float beginCaleTime;

	/*
	 * 在线奖励状态：
	 * 1-不能领取
	 * 0-可以领取
	 */
	private int timeRewardState = 1;

    //是否可领取在线奖励
    private bool isTimeReward = false;

	/**
	 * 时间奖励按钮点击事件
	 */
	void TimeRewardEvent(){
        GameSocket socket = MainScript.m_GameSocket;
		// A claim is sent only once the countdown has finished. Before that, a click only asks for
		// the reward info.
		if(isTimeReward){
			//发送领取奖励协议
            Debug.Log("发送领取在线奖励协议");
			socket.m_SendCache.BeginWrite(12, 51, 2);//2-领取
			socket.m_SendCache.EndWrite();
			socket.Send();
		}else{
			//发送获取信息协议
            Debug.Log("发送获取在线奖励信息协议");
			socket.m_SendCache.BeginWrite(12, 51, 1);//1-信息
			socket.m_SendCache.EndWrite();
			socket.Send();
		}
    }

	/**
	 * 展现不同的奖励信息
	 */
	void ShowTimeReward(int i){

       
		if(timeRewardInfo.sliver!=0){
            string sliverStr = string.Empty;
            if (timeRewardInfo.sliver >= 10000)
            {
                sliverStr = timeRewardInfo.sliver / 10000d + "万";
            }
            else 
            {
                sliverStr = timeRewardInfo.sliver.ToString();
            }
			TimeRewardPanel.FindChild("showWindow/reward/Item/Item"+i+"/Num").GetComponent<UILabel>().text = "x "+sliverStr;
			TimeRewardPanel.FindChild("showWindow/reward/Item/Item"+i+"/Icon").GetComponent<UISprite>().spriteName = "icon_mon";
			i++;
			
		}
		if(timeRewardInfo.gold!=0){
            string goldMonStr = string.Empty;
            if (timeRewardInfo.gold >= 10000)
            {
                goldMonStr = timeRewardInfo.gold / 10000d + "万";
            }
            else
            {
                goldMonStr = timeRewardInfo.gold.ToString();
            }
            TimeRewardPanel.FindChild("showWindow/reward/Item/Item" + i + "/Num").GetComponent<UILabel>().text = "x " + goldMonStr;
			TimeRewardPanel.FindChild("showWindow/reward/Item/Item"+i+"/Icon").GetComponent<UISprite>().spriteName = "icn_gold";
			i++;
		}
		PropList propList = timeRewardInfo.propList;
		if(propList!=null){
			for(int k=0;k<propList.propListLength;k++){
				TimeRewardPanel.FindChild("showWindow/reward/Item/Item"+i+"/Num").GetComponent<UILabel>().text = "x "+propList.props[k].num;
				// The item ID is stored in a label in the slot, so showRewardTipEvent can read it
				// back when the slot is clicked.
				TimeRewardPanel.FindChild("showWindow/reward/Item/Item"+i+"/itemId").GetComponent<UILabel>().text = propList.props[k].itemId.ToString();
				TimeRewardPanel.FindChild("showWindow/reward/Item/Item"+i+"/Icon").GetComponent<UISprite>().spriteName = GetItemIcon(propList.props[k].itemId);
				i++;
			}
		}
    }

	/**
	 * 时间奖励展现
	 */
	void ShowTimeRewardPanel(){
		if(TimeRewardPanel == null)
		{
			TimeRewardPanel = LoadResources.GetResourceObject("windows/TimeRewardPanel",MainScript.GetAnchor.transform).transform;
            MainScript.SetCurOpenUI(TimeRewardPanel.gameObject);
		}
		if(timeRewardInfo == null){
			Debug.LogError("timeRewardInfo is null");
			return;
		}
		int rewardNum = timeRewardInfo.getRewardNum();
		if(rewardNum == 2){
			TimeRewardPanel.FindChild("showWindow/reward/Item/Item1").gameObject.SetActive(false);
			TimeRewardPanel.FindChild("showWindow/reward/Item/Item4").gameObject.SetActive(false);
			int j = 2;
			ShowTimeReward(j);
		}
		if(rewardNum == 3){
			TimeRewardPanel.FindChild("showWindow/reward/Item/Item4").gameObject.SetActive(false);
			Transform trans = TimeRewardPanel.FindChild("showWindow/reward/Item").gameObject.transform;
			TimeRewardPanel.FindChild("showWindow/reward/Item").gameObject.transform.localPosition = new Vector3(trans.localPosition.x+50,trans.localPosition.y,trans.localPosition.z);
			int j = 1;
			ShowTimeReward(j);
		}
		if(rewardNum == 4){
			int j = 1;
			ShowTimeReward(j);
		}

		cdTime = timeRewardInfo.cdTime;
        beginCaleTime = Time.realtimeSinceStartup;

        mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;

        
        // These coroutines were started by name, so they can only be stopped by name. Restarting
        // avoids two copies both lowering cdTime.
        StopCoroutine("CountdownTime");
        StartCoroutine("CountdownTime");

        StopCoroutine("CountdownTime2");
        StartCoroutine("CountdownTime2");
	}

	/*
	 * 关闭在线奖励窗口
	 */
	void TimeRewardcloseWinEvent(){
		StopCoroutine("CountdownTime");
		LoadResources.DestoryObject(TimeRewardPanel.gameObject);
		timeRewardInfo = null;
	}

	/// <summary>
	/// Returns "icon_blank" and logs an error if the item lookup throws, for example for an ID that
	/// is not in the table.
	/// </summary>
	string GetItemIcon(int itemID){
        string icon = "icon_blank";
        try
        {
            icon = MainScript.GetDataBase.item[itemID].m_strIcon;
        }
        catch (System.Exception)
        {
            Debug.LogError("不存在的物品"+itemID);
            return icon;
        }
		return icon;
	}

	/// <summary>
	/// Reads the hidden itemId label next to the clicked button. If the ID exists in the item
	/// table, a tip window opens with the use level, the two tip texts and the sale price, and its
	/// three star icons are hidden.
	/// </summary>
	void showRewardTipEvent(GameObject button){
		string itemId = button.transform.parent.FindChild("itemId").GetComponent<UILabel>().text;
        if (MainScript.GetDataBase.item.ContainsKey(int.Parse(itemId)))
        {
            BaseItemTemplate item = MainScript.GetDataBase.item[int.Parse(itemId)];
            string itemName = item.m_strName;
            string itemIcon = item.m_strIcon;
            string itemInfo = "[-]使用等级：[ffe600]" + item.m_nUseLv + "\n"
                              + "[-]道具效果：[-]" + item.m_strTips1 + "\n"
                              + "[-]道具获得：[-]" + item.m_strTips2 + "\n"
                              + "[-]出售价格：[ffe600]" + item.m_nSalep;
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(itemName, itemIcon, itemInfo);
            GameObject obj = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
            obj.transform.FindChild("Stars/star1").gameObject.SetActive(false);
            obj.transform.FindChild("Stars/star2").gameObject.SetActive(false);
            obj.transform.FindChild("Stars/star3").gameObject.SetActive(false);
        }
		
	}



    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
	IEnumerator CountdownTime(){
		while(true){
			if(TimeRewardPanel == null){
				yield break;
			}
            cdTime -= (int)(Time.realtimeSinceStartup - beginCaleTime);
            beginCaleTime = Time.realtimeSinceStartup;
            
            if (cdTime <= 0)
            {
                TimeRewardcloseWinEvent();
                yield break;
            }

			int h=cdTime/(3600);
			int m=(cdTime%(3600))/(60);
			int s=(cdTime%(3600))%(60);
			string time = h.ToString()+":"+m.ToString()+":"+s.ToString();
			TimeRewardPanel.FindChild("showWindow/lastTime/time").GetComponent<UILabel>().text = time;
			yield return new WaitForSeconds(1);
		}
			
    }
    
    /// <summary>
    /// 奖励按钮的倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator CountdownTime2()
    {
        while (true)
        {
            if (mainPanel == null)
            {
                yield break;
            }
            cdTime -= (int)(Time.realtimeSinceStartup - beginCaleTime);
            beginCaleTime = Time.realtimeSinceStartup;
            GameObject Time_Label = mainPanel.transform.FindChild("M_TopRight/MainPanel_Top_btn_15/Time_Label").gameObject;
            GameObject effect_40042 = mainPanel.transform.FindChild("M_TopRight/MainPanel_Top_btn_15/effect_40042").gameObject;
            if (cdTime <= 0)
            {
                Time_Label.SetActive(false);
                effect_40042.gameObject.SetActive(true);
                isTimeReward = true;
                yield break;
            }

            int h = cdTime / (3600);
            int m = (cdTime % (3600)) / (60);
            int s = (cdTime % (3600)) % (60);
            
            string time = h.ToString() + ":" + m.ToString() + ":" + s.ToString();
            Time_Label.gameObject.SetActive(true);
            effect_40042.gameObject.SetActive(false);
            Time_Label.GetComponent<UILabel>().text = time;
            yield return new WaitForSeconds(1);
        }
    }

	/// <summary>
	/// Polls for the main window once a second. Checks with times from 0 to 120 make 121 polls; the
	/// next pass sees 121 &gt; 120, logs and gives up. Only a state of 0 shows the button and
	/// starts its countdown. In either case, the top button layout is refreshed.
	/// </summary>
	IEnumerator OpenTimeRewardState(){
        //主界面还没有打开
        int times = 0;
        while(true)
        {
            if (times > 120)
            {
                Debug.LogError("主面板两分钟还未打开");
                yield break;
            }
            mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
            if (mainPanel!=null)
            {
                GameObject timeRewardBtn = mainPanel.transform.FindChild("M_TopRight/MainPanel_Top_btn_15").gameObject;
       
                    if (timeRewardState == 0)
                    {
                        timeRewardBtn.SetActive(true);
                        //发送启动倒计时
                        beginCaleTime = Time.realtimeSinceStartup;
                        StopCoroutine("CountdownTime2");
                        StartCoroutine("CountdownTime2");
                    }
                    else
                    {
                        timeRewardBtn.SetActive(false);
                    }
                    MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
                
                yield break;
            }
            yield return new WaitForSeconds(1);
            times++;
        }
	}

	/// <summary>
	/// A value of 0 means success and hides the button's effect. The claimable flag is cleared
	/// either way, so the next click asks for info again.
	/// </summary>
	void ShowGetResult(int isSuccess){
		if(isSuccess==0){
			Debug.Log("领取成功");
            GameObject mainObj = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
            if (mainObj != null)
            {
                mainObj.transform.FindChild("M_TopRight/MainPanel_Top_btn_15/effect_40042").gameObject.SetActive(false);
            }
		}else{
			Debug.Log("领取失败");
		}
        isTimeReward = false;
	}


	/**
	 * 接收不同的消息
	 */
	public void ReceiveData(ReceiveState currentState)
	{
		switch(currentState)
		{
		case ReceiveState.ShowTimeReward:
			//展现
			timeRewardInfo = MainScript.m_GameSocket.m_timeRewardMessage.timeRewardInfo;
			ShowTimeRewardPanel();
			break;
		case ReceiveState.GetTimeReward:
			//领取结果
			ShowGetResult(MainScript.m_GameSocket.m_timeRewardMessage.isSucccess);
			break;
		case ReceiveState.TimeRewardState://接收在线状态奖励的原始状态
			// cdTime and the state must be stored before the coroutine starts, because
			// OpenTimeRewardState reads both.
			cdTime = MainScript.m_GameSocket.m_timeRewardMessage.cdTime;
			timeRewardState = MainScript.m_GameSocket.m_timeRewardMessage.timeRewardState;
			StartCoroutine("OpenTimeRewardState");
			break;
		default:
			Debug.Log("unknow message");
			break;
		}
	}

}
