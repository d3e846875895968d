/*
 * Parses the two login-reward replies, which share the RewardItem block: a byte count, that many
 * pairs of an int id and a byte amount, then one trailing byte. LoginRewardsNode reads the block
 * only when hasGotAward is 1. LoginAwardGetAwardNode reads it when result is 0 and reads an error
 * byte when result is 1.
 */
using UnityEngine;

/// <summary>
/// 奖励道具信息
/// </summary>
#region RewardItem
public class RewardItem
{
    /// <summary>
    /// Length of items and itemsCount, which are parallel arrays filled pair by pair.
    /// </summary>
    public byte itemsLength;          //记录物品的数量
    public int[] items;               //记录物品的id
    public byte[] itemsCount;       //记录物品的数量
    public byte reward_itemID;      //记录物品的id
}
#endregion

/// <summary>
/// LoginRewardsScript node.
/// </summary>
#region LoginRewardsNode
public class LoginRewardsNode
{
	public byte dayNum;			//已登录天数
    public byte hasGotAward;				//今日是否已领取

    /// <summary>
    /// Created once and kept between reads, so a reply that skips the block leaves the previous
    /// values in place.
    /// </summary>
    public RewardItem rewardItem = new RewardItem();		//道具

	public LoginRewardsNode()
	{
	}

	public void Read(Cache cache)
	{
		dayNum = cache.ReadByte();
		hasGotAward = cache.ReadByte();
        switch (hasGotAward)
        {
            case 0:
                break;
            case 1:
                rewardItem.itemsLength = cache.ReadByte();
                rewardItem.items = new int[rewardItem.itemsLength];
                rewardItem.itemsCount = new byte[rewardItem.itemsLength];
                // A byte counter is enough because itemsLength is a byte, at most 255. With a
                // count of 2, the reads run int, byte, int, byte, then reward_itemID.
                for (byte i = 0; i < rewardItem.itemsLength; i++)
                {
                    rewardItem.items[i] = cache.ReadInt();
                    rewardItem.itemsCount[i] = cache.ReadByte();
                }
                rewardItem.reward_itemID = cache.ReadByte();
                break;
            default:
                Debug.LogError("unexcepted hasGotAward = " + hasGotAward + " , at LoginRewardsNode!");
                break;
        }
        Debug.LogWarning("!!!!!!!!签到登录收到查询信息： dayNum = " + dayNum + " hasGotAward = " + hasGotAward + "rewardItem：" + rewardItem.ToString());
	}
}
#endregion

/// <summary>
/// LoginAwardGetAwardScript node.
/// </summary>
#region LoginAwardGetAwardNode
public class LoginAwardGetAwardNode
{
    public byte result; //操作结果
    public byte errorCode;  //错误码

    //奖励道具
    public RewardItem rewardItem = new RewardItem();

	public LoginAwardGetAwardNode()
	{
	}

	public void Read(Cache cache)
	{
		result = cache.ReadByte();

        // The codes run the opposite way from LoginRewardsNode: here 0 carries the reward block.
        switch (result)
        {
            case 1:
                errorCode = cache.ReadByte();
                break;
            case 0:
                rewardItem.itemsLength = cache.ReadByte();
                rewardItem.items = new int[rewardItem.itemsLength];
                rewardItem.itemsCount = new byte[rewardItem.itemsLength];
                for (byte i = 0; i < rewardItem.itemsLength; i++)
                {
                    rewardItem.items[i] = cache.ReadInt();
                    rewardItem.itemsCount[i] = cache.ReadByte();
                }
                rewardItem.reward_itemID = cache.ReadByte();
                break;
            default:
                Debug.LogError("unexcepted result = " + result + " , at LoginAwardGetAwardNode!");
                break;
        }
    }
}
#endregion
