using System.IO;
using Assets.Script.Lib.Log;

// Token: 0x02000E41 RID: 3649
public class ChatInfoNode : CmdNode
{
	// Token: 0x0600A33F RID: 41791 RVA: 0x006FB720 File Offset: 0x006F9920
	public ChatInfoNode() : base(11, 1)
	{
		this.sResult = -1;
		this.strName = string.Empty;
		this.strMsg = string.Empty;
		this.nTeamID = 0;
	}

	public void Read(Cache cache)
	{
		// Layout: short result, then name and message, each as a short length followed by that
		// many bytes for the string reader.
		this.sResult = cache.ReadShort();
		this.strName = cache.ReadString(cache.ReadShort());
		this.strMsg = cache.ReadString(cache.ReadShort());
	}

	// Token: 0x0600A341 RID: 41793 RVA: 0x006FB74A File Offset: 0x006F994A
	public void SetCmd(int mainCmd, int subCmd)
	{
		// Lets a caller reroute the node to another main/sub command without a separate class.
		this.mainCmd = mainCmd;
		this.subCmd = subCmd;
	}

	// Token: 0x040058E0 RID: 22752
	public short sResult;

	// Token: 0x040058E1 RID: 22753
	public string strName;

	// Token: 0x040058E2 RID: 22754
	public string strMsg;

	// Token: 0x040058E3 RID: 22755
	public int nTeamID;
}
