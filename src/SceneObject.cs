/// <summary>
/// 界面物体的层; UI objects are put on layer 8
/// </summary>
public enum SceneObject
{
    WELFARE = 8,    //福利界面
}
