/// <summary>
/// 功能模块的主命令
/// </summary>
public enum PackType
{
    PACK_HUNTING = 36,  //大逃杀
}
