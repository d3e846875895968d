/*
 * Spins its object around the z axis at 500 degrees per second, every frame.
 */
using UnityEngine;

public class WaitServerTips : MonoBehaviour {
	
	void Start () {
       transform.Rotate(Vector3.left * Time.deltaTime);
	}

    void Update()
    {
        

        transform.Rotate(0, 0, -Time.deltaTime * 500);

         

    }
	
	
}
