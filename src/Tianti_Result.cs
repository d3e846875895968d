/*
 * Shows the outcome of one match and closes itself after three seconds. RefreshResultInfo fills
 * the three labels and starts WaitHideUI. That coroutine asks the handler for matching info at
 * once, then hides this window through the UI manager. If the manager exists, isTianti is false
 * and no total result window was ever created, it also destroys the whole manager object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tianti_Result : MonoBehaviour
{
    public UILabel currentResultLabel = null;
    public UILabel totalResultLabel = null;
    public UILabel scoreLabel = null;

    void Start()
    {

    }

    public void RefreshResultInfo(Tianti_TypeBattleResult battleResult)
    {
        StartCoroutine(WaitHideUI());
        if (battleResult.IsWin)
        {
            currentResultLabel.text = "胜利+1";
            // The label shows the server's count followed by a literal +1, so with result 4 it
            // reads 4+1 after the prefix.
            totalResultLabel.text = "目前胜利：" + battleResult.result + "+1";
            scoreLabel.text = "积分：+" + battleResult.integral;
        }
        else
        {
            currentResultLabel.text = "失败+1";
            totalResultLabel.text = "目前失败：" + battleResult.result + "+1";
            scoreLabel.text = "积分：-" + battleResult.integral;
        }
    }

    private IEnumerator WaitHideUI()
    {
        Tianti_UITiantiHandle.instance.SendMatchingInfo(Tianti_UITiantiHandle.instance.GetRoleID());
        yield return new WaitForSeconds(3);
        Tianti_UITiantiHandle.instance.m_UIManager.CloseResultUI();
        if (Tianti_UITiantiHandle.instance.m_UIManager != null && !Tianti_UITiantiHandle.instance.isTianti &&
            Tianti_UITiantiHandle.instance.m_UIManager.totalResultUI == null)
        {
            LoadResources.DestoryObject(Tianti_UITiantiHandle.instance.m_UIManager.gameObject);
        }
    }

}
