/*
 * Destroys its own GameObject in Awake, before the object can run.
 */
using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{	
    void Awake()
    {
        GameObject.Destroy(gameObject);
    }

    void OnEnable()
    {
    }
}
