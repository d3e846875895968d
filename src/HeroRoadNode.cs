/*
 * Holds the decoded hero road data: per-level nodes, the info list they form, and the buy and
 * reward result records. Each Read consumes fields from the Cache in a fixed order that must match
 * the reply layout. HeroRoadInfo keeps its list sorted by level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroRoadNode :IComparer<HeroRoadNode>
{
		public short sLevel;
		public int nGold;
		public byte bState;

		public HeroRoadNode ()
		{
				sLevel = 0;
				nGold = 0;
				bState = 0;
		}

		public void Read (Cache cache)
		{
				sLevel = cache.ReadShort ();
				nGold = cache.ReadInt ();
				bState = cache.ReadByte ();
		}

		/// <summary>
		/// Orders by sLevel, ascending; the class is its own comparer, so Read passes a throwaway
		/// instance to Sort.
		/// </summary>
		public int Compare(HeroRoadNode node1, HeroRoadNode node2){
				return node1.sLevel.CompareTo(node2.sLevel);
		}
}

public class HeroRoadInfo
{

		public byte bBuy;
		public byte bLen;
		public List<HeroRoadNode> infoList;

		public HeroRoadInfo ()
		{
				bBuy = 0;
				bLen = 0;
				infoList = new List<HeroRoadNode> ();
		}

		public void Read (Cache cache)
		{
				bBuy = cache.ReadByte ();
				bLen = cache.ReadByte ();
				infoList.Clear ();
				// bLen is a byte, so at most 255 nodes are read, and the byte counter cannot wrap
				// before the loop ends.
				for (byte i = 0; i < bLen; ++i) {
						HeroRoadNode node = new HeroRoadNode ();
						node.Read (cache);
						infoList.Add (node);
				}

				if (bLen > 1) {
						infoList.Sort (new HeroRoadNode ());
				}
		}

		public void SetRewarded (short sLevel)
		{
				HeroRoadNode node = infoList.Find (item => item.sLevel == sLevel);
				Debug.Log ("set state level:" + sLevel);
				if (node != null) {
						node.bState = (byte)HeroRoadState.Rewarded;
				}
		}

		public int State ()
		{
				int rewarded = 0;
				for (int i = 0; i < infoList.Count; ++i) {
						// Any node in RFinish wins at once; otherwise Rewarded needs every node to
						// be rewarded, so an empty list also counts as Rewarded. For example,
						// states Rewarded, Rewarded and one other give rewarded 2 of 3 and return
						// UnFinish.
						if (infoList [i].bState == (byte)HeroRoadState.RFinish) {
								return (int)HeroRoadState.RFinish;
						} else if (infoList [i].bState == (byte)HeroRoadState.Rewarded) {
								rewarded++;
						}
				}
				if (rewarded == infoList.Count) {
						return (int)HeroRoadState.Rewarded;
				}
				return (int)HeroRoadState.UnFinish;
		}
}

public class HeroRoadBuy
{
		public byte bResult;

		public HeroRoadBuy ()
		{
				// 255 marks that no reply has been read yet; Clear restores it.
				bResult = 255;
		}

		public void Read (Cache cache)
		{
				bResult = cache.ReadByte ();
				Debug.Log ("buy result:" + bResult);
		}

		public void Clear ()
		{
				bResult = 255;
		}
}

public class HeroRoadGetReward
{
		public byte bResult;
		public short sLevel;

		public HeroRoadGetReward ()
		{
				bResult = 255;
				sLevel = 0;
		}

		public void Read (Cache cache)
		{
				bResult = cache.ReadByte ();
				sLevel = cache.ReadShort ();
				Debug.Log ("get reward result:" + bResult + " level:" + sLevel);
		}

		public void Clear ()
		{
				bResult = 255;
				sLevel = 0;
		}
}
