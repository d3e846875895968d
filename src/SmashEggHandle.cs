/*
 * Runs a festival egg-smashing mini game: it opens a panel of ten clone eggs, previews the
 * possible rewards on them, animates the eggs together and apart, then sends each egg click to the
 * server and shows the reward the server returns. A round moves through a fixed chain.
 * SlectSmashEggStyleHandle sends the begin request, and startGame handles the reply. startGame
 * starts Invoke calls in turn: resetEggAlpha, gatherEggs, separateEggs, then beginCanSmashEgg,
 * which finally enables clicks. Each click goes to the server, and brokeEggReturn plays the break
 * coroutine for the answer. BrokedEggEnd ends the round, and showBrokedResult reveals the rest.
 * isSmashEgg, brokeEggList and eggList are the state shared across these steps. Delayed steps
 * check m_SmashEggWindow against null, because closeView destroys the window and sets it to null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmashEggHandle : MonoBehaviour
{

    /// <summary>
    /// Panel instance that the window lookups and delayed steps check; closeView sets it to null
    /// when it destroys the panel.
    /// </summary>
    private GameObject m_SmashEggWindow;
    public GameSocket m_GameSocket;
    private GameObject m_SlectStyleWindow;
    /// <summary>
    /// Hidden template egg inside the panel; initEggs clones it ten times.
    /// </summary>
    private GameObject m_theEgg;
    private Transform m_eggParent;
    /// <summary>
    /// Every animation and startGame's reward preview run only when eggList holds exactly this many
    /// eggs.
    /// </summary>
    private const int EGG_NUM = 10;
    private List<GameObject> eggList = new List<GameObject>();
    /// <summary>
    /// Rewards parsed once from the christmas table entry with key 1; it is shuffled before each
    /// round and again at the end of a round.
    /// </summary>
    private List<ChirstmasItem> itemList;
    /// <summary>
    /// True from a successful begin reply until BrokedEggEnd or closeView; clicks are ignored and
    /// close skips the exit prompt while it is false.
    /// </summary>
    private bool isSmashEgg = false;
    /// <summary>
    /// Local position of egg 0 in a 5-column grid; each other egg is offset 180 per column and -280
    /// per row.
    /// </summary>
    private Vector3 theFirstEggPos = new Vector3(-372, 80, -18);
    private Vector3 centerPos = new Vector3(0, 30, -18);
    /// <summary>
    /// Cached count of item 60011. SlectSmashEggStyleHandle and ClickSmashEggAgainHandle read this
    /// cached value instead of querying the bag again.
    /// </summary>
    private int hammerNum = 888;
    private List<int> brokeList = new List<int>();
    /// <summary>
    /// Eggs broken this round, with the reward reported by the server; it is cleared at the start
    /// of each round.
    /// </summary>
    private List<ChirstmasItem> brokeEggList = new List<ChirstmasItem>();
    /// <summary>
    /// Index of the last egg sent to the server, so a second click on it before another egg is
    /// clicked sends nothing.
    /// </summary>
    private int lastClickIdx = -1;
    /// <summary>
    /// One reward entry. idx is the egg slot (-1 when the entry came from the table rather than a
    /// server reply); itemId and itemNum are -1 until set.
    /// </summary>
    public class ChirstmasItem {
        public bool isSmash = false;
        public int itemId = -1;
        public int itemNum = -1;
        public int idx = -1;
    }

    // Use this for initialization
	void Start () 
    {
        // Shares the socket held by MainScript; every request and reply in this class goes through
        // it.
        m_GameSocket = MainScript.m_GameSocket;
	}

    public void OpenSmashEggWindow()
    {
        // Opens only when the player holds at least one item 60011; otherwise only the prompt is
        // shown.
        hammerNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(60011);
        if (hammerNum > 0)
        {
            // Loads a new panel only when no clone already exists in the scene, so two panels are
            // never open at once.
            GameObject eggSPanel = GameObject.Find("SmashEggPanel(Clone)");

            if (eggSPanel == null)
            {
                m_SmashEggWindow = LoadResources.GetResourceObject("Windows/FestivalActivity/SmashEggPanel", MainScript.GetAnchor.transform);
            }
            // Registers the panel with MainScript before the null check below, so a null window is
            // passed on too.
            MainScript.SetCurOpenUI(m_SmashEggWindow);
            if (m_SmashEggWindow != null)
            {
                m_SlectStyleWindow = m_SmashEggWindow.transform.FindChild("SlectStylePane").gameObject;
                m_theEgg = m_SmashEggWindow.transform.FindChild("eggsPanel/egg").gameObject;
                m_eggParent = m_SmashEggWindow.transform.FindChild("eggsPanel").transform;
                UpdateEggMoney();
                UpdateHammerNum();
            }
            // The egg list is cleared before initEggs when a panel was freshly loaded, so that ten
            // new eggs are cloned under it rather than reusing eggs from a destroyed one.
            if (eggSPanel == null)
            {
                eggList.Clear();
            }
            // Runs after the window's children are found, because initEggs clones m_theEgg under
            // m_eggParent.
            initItemList();
            initEggs();
        }
        else
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("你身上已经没有小金锤了，无法开启砸蛋游戏，在世界各个地图找到有缘人可获得小金锤哦");
        }
    }

    /// <summary>
    /// Builds itemList from the table's item string only on the first call; later calls keep the
    /// list that was parsed first.
    /// </summary>
    private void initItemList()
    {
        if (MainScript.GetDataBase.christmas == null || !MainScript.GetDataBase.christmas.ContainsKey(1))
        {
            return;
        }
        if (itemList == null)
        {
            itemList = new List<ChirstmasItem>();
            string items = MainScript.GetDataBase.christmas[1].m_items;
            if (!string.IsNullOrEmpty(items))
            {
                // Each '}' ends one reward entry; empty pieces, such as the one after a trailing
                // '}', are skipped.
                string[] itemArray = items.Split('}');
                if (itemArray != null && itemArray.Length > 0)
                {
                    ChirstmasItem chirsItem = null;
                    foreach (string str in itemArray)
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            // Fields within an entry are split on the full-width comma '，'.
                            // Entries with fewer than three fields are dropped.
                            string[] itemInfo = str.Split('，');
                            if (itemInfo != null && itemInfo.Length > 2)
                            {
                                chirsItem = new ChirstmasItem();
                                foreach (string str2 in itemInfo)
                                {
                                    string tempStr = str2;
                                    if (!string.IsNullOrEmpty(tempStr))
                                    {
                                        // Only the last five characters of a field are parsed. For
                                        // example, the fields "ab60012", "3" and "9" give itemId
                                        // 60012 and itemNum 3, and the third field is ignored
                                        // because both values are already set. int.Parse throws if
                                        // those characters are not digits.
                                        if (tempStr.Length > 5)
                                        {
                                            tempStr = tempStr.Substring(tempStr.Length - 5);
                                        }
                                        if (chirsItem.itemId == -1)
                                        {
                                            chirsItem.itemId = int.Parse(tempStr);
                                        }
                                        else if (chirsItem.itemNum == -1)
                                        {
                                            chirsItem.itemNum = int.Parse(tempStr);
                                        }
                                    }
                                }
                                itemList.Add(chirsItem);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 点击了一个蛋
    /// </summary>
    /// <param name="index"></param>
    void EggClickHandle(int index)
    {
        // Clicks outside a running round are ignored.
        if (!isSmashEgg)
        {
            return;
        }
        if (index == lastClickIdx)
        {
            return;
        }
        // An egg that the server has already broken this round is never sent again.
        if (brokeEggList != null)
        {
            ChirstmasItem chirsItem = brokeEggList.Find((ChirstmasItem item) =>
            {
                return item.idx == index;
            });
            if (chirsItem != null)
            {
                return;
            }
        }
        Debug.LogWarning("点击index："+index);
        lastClickIdx = index;
        // Sends a one-byte request that holds the egg index; the reply arrives later through
        // brokeEggReturn, which records the result and plays the break animation.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0, 0), (int)M_PROTOCOLS.CtoL_HOLIDAY_ACTIVITY, (int)C_PROTOCOLS.CtoL_REQ_SMASH_ONE_EGG);
        m_GameSocket.m_SendCache.WriteByte((byte)index);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50024", false, 1.0f);
    }

    /// <summary>
    /// Plays the break sequence for one egg slot. The broke sprite shows first; after 0.5s the
    /// effect shows and Normal hides; after 0.1s broke hides; after 0.3s brokeYet shows; after 0.9s
    /// the server's reward appears. The window is checked again after each wait, because closeView
    /// may destroy it during the pause.
    /// </summary>
    IEnumerator showBrokedEffect(int curClickIdx)
    {
        if (m_SmashEggWindow != null)
        {
            GameObject egg = null;
            // A slot index beyond eggList makes the coroutine end without any visual change.
            if (eggList != null && eggList.Count > curClickIdx)
            {
                egg = eggList[curClickIdx];
                if (egg != null)
                {
                    GameObject stateBg = egg.transform.FindChild("broke").gameObject;
                    if (stateBg != null)
                    {
                        stateBg.SetActive(true);
                    }

                    yield return new WaitForSeconds(0.5f);
                    if (m_SmashEggWindow != null)
                    {
                        egg.transform.FindChild("effect_40074").gameObject.SetActive(true);
                        egg.transform.FindChild("effect_40074").gameObject.SetActiveRecursively(true);
                        stateBg = egg.transform.FindChild("Normal").gameObject;
                        if (stateBg != null)
                        {
                            stateBg.SetActive(false);
                        }
                    }
                    yield return new WaitForSeconds(0.1f);

                    if (m_SmashEggWindow != null)
                    {
                        stateBg = egg.transform.FindChild("broke").gameObject;
                        if (stateBg != null)
                        {
                            stateBg.SetActive(false);
                        }
                    }
                    yield return new WaitForSeconds(0.3f);

                    if (m_SmashEggWindow != null)
                    {
                        stateBg = egg.transform.FindChild("brokeYet").gameObject;
                        if (stateBg != null)
                        {
                            stateBg.SetActive(true);
                        }
                    }
                    yield return new WaitForSeconds(0.9f);

                    if (m_SmashEggWindow != null)
                    {
                        stateBg = egg.transform.FindChild("reward").gameObject;
                        if (stateBg != null && brokeEggList != null)
                        {
                            // The reward comes from the server entry for this slot in
                            // brokeEggList, not from itemList. brokeEggReturn adds that entry
                            // before it starts this coroutine.
                            ChirstmasItem chirsItem = brokeEggList.Find((ChirstmasItem item) =>
                            {
                                return item.idx == curClickIdx;
                            });
                            if (chirsItem != null)
                            {
                                BaseItemTemplate baseItem = MainScript.GetDataBase.item[chirsItem.itemId];
                                if (baseItem != null)
                                {
                                    stateBg.transform.FindChild("nameLabel").GetComponent<UILabel>().text = baseItem.m_strName;
                                    stateBg.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "icon_" + chirsItem.itemId;
                                    stateBg.transform.FindChild("num").GetComponent<UILabel>().text = chirsItem.itemNum.ToString();
                                    // Sets z to -100, in front of the -10 that previews and
                                    // unbroken rewards use, so won rewards are layered on top.
                                    stateBg.transform.localPosition = new Vector3(stateBg.transform.localPosition.x, stateBg.transform.localPosition.y, -100);
                                    stateBg.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// 砸蛋结果返回
    /// </summary>
    public void brokeEggReturn()
    {
        // Turns the server's smash reply into a brokeEggList entry, then starts the animation for
        // that slot.
        SmashOneEgg smashEgg = m_GameSocket.m_FestivalMessage.m_smashOneEgg;
        Debug.LogWarning("点击返回的");
        if (brokeList != null && smashEgg != null)
        {
            int index = smashEgg.index;
            Debug.LogWarning("点击返回的index："+index);
            ChirstmasItem chr = new ChirstmasItem();
            chr.idx = index;
            chr.isSmash = true;
            chr.itemId = smashEgg.itemId;
            chr.itemNum = smashEgg.itemNum;
            // Added before the coroutine starts, so its final step can find this reward and
            // EggClickHandle rejects further clicks on this egg.
            brokeEggList.Add(chr);
            StartCoroutine(showBrokedEffect(index));  
        }
       
    }

    /// <summary>
    /// Refreshes the gold and coin labels. The Contents/glodNum and Contents/silverNum lookups are
    /// chained straight to gameObject, so a missing child fails before the null check below.
    /// </summary>
    public void UpdateEggMoney()
    {
        if(m_SmashEggWindow != null)
        {
            MoneyInfoNode m_moneyInfoNode = m_GameSocket.m_itemMessage.m_moneyInfoNode;
            GameObject glodObj = m_SmashEggWindow.transform.FindChild("Contents/glodNum").gameObject;
            if(glodObj != null)
            {
                int gold = m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
                // Values of 1,000,000 or more are shown in units of ten thousand with integer
                // division; for example 1,234,567 shows as "123万".
                if (gold < 1000000)
                {
                    glodObj.GetComponent<UILabel>().text = gold.ToString();
                }
                else
                {
                    glodObj.GetComponent<UILabel>().text = gold / 10000 + "万";
                }
            }
            GameObject silverObj = m_SmashEggWindow.transform.FindChild("Contents/silverNum").gameObject;
            if (silverObj != null)
            {
                int gold = m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
                if (gold < 1000000)
                {
                    silverObj.GetComponent<UILabel>().text = gold.ToString();
                }
                else
                {
                    silverObj.GetComponent<UILabel>().text = gold / 10000 + "万";
                }
            }
        }
    }

    /// <summary>
    /// Queries the bag again for item 60011, updates the cached hammerNum, and formats the label
    /// the same way as the money labels.
    /// </summary>
    public void UpdateHammerNum()
    {
        if (m_SmashEggWindow != null)
        {
            hammerNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(60011);
            GameObject hammerNumObj = m_SmashEggWindow.transform.FindChild("Contents/hammerNum").gameObject;
            if (hammerNumObj != null)
            {
                if (hammerNum < 1000000)
                {
                    hammerNumObj.GetComponent<UILabel>().text = hammerNum.ToString();
                }
                else
                {
                    hammerNumObj.GetComponent<UILabel>().text = hammerNum / 10000 + "万";
                }
            }
        }
    }

    /// <summary>
    /// 初始化10个蛋
    /// </summary>
    void initEggs()
    {
        if (m_SlectStyleWindow != null)
        {
            m_SlectStyleWindow.SetActive(true);
        }

        GameObject rewardObj = null;
        // Eggs are cloned only when the list has fewer than ten. A reopened panel keeps the eggs
        // it already has, and OpenSmashEggWindow clears the list for a fresh panel.
        if (eggList.Count < EGG_NUM)
        {
            GameObject egg = null;
            for (int i = 0; i < EGG_NUM; i++)
            {
                egg = Instantiate(m_theEgg) as GameObject;
                egg.transform.parent = m_eggParent;
                // Places the egg in its grid slot; for example i = 7 is column 2, row 1, so it
                // goes to (-372+360, 80-280, -18) = (-12, -200, -18).
                egg.transform.localPosition = new Vector3(theFirstEggPos.x + i % 5 * 180, theFirstEggPos.y - i / 5 * 280, theFirstEggPos.z);
                egg.transform.localScale = Vector3.one;
                egg.transform.name = "egg" + i;
                UIGameButtonMessage normal = egg.transform.FindChild("Normal").GetComponent<UIGameButtonMessage>();
                // The button index is what the click handler later receives as the egg index.
                normal.index = i;
                UISprite upIcon = normal.transform.GetComponent<UISprite>();
                upIcon.alpha = 1;
                eggList.Add(egg);
            }
        }
        foreach (GameObject egg in eggList)
        {
            egg.transform.FindChild("Normal").gameObject.SetActive(true);
            UISprite upIcon = egg.transform.FindChild("Normal").transform.GetComponent<UISprite>();
            upIcon.alpha = 1;
            egg.transform.FindChild("broke").gameObject.SetActive(false);
            egg.transform.FindChild("brokeYet").gameObject.SetActive(false);
            // Colliders stay off through the preview and shuffle animations; beginCanSmashEgg
            // turns them back on.
            egg.transform.FindChild("Normal").transform.GetComponent<BoxCollider>().enabled = false;
            egg.SetActive(true);
            rewardObj = egg.transform.FindChild("reward").gameObject;
            if (rewardObj != null)
            {
                rewardObj.SetActive(false);
            }
        }
        GameObject againTipObj = m_SmashEggWindow.transform.FindChild("ClickAgainPanel").gameObject;
        if (againTipObj != null)
        {
            againTipObj.SetActive(false);
        }
        arrrandomItemList();
    }

    /// <summary>
    /// Swaps each position with a random position anywhere in the list. Random.Range with int
    /// bounds excludes the upper bound, so every index is valid. A list with zero or one entry is
    /// left unchanged.
    /// </summary>
    private void arrrandomItemList()
    {
        if (itemList != null)
        {
            int newIdx = 0;
            ChirstmasItem chirs = null;
            for (int i = 0; i < itemList.Count; i++)
            {
                newIdx = UnityEngine.Random.Range(0, itemList.Count);
                if (newIdx != i)
                {
                    chirs = itemList[i];
                    itemList[i] = itemList[newIdx];
                    itemList[newIdx] = chirs;
                }
            }
        }
    }

    /// <summary>
    /// Handles the server's reply to the begin request. sResult 1 starts a round, and 2 shows a
    /// prompt that gold or coin is short. Any other value does nothing.
    /// </summary>
    public void startGame()
    {
        if (eggList != null && m_GameSocket.m_FestivalMessage.m_beginSmash.sResult == 1)
        {
            ChooseSmash_Close_Event();
            isSmashEgg = true;
            GameObject rewardObj = null;
            BaseItemTemplate baseItem = null;
            ChirstmasItem chirsItem = null;
            GameObject eggObj = null;
            // Clears the last round's results and click memory, so every egg can be clicked again.
            brokeEggList.Clear();
            lastClickIdx = -1;
            TweenAlpha ta = null;
            // The reward preview is skipped unless both lists hold exactly ten entries. The eggs
            // still play the later animation steps even then.
            if (itemList != null && itemList.Count == EGG_NUM && eggList != null && eggList.Count == EGG_NUM)
            {
                for (int i = 0; i < EGG_NUM; i++)
                {
                    chirsItem = itemList[i];
                    eggObj = eggList[i];
                    if (chirsItem != null && eggObj != null)
                    {
                        ta = eggObj.transform.FindChild("Normal").transform.GetComponent<TweenAlpha>();
                        if (ta == null)
                        {
                            ta = (eggObj.transform.FindChild("Normal").gameObject.AddComponent<TweenAlpha>()) as TweenAlpha;
                        }
                        if (ta != null)
                        {
                            // Pinning from and to at 1 before Reset rewinds the tween to full
                            // opacity. The real 1→0.4 fade over one second is then set up from
                            // that value, so the rewards behind the eggs show through.
                            ta.from = 1;
                            ta.to = 1;
                            ta.Reset();
                            ta.duration = 1;
                            ta.method = UITweener.Method.EaseInOut;
                            ta.from = 1;
                            ta.to = 0.4f;
                            ta.enabled = true;
                        }
                        rewardObj = eggObj.transform.FindChild("reward").gameObject;
                        if (rewardObj != null)
                        {
                            // Preview egg i shows itemList[i]. That is the order shuffled in
                            // initEggs, and it does not decide what a smash returns.
                            baseItem = MainScript.GetDataBase.item[chirsItem.itemId];
                            if (baseItem != null)
                            {
                                rewardObj.transform.FindChild("nameLabel").GetComponent<UILabel>().text = baseItem.m_strName;
                                rewardObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "icon_" + chirsItem.itemId;
                                rewardObj.transform.FindChild("num").GetComponent<UILabel>().text = chirsItem.itemNum.ToString();
                                rewardObj.SetActive(true);
                                rewardObj.transform.localPosition = new Vector3(rewardObj.transform.localPosition.x, rewardObj.transform.localPosition.y, -10);
                            }
                        }
                    }
                }
            }
            // Starts the timed chain: 2s to resetEggAlpha, 1s to gatherEggs, 1.5s to separateEggs,
            // 1s to beginCanSmashEgg. Eggs become clickable about 5.5s after this reply.
            Invoke("resetEggAlpha",2.0f);
        }
        else if (m_GameSocket.m_FestivalMessage.m_beginSmash.sResult == 2)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("元宝或银两不足");
        }
        
    }

    /// <summary>
    /// Fades every egg from 0.4 back to full opacity over one second, then schedules the gather
    /// step. The chain stops here if the window is gone or the egg count is not ten.
    /// </summary>
    private void resetEggAlpha()
    {
        if (m_SmashEggWindow != null && eggList != null && eggList.Count == EGG_NUM)
        {
            TweenAlpha ta = null;
            GameObject eggObj = null;
            for (int i = 0; i < EGG_NUM; i++)
            {
                eggObj = eggList[i];
                if (eggObj != null)
                {
                    ta = eggObj.transform.FindChild("Normal").transform.GetComponent<TweenAlpha>();
                    if (ta == null)
                    {
                        ta = (eggObj.transform.FindChild("Normal").gameObject.AddComponent<TweenAlpha>()) as TweenAlpha;
                    }
                    if (ta != null)
                    {
                        // Uses the same pin, Reset and retarget sequence as in startGame, here
                        // starting at 0.4.
                        ta.from = 0.4f;
                        ta.to = 0.4f;
                        ta.Reset();
                        ta.method = UITweener.Method.EaseInOut;
                        ta.from = 0.4f;
                        ta.to = 1f;
                        ta.enabled = true;
                        ta.duration = 1.0f;
                        
                    }
                }
            }
            Invoke("gatherEggs",1.0f);
        }
    }
    /// <summary>
    /// 聚拢
    /// </summary>
    private void gatherEggs()
    {
        // Hides the reward previews and moves every egg from its grid slot to centerPos over one
        // second.
        if (m_SmashEggWindow != null)
        {
            TweenPosition tp = null;
            if (eggList != null && eggList.Count == EGG_NUM)
            {
                GameObject eggObj = null;
                GameObject rewardObj = null;
                for (int i = 0; i < EGG_NUM; i++)
                {
                    eggObj = eggList[i];
                    if (eggObj != null)
                    {
                        rewardObj = eggObj.transform.FindChild("reward").gameObject;
                        if (rewardObj != null)
                        {
                            rewardObj.SetActive(false);
                        }
                        tp = eggObj.transform.GetComponent<TweenPosition>();
                        if (tp == null)
                        {
                            tp = eggObj.AddComponent<TweenPosition>();
                        }
                        if (tp != null)
                        {
                            // Computed with the same grid formula as initEggs, so every egg starts
                            // from its own slot even if an earlier tween left it elsewhere.
                            tp.from = new Vector3(theFirstEggPos.x + i % 5 * 180, theFirstEggPos.y - i / 5 * 280, theFirstEggPos.z);
                            tp.to = new Vector3(theFirstEggPos.x + i % 5 * 180, theFirstEggPos.y - i / 5 * 280, theFirstEggPos.z);
                            tp.Reset();
                            tp.duration = 1;
                            tp.style = UITweener.Style.Once;
                            tp.from = new Vector3(theFirstEggPos.x + i % 5 * 180, theFirstEggPos.y - i / 5 * 280, theFirstEggPos.z); ;
                            tp.to = centerPos;
                            tp.enabled = true;
                        }
                    }
                }
            }

            Invoke("separateEggs", 1.5f);
        }
    }

    /// <summary>
    /// 分开
    /// </summary>
    private void separateEggs()
    {
        // Moves every egg from centerPos back to its own grid slot, then enables clicks one second
        // later.
        if (m_SmashEggWindow != null)
        {
            TweenPosition tp = null;
            if (eggList != null && eggList.Count == EGG_NUM)
            {
                GameObject eggObj = null;
                for (int i = 0; i < EGG_NUM; i++)
                {
                    eggObj = eggList[i];
                    if (eggObj != null)
                    {
                        tp = eggObj.transform.GetComponent<TweenPosition>();
                        if (tp == null)
                        {
                            tp = eggObj.AddComponent<TweenPosition>();
                        }
                        if (tp != null)
                        {
                            tp.from = centerPos;
                            tp.to = centerPos;
                            tp.Reset();
                            tp.style = UITweener.Style.Once;
                            tp.from = centerPos;
                            tp.enabled = true;
                            tp.duration = 1;
                            tp.to = new Vector3(theFirstEggPos.x + i % 5 * 180, theFirstEggPos.y - i / 5 * 280, theFirstEggPos.z);
                        }
                    }
                }

                Invoke("beginCanSmashEgg",1);
            }
        }
    }

    /// <summary>
    /// Turns on the Normal colliders, so clicks reach EggClickHandle. This is the last step of the
    /// startGame chain.
    /// </summary>
    private void beginCanSmashEgg()
    {
        if (m_SmashEggWindow != null)
        {
            foreach (GameObject eggObj in eggList)
            {
                if (eggObj != null)
                {
                    eggObj.transform.FindChild("Normal").transform.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// 游戏彻底结束
    /// </summary>
    public void BrokedEggEnd()
    {
        Debug.LogWarning("彻底结束了");
        isSmashEgg = false;
        Invoke("showBrokedResult", 2.5f);
    }

    /// <summary>
    /// 砸蛋彻底结束展示砸蛋结果
    /// </summary>
    private void showBrokedResult()
    {
        if (m_SmashEggWindow != null && eggList != null && itemList != null)
        {
            // A new shuffle changes which table rewards the unbroken eggs show.
            arrrandomItemList();
            GameObject rewardObj = null;
            ChirstmasItem chirsItem = null;
            BaseItemTemplate baseItem = null;
            TweenAlpha ta = null;
            GameObject eggObj = null;
            foreach (ChirstmasItem smashed in brokeEggList)
            {
                if (smashed != null)
                {
                    eggObj = eggList[smashed.idx];
                    if (eggObj != null)
                    {
                        rewardObj = eggObj.transform.FindChild("reward").gameObject;
                        if (rewardObj != null && brokeEggList != null)
                        {
                            baseItem = MainScript.GetDataBase.item[smashed.itemId];
                            if (baseItem != null)
                            {
                                rewardObj.transform.FindChild("nameLabel").GetComponent<UILabel>().text = baseItem.m_strName;
                                rewardObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "icon_" + smashed.itemId;
                                rewardObj.transform.FindChild("num").GetComponent<UILabel>().text = smashed.itemNum.ToString();
                                rewardObj.transform.localPosition = new Vector3(rewardObj.transform.localPosition.x, rewardObj.transform.localPosition.y, -100);
                                rewardObj.SetActive(true);
                                // Hides the egg shell of a broken egg, so only its reward is
                                // visible.
                                eggObj.transform.FindChild("Normal").active = false;
                            }
                        }
                    }
                }
            }
            foreach (GameObject egg in eggList)
            {
                if (egg != null)
                {
                    // Every egg becomes unclickable until the next round enables the colliders
                    // again.
                    egg.transform.FindChild("Normal").transform.GetComponent<BoxCollider>().enabled = false;
                    rewardObj = egg.transform.FindChild("reward").gameObject;
                    // Only eggs whose reward is still hidden (not broken) get a dimmed shell and a
                    // table reward.
                    if (rewardObj != null && !rewardObj.active)
                    {
                        ta = egg.transform.FindChild("Normal").transform.GetComponent<TweenAlpha>();
                        if (ta == null)
                        {
                            ta = (egg.transform.FindChild("Normal").gameObject.AddComponent<TweenAlpha>()) as TweenAlpha;
                        }
                        if (ta != null)
                        {
                            ta.from = 1;
                            ta.to = 1;
                            ta.Reset();
                            ta.enabled = true;
                            ta.duration = 1;
                            ta.from = 1;
                            ta.to = 0.4f;
                            ta.method = UITweener.Method.EaseInOut;
                        }

                        foreach (ChirstmasItem chirInfo in itemList)
                        {
                            // Matching is by itemId. A table reward whose id is already shown is
                            // skipped, even if its amount is different.
                            chirsItem = brokeEggList.Find((ChirstmasItem item) =>
                            {
                                return item.itemId == chirInfo.itemId;
                            });
                            if (chirsItem == null)
                            {
                                chirsItem = chirInfo;
                                // Adding the picked entry marks its id as used, so the next
                                // unbroken egg gets a different reward. If every id is used, the
                                // egg's reward stays hidden.
                                brokeEggList.Add(chirInfo);
                                if (chirsItem != null)
                                {
                                    baseItem = MainScript.GetDataBase.item[chirsItem.itemId];
                                    if (baseItem != null)
                                    {
                                        rewardObj.transform.FindChild("nameLabel").GetComponent<UILabel>().text = baseItem.m_strName;
                                        rewardObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "icon_" + chirsItem.itemId;
                                        rewardObj.transform.FindChild("num").GetComponent<UILabel>().text = chirsItem.itemNum.ToString();
                                        rewardObj.transform.localPosition = new Vector3(rewardObj.transform.localPosition.x, rewardObj.transform.localPosition.y, -10);
                                        rewardObj.SetActive(true);
                                    }
                                }
                                break;
                            }
                        }

                    }
                }
            }
            Invoke("showClickAgainPanel", 3f);
        }
    }

    /// <summary>
    /// Closes at once, without asking, whether or not a round is running.
    /// </summary>
    void SmashEgg_Cancel_Event(int index)
    {
        closeView();
    }

    /// <summary>
    /// During a round the player must confirm before closing; otherwise the panel closes at once.
    /// </summary>
    void SmashEgg_Close_Event(int index)
    {
        if (isSmashEgg)
        {
            showExitTips();
        }
        else
        {
            closeView();
        }
    }

    /// <summary>
    /// 选择砸蛋类型
    /// </summary>
    void ChooseSmash_Close_Event()
    {
        if (m_SlectStyleWindow != null)
        {
            m_SlectStyleWindow.SetActive(false);
        }
    }

    /// <summary>
    /// 选择去砸蛋
    /// </summary>
    void SlectSmashEggStyleHandle(int index)
    {
        // Uses the cached hammerNum from the last open or label refresh.
        if (hammerNum <= 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("你身上已经没有小金锤了，无法开启砸蛋游戏，在世界各个地图找到有缘人可获得小金锤哦");
            return;
        }
        MoneyInfoNode m_moneyInfoNode = m_GameSocket.m_itemMessage.m_moneyInfoNode;
        if (index == 3)
        {
            int gold = m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
            if (gold < 20)
            {
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
                return;
            }
        }
        else if (index == 2)
        {
            int silver = m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
            if (silver < 200000)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("银两不足");
                return;
            }
        }
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0, 0), (int)M_PROTOCOLS.CtoL_HOLIDAY_ACTIVITY, (int)C_PROTOCOLS.CtoL_REQ_BEGIN_SMASH);
        m_GameSocket.m_SendCache.WriteByte((byte)index);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    
    /// <summary>
    /// 再砸一次
    /// </summary>
    void ClickSmashEggAgainHandle()
    {
        if(m_SmashEggWindow != null)
        {
            if (hammerNum > 0)
            {
                initEggs();
                GameObject againTipObj = m_SmashEggWindow.transform.FindChild("ClickAgainPanel").gameObject;
                if (againTipObj != null)
                {
                    againTipObj.SetActive(false);
                }
            }
            else
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("你身上已经没有小金锤了，无法开启砸蛋游戏，在世界各个地图找到有缘人可获得小金锤哦");
            }
        }
    }

    private void showClickAgainPanel()
    {
        if (m_SmashEggWindow != null)
        {
            GameObject againTipObj = m_SmashEggWindow.transform.FindChild("ClickAgainPanel").gameObject;
            if (againTipObj != null)
            {
                againTipObj.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Ends any round and destroys the panel. It cancels every pending step of the Invoke chain by
    /// name, then sets m_SmashEggWindow to null, which the coroutine and other delayed steps check.
    /// </summary>
    private void closeView()
    {
        isSmashEgg = false;
        StopCoroutine("showBrokedEffect");
        CancelInvoke("showClickAgainPanel");
        CancelInvoke("resetEggAlpha");
        CancelInvoke("gatherEggs");
        CancelInvoke("separateEggs");
        CancelInvoke("showBrokedResult");
        CancelInvoke("beginCanSmashEgg");
        LoadResources.DestoryObject(m_SmashEggWindow);
        m_SmashEggWindow = null;
        // Frees assets left unused after the panel is destroyed, then asks for a garbage
        // collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1.0f);
    }

    private void showExitTips()
    {
        // The confirm window is given the method name "closeView" to call if the player chooses to
        // give up the round.
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("砸蛋进行中，是否放弃砸蛋！", "closeView", false);
    }
}
