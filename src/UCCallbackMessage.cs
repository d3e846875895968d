/*
 * Unity component whose only member is a static logger shared by every instance.
 */
using UnityEngine;
public class UCCallbackMessage : MonoBehaviour
{
    public static Assets.Script.Lib.Log.Logger logger = Assets.Script.Lib.Log.LoggerFactory.GetInstance().GetLogger(typeof(UCCallbackMessage));
}
