/*
 * Row type for a daily task table, with int fields defaulting to 0 and string fields to null. Each
 * field's ColumnMapping attribute names its column.
 */
using UnityEngine;

public class BaseTaskDailyTemplate
{
	[ColumnMapping("id")] public int m_nId = default(int);

	[ColumnMapping("type")] public int m_nType = default(int);

	[ColumnMapping("times")] public int m_nTimes = default(int);

	[ColumnMapping("silver")] public int m_nSilver = default(int);

	/// <summary>
	/// The column bw_token fills the field m_nBW.
	/// </summary>
	[ColumnMapping("bw_token")]	public int m_nBW = default(int);

	[ColumnMapping("practice")]	public int m_nPractice = default(int);

	[ColumnMapping("culture")]	public int m_nCulture = default(int);

	[ColumnMapping("award")] public string m_strReward = default(string);

	[ColumnMapping("des")] public string m_strDesc = default(string);

	[ColumnMapping("item")] public string m_strItem = default(string);


}
