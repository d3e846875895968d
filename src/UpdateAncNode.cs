/*
 * Holds an update announcement: Read takes a type byte and then the content string, and logs the
 * content; type starts at 0 and content starts empty.
 */
using UnityEngine;
using Assets.Script.Lib.Log;
public class UpdateAncNode : CmdNode
{
    public byte type;
    public string sContent;

    public UpdateAncNode():base ((int)Command.MAIN_COMMAND_LOGIN, (int)Command.LOGIN_COMMAND_ANC)
    {
        type = 0;
        sContent=string.Empty;
    }

    public void Read(Cache cache)
    { 
        type = cache.ReadByte();
        Debug.Log("開始讀取更新公告的內容");
        sContent = cache.ReadString();
        Debug.Log("this.sContent  : " + sContent);
    }

    
}
