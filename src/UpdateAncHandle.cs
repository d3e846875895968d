/*
 * Shows the login-time update announcement. OpenUpdateAncWindow reads the UpdateAncNode from the
 * login socket's message. Only when its type is 1 does it load the panel (once, while none
 * exists), place it and fill the content through ConversionState.GetTextWithNewLine. Start must
 * run first because it caches MainScript.m_LoginSocket. Closing destroys the window, clears the
 * reference, unloads unused assets and forces a garbage collection.
 */
using UnityEngine;
using System;

public class UpdateAncHandle : MonoBehaviour {


    public GameObject m_UpdateAncWindow=null;

    LoginSocket m_loginsocket;
    void Start()
    {
        m_loginsocket = MainScript.m_LoginSocket;
    }

    public void OpenUpdateAncWindow()
    {
        Debug.Log("更新公告");
        UpdateAncNode node = m_loginsocket.m_LoginMessage.m_UpdateAncNode;
        int type = node.type;
        if (type == 1)//打开
        {
            Debug.Log("打开更新公告");

            if (m_UpdateAncWindow == null)
            {
                m_UpdateAncWindow = LoadResources.GetResourceObject ("Windows/UpdateAnc/UpdateAncPanel", MainScript.GetAnchor.transform);
                
            }
            m_UpdateAncWindow.transform.localPosition = new Vector3(0, 0, -200);
            showUpdateAnc();
        }
         
    }


    void showUpdateAnc()
    {
        if (m_UpdateAncWindow != null)
        {
            UpdateAncNode node = m_loginsocket.m_LoginMessage.m_UpdateAncNode;
            String content = node.sContent;
            Debug.Log("content  : "+content);

            m_UpdateAncWindow.transform.FindChild("ContentPanel").GetComponentInChildren<UILabel>().text = ConversionState.GetTextWithNewLine(content);

        }
    }
    void CloseUpdateAncWindow()
    {
        if (m_UpdateAncWindow != null)
        {
            Destroy(m_UpdateAncWindow);
            // Clearing the field lets the next OpenUpdateAncWindow load a fresh panel.
            m_UpdateAncWindow = null;
        }
		
		Resources.UnloadUnusedAssets();
		
		GC.Collect();
    }
    void UpdateAncOk()
    {
        Debug.Log("更新公告点击确定");
        CloseUpdateAncWindow();
    }

}
