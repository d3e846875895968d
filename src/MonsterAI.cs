/*
 * Gives a map monster its encounter and patrol behaviour. Start loads the monster's two waypoints
 * from the database, polls until the local player object exists, and then runs a check every 0.2
 * s. When the player comes within 120 units while alive and no battle is running, a battle request
 * is sent. A monster with a non-zero move point also alternates between its two waypoints. The
 * monster id chooses between the raid and guild-boss request, and the server-set state field stops
 * raid encounters and path finding while it equals Fight.
 */
using System.Collections;
using UnityEngine;
using Assets.Script.Lib.Log;
using Logger = Assets.Script.Lib.Log.Logger;

public class MonsterAI : MonoBehaviour
{
    //服务器推送的怪物状态（0:Idle, 1:战斗中），战斗中的怪不再触发战斗
    public static class State
    {
        public const int Idle = 0;
        public const int Fight = 1;
    }
    private DataBase m_DataBase;
    public int MonsterId;
    private Logger log = LoggerFactory.GetInstance().GetLogger(typeof(MonsterAI));
    public Vector3 m_vMove, m_vCoordinate;
    public Vector3 m_vTarget;
    public GameObject m_gPlayerMine;
    public Role player;
    private bool isHome;
    public int state;
    void Awake()
    {
      
    }

	// Use this for initialization
	void Start () 
    {
        log.Debug("添加怪物ai  id ： "+MonsterId,new object [] {});
        
        m_DataBase = MainScript.GetDataBase;
        // Both waypoints come from the database entry for MonsterId, so MonsterId must be set
        // before Start runs. A zero m_vMove turns patrolling off in RaidUpdate.
        m_vMove = m_DataBase.monster[MonsterId].m_vMove;
        m_vCoordinate = m_DataBase.monster[MonsterId].m_vCoordinate;
         StartCoroutine(setPlayer());

        // Checks begin 0.5 s after Start and repeat every 0.2 s.
        InvokeRepeating("UpdateMonsterState", 0.5f, 0.2f);
	}

    /// <summary>
    /// Retries every 0.2 s until GameRoleInfoHandle reports a player object, then caches that
    /// object's Role on the next pass. When the object has to be fetched, player is therefore
    /// assigned one 0.2 s wait after m_gPlayerMine.
    /// </summary>
    IEnumerator setPlayer()
    {
        if (m_gPlayerMine != null)
        {
            player = m_gPlayerMine.GetComponent<Role>();
            yield break;
        }
        m_gPlayerMine = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(setPlayer());
    }
    void UpdateMonsterState()
    {
        // Only this monster id takes the guild-boss path; every other id uses raid behaviour.
        if (MonsterId == 1058001)
            GuildBossUpdate();
        else
            RaidUpdate();
    }

    void RaidUpdate()
    {
        // Nothing runs until the player object exists, or while the server marks this monster as
        // fighting.
        if (state == State.Fight || m_gPlayerMine == null)
        {
            return;
        }
        // Vector2.Distance drops the z component, so proximity is measured on x and y only.
        // Because local positions are compared, the 120-unit radius only makes sense when monster
        // and player share a parent transform.
        float m_fDistance = Vector2.Distance(this.gameObject.transform.localPosition, m_gPlayerMine.transform.localPosition);
        if (m_fDistance<120&&!player.isDead&&!BattleHandle.m_bBattleState)
        {
            MainScript.GetAnchor.GetComponent<BattleHandle>().SendRaidBattleRequest(MonsterId, BattleComeFormType.RAID);
            GameRoleInfoHandle.m_moveEffect.SetActive(false);
        }
        if (m_vMove != Vector3.zero)
        {


            // Arriving within 10 units of one waypoint makes the other one the target; reaching
            // m_vMove, for example, targets m_vCoordinate. MonsterPatrol clears monsterFindState
            // before its first yield, so once one arrival starts a patrol, the second check in the
            // same tick sees false and is skipped.
            float m_fDis = Vector2.Distance(this.gameObject.transform.localPosition, m_DataBase.monster[MonsterId].m_vMove);
            if (m_fDis < 10 && this.gameObject.GetComponent<Role>().monsterFindState)//patrol or chase
            {
                m_vTarget = m_vCoordinate;
                StartCoroutine("MonsterPatrol");

            }
            float m_fDis_2 = Vector2.Distance(this.gameObject.transform.localPosition, m_DataBase.monster[MonsterId].m_vCoordinate);
            if (m_fDis_2 < 10 && this.gameObject.GetComponent<Role>().monsterFindState)//patrol or chase
            {
                m_vTarget = m_vMove;
                StartCoroutine("MonsterPatrol");

            }
        }
    }
    void GuildBossUpdate()
    {
        // Unlike RaidUpdate, this path sends its request without looking at state and never
        // patrols.
        float m_fDistance = Vector2.Distance(this.gameObject.transform.localPosition, m_gPlayerMine.transform.localPosition);
        if (m_fDistance < 120 && !player.isDead && !BattleHandle.m_bBattleState)
        {
            MainScript.GetAnchor.GetComponent<BattleHandle>().SendGuildBossBattleRequest(MonsterId, BattleComeFormType.GUILDBOSS);
            GameRoleInfoHandle.m_moveEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Clears monsterFindState synchronously, so the flag is already false when StartCoroutine
    /// returns. It then pauses 1.6 s at the waypoint before path finding toward m_vTarget.
    /// </summary>
    public IEnumerator MonsterPatrol() {
        this.gameObject.GetComponent<Role>().monsterFindState = false;
        yield return new WaitForSeconds(1.6f);
        // Path finding is issued only when the state is Idle, checked after the 1.6 s wait.
        if (state == State.Idle)
        {
            // m_vTarget is read after the wait, so if the target changes during the pause, the new
            // value is the one used.
            MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(this.gameObject, m_vTarget);
        }
    }
}
