using UnityEngine;

/// <summary>
/// Empty behaviour; Start and Update do nothing, so attaching it has no effect yet.
/// </summary>
public class ItemTipType : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
