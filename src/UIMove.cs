using System;
using UnityEngine;

/// <summary>
/// 三个框循环翻页: pages of m_nPageWidth stand side by side on m_GameObj, and three frames are
/// reused for the page in view and its neighbours; page q (from 0) lies in frame q % 3 at x
/// q * m_nPageWidth. Moving to another page slides m_GameObj and the clip of m_Panel, then calls
/// functionName with the new page (from 1).
/// </summary>
public class UIMove : MonoBehaviour
{
    public GameObject m_GameObj;                            //移动的物体
    public UIPanel m_Panel;                                 //裁剪面板
    public GameObject[] m_Frames = new GameObject[3];       //三个框
    public GameObject target;                               //翻页后通知的物体
    public string functionName;                             //翻页后通知的函数
    public int m_nPageWidth = 440;
    public int m_nPageCount = 3;                            //总页数
    public int m_nCurrentPanel = 1;                         //当前页,从1开始
    public int m_nCurrentGameObject = 0;                    //当前页所在的框
    public int[] m_nMoveIndex = new int[] { 0, 1, 2 };      //从左到右的框

    private int m_nState = 0;       //0 静止, 2 向上一页, 3 向下一页
    private int m_nSpeed;
    private bool m_bSend;
    private int m_nTargetPanel;
    private float m_fDrag;
    private Vector4 m_vClip;

    //未指定时移动自身, 用自身的裁剪面板
    void Awake()
    {
        if (m_GameObj == null)
        {
            m_GameObj = gameObject;
        }
        if (m_Panel == null)
        {
            m_Panel = GetComponent<UIPanel>();
        }
        if (m_Panel != null)
        {
            m_vClip = m_Panel.clipRange;
        }
    }

    //回到第一页
    public void Initialize()
    {
        m_nState = 0;
        m_fDrag = 0;
        m_nCurrentPanel = 1;
        SetPage(0);
    }

    public bool IsMoving()
    {
        return m_nState != 0;
    }

    /// <summary>
    /// The frames from left to right for a page (from 0), one digit each: the page and its two
    /// neighbours, or the first or last three pages at either end. Page 5 gives "120".
    /// </summary>
    public string GetMovePos(int page)
    {
        int first = FirstPage(page);
        return "" + first % 3 + (first + 1) % 3 + (first + 2) % 3;
    }

    //框里最左边的页: the page before, kept within the first and last three pages
    int FirstPage(int page)
    {
        return Math.Max(0, Math.Min(page - 1, m_nPageCount - 3));
    }

    /// <summary>
    /// The frame in view loses its collider; the neighbouring frames keep theirs for paging.
    /// </summary>
    public void ConcelBoxCollider(int frame)
    {
        for (int i = 0; i < m_Frames.Length; i++)
        {
            if (m_Frames[i] != null && m_Frames[i].GetComponent<BoxCollider>() != null)
            {
                m_Frames[i].GetComponent<BoxCollider>().enabled = (i != frame);
            }
        }
    }

    /// <summary>
    /// 翻页: state 3 moves to the next page, 2 to the previous one, speed units a frame; with send
    /// set, functionName hears of the new page. Nothing moves past the first or last page.
    /// </summary>
    public void SetState(int state, int speed, bool send)
    {
        int page = state == 3 ? m_nCurrentPanel + 1 : (state == 2 ? m_nCurrentPanel - 1 : m_nCurrentPanel);
        if (m_nState != 0 || page == m_nCurrentPanel || page < 1 || page > m_nPageCount)
        {
            return;
        }
        m_nState = state;
        m_nSpeed = Math.Abs(speed);
        m_bSend = send;
        m_nTargetPanel = page;
        PlaceFrames(page - 1);
    }

    void Update()
    {
        if (m_nState == 0)
        {
            return;
        }
        float targetX = -(m_nTargetPanel - 1) * m_nPageWidth;
        if (m_GameObj != null && Math.Abs(m_GameObj.transform.localPosition.x - targetX) > m_nSpeed)
        {
            Vector3 pos = m_GameObj.transform.localPosition;
            pos.x += pos.x < targetX ? m_nSpeed : -m_nSpeed;
            MoveTo(pos);
            return;
        }
        m_nState = 0;
        m_nCurrentPanel = m_nTargetPanel;
        SetPage(m_nCurrentPanel - 1);
        if (m_bSend && !string.IsNullOrEmpty(functionName))
        {
            if (target != null)
            {
                target.SendMessage(functionName, m_nCurrentPanel, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                SendMessageUpwards(functionName, m_nCurrentPanel, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    //拖动翻页: a drag of more than a quarter page turns one page on release
    void OnDrag(Vector2 delta)
    {
        m_fDrag += delta.x;
    }

    void OnPress(bool isDown)
    {
        if (!isDown && Math.Abs(m_fDrag) > m_nPageWidth / 4)
        {
            SetState(m_fDrag < 0 ? 3 : 2, 20, true);
        }
        m_fDrag = 0;
    }

    void SetPage(int page)
    {
        PlaceFrames(page);
        m_nCurrentGameObject = page % 3;
        ConcelBoxCollider(m_nCurrentGameObject);
        if (m_GameObj != null)
        {
            Vector3 pos = m_GameObj.transform.localPosition;
            pos.x = -page * m_nPageWidth;
            MoveTo(pos);
        }
    }

    void PlaceFrames(int page)
    {
        int first = FirstPage(page);
        for (int i = 0; i < 3; i++)
        {
            m_nMoveIndex[i] = (first + i) % 3;
            GameObject frame = m_Frames[m_nMoveIndex[i]];
            if (frame != null)
            {
                Vector3 pos = frame.transform.localPosition;
                pos.x = (first + i) * m_nPageWidth;
                frame.transform.localPosition = pos;
            }
        }
    }

    void MoveTo(Vector3 pos)
    {
        m_GameObj.transform.localPosition = pos;
        if (m_Panel != null)
        {
            m_Panel.clipRange = new Vector4(m_vClip.x - pos.x, m_vClip.y, m_vClip.z, m_vClip.w);
        }
    }
}
