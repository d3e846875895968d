/*
 * Daily sign-in row types: each row maps its id and getg columns, plus an unmapped Reward array.
 */
using UnityEngine;
using System;

namespace DailySign
{
	[Serializable]
	public class DailySignTemplate
	{
		/// <summary>
		/// 签到天数
		/// </summary>
		[ColumnMapping("id")]
		public int dayNum = 0;
		/// <summary>
		/// 奖励
		/// </summary>
		[ColumnMapping("getg")]
		public string rewardString;
		public Reward[] reward;
	}

	[Serializable]
	public class Reward
	{
		/// <summary>
		/// Both values start at -1 until set.
		/// </summary>
		public int itemId = -1;
		public int itemCount = -1;
	}
}
