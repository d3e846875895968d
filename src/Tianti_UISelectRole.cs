/*
 * Shows a role model for the player to pick and sends the chosen job to the server. Start picks a
 * random index from 0 to 3, and every role button click rebuilds the display through
 * Create_Choose. That method replaces the children of showRoleTrans with a model, attaches a
 * weapon, puts them on layer 8 and records jobID. ClickNextStepButton sends that jobID as both
 * arguments.
 */
using System;
using UnityEngine;

public class Tianti_UISelectRole : MonoBehaviour
{

    public Transform showRoleTrans = null;
    private short jobID;

    void Start()
    {
        if (showRoleTrans == null)
        {
            Debug.Log("showRoleTrans is null!!");
            return;
        }
        // Random.Range with int arguments excludes the upper bound, so the index is 0 to 3.
        ClickRoleButton(UnityEngine.Random.Range(0, 4));
    }

    public void ClickRoleButton(int index)
    {
        switch (index)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }

        Create_Choose(index);
    }

    public void ClickNextStepButton()
    {
        Tianti_UITiantiHandle.instance.SendSelectRole(jobID,jobID);
    }

    private void Create_Choose(int count)
    {
        if (showRoleTrans.childCount > 0)
        {
            for (int i = 0; i < showRoleTrans.childCount; i++)
            {
                LoadResources.DestoryObject(showRoleTrans.GetChild(i).gameObject);
            }
        }

        // Every index from 0 to 3 replaces s1 with 005, so index 0 loads Model/role1005 and looks
        // for a child named role1005.
        string s1 = "001";
        string s2 = "WAIT";
        string effectName = string.Empty;

        switch (count)
        {
            case 0:
                s1 = "005";
                effectName = "effect_11100";
                break;
            case 1:
                s1 = "005";
                effectName = "effect_12100";
                break;
            case 2:
                s1 = "005";
                effectName = "effect_13100";
                break;
            case 3:
                s1 = "005";
                effectName = "effect_14100";
                break;
        }

        GameObject effect = LoadResources.GetResourceObject("Model/role" + (count + 1) + s1, showRoleTrans, new Vector3(-120f, -190f, -90f), new Vector3(400f, 400f, 400f), new Vector3(0f, 180f, 0f));
        effect.transform.FindChild("role" + (count + 1) + s1).gameObject.layer = 8;

        // For index 0 this gives (0+1+10)*10000+11 = 110011; index 3 gives 140011.
        int weaponID = (count + 1 + 10) * 10000 + 11;

        GameRoleInfoHandle.LoadWeapon(count + 1, weaponID, effect, 8);

        for(int i = 0; i < effect.transform.childCount; i++)
        {
            effect.transform.GetChild(i).gameObject.layer = 8;
        }

        Animation anim = effect.GetComponent<Animation>();
        anim.Play(s2);
        // jobID is one more than the index shown, and it is the value ClickNextStepButton sends.
        jobID = (short)(count + 1);
    }

    public void ClickCloseButton()
    {
        Tianti_UITiantiHandle.instance.CloseUI();
    }

}
