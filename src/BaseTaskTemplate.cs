using UnityEngine;

/// <summary>
/// Filled by BaseTp.Read, so the column order of a task row must match the order of these fields.
/// </summary>
public class BaseTaskTemplate : BaseTp
{
    public int m_nId; // ID
    public int m_nType; // 区分任务类型

    public string m_strTaskname; // 任务名称
    public int m_nTasklevel; // 使用等级

    public int m_nAid; //同时领取的任务 
    public int m_nBid; //接取该任务的前置任务 

    public int m_nGetnpc; // 领取NPC
    public int m_nSubmitnpc; // 交付NPC

    public string m_strGetoption; // 领取选项
    public string m_strGetdes; // 领取对话
    public string m_strSubmitdes; // 交付对话
    public string m_strObjectdes; // 任务目标描述
    public string m_strBoxdes; // 宝箱对话
    public string m_strPaddes; // 病历描述

    public int m_nParone; // 任务失败后30秒后刷新任务的概率
    public int m_nPartwo; // 任务关键伙伴
    public int m_nParthree; // 任务失败后30秒后刷新任务的概率
    /// <summary>
    /// Declared as string despite the m_n prefix, so this column is copied as text and never
    /// parsed.
    /// </summary>
    public string m_nParfour; // 优先随机伙伴

    public int m_nExperrew; // 经验奖励
    public int m_nGoldrew; // 元宝奖励
    public int m_nSilverrew; // 银币奖励
    public int m_nCulturerew; // 修为奖励
    public int m_nExperiencerew; // 阅历奖励
    public int m_nTokenrew; // 貂蝉点奖励
    public int m_nPractice;	// 历练
	public int m_nBloodJade; // 血玉
    public string m_strItem; // 物品奖励


    public int m_nPartnerlock; // 需求伙伴
    public string m_strSkillLock; // 需求技能
    
    public int m_nDailyLock; // 日常开启
    
    public int m_nStoryPront1; // 判断体力值提示
    public int m_nStoryNum1; // 判断体力值数值1
    public int m_nStoryPront2; // 判断体力值提示2
    public int m_nStoryNum2; // 判断体力值数值2

    /// <summary>
    /// New fields must go at the end unless the table columns are reordered to match.
    /// </summary>
    public int m_nTeachid; // 引导任务
}
