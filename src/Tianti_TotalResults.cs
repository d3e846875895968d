/*
 * Fills the end-of-session summary from a Tianti_TypeOverResult: win and loss counts, money,
 * experience, and a reward icon whose sprite name the handler derives from the item id. The
 * confirm button destroys the UI manager's game object when isTianti is false and a manager
 * exists; otherwise it asks the handler to close the UI.
 */
using UnityEngine;

public class Tianti_TotalResults : MonoBehaviour
{

    public UILabel sucessCountLabel = null;
    public UILabel failCountLabel = null;
    public UILabel rewardMoneyLabel = null;
    public UILabel rewardExpLabel = null;
    public UISprite rewardPropSprite = null;

    void Start()
    {

    }

    public void RefreshTotalResult(Tianti_TypeOverResult overResults)
    {
        sucessCountLabel.text = "胜利：" + overResults.successCount;
        failCountLabel.text = "失败：" + overResults.failCount;
        rewardMoneyLabel.text = overResults.money.ToString();
        rewardExpLabel.text = overResults.exp.ToString();
        rewardPropSprite.spriteName = Tianti_UITiantiHandle.instance.GetRewardIconName(overResults.itemID);
    }

    public void ClickCofirmButton()
    {
        if (Tianti_UITiantiHandle.instance.m_UIManager != null && !Tianti_UITiantiHandle.instance.isTianti)
        {
            LoadResources.DestoryObject(Tianti_UITiantiHandle.instance.m_UIManager.gameObject);
        }
        else
        {
            Tianti_UITiantiHandle.instance.CloseUI();
        }
    }

}
