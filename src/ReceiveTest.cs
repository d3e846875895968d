/*
 * Moves server data from whatever code receives it onto Unity's frame loop and hands it to UI and
 * game handler components on the main anchor. Producers call LockDataMethod with parsed command
 * nodes (PromptMessage's chat and prompt handlers do this) or LockMsgMethod with ReceiveState
 * values, and each call locks the shared static queue's SyncRoot. Each LateUpdate copies both
 * static queues into per-instance queues under that same lock, then routes every node by mainCmd
 * and subCmd, and every state by value, to a component fetched from MainScript.GetAnchor. Two node
 * kinds are held in newQueue and shown later by the ShowNewPanel coroutine, which waits out
 * battles. Start creates the static queues, so the static enqueue methods can be used only after
 * Start has run.
 */
using System;
using System.Collections;
using System.IO;
using Assets.Script.Lib.Log;
using UnityEngine;

// Token: 0x02001117 RID: 4375
public class ReceiveTest : MonoBehaviour
{
	// Token: 0x0600D9D3 RID: 55763 RVA: 0x00685B79 File Offset: 0x00683D79
	private void Start()
	{
		// Each run of Start assigns fresh static queues, so anything queued through an earlier
		// instance is no longer reachable from the static fields afterward.
		ReceiveTest.log.Debug("初始化服务器数据转发器", new object[0]);
		ReceiveTest.m_stateQueue = new Queue();
		this.newQueue = new Queue();
		// currentState stays None until the first state is taken from finalQueue in LateUpdate.
		this.currentState = ReceiveState.None;
		this.finalQueue = new Queue();
		ReceiveTest.m_dataQueue = new Queue();
		this.m_finalQueue = new Queue();
	}

	// Token: 0x0600D9D4 RID: 55764 RVA: 0x00685BB7 File Offset: 0x00683DB7
	public static void LockMsgMethod(ReceiveState state)
	{
		// LateUpdate takes this same SyncRoot lock while it copies states out, so an Enqueue here
		// can never interleave with that copy.
		lock (ReceiveTest.m_stateQueue.SyncRoot)
		{
			ReceiveTest.log.Debug("消息队列锁加入 ： " + state, new object[0]);
			// The queue is non-generic, so the enum value is stored boxed and LateUpdate casts it
			// back to ReceiveState.
			ReceiveTest.m_stateQueue.Enqueue(state);
		}
	}

	// Token: 0x0600D9D5 RID: 55765 RVA: 0x00685BFC File Offset: 0x00683DFC
	public static void LockDataMethod(CmdNode node)
	{
		// This is the same lock LateUpdate holds while copying m_dataQueue, so a node added during
		// the copy waits and is picked up on a later frame.
		lock (ReceiveTest.m_dataQueue.SyncRoot)
		{
			ReceiveTest.log.Debug("LockDataMethod ： " + node.cmd, new object[0]);
			// Stored as object; LateUpdate recovers it with an "as CmdNode" cast before routing.
			ReceiveTest.m_dataQueue.Enqueue(node);
		}
	}

	// Token: 0x0600D9D6 RID: 55766 RVA: 0x00685C6C File Offset: 0x00683E6C
	private void LateUpdate()
	{
		// Nothing is dispatched until the anchor carries either UIGameMainInterfaceHandle or
		// UpdateAncHandle. Queued nodes and states stay in the static queues meanwhile and are all
		// delivered on the first frame where one of those components exists.
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>() == null)
		{
			if (MainScript.GetAnchor.GetComponent<UpdateAncHandle>() == null)
			{
				return;
			}
		}
		// The lock is held only while items are copied to the instance queue. Handlers run after
		// it is released, so producers are blocked only for the copy, and anything they enqueue
		// during dispatch waits for the next frame.
		lock (ReceiveTest.m_dataQueue.SyncRoot)
		{
			while (ReceiveTest.m_dataQueue.Count > 0)
			{
				this.m_finalQueue.Enqueue(ReceiveTest.m_dataQueue.Dequeue());
			}
		}
		while (this.m_finalQueue.Count > 0)
		{
			// Routing uses mainCmd first and, for some groups, subCmd. For example,
			// MenpaiChat_Event calls SetCmd(11, 2) on its ChatInfoNode, so that node reaches
			// UIGamePromptHandle under case 11.
			CmdNode cmdNode = this.m_finalQueue.Dequeue() as CmdNode;
			switch (cmdNode.mainCmd)
			{
			case 10:
				MainScript.GetAnchor.GetComponent<GameLoginHandle>().ReceiveData(cmdNode);
				break;
			case 11:
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ReceiveData(cmdNode);
				break;
			case 12:
				MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ReceiveData(cmdNode);
				break;
			case 13:
				MainScript.GetAnchor.GetComponent<RolePropertyHandle>().ReceiveData(cmdNode);
				break;
			case 15:
				MainScript.GetAnchor.GetComponent<UIGameBagHandle>().ReceiveData(cmdNode);
				break;
			case 16:
				MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().ReceiveData(cmdNode);
				break;
			case 20:
				MainScript.GetAnchor.GetComponent<BattleHandle>().ReceiveData(cmdNode);
				break;
			case 21:
				// For mainCmd 21, subCmd 8 and subCmd 9 both go to GuildSkillHandle. subCmd 5 is
				// deferred through newQueue, and every other subCmd goes to UIGameMoveHandle.
				if (cmdNode.subCmd != 8)
				{
					if (cmdNode.subCmd != 9)
					{
						if (cmdNode.subCmd == 5)
						{
							// The node is queued for ShowNewPanel instead of being handled now, so
							// the panel can wait until no battle is running.
							this.newQueue.Enqueue(cmdNode);
							// Every deferred node starts its own ShowNewPanel coroutine. Several
							// coroutines can therefore share newQueue, and whichever dequeues
							// first shows the node.
							base.StartCoroutine(this.ShowNewPanel());
						}
						else
						{
							MainScript.GetAnchor.GetComponent<UIGameMoveHandle>().ReceiveData(cmdNode);
						}
					}
					else
					{
						MainScript.GetAnchor.GetComponent<GuildSkillHandle>().ReceiveData(cmdNode);
					}
				}
				else
				{
					MainScript.GetAnchor.GetComponent<GuildSkillHandle>().ReceiveData(cmdNode);
				}
				break;
			case 23:
				MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().ReceiveData(cmdNode);
				break;
			case 24:
				MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().ReceiveData(cmdNode);
				break;
			case 26:
				MainScript.GetAnchor.GetComponent<UIGameWorldBossHandle>().ReceiveData(cmdNode);
				break;
			case 27:
				MainScript.GetAnchor.GetComponent<UIGameAchievementHandle>().ReceiveData(cmdNode);
				break;
			case 28:
				MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().ReceiveData(cmdNode);
				break;
			case 29:
				// mainCmd 29 goes to the same raid component as 28, but to its ReceiveSceneData
				// method rather than ReceiveData.
				MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().ReceiveSceneData(cmdNode);
				break;
			case 30:
				// For mainCmd 30, subCmds 19, 20 and 21 go to SecretPartnerHandle, and any other
				// subCmd goes to TaskHandle.
				switch (cmdNode.subCmd)
				{
				case 19:
				case 20:
				case 21:
					MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().ReceiveData(cmdNode);
					break;
				default:
					MainScript.GetAnchor.GetComponent<TaskHandle>().ReceiveData(cmdNode);
					break;
				}
				break;
			case 33:
				// For mainCmd 33, only subCmd 4 is deferred to ShowNewPanel. All other subCmds go
				// straight to UIGameDailyHandle.
				if (cmdNode.subCmd != 4)
				{
					MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().ReceiveData(cmdNode);
				}
				else
				{
					this.newQueue.Enqueue(cmdNode);
					base.StartCoroutine(this.ShowNewPanel());
				}
				break;
			case 35:
				MainScript.GetAnchor.GetComponent<UIShipGame>().ReceiveData(cmdNode);
				break;
			case 39:
				MainScript.GetAnchor.GetComponent<UIMagic>().ReceiveData(cmdNode);
				break;
			case 43:
				MainScript.GetAnchor.GetComponent<UIGameRewardHandle>().ReceiveData(cmdNode);
				break;
			default:
				// A node whose mainCmd matches no case is logged with both of its codes and then
				// dropped.
				ReceiveTest.log.Warn(string.Concat(new object[]
				{
					"error cmd:",
					cmdNode.mainCmd,
					" ",
					cmdNode.subCmd
				}), new object[0]);
				break;
			}
		}
		// States are drained only after every node copied this frame has been dispatched. A node
		// and a state that arrive in the same frame are therefore handled node first, whatever
		// order they were queued in.
		lock (ReceiveTest.m_stateQueue.SyncRoot)
		{
			while (ReceiveTest.m_stateQueue.Count > 0)
			{
				this.finalQueue.Enqueue(ReceiveTest.m_stateQueue.Dequeue());
			}
		}
		while (this.finalQueue.Count > 0)
		{
			// currentState keeps the last value processed, including values that fall to the
			// default case.
			this.currentState = (ReceiveState)this.finalQueue.Dequeue();
			ReceiveTest.log.Debug("服务器转发器收到状态:" + this.currentState, new object[0]);
			switch (this.currentState)
			{
			case ReceiveState.BreakLine:
				ReceiveTest.log.Debug("与服务器断线！", new object[0]);
				MainScript.GetAnchor.GetComponent<GameLoginHandle>().OpenLoginBreakLinePanel();
				break;
			// LoginBreakLine is taken off the queue but triggers no action here.
			case ReceiveState.LoginBreakLine:
				break;
			case ReceiveState.NewBegin:
			case ReceiveState.BeginAllInfo:
			case ReceiveState.BeginFirstCharge:
			case ReceiveState.BeginLevelup:
			case ReceiveState.BeginSkill:
			case ReceiveState.BeginTotalCharge:
			case ReceiveState.BeginTotalLogin:
			case ReceiveState.ExchangeActivationCode:
			case ReceiveState.FixChargeReward:
			case ReceiveState.FirstChargePopup:
				// Each state in this group is passed to all four handlers in this fixed order, and
				// each handler receives the same value.
				MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().ReceiveData(this.currentState);
				MainScript.GetAnchor.GetComponent<UIGameRewardHandle>().ReceiveData(this.currentState);
				MainScript.GetAnchor.GetComponent<UIGameRebateHandle>().ReceiveData(this.currentState);
				MainScript.GetAnchor.GetComponent<UIGameFirstChargeHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.BeginInfoChange:
				// Each BeginInfoChange state uses one entry from the front of the sResult list,
				// and the entry is removed after it is handled. Values 1, 4 and 6 request begin
				// info, 2 asks for first-charge news, 3 for total-charge news, 5 for hero-road
				// news, 7 for fix-charge news, and 8 or 9 for festival news. For example, a list
				// of [3, 1] calls GetNewTotalCharge and leaves [1], so the next BeginInfoChange
				// state calls questBeginInfo. Any other value is removed with no call. An empty
				// list makes the state do nothing.
				if (MainScript.m_GameSocket.m_beginMsg.m_beginInfoChange.sResult.Count >= 1)
				{
					int num = MainScript.m_GameSocket.m_beginMsg.m_beginInfoChange.sResult[0];
					if (num != 1)
					{
						if (num != 2)
						{
							if (num != 3)
							{
								if (num != 4)
								{
									if (num != 5)
									{
										if (num != 6)
										{
											if (num != 7)
											{
												if (num == 8 || num == 9)
												{
													UIGameWelfareHandle.instance.GetNewFestivalMessage();
												}
											}
											else
											{
												UIGameRebateHandle.instance.GetNewFixCharge();
											}
										}
										else
										{
											MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().questBeginInfo();
										}
									}
									else
									{
										UIGameWelfareHandle.instance.GetNewHeroRoadMessage();
									}
								}
								else
								{
									MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().questBeginInfo();
								}
							}
							else
							{
								UIGameRewardHandle.instance.GetNewTotalCharge();
							}
						}
						else
						{
							UIGameRebateHandle.instance.GetNewFirstCharge();
						}
					}
					else
					{
						MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().questBeginInfo();
					}
					// Removal happens for every value, handled or not, which keeps each state
					// paired with exactly one list entry.
					MainScript.m_GameSocket.m_beginMsg.m_beginInfoChange.sResult.RemoveAt(0);
				}
				break;
			case ReceiveState.KnifeOpenWindow:
			case ReceiveState.KnifeStartGame:
			case ReceiveState.KnifeGetReward:
			case ReceiveState.KnifeAddCount:
				MainScript.GetAnchor.GetComponent<UIDailyKnifeHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.LoginRewardInit:
			case ReceiveState.LoginRewardGet:
				MainScript.GetAnchor.GetComponent<UIGameRewardHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.OnlineHandle:
			case ReceiveState.OnlineRew:
				MainScript.GetAnchor.GetComponent<UIOnline>().ReceiveData(this.currentState);
				break;
			case ReceiveState.HuaSHanInfo:
			case ReceiveState.HuaSHanBattle:
			case ReceiveState.HuaShanRew:
			case ReceiveState.HuaShanAddTime:
				MainScript.GetAnchor.GetComponent<UIHuaShan>().ReceiveData(this.currentState);
				break;
			case ReceiveState.EmailInit:
			case ReceiveState.EmailDel:
			case ReceiveState.EmailGet:
			case ReceiveState.EmailExtract:
			case ReceiveState.EmailRead:
			case ReceiveState.EmailAllExtract:
			case ReceiveState.NewGetEmail:
				MainScript.GetAnchor.GetComponent<EmailHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.NewFriend:
			case ReceiveState.ChatTip:
			case ReceiveState.Apply_Haoyou:
			case ReceiveState.HaoYouInit:
			case ReceiveState.Agree_refuse:
			case ReceiveState.Random_HaoYou:
			case ReceiveState.Delete_HaoYou:
			case ReceiveState.PullIn_BlackList:
			case ReceiveState.Out_BlackList:
			case ReceiveState.Refurbish_HaoYou:
			case ReceiveState.StrangerChat:
				MainScript.GetAnchor.GetComponent<UIHaoYouHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.HoleInit:
			case ReceiveState.HoleThrow:
			case ReceiveState.HoleRemoveTime:
			case ReceiveState.HoleOrigin:
			case ReceiveState.HoleGetReward:
			case ReceiveState.TimeEnd:
				MainScript.GetAnchor.GetComponent<HoleAdventureHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.NewOperate:
			case ReceiveState.ActivePush:
				MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.GradeRank:
			case ReceiveState.SchoolRank:
			case ReceiveState.TiantiRank:
				MainScript.GetAnchor.GetComponent<PaiHangHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.HuntingReady:
			case ReceiveState.HuntingEnter:
			case ReceiveState.HuntingRefreshPeople:
			case ReceiveState.HuntingRefreshTime:
			case ReceiveState.HuntingCollect:
			case ReceiveState.HuntingRefreshReward:
			case ReceiveState.HuntingRefreshPlayer:
			case ReceiveState.HuntingEnd:
			case ReceiveState.HuntingDeadTips:
			case ReceiveState.HuntingChallenge:
			case ReceiveState.HuntingPickBox:
			case ReceiveState.HuntingAddHealth:
			case ReceiveState.HuntingAddBox:
			case ReceiveState.HuntingDeleteBox:
				MainScript.GetAnchor.GetComponent<UIHuntingHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.JhResponse:
			case ReceiveState.JhOpen:
			case ReceiveState.Jhreset:
				MainScript.GetAnchor.GetComponent<JiangHuChallengeHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.BuyShopItem:
			case ReceiveState.BuyBWShopItem:
			case ReceiveState.ShopItemInfo:
				MainScript.GetAnchor.GetComponent<UIGameShopHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.startSmashEgg:
				// The egg states call three separate SmashEggHandle methods and do not pass the
				// state through a shared ReceiveData entry point.
				MainScript.GetAnchor.GetComponent<SmashEggHandle>().startGame();
				break;
			case ReceiveState.smashOneEgg:
				MainScript.GetAnchor.GetComponent<SmashEggHandle>().brokeEggReturn();
				break;
			case ReceiveState.smashEggEnd:
				MainScript.GetAnchor.GetComponent<SmashEggHandle>().BrokedEggEnd();
				break;
			case ReceiveState.FestivalGetReward:
			case ReceiveState.TotalCostInfo:
			case ReceiveState.TotalCostReward:
			case ReceiveState.TotalCostPush:
			case ReceiveState.Is_Get_Reward:
			case ReceiveState.SpringRewardPush:
			case ReceiveState.SpringGetReward:
			case ReceiveState.SpringActiveEnd:
			case ReceiveState.ActiveAllInfo:
			case ReceiveState.ActiveGetReward:
			case ReceiveState.OpenInvitePanel:
			case ReceiveState.OpenInviteRewardPanel:
			case ReceiveState.CanGetInviteReward:
			case ReceiveState.GetInviteReward:
			case ReceiveState.UseInviteCode:
				// This whole welfare group uses UIGameWelfareHandle's ReceiveFestivalData method,
				// so that method has to accept every state in the list.
				MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().ReceiveFestivalData(this.currentState);
				break;
			case ReceiveState.AntiAddictionIsWrite:
				// Each anti-addiction state calls its own method on AntiAddictionHandle.
				MainScript.GetAnchor.GetComponent<AntiAddictionHandle>().AntiAddictionIsWrite();
				break;
			case ReceiveState.AntiAddictionOffLineType:
				MainScript.GetAnchor.GetComponent<AntiAddictionHandle>().AntiAddictionOffLineType();
				break;
			case ReceiveState.AntiAddictionOffLine:
				MainScript.GetAnchor.GetComponent<AntiAddictionHandle>().AntiAddictionOffLine();
				break;
			case ReceiveState.AntiAddictionReturn:
				MainScript.GetAnchor.GetComponent<AntiAddictionHandle>().AntiAddictionReturn();
				break;
			case ReceiveState.RankingList:
			case ReceiveState.RankingListReward:
			case ReceiveState.RankingListRewardCount:
				// The ranking states share UIGameBeginServeHandle with the begin-service group
				// above, but they enter through ReceiveFestivalData instead of ReceiveData.
				MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().ReceiveFestivalData(this.currentState);
				break;
			case ReceiveState.GuildBossOpen:
			case ReceiveState.GuildBossPrepare:
			case ReceiveState.GuildBossMessage:
			case ReceiveState.GuildBossMy:
			case ReceiveState.GuildBossAccount:
				MainScript.GetAnchor.GetComponent<GuildbossHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.SchoolList:
			case ReceiveState.SchoolApplyIn:
			case ReceiveState.SchoolApplyInCancel:
			case ReceiveState.CreateSchool:
			case ReceiveState.questSchoolInfo:
			case ReceiveState.questSchoolMenberList:
			case ReceiveState.SchoolApplyList:
			case ReceiveState.SchoolOkApply:
			case ReceiveState.SchoolRefuseApply:
			case ReceiveState.EixtSchool:
			case ReceiveState.KickOutSchool:
			case ReceiveState.SucceedIntoSchool:
			case ReceiveState.questSchoolPosition:
			case ReceiveState.BeKickOutSchool:
			case ReceiveState.SchoolLookPosition:
			case ReceiveState.PositionMemberList:
			case ReceiveState.SchoolSetPosition:
			case ReceiveState.ChangePositionName:
			case ReceiveState.ChangePositionNotice:
			case ReceiveState.DonateMoney:
			case ReceiveState.UpgradeSchool:
			case ReceiveState.questClearSchoolCD:
			case ReceiveState.SchoolShopBuy:
			case ReceiveState.ShowSchool:
			case ReceiveState.GuildRename:
				MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.SchoolLessonSurTime:
			case ReceiveState.SchoolLessonImage:
			case ReceiveState.SchoolLessonBuff:
			case ReceiveState.SchoolLessonEnd:
			case ReceiveState.SchoolLessonBox:
			case ReceiveState.SchoolLessonState:
				MainScript.GetAnchor.GetComponent<UISchoolLesson>().ReceiveData(this.currentState);
				break;
			case ReceiveState.GuildDevelopInfo:
			case ReceiveState.GuildFightInfo:
			case ReceiveState.GuildShowMember:
			case ReceiveState.GuildSetMember:
			case ReceiveState.GuildCountDown:
			case ReceiveState.GuildEnterFlag:
			case ReceiveState.GuildLeaveFlag:
			case ReceiveState.GuildAttackFlag:
			case ReceiveState.GuildCollectWeapon:
			case ReceiveState.GuildResInfo:
			case ReceiveState.GuildPersonalInfo:
			case ReceiveState.GuildSchoolFightEnd:
			case ReceiveState.GuildFlagDown:
				MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.WorshipOpen:
			case ReceiveState.WorshipStart:
			case ReceiveState.WorshipGet:
				MainScript.GetAnchor.GetComponent<GuildWorshipHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.GetTrain:
			case ReceiveState.GetSoma:
			case ReceiveState.GetHorse:
			case ReceiveState.UpgradeTrain:
			case ReceiveState.UpgradeSoma:
			case ReceiveState.UseHorse:
			case ReceiveState.MountGetReward:
			case ReceiveState.Expire:
				MainScript.GetAnchor.GetComponent<MountHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.HeroRoadInfo:
			case ReceiveState.HeroRoadBuy:
			case ReceiveState.HeroRoadGetReward:
			case ReceiveState.HeroRoadPush:
				MainScript.GetAnchor.GetComponent<HeroRoadHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.TiantiStart:
			case ReceiveState.TiantiEnter:
			case ReceiveState.TiantiStep:
			case ReceiveState.TiantiBattle:
			case ReceiveState.TiantiQuit:
			case ReceiveState.TiantiSelectRole:
			case ReceiveState.TiantiSelectSkill:
			case ReceiveState.TiantiConfirmSkill:
			case ReceiveState.TiantiAdjustSkillOrder:
			case ReceiveState.TiantiSkillList:
			case ReceiveState.TiantiSelectPartner:
			case ReceiveState.TiantiCofirmPartner:
			case ReceiveState.TiantiPartnerList:
			case ReceiveState.TiantiInlayGem:
			case ReceiveState.TiantiDisChargeGem:
			case ReceiveState.TiantiGemList:
			case ReceiveState.TiantiDefaultSettingGem:
			case ReceiveState.TiantiMatchingInfo:
			case ReceiveState.TiantiMatching:
			case ReceiveState.TiantiBattleResult:
			case ReceiveState.TiantiOverResult:
			case ReceiveState.TiantiScoreReward:
			case ReceiveState.TiantiGetScoreReward:
				MainScript.GetAnchor.GetComponent<Tianti_UITiantiHandle>().ReceiveData(this.currentState);
				break;
			case ReceiveState.getVendueList:
			case ReceiveState.PayPublicMaterial:
			case ReceiveState.isTimeToRefresh:
			case ReceiveState.PayFixedMaterial:
			case ReceiveState.RefreshPVL:
			case ReceiveState.RefreshFVL:
			case ReceiveState.VendueState:
				MainScript.GetAnchor.GetComponent<UIVendueHandler>().ReceiveData(this.currentState);
				break;
			case ReceiveState.ShowTimeReward:
			case ReceiveState.GetTimeReward:
			case ReceiveState.TimeRewardState:
				MainScript.GetAnchor.GetComponent<TimeRewardHandler>().ReceiveData(this.currentState);
				break;
			default:
				// A state with no case is only logged and is otherwise ignored.
				UnityEngine.Debug.Log("error case:" + this.currentState);
				break;
			}
		}
	}

	// Token: 0x0600D9D7 RID: 55767 RVA: 0x0068682A File Offset: 0x00684A2A
	public IEnumerator ShowNewPanel()
	{
		// When no battle is running, queued nodes are dequeued and shown with two seconds between
		// each. subCmd 4 opens the daily action window with the node, and subCmd 5 starts the move
		// handle's skill-bar coroutine on this component. During a battle, the coroutine waits 0.2
		// seconds, starts a fresh copy of itself to check again, and then ends, so a node stays in
		// newQueue until a battle-free check.
		if (!BattleHandle.m_bBattleState)
		{
			int i = 0;
			while (i < this.newQueue.Count)
			{
				CmdNode newNode = this.newQueue.Dequeue() as CmdNode;
				switch (newNode.subCmd)
				{
				case 4:
					// The node itself is passed to the daily handle so the window can use its
					// contents.
					MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().OpenDayActionWindow(newNode);
					break;
				case 5:
					// The skill-bar coroutine runs on this component, so stopping or disabling
					// ReceiveTest also affects it.
					base.StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameMoveHandle>().New_Skill_Bar_Event());
					break;
				}
				// This pause keeps panels from opening on top of each other when several nodes are
				// queued close together.
				yield return new WaitForSeconds(2f);
				i++;
			}
			yield break;
		}
		yield return new WaitForSeconds(0.2f);
		// The restarted coroutine checks the battle flag again from the start, so a battle that
		// ends between polls is noticed within about 0.2 seconds.
		base.StartCoroutine(this.ShowNewPanel());
	}

	// Token: 0x0400991F RID: 39199
	public static Queue m_stateQueue;

	// Token: 0x04009920 RID: 39200
	public Queue newQueue;

	// Token: 0x04009921 RID: 39201
	private ReceiveState currentState;

	// Token: 0x04009922 RID: 39202
	private Queue finalQueue;

	// Token: 0x04009923 RID: 39203
	public static Queue m_dataQueue;

	// Token: 0x04009924 RID: 39204
	private Queue m_finalQueue;

	// Token: 0x04009925 RID: 39205
	public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(ReceiveTest));
}
