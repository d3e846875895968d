using UnityEngine;

/// <summary>
/// 本地保存的设置和账号, kept in PlayerPrefs
/// </summary>
public class StoringInformation
{
    /// <summary>
    /// An unset key gives the empty string, which the callers read as "use the default".
    /// </summary>
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
