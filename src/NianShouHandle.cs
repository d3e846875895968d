/*
 * Runs the holiday boss event on the client. Update calls ShowBossInfo about once a second; it
 * shows or hides the attack panel and the boss head window depending on player level, scene,
 * distance to the boss and remaining event time. A press on an attack button goes to
 * AttackNianshou. That method checks the per-type cooldown and currency, lights the button effects
 * and starts DisableAttackEffect. The coroutine waits almost the whole cooldown, shakes the action
 * sprite, sends the attack message and turns the effects off again. The server's reply comes back
 * through UpdateNianshouAttack, which shows the damage tip and the boss hit animation. The boss
 * and player objects are looked up lazily and cached.
 */
using UnityEngine;
using System;
using System.Collections;
public class NianShouHandle : MonoBehaviour
{
	/// <summary>
	/// Cooldowns in seconds per attack type. They gate button presses and, through GetCDTime, set
	/// how long the coroutine waits before sending.
	/// </summary>
	private const float ATTACK_CD_1 = 2f;//年兽轻攻击间隔
    private const float ATTACK_CD_2 = 3f;//年兽中攻击间隔
    private const float ATTACK_CD_3 = 5f;//年兽重攻击间隔
    public GameSocket m_GameSocket;
    private GameObject m_player;//玩家主角
    private GameObject m_bossObj;//年兽实例

    /// <summary>
    /// Time.time of each type's last accepted press. They start at 0, so a type-1 press at
    /// Time.time 1.5 gives timer 1.5, which is not above 2, and is refused.
    /// </summary>
    private float m_attackCD1;
    private float m_attackCD2;
    private float m_attackCD3;
    /// <summary>
    /// Accumulates frame time so ShowBossInfo runs about once per second instead of every frame.
    /// </summary>
    private float m_updateTime;

    private GameObject m_attackPanel;

    void Start()
    {
        // Until Start has run, m_GameSocket is null, and IsNianshouMap, IsLevelOK and IsTimeOK
        // return false.
        m_GameSocket = MainScript.m_GameSocket;
    }
    
    void Update()
    {
        m_updateTime += Time.deltaTime;
        if (m_updateTime < 1f)
            return;
        // Resetting to 0, instead of subtracting 1, drops the overshoot, so the interval is one
        // second or a little more.
        m_updateTime = 0;
        ShowBossInfo();
    }

    public void AttackNianshou(int bAttackType)
    {
        Debug.Log("发送攻击年兽消息:"+bAttackType);

        // Type 1 needs only its cooldown; type 2 also needs at least 10000 coin and type 3 at
        // least 1 gold. None of these is deducted here. No message goes out at press time; the
        // coroutine sends it later.
        if(bAttackType == 1)
        {
            float timer = Time.time - m_attackCD1;
			
			if(timer > ATTACK_CD_1)
			{
            	// The cooldown is stamped only when the press is accepted.
            	m_attackCD1 = Time.time;
            	MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50027", false, 1.0f);
                EnableAttack(bAttackType);
			}
        }
        else if(bAttackType == 2)
        {
            float timer = Time.time - m_attackCD2;

			if(timer > ATTACK_CD_2)
			{
	            int nGold = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
	            if (nGold < 10000)
	            {
                    Debug.Log("+++++++++++银两:"+nGold);
	                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("大侠，您的银两不足", new Vector3(0.0f, 0.0f, -0.1f));
	                // Returning before the stamp leaves the cooldown untouched, so the player can
	                // press again at once.
	                return;
	            }

            	m_attackCD2 = Time.time;
            	MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50028", false, 1.0f);
                EnableAttack(bAttackType);
			}
        }
        else if(bAttackType == 3)
        {
            float timer = Time.time - m_attackCD3;

			if(timer > ATTACK_CD_3)
			{
	            int nGold = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
	            if (nGold < 1)
	            {
	                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
	                // With no gold, the pay selection view opens instead, and the cooldown is not
	                // stamped.
	                return;
	            }
	
	            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50029", false, 1.0f);
	            m_attackCD3 = Time.time;
                EnableAttack(bAttackType);
			}
        }
    }

    private void EnableAttack(int attackType)
    {
        // Without a loaded panel, no effect is shown and no coroutine starts, so no attack is
        // sent, although the cooldown was already stamped and the sound already played.
        if(m_attackPanel == null)
            return;

        // Panels are named by zero-based type: type 1 uses Panel0 and type 3 uses Panel2.
        Transform transParent = m_attackPanel.transform.FindChild("Panel"+(attackType-1));
        for(int i = 0; i < transParent.childCount; i ++)
        {
            var trans = transParent.GetChild(i);
            if(trans != null && trans.name.Contains("effect_40079"))
                trans.gameObject.SetActiveRecursively(true);
        }

        StartCoroutine(DisableAttackEffect(attackType));
    }

    /// <summary>
    /// Any type other than 1 or 2 gets the heavy-attack cooldown.
    /// </summary>
    private float GetCDTime(int attackType)
    {
        if (attackType == 1)
            return ATTACK_CD_1;
        else if (attackType == 2)
            return ATTACK_CD_2;
        else
            return ATTACK_CD_3;

    }
    /// <summary>
    /// 禁用攻击后进入cd时间，打击特效在1秒开始后抖动，并关闭boss攻击效果
    /// </summary>
    /// <param name="attackType"></param>
    /// <returns></returns>
    IEnumerator DisableAttackEffect(int attackType)
    {
        float time = GetCDTime(attackType);
        // The wait is the cooldown less 0.3 s: 1.7 s for type 1 and 4.7 s for type 3. The 10 shake
        // steps of 0.03 s below take up the rest.
        yield return new WaitForSeconds(time-0.3f);//年兽动作的时间
        // If the panel was destroyed during the wait, the coroutine stops without sending the
        // attack.
        if(m_attackPanel == null)
            yield break;

        Transform transAction = m_attackPanel.transform.FindChild("Panel"+(attackType-1)+"/SpAction");
        if(transAction != null)
        {
            // The start position is saved so the shake can be undone after the offsets pile up.
            float px = transAction.localPosition.x;
            float py = transAction.localPosition.y;
            float pz = transAction.localPosition.z;
            transAction.gameObject.SetActive(true);
            int randomX = 0;
            int randomY = 0;
            int count = 10;
            for(int i = 0; i < count; i ++)
            {
                // Integer Random.Range excludes its upper bound, so each offset is 3 or 4.
                randomX = UnityEngine.Random.Range(3,5);
                randomY = UnityEngine.Random.Range(3,5);
                // i mod 4 cycles the direction: 0 gives (-x,+y), 1 gives (-x,-y), 2 gives (+x,-y)
                // and 3 gives (+x,+y), so the sprite jitters around its start point.
                if(i %4 == 0)
                {
                    randomX *= (-1);
                }
                else if(i %4 == 1)
                {
                    randomX *= (-1);
                    randomY *= (-1);
                }
                else if(i %4 == 2)
                {
                    randomY *= (-1);
                }

                if (transAction != null)
                    transAction.localPosition += new Vector3(randomX,randomY,0);

                yield return new WaitForSeconds(0.03f);

            }

            if (transAction != null)
            {
                // Restoring the saved position removes the summed drift before the sprite is
                // hidden.
                transAction.localPosition = new Vector3(px, py, pz);
                transAction.gameObject.SetActive(false);
            }
        }

        // The attack goes out here, roughly one full cooldown after the accepted press.
        SendAttackNianshou(attackType);
        if (m_attackPanel != null)
        {
            var transPanel = m_attackPanel.transform.FindChild("Panel" + (attackType - 1));
            for (int i = 0; i < transPanel.childCount; i++)
            {
                var trans = transPanel.GetChild(i);
                if (trans != null && trans.name.Contains("effect_40079"))
                {
                    Debug.Log("特效消失");
                    trans.gameObject.SetActiveRecursively(false);
                }
            }
        }
    }

    public void UpdateNianshouAttack(CmdNode cmdNode)
    {
        // The node is cast with 'as', so this expects the caller to pass a NianShouAttack.
        NianShouAttack msg = cmdNode as NianShouAttack;
        if (msg.bResult == 0)//挑战成功
        {
            int nBossDamage = 0;
            // The floating number shown per type is 1, 2 or 5. Any other type shows -0, though
            // ShowNianshouAttacked still runs.
            if (msg.bType == 1)
                nBossDamage = 1;
            if (msg.bType == 2)
                nBossDamage = 2;
            if (msg.bType == 3)
                nBossDamage = 5;

            ShowNianshouAttacked(msg.bType);
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("年兽血量 -"+nBossDamage,new Vector3(0.6f, 0.0f, -0.1f),Color.red);

        }
        else if (msg.bResult == 1)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("位置错误", new Vector3(0.0f, 0.0f, -0.1f));
        }
        else if (msg.bResult == 2)
        {
            MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
        }
        else if (msg.bResult == 3)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("活动尚未开始或已经结束", new Vector3(0.0f, 0.0f, -0.1f));
        }
        else if (msg.bResult == 4)
        {
            // Result 4 shows the server's remaining cooldown in seconds. Result codes not listed
            // here produce no feedback.
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("剩余CD时间"+msg.bCDTime+"秒", new Vector3(0.0f, 0.0f, -0.1f));
        }
    }

    /// <summary>
    /// 年兽进入愤怒动作动画
    /// </summary>
    public void ShowNianshouWrath()
    {
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50030",false,1.0f);
        if(m_bossObj == null)
            m_bossObj = GameObject.Find("npc0033(Clone)");

        if(m_bossObj != null)
        {
            // The attack clip plays once, then the queued WAIT loops, so the boss settles back
            // into idle.
            m_bossObj.GetComponent<Role>().m_Animation.Play("ATK1");
            m_bossObj.GetComponent<Role>().m_Animation.PlayQueued("WAIT");
            m_bossObj.GetComponent<Role>().m_Animation["WAIT"].wrapMode = WrapMode.Loop;
            ShowBossAttackedEffect(m_bossObj,"effect_40078");
        }
    }
    /// <summary>
    /// 年兽受打击动作动画
    /// </summary>
    public void ShowNianshouAttacked(int attackType)
    {
        // An attackType other than 1 to 3 leaves the name empty, which ShowBossAttackedEffect
        // rejects.
        string strAttackEffect = string.Empty;
        if (attackType == 3)
        {
            strAttackEffect = "effect_40077";
            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50026", false, 1.0f);
        }
        else if (attackType == 2)
        {
            strAttackEffect = "effect_40076";
            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50025", false, 1.0f);
        }
        else if (attackType == 1)
        {
            strAttackEffect = "effect_40075";
            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50024", false, 1.0f);
        }
        if(m_bossObj == null)
            m_bossObj = GameObject.Find("npc0033(Clone)");

        if(m_bossObj != null)
        {
            m_bossObj.GetComponent<Role>().m_Animation.Play("BATK");
            m_bossObj.GetComponent<Role>().m_Animation.PlayQueued("WAIT");
            m_bossObj.GetComponent<Role>().m_Animation["WAIT"].wrapMode = WrapMode.Loop;
            ShowBossAttackedEffect(m_bossObj, strAttackEffect);
        }
    }

    private void ShowBossAttackedEffect(GameObject boss,string strAttackEffect)
    {
        if(boss == null || strAttackEffect == string.Empty)
        {
            Debug.LogError("boss parent is null!");
            return;
        }

        // An effect child already under the boss is reactivated instead of instantiated again;
        // only the first name match is used.
        for(int i = 0; i < boss.transform.childCount; i ++)
        {
            Transform tf = boss.transform.GetChild(i);
            if(tf.name.Contains(strAttackEffect))
            {
                tf.gameObject.SetActiveRecursively(true);
                return;
            }
        }

        //加载受打击效果
        GameObject obj = Resources.Load("Effects/" + strAttackEffect) as GameObject;
        if (obj != null)
        {
            GameObject effect = UnityEngine.Object.Instantiate(obj) as GameObject;
            effect.transform.parent = boss.transform;
            effect.transform.localPosition = new Vector3(0, 300, -2);
            effect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); 
        }
    }
    /// <summary>
    /// 攻击年兽，bAttackType 1 轻，2 中，3 重
    /// </summary>
    /// <param name="bAttackType"></param>
    public void SendAttackNianshou(int bAttackType)
    {
        m_GameSocket.m_SendCache.BeginWrite((Byte)GameSocket.TOTAL_LENGTH.ANSI_CHAR_LEN, (int)MESSAGE.CLIENT_WORLDBOSS, (int)WorldBossState.NianShouAttack);
        // The body is a single byte holding the attack type 1 to 3.
        m_GameSocket.m_SendCache.WriteByte((Byte)bAttackType);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void SendNianshouGetBigBox()
    {
        Debug.Log("获取年兽大宝箱");
        // The big-box request has no body after the header.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)MESSAGE.CLIENT_WORLDBOSS, (int)WorldBossState.NianShouBigBox);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    public void SendNianshouGetBox(int nBoxID)
    {
        Debug.Log("获取年兽阶段宝箱");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), (int)MESSAGE.CLIENT_WORLDBOSS, (int)WorldBossState.NianShouGetBox);
        // The stage-box request carries the box id as an int.
        m_GameSocket.m_SendCache.WriteInt(nBoxID);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    //是否是年兽活动地图
    public bool IsNianshouMap()
    {
        if (m_GameSocket != null && m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID == 2)
            return true;

        return false;
    }
    //是否满足玩家等级需求 
    public bool IsLevelOK()
    {
        // Levels below 35 fail; for example, 34 gives false and 35 gives true.
        if (m_GameSocket != null && m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel >= 35)
            return true;

        return false;
    }

    private void ShowAttackPanel()
    {
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>() == null)
            return;

        GameObject mainWin = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
        if (mainWin != null)
        {
            var transAttak = mainWin.transform.FindChild("M_TopLeft").FindChild("ActiveBossPanel(Clone)");
            // A new panel is loaded only when none is cached and none already sits under
            // M_TopLeft; either way, the cached one is reparented and positioned.
            if (m_attackPanel == null && transAttak == null)
                m_attackPanel = LoadResources.GetResourceObject("Windows/ActiveBossPanel", MainScript.GetAnchor.transform);
            if (m_attackPanel != null)
            {
                m_attackPanel.transform.parent = mainWin.transform.FindChild("M_TopLeft");
                m_attackPanel.transform.localPosition = new Vector3(100, -265, -1f);
            }
        }
    }

    private void HideAttackPanel()
    {
        if (m_attackPanel != null)
        {
            // Clearing the reference after destroying lets ShowAttackPanel load a fresh panel the
            // next time the conditions hold.
            GameObject.Destroy(m_attackPanel);
            m_attackPanel = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    /// <summary>
    /// 主界面调用，显示boss血量信息
    /// </summary>
    public void ShowBossInfo()
    {
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>() == null)
            return;
        // Whether the boss head is visible is used as the single flag for whether the event UI is
        // currently shown.
        bool bBossShow = MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>().IsBossHeadShow();

        // The checks short-circuit in this order, so IsDistanceOK, which caches the boss and the
        // player, runs only for a player of the right level on the event map.
        if (!IsLevelOK() || !IsNianshouMap() || !IsDistanceOK() || !IsTimeOK())
        {
            if (bBossShow)
            {
                HideAttackPanel();
                MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>().HideChristmasBossView();
            }
            return;
        }

        // The panel and the head window open only when the UI goes from hidden to shown; the boss
        // info refreshes on every tick that passes.
        if (!bBossShow)
        {
            ShowAttackPanel();
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
            MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>().ShowBossHeadWindow();
        }

        MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>().UpdateBossInfo();
    }
    //判断boss距离
    public bool IsDistanceOK()
    {
        if (m_bossObj == null)
            m_bossObj = GameObject.Find("npc0033(Clone)");
        if (m_player == null && MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>() != null)
            m_player = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
        if (m_bossObj == null || m_player == null)
            return false;

        // Vector2.Distance drops z, so only the plane distance between local positions counts;
        // above 700 the player is out of range.
        float dis = Vector2.Distance(m_bossObj.transform.localPosition, m_player.transform.localPosition);
        if (dis > 700)//判断boss距离
            return false;
        return true;
    }
    //判断年兽攻击是否开始
    public bool IsTimeOK()
    {
        // Any nonzero remaining time counts as the event running.
        if (m_GameSocket != null && m_GameSocket.m_WorldBossMessage.m_nianshouInfo.nLeftTime != 0)
            return true;
        return false;
    }

    /// <summary>
    /// 判断是否在年兽活动中
    /// </summary>
    /// <returns></returns>
    public bool IsInNianActive()
    {
        // Same four conditions as ShowBossInfo, checked in a different order, with the same
        // result.
        if (IsNianshouMap() && IsLevelOK() && IsDistanceOK() && IsTimeOK())
            return true;
        return false;
    }
}
