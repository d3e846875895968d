/*
 * Handles a thrown knife striking a monster head in the daily knife game: it plays a sound, lowers
 * the monster's stored HP, updates its health slider and shakes it. When the HP ratio reaches
 * zero, it adds that monster's reward to the static m_knifeReward tally, shows a floating reward
 * label, spins and fades the monster out, and asks UIDailyKnifeHandle to refresh. Start must run
 * first to find the effect and Rewards siblings under the knife's parent.
 */
using UnityEngine;
using System.Collections;

public class KnifeDamageSystem : MonoBehaviour 
{
    Transform m_tKnife;
    Transform m_effect;
    Transform m_Rewards;
    /// <summary>
    /// Static, so every knife adds to the same tally until InitIncentiver or Clear resets it.
    /// </summary>
    public static KnifeManStoreReward m_knifeReward = new KnifeManStoreReward();
	void Start () 
    {
        m_tKnife = transform;
        m_effect = m_tKnife.parent.FindChild("effect_40050");
        m_effect.GetComponent<EffectHandler>().gameObject.SetActive(false);
        m_Rewards = m_tKnife.parent.FindChild("Rewards");
	}
	
    /// <summary>
    /// Runs as a coroutine because Unity lets OnCollisionEnter return IEnumerator; only objects
    /// whose name contains HeadInfo are handled.
    /// </summary>
    IEnumerator OnCollisionEnter(Collision collisionInfo)
    {
        if (!collisionInfo.gameObject.name.Contains("HeadInfo"))
        { yield break; }
        
        UISprite spHead = collisionInfo.transform.FindChild("Head").GetComponent<UISprite>();
        string headName = spHead.spriteName;
        // The sound is picked from the head sprite name: first _03 or _04, then _07 or _08, then
        // any name without _00. A name that contains _00 and none of the earlier suffixes plays no
        // sound.
        if (headName.Contains("_03")||headName.Contains("_04"))
        {
            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50004");
        }
        else if (headName.Contains("_07")||headName.Contains("_08"))
        {
            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_10012");
        }
        else if (!headName.Contains("_00"))
        { 
            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_10009"); 
        }
        // Disabling the knife's sprite and collider makes one knife count as one hit, even if the
        // coroutine stops early below.
        m_tKnife.GetComponent<UISprite>().enabled = false;
        m_tKnife.GetComponent<BoxCollider>().enabled = false;
        collisionInfo.gameObject.SetActiveRecursively(true);
        // The monster index is the number left after HeadInfo is removed from the name, so
        // HeadInfo3 gives 3. If anything other than an integer remains, Convert.ToInt32 throws.
        int num = GetCollisionNum(collisionInfo.gameObject.name);
        MonsterProperties mp = UIDailyKnifeHandle.m_mInitMonster[num];
        // A null entry ends the coroutine here, after the knife is already hidden and before any
        // HP is taken.
        if (mp == null)
        { yield break; }
        
        Vector3 pos = collisionInfo.transform.localPosition;
        m_effect.localPosition = new Vector3(pos.x, pos.y, pos.z - 2);
        m_effect.GetComponent<EffectHandler>().gameObject.SetActive(true);
        // The prefix decrement writes the new HP back into the shared MonsterProperties, so later
        // hits see it.
        int nHpValue = --mp.nCurHp;
        if (nHpValue <= 0)
        {
            // A boss is counted when the killing hit lands on a head whose sprite name contains
            // _01 or _02.
            if (headName.Contains("_01") || headName.Contains("_02"))
            {
                m_knifeReward.nBossNum++;
            }

        }
        // The cast comes before the division so the ratio is fractional: with nHP 3 and nCurHp 3,
        // the hit gives 2/3, about 0.667, not 0.
        float fvalue = (float)nHpValue / mp.nHP;
        collisionInfo.gameObject.transform.FindChild("hlood").GetComponent<UISlider>().sliderValue = fvalue;
        TweenPosition tp_R = collisionInfo.gameObject.GetComponent<TweenPosition>();
        if (tp_R != null)
        {
            tp_R.enabled = false;
        }
        KnifeMonsterHitEffect kmh = collisionInfo.gameObject.GetComponent<KnifeMonsterHitEffect>();
        if (kmh == null)
        {
            kmh = collisionInfo.gameObject.AddComponent<KnifeMonsterHitEffect>();
        }
        // The shake starts from the current position with count 0. It moves 5 units down, then up,
        // alternating every 0.05 s, and after the seventh move it restores the start height.
        kmh.Init(collisionInfo.transform.localPosition, 0);
        // Waits only for the first shake step; the later steps are started from the hit object and
        // keep running after this line.
        yield return StartCoroutine( kmh.SetMonsterHitEffect());
        if (tp_R != null)
        {
            tp_R.enabled = true;
        }
        yield return new WaitForSeconds(0.3f);
        m_effect.GetComponent<EffectHandler>().gameObject.SetActive(false);
        // An fvalue at or below zero means the monster died. The reward is added to the tally
        // before the UI handle reads it.
        if (fvalue <= 0)
        {
           string sTr= IncentivesSave(mp.nRewardsNum);
            StartCoroutine(DeathAction(collisionInfo.gameObject,sTr));
            MainScript.GetAnchor.GetComponent<UIDailyKnifeHandle>().UpdateRewardInfo(m_knifeReward);
            MainScript.GetAnchor.GetComponent<UIDailyKnifeHandle>().UpdateInfo();
            MainScript.GetAnchor.GetComponent<UIDailyKnifeHandle>().CheckKnifeNum();
        }
        else
        {
            collisionInfo.transform.FindChild("hlood").gameObject.SetActiveRecursively(false);
        }

    }
    IEnumerator Strike(GameObject o)
    {
        TweenScale ts = o.GetComponent<TweenScale>();
        if (ts == null)
        {
            ts = o.AddComponent<TweenScale>();
        }
        ts.Reset();
        Vector3 ls = o.transform.localScale;
        ts.from = ls;
        ts.to = new Vector3(1.5f, 1.5f, 1.5f);
        ts.duration = 0.1f;
        ts.style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.1f);
        o.transform.localScale = ls;
    }
    int GetCollisionNum(string sCollision)
    {
        int num=0;
       
        sCollision = sCollision.Replace("HeadInfo", string.Empty);
        num = System.Convert.ToInt32(sCollision);
        return num;
    }
    /// <summary>
    /// Adds the reward for a type from 1 to 11 to the shared tally and returns its display text.
    /// The scaled types multiply by the role level, so at level 20 type 3 adds 500 silver. Any
    /// other number adds nothing and returns an empty string.
    /// </summary>
    string IncentivesSave(int nRewardsNum)
    {
        int lv = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
        string name = string.Empty;
        switch (nRewardsNum)
        {
            case 1:
                m_knifeReward.nKnivesCount += 2;
                name = "飞刀数+2";
                break;
            case 2:
                m_knifeReward.nSilverReward+=10*lv;
                name = "银两数+" + 10 * lv;
                break;
            case 3:
                m_knifeReward.nSilverReward += 25 * lv;
                name = "银两数+" + 25 * lv;
                break;
            case 4:
                m_knifeReward.nExpReward+=30*lv;
                name = "经验+" + 30 * lv;
                break;
            case 5:
                m_knifeReward.nExpReward += 65 * lv;
                name = "经验+" + 65 * lv;
                break;
            case 6:
                m_knifeReward.nSiamSpoonCount++;
                name = "玄铁令+1";
                break;
            case 7:
                m_knifeReward.nSiamSpoonCount += 2;
                name = "玄铁令+2";
                break;
            case 8:
                m_knifeReward.nWantedCount++;
                name = "通缉令+1";
                break;
            case 9:
                m_knifeReward.nWantedCount += 2;
                name = "通缉令+2";
                break;
            case 10:
                m_knifeReward.nSilverReward += 10000;
                name = "银两数+10000";
                break;
            case 11:
                m_knifeReward.nSilverReward += 30000;
                name = "银两数+30000";
                break;
        }
        return name;
    }
    void InitIncentiver()
    {
        m_knifeReward = new KnifeManStoreReward();
    }

    /// <summary>
    /// Plays the death sequence: the reward text floats up from the monster while it spins 180
    /// degrees and fades. After 0.4 s everything is reset and the monster is deactivated.
    /// </summary>
    IEnumerator DeathAction(GameObject target,string s)
    {
        m_Rewards.localPosition = target.transform.localPosition;
        TweenPosition tp_R = m_Rewards.GetComponent<TweenPosition>();
        tp_R.enabled = true;
        tp_R.duration = 0.3f;
        tp_R.from = m_Rewards.localPosition + new Vector3(0, 0, -10);
        tp_R.to = m_Rewards.localPosition + new Vector3(0, 100, 0);
        tp_R.Reset();
        UILabel ul_R = m_Rewards.GetComponent<UILabel>();
        ul_R.enabled = true;
        // If several monsters die within the 0.4 s window, their texts stack on separate lines
        // until the label is cleared below.
        if (ul_R.text.Length == 0)
        {
            ul_R.text = s;
        }
        else
        {
            ul_R.text += "\n" +s;
            
        }
        target.GetComponent<BoxCollider>().enabled = false;
        TweenRotation tr = target.GetComponent<TweenRotation>();
        if (tr == null)
        {
            tr = target.AddComponent<TweenRotation>();

        }
        target.GetComponent<TweenPosition>().enabled = false;
        tr.from = Vector3.zero;
        tr.to = new Vector3(0, 0, 180f);
        tr.duration = 0.3f;
        tr.Play(true);
        UISprite uSprite = target.transform.FindChild("Head").GetComponent<UISprite>();
        StartCoroutine(SetDeathApha(uSprite));
        yield return new WaitForSeconds(0.4f);
        tr.Reset();
        ul_R.text = string.Empty;
        ul_R.enabled = false;
        tp_R.enabled = false;
        target.transform.eulerAngles = Vector3.zero;
        uSprite.alpha = 1;
        target.SetActiveRecursively(false);
    }
    /// <summary>
    /// Five steps of 0.15, one every 0.07 s, lower alpha by 0.75 in about 0.35 s. A sprite starting
    /// at 1 ends near 0.25 before DeathAction resets it.
    /// </summary>
    IEnumerator SetDeathApha(UISprite uSprite)
    {
        for (int i = 0; i < 5; i++)
        {
            uSprite.alpha -= 0.15f;
            yield return new WaitForSeconds(0.07f);
        }
    }
    
}

/// <summary>
/// 飞刀使用得到的奖励
/// </summary>
public class KnifeManStoreReward
{
    /// <summary>
    /// 飞刀数
    /// </summary>
    public int nKnivesCount=0;
    /// <summary>
    /// 银两奖励
    /// </summary>
    public int nSilverReward=0;
    /// <summary>
    /// 经验奖励
    /// </summary>
    public int nExpReward=0;
    /// <summary>
    /// 玄铁令
    /// </summary>
    public int nSiamSpoonCount=0;
    /// <summary>
    /// 通缉令
    /// </summary>
    public int nWantedCount=0;
    /// <summary>
    /// BOSS数量
    /// </summary>
    public int nBossNum=0;
    /// <summary>
    /// Zeroes every counter so the same tally object can be reused for a new run.
    /// </summary>
    public void Clear()
    {
        nKnivesCount = 0;
        nSilverReward = 0;
        nExpReward = 0;
        nSiamSpoonCount = 0;
        nWantedCount = 0;
        nBossNum = 0;
    }
}
