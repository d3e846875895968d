/*
 * Pairs a main and a sub command number and packs them into one int as mainCmd * 1000 + subCmd.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CmdNode
{
    public int mainCmd;
    public int subCmd;
    CmdNode(){}
    public CmdNode(int mainCmd, int subCmd)
    {
        this.mainCmd = mainCmd;
        this.subCmd = subCmd;
    }
    public int cmd
    {
        get { return mainCmd * 1000 + subCmd; }
    }

}
