/// <summary>
/// Holds one horse row whose fields are bound by ColumnMapping to columns: resource, skin, speed,
/// nature, lock and time as ints, and name, icon, text and access as strings.
/// </summary>
public class BaseHorseTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("name")]
    public string m_sName;

    [ColumnMapping("resource")]
    public int m_nResource;

    [ColumnMapping("skin")]
    public int m_nSkin;

    [ColumnMapping("icon")]
    public string m_sIcon;

    [ColumnMapping("speed")]
    public int m_nSpeed;

    [ColumnMapping("nature")]
    public int m_nNature;

    /// <summary>
    /// The column named int fills m_nInt, and lockint is a separate column from lock.
    /// </summary>
    [ColumnMapping("int")]
    public int m_nInt;

    [ColumnMapping("lock")]
    public int m_nLock;

    [ColumnMapping("lockint")]
    public int m_nLockint;

    [ColumnMapping("time")]
    public int m_nTime;

    [ColumnMapping("text")]
    public string m_sText;

    [ColumnMapping("access")]
    public string m_sAccess;
}
