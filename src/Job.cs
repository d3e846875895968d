/// <summary>
/// 职业; profession 4 takes the woman's names, as RenameHandle says
/// </summary>
public enum Job
{
    SIKONG = 4,
}
