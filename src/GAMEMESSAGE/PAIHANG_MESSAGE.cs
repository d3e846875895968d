/*
 * Codes ranking message kinds 1 to 3, with Paihang_None set apart at 100.
 */
using UnityEngine;

namespace GAMEMESSAGE
{
    //message 310
    public enum PAIHANG_MESSAGE
    {
            RANK = 1,
            SCHOOLRANK = 2,
            TIANTIRANK = 3,
            Paihang_None = 100
    };
}
