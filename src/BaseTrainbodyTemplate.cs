/*
 * Row type for a body-training table of leveled stat columns.
 */
using System;
using UnityEngine;

/// <summary>
/// Marked Serializable so that Unity can serialize its instances.
/// </summary>
[Serializable]
public class BaseTrainbodyTemplate
{
	[ColumnMapping("id")]	
	public int m_nId = default(int);
	[ColumnMapping("level")]	
	public int m_nLevel = default(int);
	[ColumnMapping("name")]	
	public string m_strName = default(string);
	[ColumnMapping("open")]	
	public int m_nOpen = default(int);
	/// <summary>
	/// The expend column fills m_nExpand.
	/// </summary>
	[ColumnMapping("expend")]	
	public int m_nExpand = default(int);
	[ColumnMapping("cost")]	
	public int m_nCost = default(int);
	[ColumnMapping("health")]	
	public int m_nHealth = default(int);
	[ColumnMapping("vitality")]	
	public int m_nVitality = default(int);
	[ColumnMapping("strong")]	
	public int m_nStrong = default(int);
	[ColumnMapping("stamina")]	
	public int m_nStamina = default(int);
	[ColumnMapping("dexterity")]	
	public int m_nDexterity = default(int);
}
