/*
 * Hides the local player's mount when a battle starts and restores or rebuilds it at the end,
 * based on the role's HorseId. It also routes battle sub-commands to battle actions: start (with
 * scripted training requests when a training flag is set), restart, forced end, and global buff
 * refresh. FrameObj groups four GameObject arrays, one per side.
 */
using Assets.Script.Lib.Log;
using UnityEngine;


public partial class BattleHandle : MonoBehaviour {
    /// <summary>
    /// The four members follow the same order as the four arrays in FrameObj: the player, the other
    /// side, and each side's partner.
    /// </summary>
    public enum materialType {
        player,
        other,
        playerPartner,
        otherPartner,
    }
	/// <summary>
	/// 隐藏坐骑
	/// </summary>
	void HideHorse(GameObject playerMine)
	{
		Transform horseTs=playerMine.transform.FindChild("horse");

		log.Debug("进入战斗判断有没有坐骑 horseTs : "+horseTs);
		/**如果有坐骑，那么隐藏坐骑*/
		if(horseTs!=null)
		{
			playerMine.transform.FindChild("horse").gameObject.SetActive(false);
        }
	}
	/// <summary>
	/// 战斗结束，显示坐骑
	/// </summary>
	void ShowHorse()
	{
		RoleInfoNode roleInfo=m_GameSocket.m_roleMessage.m_roleInfoNode;
		int HorseId =roleInfo.HorseId;
		log.Debug("战斗结束  判断是否有坐骑（0表示没有坐骑）  :  "+HorseId);
		Transform horseTs=playerMine.transform.FindChild("horse");
		// There are three outcomes. A mount id with no horse child means the mount was lost, so it
		// is rebuilt. A mount id with the child reactivates it. A HorseId of 0 plays the WAIT loop
		// and leaves any horse child inactive.
		if(HorseId!=0&&horseTs==null)
		{
            log.Error("战斗结束，马匹丢失！！");
			/**战斗结束，马丢失，重新创建*/
			MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>()
				.SetRoleHorse(playerMine, playerMine.GetComponent<Role>(), HorseId, roleInfo.SpeedAdd);
		}
		else if(HorseId!=0&&horseTs!=null)
		{
			log.Debug( "战斗结束，显示马匹");
			//有坐骑，显示
			horseTs.gameObject.SetActive(true);
			// Copies the rider's facing from the Role child so the mount, which was inactive
			// during battle, faces the same way.
			horseTs.localEulerAngles=playerMine.transform.FindChild("Role").localEulerAngles;
			play.Play("RIDE1",WrapMode.Loop);
			//骑坐骑动画
			Animation animation=horseTs.GetComponent<Animation>();
			animation.Play("RIDE1");
			// The loop mode is set on the clip's state after Play, and it still applies to the
			// clip already playing.
			animation["RIDE1"].wrapMode=WrapMode.Loop;
		}
		else 
		{
			play.Play("WAIT",WrapMode.Loop);
		}
		
	}
	public void ReceiveData(CmdNode cmdNode) 
    {
        switch (cmdNode.subCmd)
        {
               case 1:
                    // Battle setup runs only when a BattleHandle is attached to the anchor; the
                    // Tianti flag below is set either way.
                    if (MainScript.GetAnchor.GetComponent<BattleHandle>() != null)
                    {
                        // In training, the scripted request from BattleTrain replaces the request
                        // node before InitBattle runs; bTrainBattle1 wins when both flags are set.
                        if (BattleTrain.bTrainBattle1)
                        {
                            log.Debug("++++bTrainBattle1:" + BattleTrain.bTrainBattle1);
                            BattleRequestNode node = MainScript.GetAnchor.GetComponent<BattleTrain>().GetBattleReq1();
                            m_GameSocket.m_battleMessage.m_BattleRequestNode.Set(node);
                        }
                        else if (BattleTrain.bTrainBattle2)
                        {
                            log.Debug("++++bTrainBattle2:" + BattleTrain.bTrainBattle2);
                            BattleRequestNode node2 = MainScript.GetAnchor.GetComponent<BattleTrain>().GetBattleReq2();
                            m_GameSocket.m_battleMessage.m_BattleRequestNode.Set(node2);
                        }
                        InitBattle();
                        isBattleing = true;
                    }
                    if (Tianti_UITiantiHandle.instance.isTianti)
                    {
                        Tianti_UITiantiHandle.instance.isTiantiBattle = true;
                    }
                    break;
                case 3:
                    m_bBattleAgainFalg = true;
                    StartCoroutine(BattleInitAgain());
                    break;
                case 5:
                    // The result is copied and the node cleared at once, so a later sub-command 5
                    // cannot reuse this value. Only a result of 1 forces the end, while
                    // ProcBattleEnd runs for any result.
                    short bResult = MainScript.m_GameSocket.m_battleMessage.m_ImmediatelyBattleEndNode.m_bResult;
                    MainScript.m_GameSocket.m_battleMessage.m_ImmediatelyBattleEndNode.Clear();
                    if (bResult == 1)
                    {
                        log.Error("退出战斗状态");
                        // Stops pending round playback before the forced end, so queued coroutines
                        // cannot act on a battle that has been torn down. An end sequence under way
                        // stops with them, so its flag is cleared and the forced end runs in its place.
                        StopAllCoroutines();
                        BattleEndFlag = false;
                        ImmediatelyBattleEnd();
                    }
                    MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().ProcBattleEnd();
                    break;
                case 8:
                    if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>() != null)
                    {
                        log.Debug("设置全局buff");
                        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetGolbalBuff();
                    }
                    break;
                default:
                    // Logs cmd, not the unmatched subCmd.
                    log.Error("error battle cmd:" + cmdNode.cmd);
                    break;
            }
	    }

    public void DestroyTiantiRole()
    {
        // Only acts in a Tianti mode; the null check also skips a role that Unity has already
        // destroyed.
        if (Tianti_UITiantiHandle.instance.isTianti || Tianti_UITiantiHandle.instance.isTiantiBattle)
        {
            if (playerMine == null)
            {
                return;
            }
            Destroy(playerMine);
        }
    }

    struct FrameObj
    {
        public GameObject[] playerFrame;
        public GameObject[] ohterFrame;
        public GameObject[] playerPartnerFrame;
        public GameObject[] otherPartnerFrame;
        /// <summary>
        /// A struct's arrays start as null, so Init must run before any array is indexed; each
        /// array gets shadowMax slots.
        /// </summary>
        public void Init()
        {
            playerFrame = new GameObject[shadowMax];
            ohterFrame = new GameObject[shadowMax];
            playerPartnerFrame = new GameObject[shadowMax];
            otherPartnerFrame = new GameObject[shadowMax];
        }
    }
    
}
