/*
 * Drives the mount window, which has three tabs: horse training, soma upgrades and horse
 * appearances. OpenMountWindow builds the panel once and sends three data requests. ReceiveData
 * records each reply, and only after all three have arrived does initStartData fill the tabs from
 * the cached nodes on m_GameSocket.m_MountMessage. Button handlers send upgrade, use, ride and
 * reward requests. The matching responses patch those cached nodes in place and redraw the
 * affected tab. CloseMountWindow destroys the panel and clears the cache and flags, so the next
 * open waits for fresh data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 坐骑界面处理脚本
/// </summary>
public class MountHandle : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// Maps the horse table's m_nNature codes to display names; SetHorseData looks descriptions up
    /// here with the nature code as key.
    /// </summary>
    Hashtable AttributeHash = new Hashtable();//描述与属性的哈希表

    /// <summary>
    /// Holds the five training slots. Slot i (0 to 4) maps to training type i+1, so the i-th
    /// TrainItem row shows type i+1.
    /// </summary>
    Dictionary<int, int> TrainDic = new Dictionary<int, int>();//训练字典，key是类型，value是表里的ID

    private GameSocket m_GameSocket; //网络通讯模块

    private DataBase m_DataBase;    //数据库

    public GameObject m_MountWindow;  //坐骑界面对象
    public GameObject m_HorsePrefab;  //坐骑预制件
    public GameObject m_SomaPrefab;  //相马预制件
    public GameObject m_MountChooseWindow;  //坐骑二次确认界面
    public GameObject m_Model;  //模型区域
    public GameObject m_Train;  //训练界面
    public GameObject m_Soma;  //相马界面
    public GameObject m_Horse;  //外观界面


    /// <summary>
    /// Training type currently selected, starting at 1. TrianCheck_Event reads it as
    /// TrainItem(type-1), and CloseMountWindow resets it to 1.
    /// </summary>
    int currentTrian = 1;
    /// <summary>
    /// While false, the gold-cost confirmation is skipped and paid training is sent at once. It can
    /// only be cleared by the checkbox or the prompt's checked flag.
    /// </summary>
    bool showBuyTrainTip = true;

    public bool isRide = false;

    /// <summary>
    /// All three reply flags must be true before any code touches the cached nodes. Close resets
    /// them, and the bag coroutines poll them.
    /// </summary>
    bool trainStatus = false;  //训练数据是否接收
    bool somaStatus = false;   //相马数据是否接收
    bool horseStatus = false;  //外观数据是否接收

    /// <summary>
    /// Sum of all training levels. SetTrainData recomputes it and setSomaItem reads it, so the
    /// train tab must be refreshed before the soma tab.
    /// </summary>
    int equitationAllLevel = 0;  //训练总等级

    /// <summary>
    /// True only during BagIntoMount, so that switching to the appearance tab does not auto-select
    /// the current horse over the bag item's horse.
    /// </summary>
    bool isFromBag = false;  //是否来自背包的跳转

    #endregion 变量

    #region 日志
    public static Assets.Script.Lib.Log.Logger log = Assets.Script.Lib.Log.LoggerFactory.GetInstance().GetLogger(typeof(MountHandle));
    #endregion 

    void Start()
    {

        // Caches the shared socket and table data. Every later method reads mount, role, bag and
        // money state through these two references.
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;
        // Loading from Resources here replaces whatever prefab was assigned in the inspector.
        m_HorsePrefab = Resources.Load("Windows/Mount/Horse") as GameObject;  //加载外观预制件
        m_SomaPrefab = Resources.Load("Windows/Mount/SomaItem") as GameObject;  //加载相马预制件
        // Called only once per component, because Hashtable.Add throws on a duplicate key.
        initAttribute();

    }

    #region 初始化
    void initAttribute()
    {
        AttributeHash.Add(0, "根骨");
        AttributeHash.Add(1, "体质");
        AttributeHash.Add(2, "武力");
        AttributeHash.Add(3, "耐力");
        AttributeHash.Add(4, "悟性");
        AttributeHash.Add(5, "当前生命");
        AttributeHash.Add(6, "生命");
        AttributeHash.Add(7, "当前内力");
        AttributeHash.Add(8, "内力");
        AttributeHash.Add(9, "攻击");
        AttributeHash.Add(10, "防御");
        AttributeHash.Add(11, "命中");
        AttributeHash.Add(12, "闪避");
        AttributeHash.Add(13, "暴击");
        AttributeHash.Add(14, "格挡");
        AttributeHash.Add(15, "");
        AttributeHash.Add(16, "");
        AttributeHash.Add(17, "穿透");
        AttributeHash.Add(18, "坚韧");
    }
    #endregion 初始化

    #region 打开坐骑界面
    public void OpenMountWindow()
    {
        // Stops the player's movement before the window opens.
        MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
        // The panel and its child references are built only when none exists. Later calls just
        // re-request the data.
        if (m_MountWindow == null)
        {
            m_MountWindow = LoadResources.GetResourceObject("Windows/Mount/MountPanel", MainScript.GetAnchor.transform);
            m_MountWindow.transform.localPosition = new Vector3(0, 0, -10);

            // Caches the four tab roots. MountCheckEvent shows and hides them by moving them
            // between y 0 and y 2000.
            m_Model = m_MountWindow.transform.FindChild("Model").gameObject;
            m_Train = m_MountWindow.transform.FindChild("Train").gameObject;
            m_Soma = m_MountWindow.transform.FindChild("Soma").gameObject;
            m_Horse = m_MountWindow.transform.FindChild("Horse").gameObject;
            InitWindow();
            // Registers the new panel as the currently open UI.
            MainScript.SetCurOpenUI(m_MountWindow);
        }
        // The three requests are sent on every call. Their replies arrive later through
        // ReceiveData, in any order.
        GetTrainSend();//获取训练数据
        GetSomaSend();//获取相马数据
        GetHorseSend();//获取外观数据
    }

    #region 初始化坐骑训练、相马之术、坐骑外形
    /// <summary>
    /// Creates the list rows that later refreshes fill in by name, as SomaItem{i} and HorseItem{i}.
    /// Row counts therefore follow the table counts at creation time.
    /// </summary>
    void InitWindow()
    {
        log.Debug("初始化训练类型");
        for (int i = 0; i < 5; i++)
        {
            // TrainDic outlives the panel and InitWindow runs again each time the window is
            // rebuilt. Without this guard, Add would throw on the second open.
            if (!TrainDic.ContainsKey(i))
            {
                TrainDic.Add(i, i + 1);
            }
        }

        log.Debug("初始化相马之术");
        //初始化相马之术
        for (int i = 0; i < m_DataBase.soma.Count; i++)
        {
            // Rows are stacked 120 units apart from y 180. For example, row 0 sits at y 180 and
            // row 3 at y -180.
            GameObject tmpObj = (GameObject)Instantiate(m_SomaPrefab);
            tmpObj.transform.parent = m_Soma.transform.FindChild("SomaListPanel");
            tmpObj.name = "SomaItem" + i;
            tmpObj.transform.localPosition = new Vector3(0, 180 - i * 120, -10);
            tmpObj.transform.localScale = new Vector3(1, 1, 1);
        }

        log.Debug("初始化坐骑外形");
        for (int i = 0; i < m_DataBase.horse.Count; i++)
        {
            GameObject tmpObj = (GameObject)Instantiate(m_HorsePrefab);
            tmpObj.transform.parent = m_Horse.transform.FindChild("HorseList");
            tmpObj.name = "HorseItem" + i;
            tmpObj.transform.localPosition = new Vector3(0, 180 - i * 120, -10);
            tmpObj.transform.localScale = new Vector3(1, 1, 1);
            // Groups all horse checkboxes under HorseList as one radio set, so checking one clears
            // the others.
            tmpObj.transform.FindChild("Checkbox").GetComponent<UICheckbox>().radioButtonRoot = m_Horse.transform.FindChild("HorseList");
        }
    }
    #endregion 初始化坐骑训练、相马之术、坐骑外形

    /// <summary>
    /// 坐骑界面标签切换事件
    /// </summary>
    void MountCheckEvent(int index)
    {
        // Index 0 shows the train tab, 1 the soma tab and 2 the appearance tab. Hidden tabs are
        // parked at y 2000 instead of being deactivated.
        GameObject checkMenu = m_MountWindow.transform.FindChild("CheckMenu").gameObject;
        switch (index)
        {
            case 0:           //训练界面
                m_Model.transform.localPosition = new Vector3(0, 0, 0);
                m_Train.transform.localPosition = new Vector3(0, 0, 0);
                m_Soma.transform.localPosition = new Vector3(0, 2000, 0);
                m_Horse.transform.localPosition = new Vector3(0, 2000, 0);

                checkMenu.transform.FindChild("Train").GetComponent<UICheckbox>().isChecked = true;

                // Reading the cached nodes before all replies have arrived would use empty data.
                // In that case the model is drawn later by initStartData through
                // ChooseHorse_Event.
                if (trainStatus&&somaStatus&&horseStatus)
                { 
                int currentHorId =m_GameSocket.m_MountMessage.m_GetTrainNode.currentHorse; //当前坐骑的id
                // The horse row gives the model resource number and the skin texture number used
                // by SetModel.
                int resource =  m_DataBase.horse[currentHorId].m_nResource;  //资源id
                    int skin =  m_DataBase.horse[currentHorId].m_nSkin;  //皮肤
                    SetModel(resource, skin);
                }
                break;
            case 1:            //相马界面
                m_Model.transform.localPosition = new Vector3(0, 2000, 0);
                m_Train.transform.localPosition = new Vector3(0, 2000, 0);
                m_Soma.transform.localPosition = new Vector3(0, 0, 0);
                m_Horse.transform.localPosition = new Vector3(0, 2000, 0);

                checkMenu.transform.FindChild("Soma").GetComponent<UICheckbox>().isChecked = true;

                break;
            case 2:          //外观界面
                // The model area is shown for the train and appearance tabs but moved away for the
                // soma tab.
                m_Model.transform.localPosition = new Vector3(0, 0, 0);
                m_Train.transform.localPosition = new Vector3(0, 2000, 0);
                m_Soma.transform.localPosition = new Vector3(0, 2000, 0);
                m_Horse.transform.localPosition = new Vector3(0, 0,0);

                checkMenu.transform.FindChild("Horse").GetComponent<UICheckbox>().isChecked = true;

                // When opened from the bag, BagIntoMount selects the item's horse itself after a
                // delay, so auto-selecting the current horse is skipped.
                if (trainStatus && somaStatus && horseStatus&&!isFromBag)
                {
                    int id = m_GameSocket.m_MountMessage.m_GetHorseNode.currentHorse;       //坐骑的id
                    ChooseHorse_Event(id);
                    HorseRelativeMove(id);
                }
                break;
        }
    }
    #endregion 打开坐骑界面

    #region 关闭坐骑界面
    /// <summary>
    /// Also clears the flags and cached nodes, so a stale reply cannot count toward the next open
    /// and the next initStartData uses fresh data.
    /// </summary>
    void CloseMountWindow()
    {
        if (m_MountWindow != null)
        {
            // Destroying the panel removes all tab rows and the loaded model with it. InitWindow
            // recreates them on the next open.
            Destroy(m_MountWindow);
            m_MountWindow = null;
        }
        trainStatus = false;
        somaStatus = false;
        horseStatus = false;
        currentTrian = 1;
        m_GameSocket.m_MountMessage.m_GetTrainNode.Clear();
        m_GameSocket.m_MountMessage.m_GetSomaNode.Clear();
        m_GameSocket.m_MountMessage.m_GetHorseNode.Clear();
        // Frees assets that the destroyed panel no longer references, then forces a collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion 关闭坐骑界面

    #region 二次确认二次确认二次确认二次确认二次确认
    /// <summary>
    /// 二次确认选择界面
    /// </summary>
    void MountChooseWindow(string strInfo, int value)
    {
        // The value follows the type*100 + batch pattern built by the callers and is stored on the
        // Yes button. For example, 301 means type 3 in batch mode.
        if (showBuyTrainTip)
        {
            if (null == m_MountChooseWindow)
            {
                // The dialog is created on first use and reused while it stays open. MountChooseNo
                // destroys it.
                m_MountChooseWindow = LoadResources.GetResourceObject("Windows/Mount/MountChoosePanel", MainScript.GetAnchor.transform);
            }
            // z -300 places the dialog in front of the mount panel, which sits at z -10.
            m_MountChooseWindow.transform.localPosition = new Vector3(0, 0, -300);
            m_MountChooseWindow.transform.FindChild("Label").GetComponent<UILabel>().text = strInfo;
            m_MountChooseWindow.transform.FindChild("Yes").GetComponent<UIGameButtonMessage>().index = value;
        }
        else {
            // Skipping the dialog follows the same path as pressing Yes, so the send and cleanup
            // still happen.
            MountChooseYes(value);
        }
     
    }

    #region 再次购物提示CheckBox点击响应
    /// <summary>
    /// 无需再次提示 CheckBox点击响应
    /// </summary>
    /// <param name="check"></param>
    void MountChooseWindow_CheckBox(GameObject check)
    {
        // Flips the tip setting on each click. The sprite shows "sl_yes" when future prompts are
        // suppressed and "sl_not" when they are not.
        showBuyTrainTip = !showBuyTrainTip;
        if (showBuyTrainTip)
        {
            check.GetComponent<UISprite>().spriteName = "sl_not";
        }
        else
        {
            check.GetComponent<UISprite>().spriteName = "sl_yes";
        }
    }
    #endregion

    #region 点击确定响应
    /// <summary>
    /// 点击确定响应
    /// </summary>
    /// <param name="index"></param>
    void MountChooseYes( int index)
    {
        // A checked "don't ask again" box on the shared prompt turns off this window's tip. The
        // static flag is then cleared so it is not applied twice.
        if (UIGamePromptHandle.m_ChooseTipWindow_checked)
        {
            showBuyTrainTip = false;
            UIGamePromptHandle.m_ChooseTipWindow_checked = false;
        }

        // Decodes the button value. For example, 201 gives type 2 and isBatch 1, while 300 gives
        // type 3 and isBatch 0.
        int type = index / 100;
        int isBatch = index % 100;

        UpgradeTrainSend(type, (short)isBatch);
        // Closes the dialog after sending. This is harmless when the dialog was skipped, because
        // MountChooseNo checks for null.
        MountChooseNo();
    }
    #endregion

    #region 点击选择取消
    /// <summary>
    /// 点击选择取消
    /// </summary>
    void MountChooseNo()
    {
        // The reference is nulled so the next MountChooseWindow call creates a fresh dialog.
        if (null != m_MountChooseWindow)
        {
            Destroy(m_MountChooseWindow);
            m_MountChooseWindow = null;

        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion

    #endregion 打开二次确认

    #region CS协议发送
    /// <summary>
    /// 获取训练数据
    /// </summary>
    void GetTrainSend()
    {
        // Every mount request uses 47 as the second header value, and the third value from 1 to 9
        // tells the requests apart. This request and the next two have an empty body.
        m_GameSocket.m_SendCache.BeginWrite( m_GameSocket.GetByteLenght(0), 47, 1);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 获取相马之术数据
    /// </summary>
    void GetSomaSend()
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 47, 2);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 获取外观数据
    /// </summary>
    void GetHorseSend()
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 47, 3);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 提升坐骑训练
    /// </summary>
    void UpgradeTrainSend(int  type,short isBatch)
    {
        // The body is an int training type followed by a short batch flag, where 0 means single
        // and 1 means batch. The length comes from GetByteLenght(1, 1).
        m_GameSocket.m_SendCache.BeginWrite(  m_GameSocket.GetByteLenght(1, 1), 47, 4);
        m_GameSocket.m_SendCache.WriteInt(type);  //训练类型
        m_GameSocket.m_SendCache.WriteShort(isBatch);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 提升相马之术
    /// </summary>
    void UpgradeSomaSend(int id)
    {
        // The body is a single int: the soma key taken from the pressed upgrade button.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 47, 5);   //长度
        m_GameSocket.m_SendCache.WriteInt(id);   //提升的相马id
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 使用坐骑外观
    /// </summary>
    void UseHorseSend(int id)
    {
        // The body is a single int: the horse id taken from the UseHorseButton index set in
        // ChooseHorse_Event.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 47, 6);   //长度 
        m_GameSocket.m_SendCache.WriteInt(id);   //使用的外观的id
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 领取坐骑奖励
    /// </summary>
    void MountGetRewardSend()
    {
        // This request has no body. Its reply comes back as ReceiveState.MountGetReward.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 47, 7);   //长度
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 骑乘外观
    /// </summary>
    void RideHorseSend()
    {
        // This request and the next carry no body. Which one RideTheHorse sends depends on the
        // role's HorseId at click time.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 47, 8);   //长度
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }

    /// <summary>
    /// 取消骑乘外观
    /// </summary>
    void UnrideHorseSend()
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 47, 9);   //长度
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        log.Debug("数据发送成功");
    }
    #endregion CS 协议发送

    #region SC协议返回
    public void ReceiveData(ReceiveState state)
    {
        // Dispatches every mount reply. The three Get states only set a flag and check for
        // completion; the rest patch the cache and redraw one tab.
        switch (state)
        {
            case ReceiveState.GetTrain:
                trainStatus = true;
                OpenMountWindowResponse();
                break;
            case ReceiveState.GetSoma:
                somaStatus = true;
                OpenMountWindowResponse();
                break;
            case ReceiveState.GetHorse:
                horseStatus = true;
                OpenMountWindowResponse();
                break;
            case ReceiveState.UpgradeTrain:
                Train_Response();
                break;
            case ReceiveState.UpgradeSoma:
                UpgradeSomaResponse();
                break;
            case ReceiveState.UseHorse:
                UseHorseResponse();
                break;
            case ReceiveState.MountGetReward:
                MountRewardResponse();
                break;
            case ReceiveState.Expire:
                MountExpireResponse();
                break;
        }
    }

    /// <summary>
    /// 打开坐骑界面返回
    /// </summary>
    void OpenMountWindowResponse()
    {
        // Each of the three replies calls this method, and only the one that completes the set
        // starts initialization. For example, if the replies arrive as soma, horse, train, only
        // the train reply triggers it.
        if (trainStatus && somaStatus && horseStatus)
        {
            log.Warn("数据接收完成，开始初始化");
            initStartData();
        }
        else
        {
            log.Warn("数据未全部接收完成");
        }
    }

    #region 数据初始化
    /// <summary>
    /// 初始化相关数据
    /// </summary>
    void initStartData()
    {
        // Order matters here. SetTrainData computes equitationAllLevel before SetSomaData uses it
        // to gate the upgrade buttons, and SetHorseData finishes by loading the model.
        GetTrainNode  trainNode =m_GameSocket.m_MountMessage.m_GetTrainNode;
        GetSomaNode somaNode = m_GameSocket.m_MountMessage.m_GetSomaNode;
        GetHorseNode horseNode = m_GameSocket.m_MountMessage.m_GetHorseNode;

        SetTrainData(trainNode);
        SetSomaData(somaNode);
        SetHorseData(horseNode);
        SetTrainItem();
        SetMountGold();
    }
    #endregion

    #region 训练界面刷新

    #region 初始化训练界面
    void SetTrainData(GetTrainNode trainNode)
    {
        

        // Fills the name, per-type progress, total level and ride label from the cached train
        // node, then restores the selected type.
        log.Debug("刷新训练界面");
        SetMountGold();
        GameObject TrainList = m_Train.transform.FindChild("TrainList").gameObject;

        int currentId =  trainNode.currentHorse;      //当前坐骑的id

        // Assumes currentHorse is a key of the horse table. An unknown id throws from the
        // dictionary lookup.
        m_Train.transform.FindChild("Name").GetComponent<UILabel>().text = m_DataBase.horse[currentId].m_sName;

        int i = 0;
        equitationAllLevel = 0;  //总等级
        // Pairs the i-th enumerated TrainDic value, which is a training type, with row
        // TrainItem{i}.
        foreach (int key in TrainDic.Values)
        {
            bool isTrain = false; //是否培养过
            GameObject trainObj = TrainList.transform.FindChild("TrainItem" + i).gameObject;

            log.Debug("trainNode.sLen : " + trainNode.sLen);
            if (trainNode.sLen > 0)
            {
                for (int j = 0; j < trainNode.sLen; j++)
                {
                    // Looks up the server entry for this type. Types the server has never sent
                    // fall through to the "0/5" default below.
                    if (key == trainNode.trianList[j].type)
                    {
                        int nId = trainNode.trianList[j].nId;
                        int level=trainNode.trianList[j].level;
                        int trainValue = trainNode.trianList[j].trainValue;

                        // Levels are summed even when the level is 0, so types with no progress
                        // add nothing.
                        equitationAllLevel += level;

                        int trainVal = 5;
                        // At level 0 the row keeps its current name and description text, and the
                        // target stays at 5.
                        if (level != 0)
                        {
                            trainObj.transform.FindChild("Name").GetComponent<UILabel>().text = m_DataBase.equitation[nId ].m_sName;
                            trainObj.transform.FindChild("Des").GetComponent<UILabel>().text = m_DataBase.equitation[nId].m_sText;
                            // The target is the next row's m_nTrain until level 200 is reached.
                            // For example, level 3 at row nId uses row nId+1. From level 200 on,
                            // the current row's value is used.
                            if (level < 200)
                                trainVal = m_DataBase.equitation[nId + 1].m_nTrain;
                            else
                                trainVal = m_DataBase.equitation[nId].m_nTrain;
                        }
                        else
                        {
                            trainVal = 5;
                        }

                        // Below the target the row shows progress. For example, 3 of 10 shows
                        // "3/10" with fill 0.3. Reaching the target shows the full-level text with
                        // a full bar.
                        if (trainValue < trainVal)
                        {
                            trainObj.transform.FindChild("per").GetComponent<UILabel>().text = trainValue + "/" + trainVal;
                            trainObj.transform.FindChild("Slider/progress").GetComponent<UISprite>().fillAmount = (float)trainValue / (float)trainVal;
                        }
                        else
                        {
                            trainObj.transform.FindChild("per").GetComponent<UILabel>().text = "已满级";
                            trainObj.transform.FindChild("Slider/progress").GetComponent<UISprite>().fillAmount = 1f;
                        }
                        isTrain = true;


                    }
                }
            }

            if (!isTrain)
            {
                trainObj.transform.FindChild("per").GetComponent<UILabel>().text = "0/5";
                trainObj.transform.FindChild("Slider/progress").GetComponent<UISprite>().fillAmount = 0f;
            }

            // The checkbox passes the training type, not the row index, to TrianCheck_Event.
            trainObj.transform.FindChild("Checkbox").GetComponent<UIGameButtonMessage>().index = key;
            i++;
        }

        m_Train.transform.FindChild("Des/Value").GetComponent<UILabel>().text = equitationAllLevel + "[ffffff]级";

        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;   //骑乘的坐骑id
        int horseId = roleInfo.HorseId;                                      
        // A nonzero HorseId means the role is mounted, which sets the ride button to offer
        // dismounting.
        if (horseId == 0)
        {
            isRide = false;
        }
        else
        {
            isRide = true;
        }
        if (isRide)   //0是步行，1是骑乘
        {
            m_Train.transform.FindChild("RideButton").GetComponentInChildren<UILabel>().text = "取消骑乘";
        }
        else
        {
            m_Train.transform.FindChild("RideButton").GetComponentInChildren<UILabel>().text = "骑乘";
        }
        // Reapplies the stored selection, so a refresh after training keeps the same type selected
        // and re-evaluates its max-level state.
        TrianCheck_Event(currentTrian);
    }
    #endregion 初始化训练界面

    #region 切换当前训练类型
    void TrianCheck_Event(int type)
    {
        log.Debug("当前选中的训练类型为  ： " + type);
        // Both train buttons carry the type in their index, which is passed to Train_Event and
        // BatchTrain_Event.
        currentTrian = type;
        m_Train.transform.FindChild("TrainBatchButton").GetComponent<UIGameButtonMessage>().index = type;
        m_Train.transform.FindChild("TrainButton").GetComponent<UIGameButtonMessage>().index = type;
        // Row TrainItem(type-1) matches the slot layout in TrainDic. For example, type 1 selects
        // TrainItem0.
        m_Train.transform.FindChild("TrainList/TrainItem" + (type - 1)).GetComponentInChildren<UICheckbox>().isChecked = true;

        GetTrainNode trainNode = m_GameSocket.m_MountMessage.m_GetTrainNode;

        bool isMaxLevel = false;
        for (int j = 0; j < trainNode.sLen; j++)
        {
            if (type == trainNode.trianList[j].type)
            {
                // Only an exact level of 200 counts as maxed. A type with no server entry counts
                // as not maxed.
                if (trainNode.trianList[j].level == 200)
                {
                    isMaxLevel = true;
                }
                break;
            }
        }

        Transform tmpTF = m_Train.transform.FindChild("TrainButton");
        Transform batchTmpTF = m_Train.transform.FindChild("TrainBatchButton");

        // When maxed, both buttons lose their collider so they cannot be clicked, and their label
        // text is drawn grey.
        if (isMaxLevel)
        {
            tmpTF.GetComponent<BoxCollider>().enabled = false;
            tmpTF.GetComponentInChildren<UISprite>().spriteName = "btns_02";
            tmpTF.GetComponentInChildren<UILabel>().text = "[969696]训练";

            batchTmpTF.GetComponent<BoxCollider>().enabled = false;
            batchTmpTF.GetComponentInChildren<UISprite>().spriteName = "btns_02";
            batchTmpTF.GetComponentInChildren<UILabel>().text = "[969696]批量训练";
        }
        else
        {
            tmpTF.GetComponent<BoxCollider>().enabled = true;
            tmpTF.GetComponentInChildren<UISprite>().spriteName = "btns_01";
            tmpTF.GetComponentInChildren<UILabel>().text = "[e0be61]训练";

            batchTmpTF.GetComponent<BoxCollider>().enabled = true;
            batchTmpTF.GetComponentInChildren<UISprite>().spriteName = "btns_01";
            batchTmpTF.GetComponentInChildren<UILabel>().text = "[e0be61]批量训练";
        }
    }
    #endregion 切换当前训练类型

    #region 坐骑培养点击事件
    void Train_Event(int type)
    {

        // When the main interface reports the black-and-white state, the click is ignored.
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())  //黑白界面 不再操作
        {
            return;
        }
        log.Debug("训练   type为  ： " + type);
        int horsemanshipItemCount =GetTrainItem();     //骑术训练镜数量
        // With no training item, one session costs 5 gold and goes through the confirmation with
        // batch flag 0. For example, type 4 gives the value 400.
        if (horsemanshipItemCount < 1)
        {
            log.Debug("骑术训练不足");
            if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= 5)
            {
                log.Debug("元宝足够");

                string strGold = "是否花费5元宝进行训练？";
                MountChooseWindow(strGold, type * 100);
            }
            else
            {
                log.Debug("元宝不足");
                // Not enough gold opens the payment choice view instead of sending anything.
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
            }

        }
        else
        {
            // With at least one item, the request is sent directly without confirmation. The reply
            // is handled by Train_Response.
            UpgradeTrainSend(type, 0);  //训练
        }
    }
    #endregion 坐骑培养点击事件

    #region 坐骑批量培养
    void BatchTrain_Event(int type)
    {
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())  //黑白界面 不再操作
        {
            return;
        }

        log.Debug("批量训练   type为  ： " + type);

        // Batch training is refused below VIP level 6, with a prompt and no request.
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel < 6)  //vip小于6级时不能使用
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("VIP6以上才能使用\n批量训练", (byte)1);
            return;
        }

        int horsemanshipItemCount = GetTrainItem();     //骑术训练镜数量
        // A batch needs 30 items, and each missing item costs 5 gold. For example, holding 12
        // items gives (30-12)*5 = 90 gold.
        if (horsemanshipItemCount < 30)
        {
            log.Debug("骑术训练不足");
            int consumeGold = (30 - horsemanshipItemCount) * 5;  //花费的元宝数
            if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= consumeGold )
            {
                log.Debug("元宝足够" );

                string strGold = "是否花费"  + consumeGold + "元宝进行训练？";

                // Adds 1 to the value so that MountChooseYes decodes batch mode. For example, type
                // 2 gives 201.
                MountChooseWindow(strGold, type*100+1);
            }
            else
            {
                log.Debug("元宝不足");
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
            }

        }
        else
        {
              UpgradeTrainSend(type, 1);  //批量训练
        }
    }
    #endregion 坐骑批量培养

    #region 骑乘相关

    #region 点击骑乘
    /// <summary>
    /// 点击骑乘
    /// </summary>
    void RideTheHorse()
    {
        // The current state comes from the role's HorseId at click time, not from the isRide
        // field.
        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;   //骑乘的坐骑id
        int horseId = roleInfo.HorseId;
        if (horseId == 0)
        {
            isRide = false;
        }
        else
        {
            isRide = true;
        }

        // The label switches at once to the next action, before the server replies. isRide is then
        // flipped locally to match.
        if (isRide)   //0是步行，1是骑乘
        {
            log.Debug("当前是骑乘状态，点击按钮取消骑乘");
            m_Train.transform.FindChild("RideButton").GetComponentInChildren<UILabel>().text = "骑乘";
            UnrideHorseSend();
        }
        else
        {
            log.Debug("当前是步行状态，点击按钮开始骑乘");
            m_Train.transform.FindChild("RideButton").GetComponentInChildren<UILabel>().text = "取消骑乘";
            RideHorseSend();
        }
        isRide = !isRide;   
    }
    #endregion 点击骑乘

 

    #endregion 骑乘相关

    #region 提升坐骑训练有回包 刷新界面
    /// <summary>
    /// 提升坐骑训练回包 刷新界面
    /// </summary>
    public void Train_Response()
    {
        
        // Merges a single training update into the cached GetTrainNode, then redraws the train and
        // soma tabs from the cache.
        log.Debug("坐骑训练返回");
        UpgradeTrainNode  node = m_GameSocket.m_MountMessage.m_UpgradeTrainNode;
        
        int nid = node.nId;
        int type = node.type;
        int level = node.level;
        int trainValue = node. trainValue;
        log.Debug("id : " + nid + "  type : " + type + "  level : " + level  +" trainValue : "+trainValue);

        GetTrainNode trainNode = m_GameSocket.m_MountMessage.m_GetTrainNode;
        bool isUp = false;
        // Every entry with the matching type is overwritten with the new id, level and value.
        for (int i = 0; i < trainNode.sLen; i++)
        {
            if ( trainNode.trianList[i].type== type)
            {
               isUp = true;
               trainNode.trianList[i].nId = nid;
               trainNode.trianList[i].level =(short)level;
                trainNode.trianList[i].trainValue = trainValue;
            }
        }
        // A type trained for the first time is appended. sLen is raised with it because every loop
        // over trianList uses sLen as its bound.
        if (!isUp)  //之前没有培养过
        {
            log.Debug("技能没有升级过");
            trainNode.sLen++;

            MountTrainNode newNode = new MountTrainNode();
            newNode.nId = nid;
            newNode.level =(short)level;
            newNode.type = type;
            newNode.trainValue = trainValue;
            trainNode.trianList.Add(newNode);
        }

        SetTrainItem();
        log.Warn("训练返回，能否领取奖励（1可以领取） ： "+node.bReward);
        // The reward flag arrives with the training reply but is stored on the soma node, because
        // the reward button lives on the soma tab.
        m_GameSocket.m_MountMessage.m_GetSomaNode.bReward = node.bReward;    //训练返回判断是否可以领取奖励
        // SetTrainData runs first so that equitationAllLevel is current when SetSomaData gates the
        // soma buttons.
        SetTrainData(trainNode);     //刷新训练表
        SetSomaData(m_GameSocket.m_MountMessage.m_GetSomaNode);         //刷新相马界面
    }

    #endregion 提升坐骑训练

    

    #endregion 训练界面刷新

    #region 相马界面刷新
    /// <summary>
    /// 初始化相马界面
    /// </summary>
    void SetSomaData(GetSomaNode somaNode)
    {
        // Only 0 disables the reward button. Any other value enables it and shows the gold label.
        int bReward = somaNode.bReward;
        log.Warn("是否可以领取奖励  0=没有,1=有  ：  "+bReward);
        GameObject getRewardButton = m_Soma.transform.FindChild("GetRewardButton").gameObject;
        if (bReward == 0)//不能领取
        {
            getRewardButton.GetComponentInChildren<UISprite>().spriteName = "btn_02";
            getRewardButton.GetComponentInChildren<UILabel>().text = "[969696]领取";
            getRewardButton.GetComponent<BoxCollider>().enabled = false;
        }
        else //能领取
        {
            getRewardButton.GetComponentInChildren<UISprite>().spriteName = "btn_01";
            getRewardButton.GetComponentInChildren<UILabel>().text = "[e0be61]领取";
            getRewardButton.GetComponent<BoxCollider>().enabled = true;
        }

        setSomaItem(somaNode);
    }

    #region 刷新相马物品
    void setSomaItem(GetSomaNode somaNode)
    {
        // Total training level needed for the next soma step. The "value" label is rewritten on
        // every row, so the last row's figure is what stays shown.
        int needRider = 0;
        GameObject SomaListPanel = m_Soma.transform.FindChild("SomaListPanel").gameObject;
        int j = 0;
        // Pairs the j-th key of the soma table with the row SomaItem{j} that InitWindow created.
        foreach (int key in m_DataBase.soma.Keys)
        {
            bool isUpSoma = false;
            bool isSomaLevel = false;
            GameObject somaItem = SomaListPanel.transform.FindChild("SomaItem" + j).gameObject;
            somaItem.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = m_DataBase.soma[key].m_sItemIcon;
            somaItem.transform.FindChild("Name").GetComponent<UILabel>().text = m_DataBase.soma[key].m_sName;
            for (int i=0  ; i<somaNode.sLen; i++)
            {
                // Finds the server entry for this soma key. A level equal to m_nMaxlv disables its
                // button and draws the level label green.
                if (key == somaNode.somaList[i].nId)
                {
                    int level= somaNode.somaList[i].level;
                    isUpSoma = true;
                    if (level == m_DataBase.soma[key].m_nMaxlv)
                    {
                        somaItem.transform.FindChild("UpgradeButton").GetComponentInChildren<UISprite>().spriteName = "btn_02";
                        somaItem.transform.FindChild("UpgradeButton").GetComponentInChildren<UILabel>().text = "已满级";
                        somaItem.transform.FindChild("UpgradeButton").GetComponent<BoxCollider>().enabled = false;
                        isSomaLevel = true;
                        somaItem.transform.FindChild("Level").GetComponent<UILabel>().text = "[32b432]" + level + "级/" + m_DataBase.soma[key].m_nMaxlv + "级";
                    }
                    else
                    {
                        somaItem.transform.FindChild("Level").GetComponent<UILabel>().text = level + "级/" + m_DataBase.soma[key].m_nMaxlv + "级";
                    }
                    
                }
            }
            // A key with no server entry shows level 0 of its maximum.
            if (!isUpSoma)  //还没升过级
            {
                somaItem.transform.FindChild("Level").GetComponent<UILabel>().text = "0级/" + m_DataBase.soma[key].m_nMaxlv + "级";
            }
            // While the total level is below the requirement of soma key 1, every row is disabled
            // and its requirement is drawn red.
            if (equitationAllLevel < m_DataBase.soma[1].m_nEquitation)  //坐骑等级不到一流不能升级
            {
                needRider = m_DataBase.soma[1].m_nEquitation;
                somaItem.transform.FindChild("UpgradeButton").GetComponentInChildren<UISprite>().spriteName = "btn_02";
                somaItem.transform.FindChild("UpgradeButton").GetComponentInChildren<UILabel>().text = "升级";
                somaItem.transform.FindChild("UpgradeButton").GetComponent<BoxCollider>().enabled = false;
                somaItem.transform.FindChild("RideValue").GetComponent<UILabel>().text = "[ff3232]" + m_DataBase.soma[key].m_nEquitation.ToString();
            }
            else if(equitationAllLevel >= m_DataBase.soma[key].m_nEquitation) 
            {
  
                // When a row is unlocked, the shown target is the next key's requirement for keys
                // below 21 and the row's own requirement otherwise.
                if (key < 21)
                {
                    needRider = m_DataBase.soma[key+1].m_nEquitation;
                }
                else
                {
                    needRider = m_DataBase.soma[key].m_nEquitation;
                }
                // A maxed row stays disabled even when its requirement is met.
                if (!isSomaLevel)
                {
                    somaItem.transform.FindChild("UpgradeButton").GetComponentInChildren<UISprite>().spriteName = "btn_01";
                    somaItem.transform.FindChild("UpgradeButton").GetComponentInChildren<UILabel>().text = "升级";
                    somaItem.transform.FindChild("UpgradeButton").GetComponent<BoxCollider>().enabled = true;
                }
                somaItem.transform.FindChild("RideValue").GetComponent<UILabel>().text =m_DataBase.soma[key].m_nEquitation.ToString();
            }
            else
            {
                // Rows whose own requirement is not yet reached are disabled, and the requirement
                // is drawn red.
                somaItem.transform.FindChild("UpgradeButton").GetComponentInChildren<UISprite>().spriteName = "btn_02";
                somaItem.transform.FindChild("UpgradeButton").GetComponentInChildren<UILabel>().text = "升级";
                somaItem.transform.FindChild("UpgradeButton").GetComponent<BoxCollider>().enabled = false;
                somaItem.transform.FindChild("RideValue").GetComponent<UILabel>().text = "[ff3232]" + m_DataBase.soma[key].m_nEquitation.ToString();
            }
            somaItem.transform.FindChild("propertyValue").GetComponent<UILabel>().text = m_DataBase.soma[key].m_nNature.ToString();
            // The upgrade button passes the soma key to UpgradeSoma_Event.
            somaItem.transform.FindChild("UpgradeButton").GetComponent<UIGameButtonMessage>().index = key;
            m_Soma.transform.FindChild("value").GetComponent<UILabel>().text = equitationAllLevel + "级/" + needRider + "级";

            int needItem = m_DataBase.soma[key].m_nItem;
            BagInfoNode bagInfo = m_GameSocket.m_itemMessage.m_bagInfoNode;
            // Shows how many of this row's required item the bag holds.
            int num = bagInfo.GetItemNumByTid(needItem);
            somaItem.transform.FindChild("Num").GetComponent<UILabel>().text = "[ffe600]" + num;
              j++;
         }
    }
    #endregion
    #endregion

    #region 提升相马
    void UpgradeSoma_Event(int id)
    {
        // When the main interface reports the black-and-white state, the click is ignored.
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())  //黑白界面 不再操作
        {
            return;
        }

        log.Debug("提升相马！ 段位为：  " + id);
        // The reply arrives as ReceiveState.UpgradeSoma and is merged by UpgradeSomaResponse.
        UpgradeSomaSend(id);
    }
    #endregion 提升相马

    #region 坐骑领取奖励
    void MountGetReward_Event()
    {
        log.Debug("点击了领取奖励的按钮");
        // Hides the Operate1 object under M_BottomRight on the main window before sending the
        // claim.
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform.FindChild("M_BottomRight/Operate1").gameObject.SetActive(false);
        MountGetRewardSend();
    }

    /// <summary>
    /// 处理提升相马返回
    /// </summary>
    void UpgradeSomaResponse()
    {
        // Merges one soma level change into the cached GetSomaNode, the same way Train_Response
        // merges training updates.
        log.Debug("相马升级返回！");
        MountSomaNode node = m_GameSocket.m_MountMessage.m_MountSomaNode;

        int id = node.nId;
        int level = node.level;
        log.Debug("id  : " + id + "  level : " + level);
        GetSomaNode somaNode = m_GameSocket.m_MountMessage.m_GetSomaNode;
        bool isUpGrade = false;
        for (int i = 0; i < somaNode.sLen; i++)
        {
            if (id == somaNode.somaList[i].nId)
            {
                log.Debug("相马已经存在");
                isUpGrade = true;
                // A known key only has its level replaced.
                somaNode.somaList[i].level = (short)level;
            }
        }
        if (!isUpGrade)   //之前没有
        {
            log.Debug("相马不存在");
            // A new key raises sLen and appends the reply node, so that loops bounded by sLen see
            // the new entry.
            somaNode.sLen++;
            somaNode.somaList.Add(node);
        }
        SetSomaData(somaNode);
    }


    /// <summary>
    /// 处理奖励回包
    /// </summary>
    void MountRewardResponse()
    {
        // The result is only logged. The cached flag is cleared whatever the result, and the
        // refresh then disables the button.
        MountGetRewardNode m = m_GameSocket.m_MountMessage.m_MountGetRewardNode;
        int bReward = m.bReward;
        log.Debug("领取奖励返回  结果（0=没有,1=有）  ： " + bReward);

        m_GameSocket.m_MountMessage.m_GetSomaNode.bReward = 0;    // 点击领取奖励是 都变成0
        SetSomaData(m_GameSocket.m_MountMessage.m_GetSomaNode);
    }

    #endregion 坐骑领取奖励

    #region 外观界面刷新
    /// <summary>
    /// 外观界面初始化
    /// </summary>
    void SetHorseData(GetHorseNode horseNode)
    {
        // Redraws every horse row, sets its remaining-time display, and builds the owned-property
        // summary. It finishes by selecting currentHorseId.
        GameObject HorseList = m_Horse.transform.FindChild("HorseList").gameObject;
        int currentHorseId = horseNode.currentHorse;
        m_Horse.transform.FindChild("Name").GetComponent<UILabel>().text = m_DataBase.horse[currentHorseId].m_sName;
        m_Horse.transform.FindChild("Buff").GetComponent<UILabel>().text = "移动速度增加[ffe600]" + m_DataBase.horse[currentHorseId].m_nSpeed + "%";
        int i = 0;
        string Property = string.Empty;
        int hasHorse = 0;  //属性计数
        foreach (int key in m_DataBase.horse.Keys)
        {
            bool isActive = false;
            GameObject horseObj = HorseList.transform.FindChild("HorseItem" + i).gameObject;
            horseObj.transform.FindChild("Name").GetComponent<UILabel>().text = m_DataBase.horse[key].m_sName;
            horseObj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = m_DataBase.horse[key].m_sIcon;
            // The description is the nature name from AttributeHash plus the horse's m_nInt bonus.
            // The same text is reused for the owned-property summary.
            string des = "[ffffff]" + AttributeHash[m_DataBase.horse[key].m_nNature] + " [ffe600]+" + m_DataBase.horse[key].m_nInt;
            horseObj.transform.FindChild("Des").GetComponent<UILabel>().text = des;
            if (horseNode.sLen > 0)
            {
                for (int j = 0; j < horseNode.sLen; j++)
                {
                    // A horse is active when its id appears in the server list.
                    if (key == horseNode.horseList[j].nId)
                    {
                        isActive = true;
                        log.Debug("id = " + key + "  horseNode.horseList[j].nId = " + horseNode.horseList[j].nId);
                        horseObj.transform.FindChild("TimeDes").GetComponent<UILabel>().text = "时效限制:";
                        int limit =  horseNode.horseList[j].bTimeLimit;    //是否时间限制  0是永久  1是限时
                        int lastTime =  horseNode.horseList[j].nTimeLast;  //限时时的逾期时间
                        log.Debug("limit : " + limit);
                        log.Debug("lastTime : " + lastTime);
                        // A limit of 0 shows permanent. A limit of 1 starts a countdown, and any
                        // other value leaves the time label unchanged.
                        if (limit == 0)
                        {
                            horseObj.transform.FindChild("TimeValue").GetComponent<UILabel>().text = "永久生效";
                        }
                        else if (limit == 1)
                        {
                            // nTimeLast is treated as seconds. For example, 3700 becomes 1 h 1 min
                            // 40 s.
                            System.TimeSpan span = new System.TimeSpan(0,0,lastTime);
                            // The countdown is attached only once per row. Later refreshes leave a
                            // running timer in place instead of restarting it with the new time.
                            if (horseObj.GetComponent<HorseTimeLast>() == null)
                            {
                                horseObj.AddComponent<HorseTimeLast>();
                                horseObj.GetComponent<HorseTimeLast>().ts = span;
                                StartCoroutine(horseObj.GetComponent<HorseTimeLast>().SetHorseTimeLast());
                            }
                        }

                        // Owned descriptions are packed two per line. For example, owned horses A,
                        // B, C give "\nA     B\nC".
                        if (hasHorse % 2 == 0)
                        {
                            Property = Property + "\n" + des;
                        }
                        else
                        {
                            Property = Property + "     " + des;
                        }
                        m_Horse.transform.FindChild("Property/content").GetComponent<UILabel>().text = Property;

                        hasHorse++;
                    }
                }
            }
            // An inactive row shows its source text marked as inactive and removes any countdown
            // left from an earlier state.
            if (!isActive)  //坐骑没有激活
            {
                horseObj.transform.FindChild("TimeDes").GetComponent<UILabel>().text = m_DataBase.horse[key].m_sText + "(未激活)";
                horseObj.transform.FindChild("TimeValue").GetComponent<UILabel>().text = string.Empty;
                if (horseObj.GetComponent<HorseTimeLast>() != null)
                {
                    Destroy(horseObj.GetComponent<HorseTimeLast>());
                }
            }
            // The checkbox passes the horse id to ChooseHorse_Event.
            horseObj.transform.FindChild("Checkbox").GetComponent<UIGameButtonMessage>().index = key;
            i++;
        }

        // Redraws the selection, model and use button for the current horse after the rows are
        // filled.
        ChooseHorse_Event(currentHorseId);
    }

    void SetModel(int resource,int skin)
    {
        log.Debug("先删除旧模型");
        // The previous model is found by the fixed name "horseModel", which is set below. Renaming
        // it would leave old models stacked.
        Transform tmpTF = m_Model.transform.FindChild("horseModel");
        if (tmpTF != null)
        {
            Destroy(tmpTF.gameObject);
        }
        log.Debug("设置坐骑模型");
        // The resource number picks the prefab, and the skin number picks the texture under
        // HorseSkin.
        string str = "Model/Horse/horse" + resource;
        GameObject objHorse = LoadResources.GetResourceObject(str, m_Model.transform, new Vector3(-270, -160, -50), new Vector3(320, 320, 320), new Vector3(0, 270, 0));
        objHorse.name = "horseModel";
        objHorse.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = Resources.Load("Model/Horse/HorseSkin/" + skin) as Texture;
        // The skin and shader are set through .material, so the change applies to this instance's
        // material.
        objHorse.GetComponentInChildren<SkinnedMeshRenderer>().material.shader = Shader.Find("Custom/DoubleFaceHigh");
        // Moves only the direct children of the model to layer 8. Deeper descendants keep their
        // layer.
        for (int i = 0; i < objHorse.transform.childCount; i++)
        {
            objHorse.transform.GetChild(i).gameObject.layer = 8;
        }
    }
    #region 选中坐骑外观，3D模型刷新，按钮刷新，属性刷新
    /// <summary>
    /// 选中坐骑外观事件
    /// </summary>
    void ChooseHorse_Event(int id)
    {
        // Redraws the model, selection, name, speed, lock and use button for one horse id, which
        // must be a key of the horse table.
        log.Debug("当前选择的坐骑外观id为 ：" + id);

        int resource =  m_DataBase.horse[id].m_nResource;
        int skin =  m_DataBase.horse[id].m_nSkin;

        log.Debug("当前选择的坐骑resource为 ：" + resource +"  皮肤为 skin : "+skin );
        SetModel(resource,skin);

        m_Horse.transform.FindChild("UseHorseButton").GetComponent<UIGameButtonMessage>().index = id;
        // Assumes ids are numbered in row order from 1001. For example, id 1003 gives 1003 % 1000
        // - 1 = 2, which selects HorseItem2.
        int radioChildIndex = (id % 1000) - 1;     //radioChildIndex对应选中子物体的顺位
        Transform checkItem = m_Horse.transform.FindChild("HorseList/HorseItem" + radioChildIndex);
        checkItem.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = true;
        m_Horse.transform.FindChild("Name").GetComponent<UILabel>().text = m_DataBase.horse[id].m_sName;
        m_Horse.transform.FindChild("Buff").GetComponent<UILabel>().text = "移动速度增加[ffe600]" + m_DataBase.horse[id].m_nSpeed + "%";


        bool isActive = false;   //是否激活
        GetHorseNode horseNode = m_GameSocket.m_MountMessage.m_GetHorseNode;
        for (int i = 0; i < horseNode.sLen; i++)
        {
            if (id == horseNode.horseList[i].nId)
            {
                isActive = true;
                break;
            }
        }

        log.Debug("当前坐骑是否激活 ：" + isActive);
        Transform useTF = m_Horse.transform.FindChild("UseHorseButton");
        Transform lockTF = m_Horse.transform.FindChild("Lock");
        // The lock panel is shown only for inactive horses, with the horse's access text.
        if (isActive)
        {
            lockTF.gameObject.SetActive(false);
        }
        else
        {
            lockTF.gameObject.SetActive(true);
            lockTF.FindChild("request").GetComponent<UILabel>().text = m_DataBase.horse[id].m_sAccess;
        }
        // "Use appearance" is enabled only for an owned horse that is not already in use.
        // Otherwise it stays grey with no collider.
        if (isActive && id != horseNode.currentHorse)
        {
            useTF.GetComponent<BoxCollider>().enabled = true;
            useTF.GetComponentInChildren<UISprite>().spriteName = "btns_01";
            useTF.GetComponentInChildren<UILabel>().text = "[e0be61]使用外观";
        }
        else
        {
            useTF.GetComponent<BoxCollider>().enabled = false;
            useTF.GetComponentInChildren<UISprite>().spriteName = "btns_02";
            useTF.GetComponentInChildren<UILabel>().text = "[969696]使用外观";
        }
    }
    #endregion 选中坐骑外观，3D模型刷新，按钮刷新，属性刷新
    #region 进入坐骑界面让其对应的外观按钮在最中心位置
    /// <summary>
    /// 进入坐骑界面让其对应的外观按钮在最中心位置
    /// </summary>
    void HorseRelativeMove(int id)
    {
        // Ids 1001 to 1004 leave the list where it is. Any other id first resets the list, then
        // scrolls it up by 480 for ids 1005 to 1008 and by 720 for all others.
        if (id >= 1001 && id <= 1004)
        {
            log.Debug("不用滑动");
            return;
        }
        else
        {
            int moveLength = 0; ;
            m_Horse.transform.FindChild("HorseList").GetComponent<UIDraggablePanel>().ResetPosition();  //重置按钮位置
            if (id >= 1005 && id <= 1008)
            {
                log.Debug("滑动一页");
                moveLength = 480;
            }
            else
            {
                log.Debug("滑动半页");
                moveLength = 720;
            }

            m_Horse.transform.FindChild("HorseList").GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, moveLength, 0));
        }
    }
    #endregion 进入坐骑界面让其对应的外观按钮在最中心位置
    #endregion 
    #region  使用外观
    /// <summary>
    /// 点击使用外观
    /// </summary>
    /// <param name="id"></param>
    void UseHorse_Event(int id)
    {
        // The request is sent, and the button is disabled right away so it cannot be pressed again
        // before UseHorseResponse.
        log.Debug("点击使用外观按钮，外观的id为  ： " + id);
        UseHorseSend(id);
        Transform useTF = m_Horse.transform.FindChild("UseHorseButton");
        useTF.GetComponent<BoxCollider>().enabled = false;
        useTF.GetComponentInChildren<UISprite>().spriteName = "btns_02";
        useTF.GetComponentInChildren<UILabel>().text = "[969696]使用外观";
    }

    /// <summary>
    /// 使用外观返回
    /// </summary>
    void UseHorseResponse()
    {
        // Updates currentHorse on both cached nodes, so the train tab and later appearance redraws
        // use the new horse.
        UseHorseNode m = m_GameSocket.m_MountMessage.m_UseHorseNode;
        int id = m.nId;
        log.Debug("使用外观返回 当前使用的坐骑id为  : " + id);
        m_GameSocket.m_MountMessage.m_GetHorseNode.currentHorse =id;
        m_GameSocket.m_MountMessage.m_GetTrainNode.currentHorse = id;
        // Unity's bool test on m_Train is false once the panel has been destroyed, which skips the
        // label update when the window is closed.
        if (m_Train)
        {
            m_Train.transform.FindChild("Name").GetComponent<UILabel>().text = m_DataBase.horse[id].m_sName;

        }
    }

    #endregion 使用外观

    #region 坐骑外观到期处理
    /// <summary>
    /// 坐骑外观到期处理
    /// </summary>
    void MountExpireResponse()
    {
        // Handled only while the window is open. With the window closed, nothing is done here.
        log.Debug("坐骑外观到期");
        if (m_MountWindow != null)
        {
            log.Debug("坐骑界面打开的时候");
            HorseExpireNode expireNode = m_GameSocket.m_MountMessage.m_HorseExpireNode;
            int expireId= expireNode.horseId;
            GetHorseNode getHorseNode = m_GameSocket.m_MountMessage.m_GetHorseNode;
            // Walking backwards lets Remove drop matching entries without skipping the next one.
            for (int i = getHorseNode.sLen - 1; i >= 0; i--)
            {
                MountHorseNode mount = getHorseNode.horseList[i];
                if (expireId == getHorseNode.horseList[i].nId)
                {
                    getHorseNode.horseList.Remove(mount);
                }
            }
            // sLen is lowered once, and the shown horse falls back to 1001 on both cached nodes
            // before the tab is redrawn.
            getHorseNode.sLen--;
            getHorseNode.currentHorse = 1001;
            m_GameSocket.m_MountMessage.m_GetTrainNode.currentHorse = 1001;
            SetHorseData(getHorseNode);
        }
        else
        {
            log.Debug("坐骑界面没有打开");
        }

    }

    #region 显示与隐藏属性
    void ShowProperty()
    {
        if (m_MountWindow != null)
        {
            // Showing and hiding only change x, between 0 and 2000. z stays at -150 in both cases.
            m_Horse.transform.FindChild("Property").transform.localPosition = new Vector3(0, 0, -150);    //只要移到Z轴上就好了， 为了保证3D层级比2D高
        }
    }

    void HideProperty()
    {
        if (m_MountWindow != null)
        {
            m_Horse.transform.FindChild("Property").transform.localPosition = new Vector3(2000, 0, -150);   //只要移到Z轴上就好了， 为了保证3D层级比2D高  

        }

    }
    #endregion 显示与隐藏属性
    #endregion 外观界面刷新

    #region 修改物品数量

    #region 修改相马之术上的道具数量
    /// <summary>
    /// 修改相马上面的道具数量
    /// </summary>
    void SetSomaItem()
    {
        // Writes the summed count of the soma material into the SomaRes label.
        int somaItem = GetSomaItem();
        m_Soma.transform.FindChild("SomaRes/Value").GetComponent<UILabel>().text = somaItem.ToString();
    }

    /// <summary>
    /// 获取相马道具
    /// </summary>
    /// <returns></returns>
    int GetSomaItem()
    {
        BagInfoNode bagInfo = m_GameSocket.m_itemMessage.m_bagInfoNode;

        int num = 0;
        // Adds up sNum over the first sItemNum bag slots whose template id is 70004, so items
        // split across several stacks are counted together.
        for (int i = 0; i < bagInfo.sItemNum; i++)
        {
            if (bagInfo.itemArr[i].nTemplateID == 70004)
            {
                num += bagInfo.itemArr[i].sNum;
            }

        }
        return num;
    }
    #endregion 修改相马之术上的道具数量

    #region 修改训练界面的道具数量

    /// <summary>
    /// 设置训练界面物品数量
    /// </summary>
    void SetTrainItem()
    {
        // Writes the training item count into the TrainRes label. initStartData and Train_Response
        // call it after each change.
        int trainItem = GetTrainItem();
        m_Train.transform.FindChild("TrainRes/Value").GetComponent<UILabel>().text = trainItem.ToString();

    }
    /// <summary>
    /// 获取骑术训练的次数
    /// </summary>
    int GetTrainItem()
    {
        BagInfoNode bagInfo = m_GameSocket.m_itemMessage.m_bagInfoNode;

        int num = 0;
        // Adds up all bag stacks with template id 70003, the same way GetSomaItem counts its
        // material. Train_Event and BatchTrain_Event read this total.
        for (int i = 0; i < bagInfo.sItemNum; i++)
        {
            if (bagInfo.itemArr[i].nTemplateID == 70003)
            {
                num += bagInfo.itemArr[i].sNum;
            }

        }
        return num;
    }
    #endregion 修改训练界面的道具数量

    #region 刷新坐骑界面元宝
    void SetMountGold()
    {
        // Reads the gold balance from moneyMap and writes it to the panel. This needs
        // m_MountWindow to exist.
        int gold =m_GameSocket.m_itemMessage.m_moneyInfoNode .moneyMap [MoneyType.MT_GOLD];
        m_MountWindow.transform.FindChild("BG/goldValue").GetComponent<UILabel>().text = gold.ToString();
    }

    #endregion 刷新坐骑界面元宝


    #endregion 修改物品数量

    #region 背包激活坐骑
    public IEnumerator BagIntoMount(int itemId)
    {
        // Waits until all three replies are in, so that the horse tab and cached nodes are filled
        // before selecting.
        if (trainStatus && somaStatus && horseStatus)
        {
            // Takes the horse to show from the item's m_nMountmodel field.
            int horseId  =m_DataBase.item[itemId].m_nMountmodel;
            isFromBag = true;
            log.Debug("背包激活坐骑打开界面  :  " + horseId);
            MountCheckEvent(2);
            // Waits half a second after switching tabs before selecting the bag item's horse and
            // scrolling to it.
            yield return new WaitForSeconds(0.5f);
            ChooseHorse_Event(horseId);
            HorseRelativeMove(horseId);
            isFromBag = false;
        }
        else
        {
            // When the data is not ready, a new copy of this coroutine is started every 0.2
            // seconds until the flags are all set.
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(BagIntoMount(itemId));
        }
    }
    #endregion 背包激活坐骑

    #region 背包提升相马
    public IEnumerator BagIntoSoma()
    {
        // Switches to the soma tab once all data has arrived, polling every 0.2 seconds until
        // then.
        if (trainStatus && somaStatus && horseStatus)
        {
            MountCheckEvent(1);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(BagIntoSoma());
        }
    }
    #endregion 背包提升相马

    #region 背包提升骑术训练
    public IEnumerator BagIntoTrain()
    {
        // Polls every 0.2 seconds in the same way until all three reply flags are set.
        if (trainStatus && somaStatus && horseStatus)
        {
            
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(BagIntoTrain());
        }
    }
    #endregion 背包提升骑术训练

    #endregion

}
