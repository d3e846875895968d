/// <summary>
/// 渠道SDK
/// </summary>
public enum PlatformSdk
{
    PPSdk,
}
