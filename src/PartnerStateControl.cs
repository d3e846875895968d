/*
 * Tracks a selection state for each partner slot and keeps each slot's icon and a shared charging
 * progress bar in step with it. The static Partners array and wait2Fight transform are shared by
 * all instances, so a state change on one slot cascades to the others. Entering WAIT2FIGHT locks
 * idle slots, entering FIGHT unlocks them, and entering IDLE relocks while another slot is still
 * waiting. Callers assign Partners, each _transform and wait2Fight before changing states, and
 * Clean resets the shared statics.
 */
using UnityEngine;
using System.Collections;

public class PartnerStateControl
{
    public enum PartnerState
    {
        WAIT2FIGHT,
        FIGHT,
        IDLE,
        COLDDOWN,
        CANNOTCHOOSE,
    }

    /// <summary>
    /// The constructor does not set this, so it must be assigned before any state change that shows
    /// or hides the icon.
    /// </summary>
    public  Transform _transform;
    public int _index = -1;
    public int _partnerId =-1;

    private PartnerState _state = PartnerState.IDLE;
    public PartnerState state
    {
        get { return _state; }
    }
    
    public static PartnerStateControl[] Partners = null;
    public static Transform wait2Fight = null;

    public PartnerStateControl(int partnerIndex,int partnerId,PartnerState initState)
    {

        _state = initState;
        _index = partnerIndex;
        _partnerId = partnerId;
        

    }

    /// <summary>
    /// Ignores a null array, out-of-range indexes and unchanged states, so the UI side effects run
    /// only on a real change.
    /// </summary>
    public static void SetState(int index,PartnerState targetState)
    {
        if (Partners == null) return;
        if (index > Partners.Length - 1 || index < 0) return;
        if (Partners[index]._state == targetState) return;
        Partners[index].SetStateAndUI(targetState);

    }

    /// <summary>
    /// Returns true only when the chosen slot is IDLE and no slot at all is in WAIT2FIGHT; e.g.
    /// slot 1 idle while slot 0 waits gives false. A CANNOTCHOOSE, COLDDOWN or FIGHT state on
    /// another slot does not block the click.
    /// </summary>
    public static bool IsClickValid(int index)
    {
        if (Partners == null) return false;
        if (index > Partners.Length - 1 || index < 0) return false;

        for (int i = 0; i < Partners.Length; i++)
        {
            switch (Partners[i]._state)
            {
                case PartnerState.CANNOTCHOOSE:  if (index == i) return false;  break;
                case PartnerState.COLDDOWN:      if (index == i) return false;  break;      
                case PartnerState.FIGHT:         if (index == i) return false;  break;
                case PartnerState.IDLE: break;
                case PartnerState.WAIT2FIGHT:    return false;
                default: return false;
            }
        }
        return true;
    }

    public void SetState(PartnerState targetState)
    {
        if (_state == targetState) return;
        SetStateAndUI(targetState);
    }

    
    private void SetStateAndUI(PartnerState targetState)
    {
        // Assigned before the switch so the cascades see the new value: when FIGHT returns others
        // to IDLE, their IDLE branch finds this slot in FIGHT, not WAIT2FIGHT, and they stay idle.
        _state = targetState;
        switch (_state)
	    {
		    
            case PartnerState.CANNOTCHOOSE:  
                Debug.LogWarning("!!!!!!!!!!!!!" + _index + " ; " + _partnerId + " ;  将状态置为不可点击！");
                _transform.gameObject.SetActive(true);
                _transform.GetComponent<UISprite>().spriteName = "cannotchoose";
                break;
            case PartnerState.COLDDOWN:
                Debug.LogWarning("!!!!!!!!!!!!!" + _index + " ; " + _partnerId + " ;  将状态置为CD中！");
                _transform.gameObject.SetActive(false);
                break;
            case PartnerState.FIGHT:
                Debug.LogWarning("!!!!!!!!!!!!!" + _index + " ; " + _partnerId + " ;  将状态置为战斗！");
                for (int i = 0; i < Partners.Length; i++)
                {
                    if (Partners[i] == this) continue;
                    if (Partners[i]._state == PartnerState.CANNOTCHOOSE) Partners[i].SetState(PartnerState.IDLE);
                }//把其他角色从不可点击置为空闲，因为一个时刻只会出战一个角色

                _transform.gameObject.SetActive(false);
                // Moves the progress bar off screen at x -2000 instead of deactivating it.
                if (wait2Fight != null) wait2Fight.localPosition = new Vector3(-2000, 1, wait2Fight.localPosition.z);
                break;
            case PartnerState.IDLE:
                Debug.LogWarning("!!!!!!!!!!!!!" + _index + " ; " + _partnerId + " ;  将状态置为空闲！");
                _transform.gameObject.SetActive(false);

                for (int i = 0; i < Partners.Length; i++)
                {
                    if (Partners[i] == this) continue;
                    // Calls this instance's own SetState, so a slot that becomes idle while
                    // another is charging turns straight into CANNOTCHOOSE and shows that sprite.
                    if (Partners[i]._state == PartnerState.WAIT2FIGHT) { SetState(PartnerState.CANNOTCHOOSE); break; }
                }
                
                break;
            case PartnerState.WAIT2FIGHT:
                Debug.LogWarning("!!!!!!!!!!!!!" + _index + " ; " + _partnerId + " ;  将状态置为蓄力！");
                for (int i = 0; i < Partners.Length; i++)
                {
                    if (Partners[i] == this) continue;
                    if (Partners[i]._state == PartnerState.IDLE) Partners[i].SetState(PartnerState.CANNOTCHOOSE);
                }
                _transform.gameObject.SetActive(true);
                _transform.GetComponent<UISprite>().spriteName = "wait2fight";
                break;
            default:break;
	    }
    }



    /// <summary>
    /// Coroutine that fills the progress bar from 0 to 1 over four seconds of real time, ignoring
    /// Time.timeScale; e.g. 2 s after start the fill is Lerp(0, 1, 0.5) = 0.5. Lerp clamps its
    /// factor at 1, so the loop ends once four seconds have passed.
    /// </summary>
    public static IEnumerator Wait2FightProgress(int partnerIndex)
    {
        if (wait2Fight == null) yield break;
        SetWait2FightPos(partnerIndex);
        UISprite progress = wait2Fight.FindChild("Progress").GetComponent<UISprite>();
        float startTime = Time.realtimeSinceStartup;
        while (progress.fillAmount < 1)
        {
            progress.fillAmount = Mathf.Lerp(0f, 1f, (Time.realtimeSinceStartup - startTime) * 0.25f);
            yield return null;
        }
    }

    private static void SetWait2FightPos(int partnerIndex)
    {
        if (wait2Fight == null) return;
        if (partnerIndex > Partners.Length - 1 || partnerIndex < 0) return;
        // Reparenting under the icon's parent lets the fixed local offset place the bar beside
        // that slot, and resetting the fill makes each new charge start empty.
        wait2Fight.parent = Partners[partnerIndex]._transform.parent;
        wait2Fight.localPosition = new Vector3(0, -57, -6);
        wait2Fight.FindChild("Progress").GetComponent<UISprite>().fillAmount = 0;
    }



    private static Vector3[] _oldTranformPos = null;
    private static Vector3 _oldWait2FightPos = Vector3.zero;
    /// <summary>
    /// A false argument hides: the icons' positions are saved and the icons move to x -2000; true
    /// restores the saved positions. Hide and show must alternate, since a second hide overwrites
    /// the saved positions with the off-screen ones.
    /// </summary>
    public static void HideStateUI(bool show)
    {
        if (Partners == null) return;

        if (!show)
        {
            _oldTranformPos = new Vector3[Partners.Length];
            for (int i = 0; i < Partners.Length; i++)
            {
                _oldTranformPos[i] = Partners[i]._transform.localPosition;
                Partners[i]._transform.localPosition = new Vector3(-2000, 0, 0);
            }
        }
        else if (_oldTranformPos != null)
        {
            for (int i = 0; i < Partners.Length; i++)
            {
                // Stops at the saved length in case Partners has grown since the positions were
                // saved.
                if (i > _oldTranformPos.Length - 1) break;
                Partners[i]._transform.localPosition = _oldTranformPos[i];
            }
        }

        // Unity's bool conversion of the transform skips a bar that is null or destroyed.
        if(wait2Fight)wait2Fight.gameObject.SetActive(show);
    }

    /// <summary>
    /// Afterwards the static methods return early until Partners is assigned again.
    /// </summary>
    public static void Clean()
    {
        _oldTranformPos = null;
        _oldWait2FightPos = Vector3.zero;
        Partners = null;
        wait2Fight = null;

    }

}
