using UnityEngine;

/// <summary>
/// 同一个按钮上的另一个响应: a second function, called with the same index, on a click.
/// </summary>
public class GameButtonTwo : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public int index;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        if (target != null)
        {
            target.SendMessage(functionName, index, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards(functionName, index, SendMessageOptions.DontRequireReceiver);
        }
    }
}
