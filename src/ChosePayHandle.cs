/*
 * Drives the recharge panel. A preset button or a typed amount is stored in the role's pay info as
 * a goods name and a price, and a one-int request is then sent to the server. returnPayResult
 * later passes that same stored name and price to the SDK's Recharge call. Because the pay info is
 * shared state, a pick or a confirm has to come before returnPayResult for it to carry the
 * intended amount. openPayChoseView itself only shows a notice, and closing destroys the panel
 * window and frees unused assets.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class ChosePayHandle : MonoBehaviour
{
    /// <summary>
    /// Upper bound for a typed amount. The confirm handler rejects anything above it or below 1,
    /// the same range its tip message shows.
    /// </summary>
    const int MAX_CHARGE_NUM = 99999;
    private GameObject m_ChosePayWindow;
    public GameSocket m_GameSocket;
    string oldStr = "300";
    void Start()
    {
        // The handlers below all go through m_GameSocket, so they rely on this assignment in Start
        // having already run.
        m_GameSocket = MainScript.m_GameSocket;
    }
    //开启充值
    public void openPayChoseView()
    {
        GameObject main = MainScript.GetAnchor;

        // Shows a floating notice and nothing else; no panel is opened here.
        main.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("封测期间暂不开放充值，敬请期待", new Vector3(0, 0, -1));
    }
    //选择充值数额
    public void choseMoneyHandle(int index)
    {
        if (m_GameSocket.m_roleMessage != null && m_GameSocket.m_roleMessage.payInfo != null)
        {
            m_GameSocket.m_roleMessage.payInfo.goodName = index + "元宝";
            m_GameSocket.m_roleMessage.payInfo.price = index / 10;
            m_GameSocket.m_roleMessage.payInfo.roleId = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID + "";
        }
        payMoneyQuest(index);
    }
  
    // 充值确认
    public void Choose_pay_Yes_Event(int index)
    {
        GameObject input = GameObject.Find("ChosePayInputLabel");
        if (input != null)
        {
            UILabel _inputLabel = input.GetComponent<UILabel>();
            if (_inputLabel != null)
            {
                string topaynum = _inputLabel.text;

                // Accepts digits with at most one dot, such as "12", "12." or "1.5". Decimals pass
                // this test only to be rejected by the next check, with the same tip that
                // non-numeric input gets.
                Regex rx = new Regex(@"^\d+(\.)?\d*$");
                if (rx.IsMatch(topaynum))
                {
                    int payNum;
                    // Rejects decimals, values too large for int (TryParse returns false), and
                    // anything outside 1..99999. Because || short-circuits, payNum is only
                    // compared after a successful parse.
                    if (topaynum.Contains(".") || !int.TryParse(topaynum, out payNum) || payNum < 1 || payNum > MAX_CHARGE_NUM)
                    {
                        _inputLabel.text = string.Empty;
                        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("输入1~99999的金额！", new Vector3(0, 0, -1));
                    }
                    else
                    {
                        if (m_GameSocket.m_roleMessage != null && m_GameSocket.m_roleMessage.payInfo != null)
                        {
                            // Here the typed value is the price and the goods count is ten times
                            // it, the reverse of choseMoneyHandle. Typing 25 stores "250元宝" with
                            // price 25 and sends 250.
                            m_GameSocket.m_roleMessage.payInfo.goodName = payNum * 10 + "元宝";
                            m_GameSocket.m_roleMessage.payInfo.price = payNum;
                            m_GameSocket.m_roleMessage.payInfo.roleId = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID + "";
                        }
                        payMoneyQuest(payNum * 10);
                    }
                }
                else
                {
                    _inputLabel.text=string.Empty;
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("输入1~99999的金额！", new Vector3(0, 0, -1));
                }
            }
        }
    }
    /// <summary>
    /// 请求充值
    /// </summary>
    private void payMoneyQuest(int price)
    {
        // The request carries only the goods count; the price and role id stay in the local pay
        // info for returnPayResult. BeginWrite, WriteInt and EndWrite run in this order before
        // Send.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 13, 21);
        m_GameSocket.m_SendCache.WriteInt(price);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    //关闭充值界面
    public void ChoosePay_Close_Event(int index)
    {
        // The index argument is ignored, so every close button leads to the same cleanup.
        closePayView();
    }
    private void closePayView()
    {
        //释放资源
        LoadResources.DestoryObject(m_ChosePayWindow);
        m_ChosePayWindow = null;
        // After the window is destroyed, Unity is asked to unload assets nothing references any
        // more, a garbage collection is forced, and then the close sound plays.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001");
    }
    //returnPayResult
    public void returnPayResult()
    {
        if (MainScript.GetAnchor != null)
        {
            UIGamePromptHandle _uiTips = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>();
            if (_uiTips != null)
            {
                // Without pay info nothing happens. Otherwise the SDK receives the server id, the
                // role name, and the goods name and price last stored by choseMoneyHandle or
                // Choose_pay_Yes_Event, with the price passed as a float.
                if (m_GameSocket.m_roleMessage != null && m_GameSocket.m_roleMessage.payInfo != null)
                {
                    PayMoneyInfo payInfo = m_GameSocket.m_roleMessage.payInfo;
                    int goodId = payInfo.payNOId;
                    int serverId = payInfo.serverId;
                    AndroidElvolioSDK.Instance.Recharge(serverId.ToString(),m_GameSocket.m_roleMessage.m_roleInfoNode.sRoleName,m_GameSocket.m_roleMessage.payInfo.goodName,(float)payInfo.price);
                }
            }
        }
    }
}
