using UnityEngine;
namespace GAMEMESSAGE {
    //最大1299
    public enum SCHOOLLESSONS {
        /// <summary>
        /// OPEN is 0, the enum's default value, so an uninitialized field reads as OPEN.
        /// </summary>
        OPEN = 0,
        MOVE = 1,
        LESSONSTIME = 2, //课程倒计时刷新
        LESSONBUFF = 3, //课程buff
        LESSONBOX = 4, //课程中双修宝箱
        LESSONJINGXIANG = 5,  //课程经验箱子
        LESSONEND = 6, //怪物总数等统计
        LESSONSTATE = 7 //怪物全部出现 所以课程结束
        }
}
