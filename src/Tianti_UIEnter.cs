/*
 * Entry window. The enter button checks that the player holds at least 20 gold and shows a
 * floating tip if not. Otherwise it opens a choice prompt, passing the name of SendTiantiEnter as
 * a string; that method forwards the enter request to the handler.
 */
using UnityEngine;

public class Tianti_UIEnter : MonoBehaviour
{
    public UILabel activityDescribeLabel = null;

    public void RefreshUI()
    {

    }

    public void ClickEnterButton()
    {
        if(Tianti_UITiantiHandle.instance.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] < 20)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("元宝不足！", new Vector3(0f, 0f, -1));
            return;
        }
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否花费20元宝进入王者竞技？", "SendTiantiEnter", true);
    }

    public void SendTiantiEnter()
    {
        Tianti_UITiantiHandle.instance.SendTiantiEnter();
    }


    public void ClickCloseButton()
    {
        Tianti_UITiantiHandle.instance.CloseUI();
    }
}
