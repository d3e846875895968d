/// <summary>
/// 固定用途的场景ID
/// </summary>
public enum GameSceneID
{
    MT_WORLD_BOSS = 19,     //世界boss地图
}
