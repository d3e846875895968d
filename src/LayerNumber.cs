/// <summary>
/// 场景物体的层, the layer GameRoleInfoHandle gives NPCs and roles
/// </summary>
public enum LayerNumber
{
    Role = 18,
}
