using System;
using UnityEngine;

///<summary>
/// 物品的基础配置类
/// </summary>
[Serializable]
public class BaseItemTemplate2
{
	///<summary>物品光线位置[propertyc]</summary>
	[ColumnMapping ("propertyc")]
	public Vector3 name;
	
	
}
