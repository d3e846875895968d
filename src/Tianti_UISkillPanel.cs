/*
 * Drives a skill selection panel in two phases. In the first, the player highlights one of three
 * offered random skills, and RefreshPropreSkill() appends it to the next of ten preparation slots.
 * When all ten slots are filled, SelectSkillOver switches to an equip phase, where equipping or
 * unequipping a prepared skill writes or clears its ID in the ten-position equipSkillIDs order
 * array (0 means empty) and RefreshMP re-totals the cost. currentSelectSkillType is set only
 * through SetSelectEffectPostion and decides which button actions are accepted. The order is
 * submitted only once no position is 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Script.Lib.Log;

public class Tianti_UISkillPanel : MonoBehaviour {
	
	public GameObject selectIconEffect ;
	public Transform skillDescribeTrans;
	public Transform confirmSkillTrans;
	public Transform randomSkillsTrans;
	public Transform propreSkillsTrans;
	public Transform equipButtonTrans;
	public Transform nextStepButtonTrans;
	public Transform adjusteConfirmdButton;
	public Transform skillOrderTrans;

	private Vector3 randomSkillsPosition = Vector3.zero;
	/// <summary>
	/// IDs of the three offered skills, indexed like randomSkillIcons; a 0 entry is refused by
	/// ClickConfirmButton.
	/// </summary>
	private int[] randomeSkillsID = new int[3];

	private UILabel costLabel;
	private UISprite currentSkillIcon;
	private UILabel currentSkillName;
	private UILabel equipButtonLabel;
	
	private UISprite[] randomSkillIcons;
	private Transform[] propreSkills;
	
	private UILabel[] effectLabel = new UILabel[3];
	
	/// <summary>
	/// Keyed by preparation slot 0..9 and filled in order, so Count equals the next free key;
	/// IsSamePrepraSkill relies on keys 0..Count-1 all being present.
	/// </summary>
	private Dictionary<int, Skill> propreSkillList = new Dictionary<int, Skill>();
	/// <summary>
	/// Next preparation slot to fill; reaching 10 ends the selection phase.
	/// </summary>
	public int currentSelectSkillCount = 0;
	public UILabel costAllMPlabel;
	private int selectRandomSkillIndex = 0;
	private bool isFirstSelectSkill;
	private Skill currentSelectPropreSkill = null;
	/// <summary>
	/// Ten order positions holding skill IDs, with 0 marking an empty position;
	/// GetEmptySkillPosition returns -1 only when none is 0.
	/// </summary>
	private int[] equipSkillIDs = new int[10];
	private int equipCount = 1;
    private UIAtlas m_skillAtlas;
    private UIAtlas m_skillAtlas2;

	/// <summary>
	/// Makes SelectSkillOver run its layout change at most once, since it shifts propreSkillsTrans
	/// by a fixed offset each time.
	/// </summary>
	private bool isFirstEquipSkillOver = false;
	
	public GameObject closeButtonObj;

	/// <summary>
	/// Set by RefreshAdjustSkillUI; suppresses the next-step button and keeps the adjust confirm
	/// button visible.
	/// </summary>
	private bool isOnlyAdjustSkill = false;
	private SkillType currentSelectSkillType = SkillType.None;

	public enum SkillType
	{
		randomSkill,
		propreSkill,
		orderSkill,
		None
	}

	/// <summary>
	/// key is the preparation slot index and is used to look up the slot's Transform in
	/// propreSkills.
	/// </summary>
	private class Skill
	{
		public int skillID;
		public bool isEquip;
		public int key;
		public int  index;
		public Skill(int id, int myKey)
		{
			this.skillID = id;
			this.isEquip = false;
			this.key = myKey;
			this.index = 0;
		}
	}

	/// <summary>
	/// Caches child widgets by name: three effect labels, three RandomSkillN icons and ten
	/// PropreSkillN slots, with the slot labels cleared. The starting position is stored so FlyIn
	/// can return to it.
	/// </summary>
	void Start () {
		if(skillDescribeTrans == null)
		{
			Debug.Log("skillDescribeTrans is null!!");
			return;
		}
		
		costLabel = Tianti_UITiantiHandle.instance.FindObjectComponent<UILabel>("SkillCostLabel", skillDescribeTrans);
		for(int i = 0;i < effectLabel.Length;i++)
		{
			effectLabel[i] = Tianti_UITiantiHandle.instance.FindObjectComponent<UILabel>("SkillEffectLabel"+(i+1).ToString(),skillDescribeTrans);
		}
		
		currentSkillIcon = Tianti_UITiantiHandle.instance.FindObjectComponent<UISprite>("CurrentSkill/Skill", skillDescribeTrans);
		currentSkillName = Tianti_UITiantiHandle.instance.FindObjectComponent<UILabel>("CurrentSkill/Name", skillDescribeTrans);

		equipButtonLabel = equipButtonTrans.GetComponentInChildren<UILabel>();
		
		randomSkillsPosition = randomSkillsTrans.position;
		randomSkillIcons = new UISprite[3];
		for(int i = 0;i < randomSkillIcons.Length; i++)
		{
			randomSkillIcons[i] = randomSkillsTrans.FindChild("RandomSkill"+(i+1).ToString()).GetComponent<UISprite>();
		}
		propreSkills = new Transform[10];
		for(int i = 0;i < propreSkills.Length; i++)
		{
			propreSkills[i] = propreSkillsTrans.FindChild("PropreSkill"+(i+1).ToString());
			propreSkills[i].GetComponentInChildren<UILabel>().text = string.Empty;
		}

		equipButtonTrans.gameObject.SetActive(false);

		nextStepButtonTrans.gameObject.SetActive(false);

		skillOrderTrans.gameObject.SetActive(false);

		// In adjust-only mode the adjust confirm button is left as shown by RefreshAdjustSkillUI.
		if(isOnlyAdjustSkill)
		{
			return;
		}
		adjusteConfirmdButton.gameObject.SetActive(false);
	}
	
	public void ClickConfirmButton()
	{
		// Accepts the press only while a random skill is highlighted; FlyOut sets the type to
		// None, so presses during the animation are refused.
		if(currentSelectSkillType != SkillType.randomSkill)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("请选择一个随机技能！",new Vector3(0f,0f,-1f));
			return;
		}

		// The current slot must be unused and under the ten-slot limit before a request is sent.
		if(!propreSkillList.ContainsKey(currentSelectSkillCount) && currentSelectSkillCount< 10)
		{
			if(randomeSkillsID[selectRandomSkillIndex] == 0)
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("技能还在更新中！",new Vector3(0f,0f,-1f));
				return;
			}

			Tianti_UITiantiHandle.instance.SendConfirmSkill(randomeSkillsID[selectRandomSkillIndex]);
		}
	}

	public void RefreshPropreSkill()
	{
		// The key is the current count, so a count of 3 places the skill in slot 3, which is the
		// fourth icon, PropreSkill4.
		Skill skill = new Skill(randomeSkillsID[selectRandomSkillIndex],currentSelectSkillCount);
		
		// IsSamePrepraSkill returns false when the ID is already prepared; the count then stays
		// unchanged.
		if(!IsSamePrepraSkill(skill))
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("已经选择过该技能！",new Vector3(0f,0f,-1f));
			return;
		}

		propreSkillList.Add(currentSelectSkillCount, skill);

		RefreshSkillIcon(propreSkills[currentSelectSkillCount].GetComponentInChildren<UISprite>(),skill.skillID);
		currentSelectSkillCount++;

		// The tenth addition raises the count from 9 to 10 and triggers the equip phase.
		if(currentSelectSkillCount >= 10)
		{
			SelectSkillOver();
		}
	}

	public void ClickRandomSkill(int index)
	{
		selectRandomSkillIndex = index;
		SkillDescribe(randomeSkillsID[index]);
		SetSelectEffectPostion(randomSkillIcons[index].transform.position, SkillType.randomSkill);
	}

	/// <summary>
	/// Expects at most three IDs, the size of randomeSkillsID and randomSkillIcons. Afterwards the
	/// first offer is highlighted.
	/// </summary>
	public void RefreshRandomSkill(int[] skillsID)
	{
		for(int i = 0; i < skillsID.Length; i++)
		{
			randomeSkillsID[i] = skillsID[i];
			RefreshSkillIcon(randomSkillIcons[i], randomeSkillsID[i]);
		}

		ClickRandomSkill(0);
	}

	/// <summary>
	/// Redraws the icons, then tweens the group back to its stored y over 0.5 s and highlights
	/// offer 0 on completion.
	/// </summary>
	void FlyIn()
	{
		for(int i = 0;i < randomSkillIcons.Length; i++)
		{
			RefreshSkillIcon(randomSkillIcons[i], randomeSkillsID[i]);
		}

		iTween.MoveTo(randomSkillsTrans.gameObject, iTween.Hash("y", randomSkillsPosition.y, "easetype", iTween.EaseType.linear, "time", 0.5f,"oncompletetarget", gameObject, "oncomplete", "ClickRandomSkill", "oncompleteparams",0));
	}

	/// <summary>
	/// Parks the highlight at y 2000 with type None so confirm is refused, then raises the group
	/// one unit and chains into FlyIn.
	/// </summary>
	void FlyOut()
	{
		SetSelectEffectPostion(new Vector3(0f,2000f,-2f), SkillType.None);
		iTween.MoveTo(randomSkillsTrans.gameObject, iTween.Hash("y", randomSkillsPosition.y + 1f, "easetype", iTween.EaseType.linear, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "FlyIn"));
	}

	public void ClickPropreSkill(int index)
	{
		// Only filled slots respond, because slots fill from 0 upward.
		if(index >= propreSkillList.Count)
		{
			return;
		}

		Skill skill = null;
		propreSkillList.TryGetValue(index, out skill);
		SkillDescribe(skill.skillID);
		currentSelectPropreSkill = skill;
		SetSelectEffectPostion(propreSkills[index].transform.position, SkillType.propreSkill);
		RefreshEquipButton(skill.isEquip);
	}

	public void ClickEquipButton()
	{
		if(currentSelectSkillType != SkillType.propreSkill)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("请选择招式预备列表中的招式！",new Vector3(0f,0f,-1f));
			return;
		}

		if(currentSelectPropreSkill == null)
		{
			return;
		}
		
		// isEquip must be flipped before RefreshOrderIcon, which branches on it.
		currentSelectPropreSkill.isEquip = !currentSelectPropreSkill.isEquip;

		RefreshOrderIcon(currentSelectPropreSkill);
		RefreshEquipButton(currentSelectPropreSkill.isEquip);

		RefreshPropreSkillLabel(propreSkills[currentSelectPropreSkill.key], currentSelectPropreSkill.isEquip);

		// Unequipping always leaves an empty position, so next step is hidden. An equip that fills
		// the last position shows it, unless the panel is in adjust-only mode.
		if(!currentSelectPropreSkill.isEquip)
		{
			if(nextStepButtonTrans.gameObject.activeSelf)
			{
				nextStepButtonTrans.gameObject.SetActive(false);
			}
		}
		else if(GetEmptySkillPosition() == -1)
		{
			if(isOnlyAdjustSkill)
			{
				return;
			}
			nextStepButtonTrans.gameObject.SetActive(true);
		}

	}

	public void RefreshPropreSkillLabel(Transform parent, bool isEquip)
	{
		UILabel label = parent.GetComponentInChildren<UILabel>();
		if(isEquip)
		{
			label.text = "[ffffff]已装备";
			label.effectStyle = UILabel.Effect.Outline;
		}
		else
		{
			label.text = string.Empty;
		}
	}
	
	public void RefreshEquipButton(bool isEquip)
	{
		if(isEquip)
		{
			equipButtonLabel.text = "卸下";
		}
		else
		{
			equipButtonLabel.text = "装备";
		}
	}

	/// <summary>
	/// When equipping with a free position, the selected skill's ID goes into the first empty one.
	/// For example, with [5,7,0,…] it lands at position 2 and is drawn on order3. When no position
	/// is free, the ID's existing position is redrawn instead.
	/// </summary>
	void RefreshOrderIcon(Skill mySkill)
	{
		bool isEquip = mySkill.isEquip;
		int skillID = mySkill.skillID;

		if(isEquip)
		{
			int position = GetEmptySkillPosition();
			if( position == -1 )//调位置
			{
				position = GetSkillPosition(skillID);
			}
			else //装备上技能
			{
				equipSkillIDs[position] = currentSelectPropreSkill.skillID;
			}

			RefreshMP();

			UISprite orderSpirit = base.transform.FindChild("SkillOrder/order" + (position+1).ToString()).GetComponent<UISprite>();
			RefreshSkillIcon(orderSpirit, skillID);
		}
		else //卸下技能
		{
			// Unequip clears the position and draws the placeholder sprite from the second atlas.
			int position = GetSkillPosition(skillID);
			if(position == -1)
			{
				return;
			}
			equipSkillIDs[position] = 0;

            RefreshMP();

			UISprite orderSpirit = base.transform.FindChild("SkillOrder/order" + (position+1).ToString()).GetComponent<UISprite>();
			orderSpirit.atlas = GetSkillAtlas2() ;
            orderSpirit.spriteName = "icon_unknow";
		}
	}

	int GetEmptySkillPosition()
	{
		for(int i = 0; i < equipSkillIDs.Length; i++)
		{
			if(equipSkillIDs[i] == 0)
			{
				return i;
			}
		}
		return -1;
	}

	int GetSkillPosition(int skillID)
	{
		for(int i = 0; i < equipSkillIDs.Length; i++)
		{
			if(equipSkillIDs[i] == skillID)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Fills cost, name and icon, and one effect label for each of the first three lines returned
	/// by GetTextWithNewLineTianti.
	/// </summary>
	void SkillDescribe(int skillID)
	{
		BaseSkillTemplate skillTemplate = Tianti_UITiantiHandle.instance.GetSkillData(skillID);
		costLabel.text = "消耗: [ffe600]" + skillTemplate.m_nSkillem.ToString() + " [-]内力";
		for(int i = 0;i < effectLabel.Length;i++)
		{
			effectLabel[i].text = ConversionState.GetTextWithNewLineTianti(skillTemplate.m_strDesc)[i];
		}

		currentSkillName.text = skillTemplate.m_strName;
		currentSkillIcon.atlas = GetSkillAtlas();
        currentSkillIcon.spriteName = skillTemplate.m_strIcon;
	    
	}

	void RefreshSkillIcon(UISprite sprite,int skillID)
	{
		BaseSkillTemplate skillTemplate = Tianti_UITiantiHandle.instance.GetSkillData(skillID);
		sprite.atlas = GetSkillAtlas();
		sprite.spriteName = skillTemplate.m_strIcon;
	}

    /// <summary>
    /// Loads the atlas prefab from Resources on first use and caches it.
    /// </summary>
    public UIAtlas GetSkillAtlas()
    {
        if (null == m_skillAtlas)
        {
            GameObject skillObj = Resources.Load("UI/skillicon/SkillIconAtlas_New", typeof(GameObject)) as GameObject;
            m_skillAtlas = skillObj.GetComponent<UIAtlas>();
        }
        return m_skillAtlas;
    }

    public UIAtlas GetSkillAtlas2()
    {
        if (null == m_skillAtlas2)
        {
            GameObject skillObj = Resources.Load("UI/SkillNew/SkillAtlas_One", typeof(GameObject)) as GameObject;
            m_skillAtlas2 = skillObj.GetComponent<UIAtlas>();
        }
        return m_skillAtlas2;
    }

	/// <summary>
	/// Restores saved state: skillIDs[i] goes to slot i, and indexs[i] is that skill's 1-based
	/// order position, or 0 if it is unequipped. With fewer than ten skills, more are requested
	/// through SendSelectSkill.
	/// </summary>
	public void RefreshPropreSkill(int[] skillIDs, int[] indexs)
	{
		for(int i = 0;i < skillIDs.Length;i++)
		{
			RefreshSkillIcon(propreSkills[i].GetComponentInChildren<UISprite>(),skillIDs[i]);
			equipSkillIDs[i] = indexs[i];

			Skill skill = new Skill(skillIDs[i],i);
			if(!propreSkillList.ContainsKey(i))
			{
				propreSkillList.Add( i, skill);
			}
			
			currentSelectSkillCount++;

			if(indexs[i] != 0)
			{
				skill.isEquip = true;
			}
		}


		if(skillIDs.Length < 10)
		{
			Tianti_UITiantiHandle.instance.SendSelectSkill();
		}
		else
		{
			for(int m = 0; m < skillIDs.Length; m++)
			{
				if(indexs[m] == 0)
				{
					continue;
				}
				// Converts 1-based positions to array indices; skillIDs[2]=301 with indexs[2]=4
				// sets equipSkillIDs[3]=301.
				equipSkillIDs[indexs[m]-1] = skillIDs[m];
			}
			
			// Runs after equipSkillIDs is rebuilt so RefreshOrderIcon finds each equipped ID
			// already placed and only redraws it.
			for(int m = 0; m < skillIDs.Length; m++)
			{
				RefreshOrderIcon(propreSkillList[m]);
				RefreshPropreSkillLabel(propreSkills[m],propreSkillList[m].isEquip);
			}
			
			SelectSkillOver();
			
			ClickPropreSkill(0);
		}
	}

	/// <summary>
	/// Hides the random offers and the confirm button, shifts the preparation list 350 units left,
	/// shows the equip button and order rows, and selects slot 0.
	/// </summary>
	public void SelectSkillOver()
	{
		if(isFirstEquipSkillOver)
		{
			return;
		}
		isFirstEquipSkillOver = true;

		randomSkillsTrans.gameObject.SetActive(false);
		propreSkillsTrans.localPosition += new Vector3(-350f ,0f,0f);
		equipButtonTrans.gameObject.SetActive(true);
		skillOrderTrans.gameObject.SetActive(true);
		confirmSkillTrans.gameObject.SetActive(false);

		ClickPropreSkill(0);

		RefreshMP();

		
		// Next step appears only when all ten positions hold skills and the panel is not in
		// adjust-only mode.
		if(GetEmptySkillPosition() == -1)
		{
			if(isOnlyAdjustSkill)
			{
				return;
			}
			nextStepButtonTrans.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Adjust-only mode closes just the selection UI; otherwise the whole UI is closed.
	/// </summary>
	public void ClickCloseButton()
	{
		if(isOnlyAdjustSkill)
		{
			Tianti_UITiantiHandle.instance.m_UIManager.CloseSelectSkillUI();
			return;
		}

		Tianti_UITiantiHandle.instance.CloseUI();
	}

	public void ShowCloseButton()
	{
		if(closeButtonObj == null)
		{
			Debug.Log("closeButtonobj is null!!!");
			return;
		}

		if(closeButtonObj.activeSelf)
		{
			return;
		}

		closeButtonObj.SetActive(true);
	}

	public void ClickNextStepButton()
	{
		// Same full-order check as the adjust confirm, which submits with false instead of true.
		if(GetEmptySkillPosition() != -1)
		{
			Logger.Log("技能没有装备满吧！！！！");
			return;
		}

		Tianti_UITiantiHandle.instance.SendAdjustSkillOrder(equipSkillIDs,true);
	}

	public void SetSelectEffectPostion(Vector3 pos, SkillType type)
	{
		currentSelectSkillType = type;
		// Keeps the effect's own z so its draw layering is unchanged.
		selectIconEffect.transform.position = new Vector3(pos.x, pos.y, selectIconEffect.transform.position.z);
	}

	public void RefreshAdjustSkillUI()
	{
		isOnlyAdjustSkill = true;
		closeButtonObj.SetActive(false);
		nextStepButtonTrans.gameObject.SetActive(false);
		adjusteConfirmdButton.gameObject.SetActive(true);
	}

	public void ClickConfirmAdjustSkillButton()
	{
		if(GetEmptySkillPosition() != -1)
		{
			Logger.Log("技能没有装备满吧！！！！");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("没有装备满出招表！",new Vector3(0f,0f,-1f));
			return;
		}
		
		Tianti_UITiantiHandle.instance.SendAdjustSkillOrder(equipSkillIDs,false);
	}

	/// <summary>
	/// Sums m_nSkillem over non-empty positions; costs of 10 and 15 give 25, shown against the
	/// available magic value.
	/// </summary>
	public void RefreshMP()
	{
		int mpCost = 0;
		for(int i = 0;i < 10;i++)
		{
			if(equipSkillIDs[i] == 0)
				continue;

			mpCost += Tianti_UITiantiHandle.instance.GetSkillData(equipSkillIDs[i]).m_nSkillem;
		}

		costAllMPlabel.text = "内力消耗："+mpCost.ToString()+"/" + Tianti_UITiantiHandle.instance.m_TiantiMessage.m_SkillList.magic;
	}

	public void ClickOrderSkill(GameObject obj)
	{
		// Takes the digits after the five-character prefix of names such as order3, so order3
		// gives position 2. Empty positions are ignored.
		int position = int.Parse(obj.name.Substring(5)) -1 ;
		if(equipSkillIDs[position] == 0)
		{
			return;
		}
		SkillDescribe(equipSkillIDs[position]);
		SetSelectEffectPostion(obj.transform.position, SkillType.orderSkill);
	}

	/// <summary>
	/// Returns true when the ID is not yet among the prepared skills and false on a duplicate.
	/// </summary>
	bool IsSamePrepraSkill(Skill skill)
	{
		for(int i = 0; i < propreSkillList.Count; i++)
		{
			if(skill.skillID == propreSkillList[i].skillID)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Resets the offers to 0, which ClickConfirmButton treats as unavailable.
	/// </summary>
	public void ClearRandomSkillArray()
	{
		for(int i = 0;i < randomeSkillsID.Length; i++)
		{
			randomeSkillsID[i] = 0;
		}
	}
}
