using System;
using UnityEngine;
/// <summary>
/// 伙伴随机名数据结构类：table--UnitsName.txt
/// </summary>
[Serializable]
public class BaseRandomNameTemplate
{
	///<summary>随机名ID[id]</summary>
	[ColumnMapping("id")]
	public int m_id;
	///<summary>姓[surname]</summary>
	[ColumnMapping("surname")]
	public string m_surname;
	///<summary>男[man]</summary>
	[ColumnMapping("man")]
	public string m_man;
	///<summary>女[woman]</summary>
	[ColumnMapping("woman")]
	public string m_woman;
}
