/// <summary>
/// 任务目标类型, in the order TaskManageNode.CheckQuestTargeType tests the parameters
/// </summary>
public enum QUESTTARGETTYPE
{
    NONE = 0,
    DIALOG = 1,         //对话
    KILL_MONSTER = 2,   //杀怪
    COLLECT_ITEM = 3,   //采集
    MOVE = 4,           //移动
}
