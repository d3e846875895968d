/*
 * Fills an activity intro panel's title and rules text for activity codes 11, 12 and 13; any other
 * code leaves both labels as they were.
 */
using UnityEngine;

public class ActivityIntroduce : MonoBehaviour 
{
	public UILabel title;
	public UILabel content;
	
	public void SetUI(int state)
	{
		switch(state)
		{
		case 11:
			title.text = "黑白绝";
			content.text = "1.每天20:20开始报名，20:25活动正式开始，\n活动开始后无法再进入战场.\n2.站在台上可进行匹配，战胜对手可获得积分，10连胜可进入宣战，宣战成功可获得大量阅历和积";
			break;
		case 12:
			title.text = "西门吹血";
			content.text = "1.每天16:00，世界BOSS西门吹血将现身江湖，\n可提前10分钟进入场景.\n2.对世界BOSS造成伤害达到一定量可获得3个阶段的奖励，总伤害量前3和完成最后一击的有额外的银两奖励";
			break;
		case 13:
			title.text = "孤独求败";
			content.text = "1.每天21:00，世界BOSS孤独求败将现身江湖，\n可提前10分钟进入场景.\n2.对世界BOSS造成伤害达到一定量可获得3个阶段的奖励，总伤害量前3和完成最后一击的有额外的银两奖励";
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Destroys this whole panel object through LoadResources rather than only hiding it.
	/// </summary>
	private void CloseButton()
	{
		LoadResources.DestoryObject(gameObject);
	}
}
