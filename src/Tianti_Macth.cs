/*
 * Runs the matching screen: it shows the player's and the opponent's record, toggles a match
 * request with one button, and offers a score reward and a chat ticker. Requests go out through
 * Tianti_UITiantiHandle, and its replies come back through RefreshMatchButton and the
 * Refresh…Panel methods. isStartMatch flips only after a successful reply. While it is set, the
 * CountDown coroutine ticks once per second, and it stops when RefreshOpponentInforPanel sets
 * isMacthSuccess. Once an opponent is found, the close button no longer closes the UI.
 */
using UnityEngine;
using System.Collections;

public class Tianti_Macth : MonoBehaviour {

    public Transform opponentInforTrans;
    public Transform selfInforTrans;
    public Transform matchButtonTrans;
    public Transform rewardInforTrans;
    public Transform closeButtonTrans;

    private bool matching = false;
    /// <summary>
    /// True while a match request is active; RefreshMatchButton flips it after each successful
    /// start or cancel reply.
    /// </summary>
    public bool isStartMatch = false;

    public Transform chatInfo;
    public Transform chatInfoBg;

    public UILabel countDownLabel;

    /// <summary>
    /// Set when opponent info arrives; it ends CountDown and blocks ClickCloseButton.
    /// </summary>
    private bool isMacthSuccess;
    
    void Start()
    {
        HideOpponentUI();
    }
    private void SendStartMacth()
    {
    }
    private void SendCancleMacth()
    {

    }

    private void SendOpponentInfor()
    { }
    private void SendRewardInfor()
    { }

    public void GetMacthResult()
    {

    }
    public void GetOpponentInfor()
    {

    }
    public void GetRewardInfor()
    {

    }

    #region UI回调

    public void ClickMatchButton()
    {
        MatchButtonEvent();
    }
    /// <summary>
    /// Sends 0 to cancel an active match and 1 to start one, without changing state; the reply
    /// decides the switch in RefreshMatchButton.
    /// </summary>
    public void MatchButtonEvent()
    {
        if (isStartMatch)
        {
            //取消匹配
            Tianti_UITiantiHandle.instance.SendMatching(0);
        }
        else
        {
            //开始匹配
            Tianti_UITiantiHandle.instance.SendMatching(1);
        }
    }
    /// <summary>
    /// isStartMatch still holds the pre-reply state here, which tells whether the reply answers a
    /// start or a cancel. A failed reply changes nothing.
    /// </summary>
    public void RefreshMatchButton(bool isSuccess)
    {
        UISprite buttonSp = matchButtonTrans.GetComponent<UISprite>();
        if (!isStartMatch)
        {
            //正常并非是取消匹配
            if (!isSuccess)
            {
                return;
            }
            // Started by name so that the StopCoroutine("CountDown") call on cancel can stop it.
            StartCoroutine("CountDown");
            buttonSp.spriteName = "btn_canel";
            //关闭退出按钮
            closeButtonTrans.gameObject.SetActive(false);
        }
        else
        {
            //正常的是取消匹配
            if (!isSuccess)
            {
                return;
            }
            buttonSp.spriteName = "btn_match";
            //添加退出按钮
            closeButtonTrans.gameObject.SetActive(true);
            //取消协成
            StopCoroutine("CountDown");
            //数值都为0
            countDownLabel.text = "0";
            isMacthSuccess = false;
            HideOpponentUI();
        }
        isStartMatch = !isStartMatch;
    }

    public void GetRewardButtonEvent()
    {
        Tianti_UITiantiHandle.instance.SendGetScoreReward();
    }

    #endregion

    #region 信息处理
    private void Init()
    {
        Tianti_UITiantiHandle.instance.SendMatchingInfo(Tianti_UITiantiHandle.instance.GetRoleID());
    }
    /// <summary>
    /// Must run after RefreshPlayerInforPanel, because it appends the current record to the label
    /// text that call just set.
    /// </summary>
    public void RefreshSelfInforPanel(Tianti_TypeMatchingInfo matchInfo)
    {
        Tianti_UITiantiHandle.instance.log.Debug("matchInfo.name:" + matchInfo.name, new object[0]);
        RefreshPlayerInforPanel(selfInforTrans, matchInfo);
        selfInforTrans.GetComponentInChildren<UILabel>().text +=
            "\n当前战绩：" + matchInfo.currentSuccessCount + "胜" + matchInfo.currentFailCount + "负";
    }
    public void RefreshOpponentInforPanel(Tianti_TypeMatchingInfo matchInfo)
    {
        isMacthSuccess = true;
        RefreshPlayerInforPanel(opponentInforTrans, matchInfo);
    }
    /// <summary>
    /// Fills the first UILabel and the first UISprite found under inforTrans. Win rate shows 100%
    /// with no battles; for example, 3 wins of 4 battles gives "75.0%".
    /// </summary>
    private void RefreshPlayerInforPanel(Transform inforTrans, Tianti_TypeMatchingInfo matchInfo)
    {
        UILabel infor = inforTrans.GetComponentInChildren<UILabel>();
        infor.text = "角色名：" + matchInfo.name + "\n" +
            "本周积分：" + matchInfo.integral + "\n" +
            "周参战数：" + matchInfo.battleCount + "\n" +
            "本周胜率：" + (matchInfo.battleCount == 0 ? "100%" : ((float)matchInfo.successCount / (float)matchInfo.battleCount * 100).ToString("f1") + "%");
        UISprite icon = inforTrans.GetComponentInChildren<UISprite>();
        icon.spriteName = "head" + matchInfo.profession.ToString() + "001";
        icon.transform.localScale = new Vector3(89, 113, 1);
    }

    /// <summary>
    /// A getRewardState of 0 hides the reward panel; otherwise it shows the required score and the
    /// reward icon.
    /// </summary>
    public void RefreshRewardInforPanel(Tianti_ScoreReward scoreReward)
    {
        if (scoreReward.getRewardState == 0)
        {
            rewardInforTrans.gameObject.SetActive(false);
            return;
        }
        rewardInforTrans.gameObject.SetActive(true);
        UILabel rewardInfor = rewardInforTrans.GetComponentInChildren<UILabel>();
        UISprite rewardIcon = rewardInforTrans.GetComponentInChildren<UISprite>();
        rewardInfor.text = "积分" + scoreReward.needScore.ToString() + "可以获得";
        rewardIcon.spriteName = Tianti_UITiantiHandle.instance.GetRewardIconName(scoreReward.rewardID);
    }
    /// <summary>
    /// Checks the stored score against the reward's needScore locally and shows a tip instead of
    /// sending when it is too low.
    /// </summary>
    public void ClickGetRewardButton()
    {
        //发包前检查积分是否够
        TiantiMessage tiantiMessage = Tianti_UITiantiHandle.instance.m_TiantiMessage;
        // The item is passed for display before the score check, so it is shown even when the
        // request is refused.
        SetItemIdForShow(tiantiMessage.m_ScoreReward.rewardID);
        if (tiantiMessage.m_MatchingInfo.integral < tiantiMessage.m_ScoreReward.needScore)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("积分未达到" + tiantiMessage.m_ScoreReward.needScore + "分！",new Vector3(0,0,-1));
            return;
        }
        Tianti_UITiantiHandle.instance.SendGetScoreReward();
    }
    #endregion
    #region ui处理
    //技能按钮回调
    public void ClickSkillButton()
    {
        // The skill panel is created and placed before its list is requested and its UI refreshed.
        Tianti_UITiantiHandle.instance.m_UIManager.CreateSkillPanelUI();
        Tianti_UITiantiHandle.instance.m_UIManager.skillPanelUI.transform.localPosition = new Vector3(0, 0, -5);
        Tianti_UITiantiHandle.instance.SendSkillList();
        Tianti_UITiantiHandle.instance.m_UIManager.skillPanelUI.RefreshAdjustSkillUI();
    }
    //关闭按钮回调
    public void ClickCloseButton()
    {
        // Closing is ignored once an opponent has been found.
        if (isMacthSuccess)
        {
            return; 
        }
        Tianti_UITiantiHandle.instance.CloseUI();
    }

    public void WaitMatch() { }


    public void ChatMessageVoid()
    {        
        StartCoroutine(ChatMessage());
    }

    //滚动条消息
    public IEnumerator ChatMessage()
    {
        TweenAlpha InfoBg = chatInfoBg.GetComponent<TweenAlpha>();
        TweenAlpha Info = chatInfo.GetComponent<TweenAlpha>();
        UILabel label = chatInfo.GetComponent<UILabel>();
        string temp = string.Empty;
        ChatInfoNode[] infoList = PromptMessage.m_worldChatList.ToArray();
        //消息过多时，取最后两条
        if (infoList.Length >= 2)
        {
            int index = PromptMessage.m_worldChatList.Count - 2;
            for (int i = 0; i < 2; ++i)
            {
                ChatInfoNode node = infoList[index + i];
                if (node.sResult == 0)
                {
                    temp += GameColor.ColorStrBlue("[世界]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else if (node.sResult == 3)
                {
                    temp += GameColor.ColorStrBlue("[门派]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else
                {
                    temp += GameColor.ColorStrYellow("[系统]" + node.strMsg) + "\n";
                }
            }
        }
        else//获取所有消息
        {
            foreach (ChatInfoNode node in PromptMessage.m_worldChatList)
            {
                if (node.sResult == 0)
                {
                    temp += GameColor.ColorStrBlue("[世界]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else if (node.sResult == 3)
                {
                    temp += GameColor.ColorStrBlue("[门派]" + node.strName + ":" + node.strMsg) + "\n";
                }
                else
                {
                    temp += GameColor.ColorStrYellow("[系统]" + node.strMsg) + "\n";
                }
            }
        }
        label.text = temp;
        yield return new WaitForSeconds(0.01f);
        InfoBg.Play(false);
        Info.Play(false);
        yield return new WaitForSeconds(10);
        InfoBg.Play(true);
        Info.Play(true);
    }

    /// <summary>
    /// Each second it advances the counter and cycles the opponent placeholder through head1001 to
    /// head4001. Past 180 the counter wraps to 0 with a timeout tip. When isMacthSuccess turns
    /// true, the loop ends and the label is cleared.
    /// </summary>
    IEnumerator CountDown()
    {
        //倒计时
        //显示匹配中头像
        int time = 0;
        int head = 1;
        while (!isMacthSuccess)
        {
            if (isMacthSuccess) yield return null;
            ++time;
            if (time > 180)
            {
                time = 0;
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("匹配超时！系统自动帮您重新匹配",new Vector3(0,0,-1));
            }
            countDownLabel.text = time.ToString();
            UISprite sprite = opponentInforTrans.GetComponentInChildren<UISprite>();
            sprite.spriteName = "head" + head.ToString() + "001";
            sprite.transform.localScale = new Vector3(89, 113, 1);
            ++head;
            if (head > 4)
            {
                head = 1;
            }
            yield return new WaitForSeconds(1);
        }
        time = 0;
        countDownLabel.text = string.Empty;
    }

    /// <summary>
    /// Resets the opponent panel to an empty label and a blank head at its own scale.
    /// </summary>
    void HideOpponentUI()
    {
        opponentInforTrans.GetComponentInChildren<UILabel>().text = string.Empty;
        UISprite sprite = opponentInforTrans.GetComponentInChildren<UISprite>();
        sprite.spriteName = "head_blank";
        sprite.transform.localScale = new Vector3(112, 114, 1);
    }
    private void SetItemIdForShow(int id)
    {
        GameObject anchor = MainScript.GetAnchor;
        // DontRequireReceiver keeps SendMessage from logging an error when nothing on the anchor
        // handles ItemShow.
        anchor.SendMessage("ItemShow", id, SendMessageOptions.DontRequireReceiver);
    }
    #endregion
}
