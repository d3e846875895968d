using UnityEngine;

/// <summary>
/// Holds only empty Unity callbacks, so it has no effect on renaming.
/// </summary>
public class RenameMessage : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
