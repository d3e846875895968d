/*
 * Owns one instance of each Tianti window and creates them on demand. The first call to a Create
 * method loads its prefab through CreaterUI and stores the component in the matching field; later
 * calls just reactivate the stored object. The Close methods deactivate a window through
 * HideGameObject without destroying it, so it keeps its state between shows. The fields are public
 * so other windows can read them, as Tianti_Result does with totalResultUI.
 */
using UnityEngine;

public class Tianti_UIManager : MonoBehaviour
{
    /// <summary>
    /// Each field stays null until its Create method succeeds. Tianti_Result relies on this when it
    /// checks totalResultUI for null.
    /// </summary>
    [HideInInspector]
    public Tianti_UISelectRole selectRoleUI = null;
    [HideInInspector]
    public Tianti_UISkillPanel skillPanelUI = null;
    [HideInInspector]
    public Tianti_UIEnter enterUI = null;
    [HideInInspector]
    public Tianti_PartnerConfig selectPartnerUI = null;
    [HideInInspector]
    public Tianti_Result resultUI = null;
    [HideInInspector]
    public Tianti_TotalResults totalResultUI = null;
    [HideInInspector]
    public Tianti_Macth matchUI = null;
    [HideInInspector]
    public Tianti_GemConfig gemUI = null;

    //进入界面
    public void CreateEnterUI()
    {
        // A failed load leaves the field null, so the next call tries to load again; every Create
        // method follows this pattern.
        if (enterUI == null)
        {
            enterUI = CreaterUI<Tianti_UIEnter>("Windows/Tianti/Tianti_Enter");
            if (enterUI == null)
            {
                Debug.Log("enterUI is null!!");
                return;
            }
        }
        else if (!enterUI.gameObject.activeSelf)
        {
            enterUI.gameObject.SetActive(true);
        }
    }

    //伙伴被动技能界面 和 选择英雄格界面
    public void CreateSkillPanelUI()
    {
        if (skillPanelUI == null)
        {
            skillPanelUI = CreaterUI<Tianti_UISkillPanel>("Windows/Tianti/Tianti_SkillPanel");
            if (skillPanelUI == null)
            {
                Debug.Log("skillPanelUI is null!!");
                return;
            }
        }
        else if (!skillPanelUI.gameObject.activeSelf)
        {
            skillPanelUI.gameObject.SetActive(true);
        }
    }

    //选择英雄
    public void CreateSelectRole()
    {
        if (selectRoleUI == null)
        {
            selectRoleUI = CreaterUI<Tianti_UISelectRole>("Windows/Tianti/Tianti_SelectRole");
            if (selectRoleUI == null)
            {
                Debug.Log("selectRoleUI is null!!");
                return;
            }
        }
        else if (!selectRoleUI.gameObject.activeSelf)
        {
            selectRoleUI.gameObject.SetActive(true);
        }
    }

    //选择伙伴
    public void CreateSelectPartner()
    {
        if (selectPartnerUI == null)
        {
            selectPartnerUI = CreaterUI<Tianti_PartnerConfig>("Windows/Tianti/Tianti_PartnerPanel");
            if (selectPartnerUI == null)
            {
                Debug.Log("selectPartnerUI is null!!");
                return;
            }
        }
        else if (!selectPartnerUI.gameObject.activeSelf)
        {
            selectPartnerUI.gameObject.SetActive(true);
        }
    }

    //选择宝石
    public void CreateGemUI()
    {
        if (gemUI == null)
        {
            gemUI = CreaterUI<Tianti_GemConfig>("Windows/Tianti/Tianti_GemPanel");
            if (gemUI == null)
            {
                Debug.Log("gemUI is null!!");
                return;
            }
        }
        else if (!gemUI.gameObject.activeSelf)
        {
            gemUI.gameObject.SetActive(true);
        }
    }

    //匹配界面
    public void CreateMacthUI()
    {
        if (matchUI == null)
        {
            // The match panel is moved to z 1 only on first creation, after CreaterUI has zeroed
            // its position; a reactivated instance keeps the position it already has.
            matchUI = CreaterUI<Tianti_Macth>("Windows/Tianti/Tianti_MacthPanel");
            if (matchUI == null)
            {
                Debug.Log("matchUI is null!!");
                return;
            }
            //解决层级问题
            matchUI.transform.localPosition = new Vector3(0f, 0f, 1f);
        }
        else if (!matchUI.gameObject.activeSelf)
        {
            matchUI.gameObject.SetActive(true);
        }
    }

    //战斗结果界面
    public void CreateResultUI()
    {
        if (resultUI == null)
        {
            resultUI = CreaterUI<Tianti_Result>("Windows/Tianti/Tianti_Result");
            if (resultUI == null)
            {
                Debug.Log("resultUI is null!!");
                return;
            }
        }
        else if (!resultUI.gameObject.activeSelf)
        {
            resultUI.gameObject.SetActive(true);
        }
    }

    //总的战斗结果
    public void CreateTotalesultUI()
    {
        if (totalResultUI == null)
        {
            totalResultUI = CreaterUI<Tianti_TotalResults>("Windows/Tianti/Tianti_TotalResult");
            if (totalResultUI == null)
            {
                Debug.Log("totalResultUI is null!!");
                return;
            }
        }
        else if (!totalResultUI.gameObject.activeSelf)
        {
            totalResultUI.gameObject.SetActive(true);
        }
    }

    //确认战斗结果
    public void ConfirmBattleResut()
    {
        // Hides the result window and shows the match window again, stopping at the first of the
        // two that was never created.
        if (resultUI == null)
        {
            return;
        }
        HideGameObject(resultUI);
        if (matchUI == null)
        {
            return;
        }
        ShowGameObject(matchUI);
    }

    public void CloseEnterUI()
    {
        HideGameObject(enterUI);
    }

    public void CloseSelectRoleUI()
    {
        HideGameObject(selectRoleUI);
    }

    public void CloseSelectSkillUI()
    {
        HideGameObject(skillPanelUI);
    }

    public void CloseSelectPartner()
    {
        HideGameObject(selectPartnerUI);
    }

    public void CloseGemUI()
    {
        HideGameObject(gemUI);
    }

    public void CloseResultUI()
    {
        HideGameObject(resultUI);
    }

    public void CloseTotalResultUI()
    {
        HideGameObject(totalResultUI);
    }

    // 创建
    private T CreaterUI<T>(string path) where T : MonoBehaviour
    {
        // Loads the prefab under this manager's transform, zeroes its local position and returns
        // the requested component. It returns null with a log line when the object or the
        // component is missing.
        GameObject go = LoadResources.GetResourceObject(path, transform);
        if (go == null)
        {
            Debug.Log("go is null");
            return null;
        }
        go.transform.localPosition = Vector3.zero;
        T t = go.GetComponent<T>();
        if (t == null)
        {
            Debug.Log("t is null");
            return null;
        }
        return t;
    }

    // 隐藏
    private void HideGameObject(MonoBehaviour m)
    {
        // A null window only produces a log line instead of an exception, so closing a window that
        // was never created does nothing else.
        if (m == null)
        {
            Debug.Log("m is NULL!!!!!!");
            return;
        }
        if (!m.gameObject.activeSelf)
        {
            return;
        }
        m.gameObject.SetActive(false);
    }
    
    //显示
    private void ShowGameObject(MonoBehaviour m)
    {
        // Mirror of HideGameObject: logs on null and skips objects that are already active.
        if (m == null)
        {
            Debug.Log("m is NULL!!!!!!");
            return;
        }
        if (m.gameObject.activeSelf)
        {
            return;
        }
        m.gameObject.SetActive(true);
    }
}
