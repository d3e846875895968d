using UnityEngine;

/// <summary>
/// Secret get node.
/// </summary>
#region SecretGetNode
public class SecretGetNode : CmdNode
{/// <summary>
	/// 操作是否成功
	/// </summary>
	public byte state;
	/// <summary>
	/// 密令章节Id
	/// </summary>
	public short id;
	public SecretGetNode()
		: base((short)en_Command_Code.ICON_CMD_SUBSCIBE,(short)em_Subscibe_type.em_Subscibe_Get)
	{
		
	}
	
	/// <summary>
	/// A state byte, then a short chapter id.
	/// </summary>
	public void Read(Cache cache)
	{
		state = cache.ReadByte();
		id=cache.ReadShort();
	}
}
#endregion
