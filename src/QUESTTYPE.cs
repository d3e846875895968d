/// <summary>
/// 任务类型; every type but SUB has its slot taskList[type - 1]
/// </summary>
public enum QUESTTYPE
{
    NONE = 0,
    MAIN = 1,       //主线
    SUB = 2,        //支线
    WANTED = 3,     //通缉
    THUGGERY = 4,   //密函
    CYCLE = 5,      //循环
    YIZHANG = 6,    //驿站
    CLICKBOX = 7,   //石碑
}
