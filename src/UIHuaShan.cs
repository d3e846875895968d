/*
 * Drives the HuaShan ranking panel. InitView asks the server for data and then instantiates the
 * panel under the anchor, caching its main child transforms. When server replies arrive,
 * ReceiveData routes each ReceiveState to UpdateData, UpdateRew or UpdateSurTime on the UIHuaShan
 * component of the anchor. Those methods read the shared HuaShanNode and write its values into
 * labels, sprites and character models. Button handlers send requests through HuaShanHandle or the
 * raw send cache. HuaShan_CloseHandler destroys the panel and nulls m_View, after which UpdateData
 * returns without doing anything.
 */
using UnityEngine;

public class UIHuaShan : MonoBehaviour {
	private GameObject m_View = null;
	private GameObject m_objRecord = null;
	private Material m_matRole = null;
	/// <summary>
	/// Indexed by VIP level 0 to 10; the value is the cap on extra purchases, compared against
	/// addTime. A VIP level above 10 would index past the end.
	/// </summary>
	private int[] nChallengeTimes = new int[]{0			,2			,5			,10			,15			,20			,25			,30			,35		,40			,45	};
	private string strRecord;
	private int m_nPageCurrent = 0;
	// Use this for initialization
	private GameSocket m_GameSocket;
	/// <summary>
	/// Only HuaShanPanel_AddTImeHandler and showHuaShanPlayerDetail use this cached socket; other
	/// methods go through MainScript.m_GameSocket directly.
	/// </summary>
	void Start() {

		m_GameSocket = MainScript.m_GameSocket;
	}
	public void HuaShan_OpenHandler() {
		InitView ();
	}

	private Transform m_HuashanRank;
	private Transform m_HuashanTop;
	private Transform RewLogo;
	/// <summary>
	/// The open request is sent before the panel is loaded. UpdateData does nothing while m_View is
	/// null, and the transforms cached here must exist before UpdateData or UpdateRew runs.
	/// </summary>
	public void InitView() {
		MainScript.GetAnchor.GetComponent<HuaShanHandle>().SendOpenHuaShan();
		Debug.Log("打开华山论剑");
		m_View = LoadResources.GetResourceObject("Windows/HuaShanPanel", MainScript.GetAnchor.transform);

		MainScript.SetCurOpenUI(m_View);
		m_HuashanRank = m_View.transform.FindChild("HuaSHanRank");
		m_HuashanTop = m_View.transform.FindChild("HuaShanTop");
		RewLogo = m_View.transform.FindChild("RewLogo");
		m_objRecord = m_View.transform.FindChild("HuaShanPanel_Label_record").gameObject;

		m_View.transform.localPosition = Vector3.zero;
	}
	//玩家动作循环
	void PlayerShowQueued(GameObject model, string action1, string action2)
	{
		var ani = model.GetComponent<Animation>();
		ani.Play(action2);
		ani[action2].wrapMode = WrapMode.Loop;
	}

	/// <summary>
	/// Returns early while the panel is closed. Otherwise it fills the top-player slots, the
	/// opponent slots, the reward area, the rank label, the claim box and the battle record from
	/// the current HuaShanNode.
	/// </summary>
	public void UpdateData() {
		if (null == m_View) {
			return;
		} 
		HuaShanNode objHuaShan = MainScript.m_GameSocket.m_huaShanMessage.huaShanInfo;

		// Slot children are numbered from 1, so list index i maps to "topHead(i+1)". The head
		// sprite name is built from the career: career 2 gives "head2001".
		for(int i=0;i<objHuaShan.topPlayerLen;i++){
			m_HuashanTop.FindChild ("topHead" + (i + 1)).GetComponent<UISprite> ().spriteName = "head" + objHuaShan.topPlayer [i].career + "001";
				m_HuashanTop.FindChild ("topInfo" + (i + 1)).GetComponent<UILabel> ().text = objHuaShan.topPlayer [i].name + "\n[eff600]LV."
				+ objHuaShan.topPlayer [i].level;
		}
		//当前显示玩家的信息
		for (int i = 0; i < objHuaShan.emenyPlayerLen; i++) {
			Transform objParent =m_HuashanRank.FindChild("Rank"+(i+1));
			objParent.FindChild("blank").active=false;
			objParent.FindChild("RankLabel").GetComponent<UILabel>().text ="[eff600]"+ objHuaShan.emenyPlayer[i].rank+"[-]名";
			objParent.FindChild("RankName").GetComponent<UILabel>().text = objHuaShan.emenyPlayer[i].name+"[eff600]LV."
			+objHuaShan.emenyPlayer[i].level;


			// The look button is optional in a slot. When it exists, the opponent's player id is
			// stored on it for the click handler.
			if(objParent.FindChild("lookBtnPanel") != null && objParent.FindChild("lookBtnPanel").FindChild("lookBtn") != null) {
				objParent.FindChild("lookBtnPanel").FindChild("lookBtn").active = true;
				objParent.FindChild("lookBtnPanel").FindChild("lookBtn").GetComponent<UIGameButtonMessage>().index = objHuaShan.emenyPlayer[i].playerId;
			}
			string path = MainScript.GetAnchor.GetComponent<RolePropertyHandle>().
				modelPath(objHuaShan.emenyPlayer[i].clothId, objHuaShan.emenyPlayer[i].career);
			GameObject objModel = LoadResources.GetResourceObject(path, objParent.transform,
			                                                      new Vector3(-408, -122, -80), new Vector3(320, 320, 320), new Vector3(0, 180, 0));
			objParent.FindChild("button").GetComponent<BoxCollider>().enabled = true;
			for (int j = 0; j < objModel.transform.childCount; j++) {
					objModel.transform.GetChild(j).gameObject.layer = 8;
			}
			int weaponId = objHuaShan.emenyPlayer[i].weaponId;
			// A weapon id of 0 falls back to the career default from CheckWeapon.
			if (0 == weaponId) {
				weaponId = CheckWeapon(objHuaShan.emenyPlayer[i].career);
			}
			GameRoleInfoHandle.LoadWeapon(objHuaShan.emenyPlayer[i].career, weaponId, objModel, 8);

			for (int j = 0; j < objModel.transform.childCount; j++) {
				objModel.transform.GetChild(j).gameObject.layer = 8;
			}
			
			PlayerShowQueued(objModel, "ATK1", "WAIT");
		}

		//当前奖励的信息
		m_View.transform.FindChild ("HuaShanPanel_cur_Label").GetComponent<UILabel> ().text = objHuaShan.culRew.ToString ();
		m_View.transform.FindChild ("HuaShanPanel_exp_Label").GetComponent<UILabel> ().text = objHuaShan.expRew.ToString ();
		// The silver text has three cases: any positive silver reward shows its amount with the
		// icon; otherwise a reward rank up to 2000 shows one hint and anything above shows
		// another. For example, rewRank 1500 with zero silver takes the middle branch.
		if (objHuaShan.sliverRew > 0) {
			m_View.transform.FindChild ("silverLogo").active = true;
			m_View.transform.FindChild ("HuaShanPanel_label_silver").GetComponent<UILabel> ().text = "[ffe600]"+objHuaShan.sliverRew.ToString ();
		} else if (objHuaShan.rewRank <= 2000) {
			m_View.transform.FindChild ("silverLogo").active = false;
			m_View.transform.FindChild ("HuaShanPanel_label_silver").GetComponent<UILabel> ().text = "前[eff600]10[-]名额外有银两奖励";
		}else{
			m_View.transform.FindChild ("silverLogo").active = false;
			m_View.transform.FindChild ("HuaShanPanel_label_silver").GetComponent<UILabel> ().text = "前[eff600]10[-]名额外有排名奖励";
		}
		// A rank above 2000 shows the not-ranked text; 2000 itself still shows the number.
		if (objHuaShan.rank > 2000) {
			m_View.transform.FindChild("HuaShanBg/HuaSHanMyRank").GetComponent<UILabel>().text = "当前排名[eff000] 未进榜";
		}else{
			m_View.transform.FindChild("HuaShanBg/HuaSHanMyRank").GetComponent<UILabel>().text = "当前排名[eff000] "+objHuaShan.rank;
		}
		//检查奖励

		if (objHuaShan.ifRew == 0) {
			//可领取
			RewLogo.FindChild("rewBox").GetComponent<UISprite>().spriteName = "box_02";
			// The same claimable-box state as in UpdateRew: box_02 sprite, collider on, effect and
			// rank label shown, and the panel raised by 10.
			RewLogo.FindChild("rewBox").GetComponent<BoxCollider>().enabled = true;
			RewLogo.FindChild("rewTip").active = false;
			RewLogo.FindChild("effect_40042").active = true;
			RewLogo.FindChild("RewRank").active = true;
			RewLogo.FindChild("RewRank").GetComponent<UILabel>().text = "排名[ffe600]"+objHuaShan.rewRank+"[ffffff]的奖励";
			RewLogo.localPosition = new Vector3(0, 10f, -2);
		}else{
			RewLogo.FindChild("rewBox").GetComponent<UISprite>().spriteName = "box_03";
			RewLogo.FindChild("rewBox").GetComponent<BoxCollider>().enabled = false;
			RewLogo.FindChild("rewTip").active = true;
			RewLogo.FindChild("effect_40042").active = false;
			RewLogo.FindChild("RewRank").active = false;
			RewLogo.localPosition = new Vector3(0, 0f, -2);
		}
		// Rebuilt from empty on each call, one colored line per battle record, so repeated updates
		// do not duplicate entries.
		strRecord = string.Empty;
		for (int i = 0; i < objHuaShan.recordLen; i++) {
			strRecord +="[ffffff]"+HuaShanRecordHandle(objHuaShan, i) + "\n";
		}
		m_View.transform.FindChild("HuaShanPanel_Label_Surplus").GetComponent<UILabel>().text = "剩余挑战次数:[ffe000] "+objHuaShan.surTime;
		m_View.transform.FindChild("HuaShanPanel_Gold").GetComponent<UILabel>().text = MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD]+"";
		m_View.transform.FindChild ("HuaShanPanel_Label_record").GetComponent<UILabel> ().text = strRecord;
	}
	/// <summary>
	/// Gives a default weapon id for careers 1 to 4; any other career returns 0.
	/// </summary>
	public int CheckWeapon(byte career){
		int weapon = 0;
		switch (career){
		case 1:
			weapon = 110009;
			break;
		case 2:
			weapon = 120009;
			break;
		case 3:
			weapon = 130009;
			break;
		case 4:
			weapon = 140009;
			break;
		}
		return weapon;
	}
	public void UpdateRew() {
		HuaShanNode objHuaShan = MainScript.m_GameSocket.m_huaShanMessage.huaShanInfo;
		// An ifRew of 0 means the reward can be claimed: the box becomes clickable and shows the
		// reward rank. Any other value shows the claimed state, with the collider off and the tip
		// shown. RewLogo is cached by InitView, so this needs the panel to be open.
		if (objHuaShan.ifRew == 0) {
			//可领取
			RewLogo.FindChild("rewBox").GetComponent<UISprite>().spriteName = "box_02";
			RewLogo.FindChild("rewBox").GetComponent<BoxCollider>().enabled = true;
			RewLogo.FindChild("rewTip").active = false;
			RewLogo.FindChild("effect_40042").active = true;
			RewLogo.FindChild("RewRank").active = true;
			RewLogo.FindChild("RewRank").GetComponent<UILabel>().text = "排名[ffe600]"+objHuaShan.rewRank+"[ffffff]的奖励";
			RewLogo.localPosition = new Vector3(0, 10f, -2);
		}else{
			RewLogo.FindChild("rewBox").GetComponent<UISprite>().spriteName = "box_03";
			RewLogo.FindChild("rewBox").GetComponent<BoxCollider>().enabled = false;
			RewLogo.FindChild("rewTip").active = true;
			RewLogo.FindChild("effect_40042").active = false;
			RewLogo.FindChild("RewRank").active = false;
			RewLogo.localPosition = new Vector3(0, 0f, -2);
		}
	}


	/// <summary>
	/// Dereferences m_View without a null check, so it must only run while the panel is open.
	/// </summary>
	public void UpdateSurTime(){
		HuaShanNode objHuaShan = MainScript.m_GameSocket.m_huaShanMessage.huaShanInfo;
		m_View.transform.FindChild("HuaShanPanel_Label_Surplus").GetComponent<UILabel>().text = "剩余挑战次数:[ffe000] "+objHuaShan.surTime;
		m_View.transform.FindChild("HuaShanPanel_Gold").GetComponent<UILabel>().text = MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD]+"";
	}

	/// <summary>
	/// warType 0 builds a line where the player challenged the named opponent, with the rank change
	/// taken from paimingChange. Any other warType builds a line where the opponent challenged the
	/// player: a loss shows the new rank warAfter, and a win states the rank is unchanged.
	/// </summary>
	private string HuaShanRecordHandle(HuaShanNode huaShanInfo, int i) {
		string strName=string.Empty;
		string strPaiming = string.Empty;


		if (huaShanInfo.batRecord[i].warType == 0) {
			if(huaShanInfo.batRecord[i].result==0){
				strPaiming="[ff3232]你战败了!  ";
			}else{
				strPaiming = "[32b432]你战胜了! ";
			}
			string paimingTip = paimingChange(huaShanInfo,i);
			strName="你挑战[eff600]"+huaShanInfo.batRecord[i].name+" ，"+strPaiming+paimingTip;
		}else{
			if(huaShanInfo.batRecord[i].result==0){
				strPaiming="[ff3232]你战败了! [ffffff]排名降至 "+ huaShanInfo.batRecord[i].warAfter;
			}else{
				strPaiming = "[32b432]你战胜了! [ffffff]排名不变";
			}
			strName="[eff600]"+huaShanInfo.batRecord[i].name+"[ffffff]挑战你，"+strPaiming;
		}
		return strName;
	}
	/// <summary>
	/// A smaller rank number is better, so after minus before being negative means the player rose.
	/// For example, 50 before and 30 after gives -20, which reads as a rise to 30.
	/// </summary>
	private string paimingChange(HuaShanNode huaShanInfo, int i){
		string strPai = string.Empty;
		int paimingTip = huaShanInfo.batRecord[i].warAfter - huaShanInfo.batRecord[i].warBefore;
		if (paimingTip == 0) {
			strPai =  "[ffffff]排名不变 ";
		} else if (paimingTip < 0) {
			strPai ="[ffffff]排名升至 "+ huaShanInfo.batRecord[i].warAfter;
		} else {
			strPai = "[ffffff]排名降至 "+ huaShanInfo.batRecord[i].warAfter;
		}
		return strPai;
	}
	/// <summary>
	/// Destroys the panel and the material and nulls the references so later updates skip. It then
	/// unloads unused assets and forces a collection to release the models loaded per slot, and
	/// plays the close sound.
	/// </summary>
	public void HuaShan_CloseHandler() {
		Destroy (m_View);
		m_View = null;
		Destroy (m_matRole);
		m_objRecord = null;
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50001");
	}
	#region 处理方法
	/// <summary>
	/// 通知服务器挑战
	/// </summary>
	private void HuaShanBattleRequestHandle(int nIndex) {
		HuaShanNode objHuaShan = MainScript.m_GameSocket.m_huaShanMessage.huaShanInfo;
		if (0 >= objHuaShan.surTime) {
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("挑战剩余次数为 0");
			return;
		} 
		MainScript.GetAnchor.GetComponent<HuaShanHandle>().SendHuaShanBattle(objHuaShan.emenyPlayer[nIndex - 1].rank);
		MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.HUASHANLUNJIAN;
	}
	/// <summary>
	/// Buying is only possible while addTime is below the cap for the VIP level. The cost is
	/// (addTime+1)*2 for addTime up to 9 (addTime 3 costs 8), then 20 for addTime 10 to 29, then
	/// 30. If the cost is more than the gold held, the pay choice opens. Otherwise a confirm dialog
	/// calls HuaShanPanel_AddCountHandler by name, so that method's name must not change.
	/// </summary>
	public void HuaShanPanel_AddTImeHandler(){
		int vipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
		if(vipLevel==0){
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("提升VIP等级获得\n更多次数",1);
			return;
		}
		HuaShanNode objHuaShan = MainScript.m_GameSocket.m_huaShanMessage.huaShanInfo;
		if(objHuaShan.addTime<nChallengeTimes[vipLevel]){
			int payNum=0;
			if(objHuaShan.addTime <=9){
				payNum = (objHuaShan.addTime + 1) * 2;
			}else if(objHuaShan.addTime >= 10 && objHuaShan.addTime <= 29){
				payNum = 20;
			}else{
				payNum = 30;
			}
			int goldNum = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
			if(payNum > goldNum){
				MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
			}else{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("花费"+payNum+"元宝,增加一次挑战次数?", "HuaShanPanel_AddCountHandler", "确认", "取消");
			}
		}else if(vipLevel==10){
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("增加次数已用完");
		}else{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("增加次数已用完，提升VIP继续挑战","ChongzhiJieMian","充值","取消");
		}
	}

	public void ChongzhiJieMian(){
		MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
	}
	
	public void HuaShanPanel_AddCountHandler(){
		MainScript.GetAnchor.GetComponent<HuaShanHandle>().SendHuaShanAddTime(1);
	}
	
	/// <summary>
	/// 通知服务器领奖
	/// </summary>
	public void HuaShanPanel_GetRewardHandler() {
		MainScript.GetAnchor.GetComponent<HuaShanHandle>().SendHuaShanRew();
	}
	
	/// <summary>
	/// 华山论剑战斗界面关闭后置处
	/// </summary>
	public void HuaShanAfterBattleHandle() {
		MainScript.GetAnchor.GetComponent<UIHuaShan>().HuaShan_OpenHandler();
		MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.NONE;
	}
	#endregion
	public void showHuaShanPlayerDetail(int nid){
		// Sends the player id as the only int payload. BeginWrite, WriteInt and EndWrite must run
		// in this order before Send.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 13, 30);
		m_GameSocket.m_SendCache.WriteInt(nid);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	/// <summary>
	/// Each state goes to the UIHuaShan component on the anchor, not necessarily this instance. A
	/// battle reply only resets the battle origin.
	/// </summary>
	public void ReceiveData(ReceiveState state){
		switch(state){
		case ReceiveState.HuaSHanInfo:
			MainScript.GetAnchor.GetComponent<UIHuaShan>().UpdateData();
			break;
		case ReceiveState.HuaSHanBattle:
			MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.NONE;
			break;
		case ReceiveState.HuaShanRew:
			MainScript.GetAnchor.GetComponent<UIHuaShan>().UpdateRew();
			break;
		case ReceiveState.HuaShanAddTime:
			MainScript.GetAnchor.GetComponent<UIHuaShan>().UpdateSurTime();
			break;
		}

	}
}
