/*
 * Codes task messages in sparse bands: accept, submit and completion 0 to 9, wanted tasks 12 to
 * 14, daily tasks 16 to 18, and the master's secret task 19 to 21.
 */
namespace GAMEMESSAGE {
    public enum TASKMESSAGE {
        TASKINFO = 0,
        ACCEPTTASK = 3,
        SUBMITTASK = 4,
        COMPLETETASKDIALOG = 6,
        COMPLETETASKMOVE = 7,
        COMPLETETASKGATHERITEM = 8, 
        FASTSUBMITTASK = 9,
        WANTEDINFO = 12,
        WANTEDREFRESH = 13,
        WANTEDFAIL = 14,
        THUGGERANSWER = 15,
        DAILY_INFO = 16,
        DAILY_UPDATE = 17,
        DAILY_SUBMIT = 18,
        SECRETPARTNER_TASKINFO = 19,            //师傅神秘任务信息
        SECRETPARTNER_COMPLETE = 20,            //师傅神秘任务完成
        SECRETPARTNERTASK_GETREWARD = 21,       //领取神秘任务奖励

        /// <summary>
        /// Task_None sits at 100, well above the last real code, 21.
        /// </summary>
        Task_None   = 100
    };
}
