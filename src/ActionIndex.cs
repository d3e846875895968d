/// <summary>
/// Holds string constants that name actions: attacks numbered ATK1 to ATK9 and BATK1 to BATK43,
/// plus dodge, wait, stun, death, sitting, moving, show, begin, win and ride. Because each member
/// is const, its value is copied into calling code at compile time, so changing a string here only
/// affects callers once they are rebuilt.
/// </summary>
public class ActionIndex
{
	/// <summary>
	/// Each value is its member name without the m_ prefix, in upper case, so a string built as ATK
	/// plus a digit from 1 to 9 equals one of these constants.
	/// </summary>
	public const string m_Atk1="ATK1";
	public const string m_Atk2="ATK2";
	public const string m_Atk3="ATK3";
	public const string m_Atk4="ATK4";													  
	public const string m_Atk5="ATK5";
	public const string m_Atk6="ATK6";
	public const string m_Atk7="ATK7";
	public const string m_Atk8="ATK8";
	public const string m_Atk9="ATK9";
	/// <summary>
	/// The bare BATK carries no number and is a separate value from BATK1 to BATK43, not another
	/// name for BATK1.
	/// </summary>
	public const string m_Batk="BATK";
	public const string m_Batk1="BATK1";
	public const string m_Batk2="BATK2";
	public const string m_Batk3="BATK3";
	public const string m_Batk4="BATK4";
	public const string m_Batk5="BATK5";
	public const string m_Batk6="BATK6";													  
	public const string m_Batk7="BATK7";
	public const string m_Batk8="BATK8";
	public const string m_Batk9="BATK9";
	public const string m_Batk10="BATK10";
	public const string m_Batk11="BATK11";
	public const string m_Batk12="BATK12";
	public const string m_Batk13="BATK13";													  
	public const string m_Batk14="BATK14";
	public const string m_Batk15="BATK15";
	public const string m_Batk16="BATK16";
	public const string m_Batk17="BATK17";
	public const string m_Batk18="BATK18";
	public const string m_Batk19="BATK19";
	public const string m_Batk20="BATK20";													  
	public const string m_Batk21="BATK21";
	public const string m_Batk22="BATK22";
	public const string m_Batk23="BATK23";
	public const string m_Batk24="BATK24";
	public const string m_Batk25="BATK25";
	public const string m_Batk26="BATK26";
	public const string m_Batk27="BATK27";													  
	public const string m_Batk28="BATK28";
	public const string m_Batk29="BATK29";
	public const string m_Batk30="BATK30";
	public const string m_Batk31="BATK31";
	public const string m_Batk32="BATK32";
	public const string m_Batk33="BATK33";
	public const string m_Batk34="BATK34";													  
	public const string m_Batk35="BATK35";
	public const string m_Batk36="BATK36";
	public const string m_Batk37="BATK37";
	public const string m_Batk38="BATK38";
	public const string m_Batk39="BATK39";
	public const string m_Batk40="BATK40";
	public const string m_Batk41="BATK41";
	public const string m_Batk42="BATK42";
	public const string m_Batk43="BATK43";

	public const string m_Dodge="DODGE";
	public const string m_Wait="WAIT";
	/// <summary>
	/// AWAIT and WAIT are distinct strings and compare unequal.
	/// </summary>
	public const string m_Await="AWAIT";
	public const string m_Stun="STUN";
	/// <summary>
	/// The value is DEAD rather than DEATH, so a comparison must use this constant and not the
	/// member name spelled out.
	/// </summary>
	public const string m_Death="DEAD";
	public const string m_SIT="SIT";
	public const string m_MOVE1="MOVE1";
	public const string m_BSHOW1="BSHOW1";
	public const string m_BSHOW2="BSHOW2";
	public const string m_ASHOW1="ASHOW1";
	public const string m_ASHOW2="ASHOW2";
	public const string m_BEGIN1="BEGIN1";
	public const string m_BEGIN2="BEGIN2";
	public const string m_BEGIN3="BEGIN3";
	public const string m_WIN1="WIN1";
	public const string m_WIN2="WIN2";
	public const string m_WIN3="WIN3";
	public const string m_RIDE1="RIDE1";
	public const string m_RIDE2="RIDE2";
}
