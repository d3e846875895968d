/*
 * Decodes task replies from the receive cache. Each Read consumes fields in a fixed order that
 * must match the wire layout. The accept and submit replies start with a result code and carry
 * their body only when that code is 0. On failure, the remaining fields keep their constructor
 * defaults.
 */
using Assets.Script.Lib.Log;
using UnityEngine;



public class TaskInfoNode
{
    public QUESTTYPE nType;

    public int nid;

    public QUESTSTATUS nState;

    public TaskInfoNode()
    {
    }

    /// <summary>
    /// Reads the same three fields, in the same order, as the start of a TaskManageNode record.
    /// </summary>
    public void Read(Cache cache)
    {
        this.nid = cache.ReadInt();
        this.nType = (QUESTTYPE)cache.ReadShort();
        this.nState = (QUESTSTATUS)cache.ReadShort();
    }
}

public class AcceptTaskNode : CmdNode
{
    public short sResult;

    public int nid;

    public QUESTTYPE nType;

    public QUESTSTATUS nState;

    public byte taskCount;

    public byte taskColor;

    public int surTime;

    public int anhaoNpc;

    public short monsterNum;

    public AcceptTaskNode() : base(30, 3)
    {
        // -1 marks a result not yet read; Read always replaces it with the short from the wire.
        this.sResult = -1;
        this.nid = 0;
        this.nType = QUESTTYPE.NONE;
        this.nState = QUESTSTATUS.NONE;
        this.taskCount = 0;
        this.taskColor = 0;
        this.surTime = 0;
        this.anhaoNpc = 0;
        this.monsterNum = 0;
    }

    public void Read(Cache cache)
    {
        this.sResult = cache.ReadShort();
        // The body matches the layout of TaskManageNode.AcceptRead: no monster list is sent, so
        // monsterNum is set to 0.
        if (this.sResult == 0)
        {
            this.nid = cache.ReadInt();
            this.nType = (QUESTTYPE)cache.ReadShort();
            this.nState = (QUESTSTATUS)cache.ReadShort();
            this.taskCount = cache.ReadByte();
            this.taskColor = cache.ReadByte();
            this.surTime = cache.ReadInt();
            this.anhaoNpc = cache.ReadInt();
            Debug.Log(string.Concat(new object[]
            {
                "id:",
                this.nid,
                "type:",
                this.nType,
                "state:",
                this.nState,
                "taskCount:",
                this.taskCount,
                "taskColor:",
                this.taskColor,
                "surTime:",
                this.surTime,
                "anhaoNpc:",
                this.anhaoNpc
            }));
            this.monsterNum = 0;
            Debug.Log(this.sResult);
        }
    }
}

public class TaskCompleteNode : CmdNode
{
    public int id;

    public QUESTTYPE type;

    public QUESTSTATUS taskState;

    public TaskCompleteNode() : base(30, 6)
    {
        this.id = 0;
        this.type = QUESTTYPE.NONE;
        this.taskState = QUESTSTATUS.NONE;
    }

    public void Read(Cache cache)
    {
        this.id = cache.ReadInt();
        this.type = (QUESTTYPE)cache.ReadShort();
        this.taskState = (QUESTSTATUS)cache.ReadShort();
    }
}

public class SubmitTaskNode : CmdNode
{
    public byte bResult;

    public int id;

    public QUESTTYPE type;

    public SubmitTaskNode() : base(30, 4)
    {
        // 255 is the unread value. TaskMessage forwards this node only when the read result is 0.
        this.bResult = 255;
        this.id = 0;
        this.type = QUESTTYPE.NONE;
    }

    public void Read(Cache cache)
    {
        this.bResult = cache.ReadByte();
        // id and type are present only on success; otherwise they stay 0 and NONE.
        if (this.bResult == 0)
        {
            this.id = cache.ReadInt();
            this.type = (QUESTTYPE)cache.ReadShort();
        }
    }
}
