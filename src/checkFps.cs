/*
 * Counts frames in Update and shows in OnGUI how many frames fell in the last full real-time
 * second.
 */
using UnityEngine;  

public class checkFps : MonoBehaviour  
{  
    private float m_fLastFpsTime;  
    private int m_nFps;  
    private int m_nFrame;  
 
    void Start()  
    {  
    }  
 
    void Update()  
    {  
        m_nFrame++;//每帧计数  
        float currentTime = Time.realtimeSinceStartup;  
 
        // At 60 frames per second, the count reaches about 60 before this branch publishes it and
        // resets the count.
        if (currentTime >= m_fLastFpsTime + 1)//如果累计超过1秒的话，开始计算，并且重置累计的频率  
        {  
            m_nFps = m_nFrame;  
            m_nFrame = 0;  
            m_fLastFpsTime = currentTime;  
        }  
    }  
 
    void OnGUI()  
    {  
        GUI.Label(new Rect(Screen.width / 2, 15, 100, 500), "当前FPS " + m_nFps);//显示频率  
    }  
}  
