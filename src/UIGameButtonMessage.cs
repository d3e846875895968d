using UnityEngine;

/// <summary>
/// 按钮脚本: on a click it calls functionName on the target's scripts, passing index, or the
/// button itself when isPassTransform is set. Without a target the call goes up the button's
/// parents, to the window scripts on the anchor.
/// </summary>
public class UIGameButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public int index;
    public bool isPassTransform = false;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        object arg = isPassTransform ? (object)gameObject : index;
        if (target != null)
        {
            target.SendMessage(functionName, arg, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards(functionName, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
