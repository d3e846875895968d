/*
 * Codes chat, GM and prompt messages; System_None is 0, and the values are not declared in numeric
 * order.
 */
using UnityEngine;

namespace GAMEMESSAGE
{
    //-1000~-2000
    public enum PROMPT_MESSAGE
    {
        System_None = 0,
        PROMPT_INFO = 90,       //统一Prompt
        WORLD_CHAT = 1,
        MENPAI_CHAT = 2,
        RAID_CHAT = 3,
        GM_CMD = 11
    }
}
