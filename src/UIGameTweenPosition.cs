/// <summary>
/// 界面按钮飞入的位移动画, added at run time next to a window's own TweenPosition.
/// </summary>
public class UIGameTweenPosition : TweenPosition
{
}
