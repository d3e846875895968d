using UnityEngine;
using System;
using System.Collections;

public class HorseTimeLast : MonoBehaviour
{
    public TimeSpan ts;

    public IEnumerator SetHorseTimeLast()
    {
        // From one whole day up, only days and hours show; minutes and seconds are dropped.
        if (ts.Days >= 1)
        {
            transform.FindChild("TimeValue").GetComponent<UILabel>().text = ts.Days + "天" + ts.Hours + "小时";
        }
        else
        {
            string hour = ts.Hours.ToString();
            string minute = ts.Minutes.ToString();
            string second = ts.Seconds.ToString();
            if (hour.Length == 1)
            {
                hour = "0" + hour;
            }
            if (minute.Length == 1)
            {
                minute = "0" + minute;
            }
            if (second.Length == 1)
            {
                second = "0" + second;
            }
            transform.FindChild("TimeValue").GetComponent<UILabel>().text = hour + ":" + minute + ":" + second;

            Debug.Log("坐骑时间倒计时 ： " + hour + ":" + minute + ":" + second);

        }
        yield return new WaitForSeconds(1);
        // Once 00:00:00 has been shown the count stops instead of going negative.
        if (ts <= TimeSpan.Zero)
        {
            yield break;
        }
        ts = ts.Subtract(new TimeSpan(0, 0, 0, 1)).Duration();
        // Each tick starts a fresh coroutine rather than looping, so the countdown runs until it
        // reaches zero or this object is disabled or destroyed.
        StartCoroutine(SetHorseTimeLast());
    }
}
