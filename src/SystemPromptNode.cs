using System.IO;
using UnityEngine;

// Token: 0x02001112 RID: 4370
public class SystemPromptNode : CmdNode
{
	// Token: 0x0600D9BF RID: 55743 RVA: 0x00685739 File Offset: 0x00683939
	public SystemPromptNode() : base(11, 90)
	{
		this.nMsgID = 0;
		this.sLen = 0;
	}

	// Token: 0x0600D9C0 RID: 55744 RVA: 0x00685754 File Offset: 0x00683954
	public void Read(Cache cache)
	{
		// Layout: int message id, short count, then that many strings; a negative count makes the
		// array allocation throw.
		this.nMsgID = cache.ReadInt();
		this.sLen = cache.ReadShort();
		this.sOther = new string[(int)this.sLen];
		for (int i = 0; i < (int)this.sLen; i++)
		{
			this.sOther[i] = cache.ReadString();
		}
	}

	// Token: 0x04009974 RID: 39284
	public string[] sOther;

	// Token: 0x04009975 RID: 39285
	public int nMsgID;

	// Token: 0x04009976 RID: 39286
	public short sLen;
}
