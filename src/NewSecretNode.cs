/*
 * A command node with no payload, tagged with the subscribe command and the new-secret sub-type.
 */
using UnityEngine;

/// <summary>
/// New secret node.
/// </summary>
#region NewSecretNode
public class NewSecretNode : CmdNode
{
    public NewSecretNode()
        : base((short)en_Command_Code.ICON_CMD_SUBSCIBE, (short)em_Subscibe_type.em_Subscibe_NEW_SECRET)
    {

    }
}
#endregion
