/// <summary>
/// Names asset package kinds, where count equals their number, and asset load states.
/// </summary>
public enum ASSETPACKAGETYPE
{
	NPC,
	Boss,
	Monster,
	Horse,
	Weapon,
	Partner,
	Role,
	Windows,
	Map,
	Music,
	count,
}

public enum ASSETlOADTYPE
{
	LoadComplete,
	UnReleased,
	AlwaysReleased,
};
