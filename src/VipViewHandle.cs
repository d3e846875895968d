using UnityEngine;

public class VipViewHandle : MonoBehaviour {

    /// <summary>
    /// Hands each press and release to the anchor's UIGameVipHandle, which uses the pair to detect
    /// a horizontal swipe.
    /// </summary>
    void OnPress(bool isPress)
    {
        MainScript.GetAnchor.GetComponent<UIGameVipHandle>().UpdateState(isPress);
    }
}
