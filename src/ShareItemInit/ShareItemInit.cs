using UnityEngine;
using System;
namespace ShareItemInit
{
	/// <summary>
	/// 分享配置
	/// </summary>
	[Serializable]
	public class ShareEveryDayTemplate
	{
		/// <summary>
		/// 分享类型
		/// </summary>
		[ColumnMapping("share")]
		public int id;
		/// <summary>
		/// 奖励
		/// </summary>
		[ColumnMapping("reward")]
		public string rewardString;
		/// <summary>
		/// Not mapped to a column; it starts empty and is built elsewhere from rewardString.
		/// </summary>
		public Reward[] reward;
	}
	/// <summary>
	/// 分享配置
	/// </summary>
	[Serializable]
	public class InviteRewardTemplate
	{
		/// <summary>
		/// 批次
		/// </summary>
		[ColumnMapping("num")]
		public int id;
		/// <summary>
		/// 最大人数
		/// </summary>
		[ColumnMapping("people")]
		public int maxNum;
		/// <summary>
		/// 等级
		/// </summary>
		[ColumnMapping("lv")]
		public int level;
		/// <summary>
		/// 奖励
		/// </summary>
		[ColumnMapping("reward")]
		public string rewardString;
		/// <summary>
		/// Same as above: filled from rewardString, not straight from the table.
		/// </summary>
		public Reward[] reward;
	}

	[Serializable]
	public class Reward
	{
		/// <summary>
		/// A separate Reward type from the DailySign one, with the same -1 defaults for unset
		/// values.
		/// </summary>
		public int itemId = -1;
		public int itemCount = -1;
	}
}
