using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 通用的转换和工具方法: 平台判断, 时间, 职业名, 文本换行, 敏感字过滤, 数字串, 界面和场景镜头
/// </summary>
public class ConversionState
{
    /// <summary>
    /// 场景镜头大小; half of the 768-unit UI height, so a map pixel is a screen unit.
    /// </summary>
    public const float SCENE_CAMERA_SIZE = 384f;

    /// <summary>
    /// Maps are laid out with their top edge at y 6144, as UiMap reads them.
    /// </summary>
    const float MAP_TOP = 6144f;

    static readonly string[] ROLE_JOB = new string[] { "", "剑士", "刀客", "棍客", "侠客" };   // 同 CAREER

    /// <summary>
    /// 敏感字; each occurrence is masked with one '*' per character, letters matched in any case.
    /// </summary>
    static readonly string[] INVALID_WORDS = new string[] {
        "操你", "草泥马", "傻逼", "他妈的", "妈的", "王八蛋", "混蛋", "贱人", "去死",
        "GM", "管理员", "客服", "系统公告", "fuck", "shit",
    };

    public static bool IsIOSPlatform()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsMobilePlatform()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
    }

    /// <summary>
    /// 服务器的unix时间(秒)转成本地时间
    /// </summary>
    public static DateTime FROM_UNIXTIME(long time)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time).ToLocalTime();
    }

    /// <summary>
    /// 职业名; jobs 1 to 4, anything else gives an empty name.
    /// </summary>
    public static string GetRoleJob(int job)
    {
        if (job < 1 || job >= ROLE_JOB.Length)
        {
            return string.Empty;
        }
        return ROLE_JOB[job];
    }

    /// <summary>
    /// Table and notice texts mark their line breaks with the two characters "\n"; they become
    /// real line breaks for the label.
    /// </summary>
    public static string GetTextWithNewLine(string str)
    {
        if (str == null)
        {
            return string.Empty;
        }
        return str.Replace("\\n", "\n");
    }

    /// <summary>
    /// 天梯技能描述按行拆开, one line per effect label.
    /// </summary>
    public static string[] GetTextWithNewLineTianti(string str)
    {
        return GetTextWithNewLine(str).Split('\n');
    }

    /// <summary>
    /// 过滤敏感字; a text without any comes back unchanged, so callers test a name by whether the
    /// result still contains it.
    /// </summary>
    public static string GetValidWords(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        foreach (string word in INVALID_WORDS)
        {
            str = Regex.Replace(str, Regex.Escape(word), new string('*', word.Length), RegexOptions.IgnoreCase);
        }
        return str;
    }

    /// <summary>
    /// 数字串转数组: every number in "[1，2，3]", "123*23" or "[100，-1]" in order; null for an
    /// empty or missing string.
    /// </summary>
    public static int[] StringToConIntGround(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }
        MatchCollection matches = Regex.Matches(str, "-?[0-9]+");
        int[] result = new int[matches.Count];
        for (int i = 0; i < matches.Count; i++)
        {
            result[i] = int.Parse(matches[i].Value);
        }
        return result;
    }

    /// <summary>
    /// 控件宽度: a label is measured by its text (a half-width character counts half), anything
    /// else by its x scale.
    /// </summary>
    public static float WidgetWidth(Transform widget)
    {
        UILabel label = widget.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            float count = 0;
            foreach (char c in label.text)
            {
                count += c < 128 ? 0.5f : 1f;
            }
            return count * widget.localScale.x;
        }
        return widget.localScale.x;
    }

    /// <summary>
    /// 背景铺满屏幕: scaled to 768 high with the screen's aspect.
    /// </summary>
    public static void MakeUIFull(Transform bg)
    {
        bg.localScale = new Vector3(Screen.width * (768f / Screen.height), 768f, 0f);
    }

    /// <summary>
    /// 场景镜头跟随主角, kept inside the current map.
    /// </summary>
    public static void setSceneCamera()
    {
        GameRoleInfoHandle roleHandle = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>();
        if (roleHandle == null || roleHandle.PlayerMine == null || roleHandle.m_SceneCamera == null)
        {
            return;
        }
        Transform camera = roleHandle.m_SceneCamera.transform;
        Vector3 pos = roleHandle.PlayerMine.transform.localPosition;
        pos.z = camera.localPosition.z;
        int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
        if (MainScript.GetDataBase.scene.ContainsKey(sceneId))
        {
            BaseSceneTemplate scene = MainScript.GetDataBase.scene[sceneId];
            float halfHeight = roleHandle.m_SceneCamera.orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            pos.x = Math.Max(halfWidth, Math.Min(pos.x, scene.m_nLong * 1024 - halfWidth));
            pos.y = Math.Min(MAP_TOP - halfHeight, Math.Max(pos.y, MAP_TOP - scene.m_nWide * 1024 + halfHeight));
        }
        camera.localPosition = pos;
    }

    /// <summary>
    /// 战斗中镜头平移: from one point to the other over time, in 50 steps.
    /// </summary>
    public static void setSceneCamera(Vector3 from, Vector3 to, float time)
    {
        GameRoleInfoHandle roleHandle = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>();
        roleHandle.StartCoroutine(MoveSceneCamera(roleHandle.m_SceneCamera.transform, from, to, time));
    }

    static IEnumerator MoveSceneCamera(Transform camera, Vector3 from, Vector3 to, float time)
    {
        for (int i = 0; i <= 50; i++)
        {
            float t = i / 50f;
            camera.localPosition = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
            yield return new WaitForSeconds(time / 50);
        }
    }
}
