/*
 * Lets the player spin a character model by dragging. A press that lands on the UI object named
 * "RolePanel_RotateRoleButton" starts the drag, and every frame the left button stays held, Update
 * turns the first child of role. Releasing the button ends it.
 */
using UnityEngine;

public class RoleDragRotate : MonoBehaviour {

    private bool dragPl = false;
    public Transform role;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        //用点击鼠标时所触碰物体的名字去判断
        if (UICamera.lastHit.transform != null && UICamera.lastHit.transform.name == "RolePanel_RotateRoleButton")
        {
            dragPl = true;
        }

        if (Input.GetMouseButton(0) && dragPl) //0左键，1右键，2滚轮
        {
            DargPanel();
        }

        //鼠标松开
        if (Input.GetMouseButtonUp(0))
        {
            dragPl = false;
        }
	}

    //角色
    void DargPanel()
    {        
        float x = Input.GetAxis("Mouse X");

        // The axis-angle overload of Rotate turns a fixed 10° per frame about (0, -x, 0), so the
        // sign of the mouse movement, not its size, sets the direction.
        if(role.childCount > 0)
            role.GetChild(0).Rotate(new Vector3(0, -x, 0), 10.0f, Space.Self);  
    }
    
}
