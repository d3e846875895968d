/// <summary>
/// Class codes start at 1 and run to 4, so 0 matches no class. The values are const and get copied
/// into callers.
/// </summary>
public class CAREER
{
	public const int SWORDSMAN = 1;  //剑士
	public const int BLADE = 2;  //刀客
	public const int STICK =3;   //棍客
	public const int CHIVALROUS = 4; //侠客
}
