/*
 * Shows one tip panel filled with an item's name, icon and detail text. The first call of either
 * overload loads the panel prefab under the main anchor, and later calls reuse the cached
 * m_TipWindow. The first overload also replaces the icon's atlas; the second leaves it as it is.
 */
using UnityEngine;

public class UIGameItemTipHamdle : MonoBehaviour {

    public GameObject m_TipWindow;
    //装备选中显示界面显示
    public void ShowTipWindow(string strName, UIAtlas atlas, string strIcon, string strDetail,int nType)
    {
        if (null == m_TipWindow)
        {
            m_TipWindow = LoadResources.GetResourceObject("Windows/TipPanel/TipPanel", MainScript.GetAnchor.transform);
        }
        // Resets the panel's local position on every call, so a reused panel always appears at the
        // same place.
        m_TipWindow.transform.localPosition = new Vector3(0, 0, -10);
        m_TipWindow.transform.Find("TipPanel_name").GetComponent<UILabel>().text = strName;
        UISprite tipIcon = m_TipWindow.transform.Find("TipPanel_icon").GetComponent<UISprite>();
        // The atlas is set before the sprite name so that the name is looked up in the new atlas.
        tipIcon.atlas = atlas;
        tipIcon.spriteName = strIcon;
        UILabel tipProperty = m_TipWindow.transform.Find("TipPanel_Property").GetComponent<UILabel>();
        tipProperty.text = strDetail;
    }
    public void ShowTipWindow(string strName, string strIcon, string strDetail)
    {
        if (null == m_TipWindow)
        {
            m_TipWindow = LoadResources.GetResourceObject("Windows/TipPanel/TipPanel", MainScript.GetAnchor.transform);
        }
        m_TipWindow.transform.localPosition = new Vector3(0, 0, -10);
        m_TipWindow.transform.Find("TipPanel_name").GetComponent<UILabel>().text = strName;
        UISprite tipIcon = m_TipWindow.transform.FindChild("TipPanel_icon").GetComponent<UISprite>();        
        // The name is resolved against the icon's current atlas, which may be one left by an
        // earlier call to the first overload.
        tipIcon.spriteName = strIcon;
        UILabel tipProperty = m_TipWindow.transform.FindChild("TipPanel_Property").GetComponent<UILabel>();
        tipProperty.text = strDetail;
    }
}
