using System.IO;
using Assets.Script.Lib.Log;

// Token: 0x02000E0A RID: 3594
public class RaidChatInfoNode : CmdNode
{
	// Token: 0x0600A1FD RID: 41469 RVA: 0x006F600B File Offset: 0x006F420B
	public RaidChatInfoNode() : base(11, 3)
	{
		this.sResult = -1;
		this.strName = string.Empty;
		this.strMsg = string.Empty;
	}

	public void Read(Cache cache)
	{
		// Same wire layout as ChatInfoNode: short result, then length-prefixed name and message.
		this.sResult = cache.ReadShort();
		this.strName = cache.ReadString(cache.ReadShort());
		this.strMsg = cache.ReadString(cache.ReadShort());
	}

	// Token: 0x0400568D RID: 22157
	public short sResult;

	// Token: 0x0400568E RID: 22158
	public string strName;

	// Token: 0x0400568F RID: 22159
	public string strMsg;
}
