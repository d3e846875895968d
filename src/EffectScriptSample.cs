using UnityEngine;

/// <summary>
/// Every Unity message hook here is empty, so it adds no behaviour.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{
	// Use this for initialization
	void Awake ()
    {
    }

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () {}

    void FixedUpdate()
    {
    }

    // Late update don't use fixed time.
    public void LateUpdate()
    {
    }

    void OnDrawGizmos()
    {
    }
}
