/*
 * Builds a flat copy of one quest template. ReadTask looks the id up in MainScript.GetDataBase and
 * copies its fields, using stringHandle to turn the text-form fourth parameter into three
 * integers.
 */
using System;
using UnityEngine;



public class TaskNode
{
	public int m_nId;

	public int m_nType;

	public string m_strTaskname;

	public int m_nTasklevel;

	public int m_nAid;

	public int m_nBid;

	public int m_nGetnpc;

	public int m_nSubmitnpc;

	public string m_strGetoption;

	public string m_strGetdes;

	public string m_strSubmitdes;

	public string m_strObjectdes;

	public string m_strBoxdes;

	public string m_strPaddes;

	public int m_nParone;

	public int m_nPartwo;

	public int m_nParthree;

	public int[] m_nParfour = new int[3];

	public int m_nExperrew;

	public int m_nGoldrew;

	public int m_nSilverrew;

	public int m_nCulturerew;

	public int m_nExperiencerew;

	public int m_nTokenrew;

	public int m_nXueYu;

	public int m_practice;

	public int m_nPartnerlock;

	public int[] m_nSkilllock;

	public int[] m_nItemone = new int[3];

	public int[] m_nItemtwo = new int[3];

	public int[] m_nItemthree = new int[3];

	public int[] m_nItemfour = new int[3];

	public int m_nStorypront1;

	public int m_nStorynum1;

	public int m_nStorypront2;

	public int m_nStorynum2;

	public int m_nTeachid;

	public TaskNode()
	{
	}

	/// <summary>
	/// Removes every '[' and ']' and leaves all other characters as they are, so "[1，2，3]" becomes
	/// "1，2，3".
	/// </summary>
	public string stringHandle(string str)
	{
		string result = str.Replace("[", string.Empty).Replace("]", string.Empty);
		return result;
	}

	public void ReadTask(int id)
	{
		BaseTaskTemplate task = MainScript.GetDataBase.GetTask(id);
		if (task == null)
		{
			// A missing template sets m_nId to 0 as the not-found marker. Every other field keeps
			// its value from the previous call.
			this.m_nId = 0;
			return;
		}
		this.m_nId = task.m_nId;
		this.m_nType = task.m_nType;
		this.m_strTaskname = task.m_strTaskname;
		this.m_nTasklevel = task.m_nTasklevel;
		this.m_nAid = task.m_nAid;
		this.m_nBid = task.m_nBid;
		this.m_nGetnpc = task.m_nGetnpc;
		this.m_nSubmitnpc = task.m_nSubmitnpc;
		this.m_strGetoption = task.m_strGetoption;
		this.m_strGetdes = task.m_strGetdes;
		this.m_strSubmitdes = task.m_strSubmitdes;
		this.m_strObjectdes = task.m_strObjectdes;
		this.m_strBoxdes = task.m_strBoxdes;
		this.m_strPaddes = task.m_strPaddes;
		this.m_nParone = task.m_nParone;
		this.m_nPartwo = task.m_nPartwo;
		this.m_nParthree = task.m_nParthree;
		// The check is on text length. Text of three or more characters is split on the full-width
		// comma '，' and its first three parts are parsed, so "[1，2，3]" yields 1, 2 and 3; such
		// text must hold at least three integer parts. Shorter text gives a new zeroed array.
		if (task.m_nParfour.Length >= 3)
		{
			string[] array = this.stringHandle(task.m_nParfour).Split(new char[]
			{
				'，'
			});
			for (int i = 0; i < 3; i++)
			{
				// Writes into the existing array, which may be the field initializer's array or
				// one left from an earlier read.
				this.m_nParfour[i] = int.Parse(array[i]);
			}
		}
		else
		{
			this.m_nParfour = new int[3];
		}
		this.m_nExperrew = task.m_nExperrew;
		this.m_nGoldrew = task.m_nGoldrew;
		this.m_nSilverrew = task.m_nSilverrew;
		this.m_nCulturerew = task.m_nCulturerew;
		this.m_nExperiencerew = task.m_nExperiencerew;
		this.m_nTokenrew = task.m_nTokenrew;
		this.m_practice = task.m_nPractice;
		this.m_nPartnerlock = task.m_nPartnerlock;
		this.m_nStorypront1 = task.m_nStoryPront1;
		this.m_nStorynum1 = task.m_nStoryNum1;
		this.m_nStorypront2 = task.m_nStoryPront2;
		this.m_nStorynum2 = task.m_nStoryNum2;
		this.m_nTeachid = task.m_nTeachid;
	}
}
