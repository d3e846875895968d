/// <summary>
/// Added to a parent object through Create, it keeps a linked GameObject. It forwards only runtime
/// speed changes to that object via AdjustSpeedRuntime.
/// </summary>
public class NcDetachObject : NcEffectBehaviour
{	
    public UnityEngine.GameObject m_LinkGameObject;

    public static void Create( UnityEngine.GameObject parentObj, UnityEngine.GameObject linkObject )
    {
        NcDetachObject ncDetach = parentObj.AddComponent<NcDetachObject>();
        ncDetach.m_LinkGameObject = linkObject;
    }

    public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
    {
        if (bRuntime)
        {
            NcEffectBehaviour.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
        }
    }
}
