/*
 * On each physics step outside the camera's action state, points this object's Crane at the
 * pointer's position.
 */
using UnityEngine;

[System.Serializable]
public class PlayerTowerCrane : MonoBehaviour {
	
	public Transform pointer;
	
	Crane crane;
	
	public void Start () {
		crane = (Crane) GetComponent(typeof(Crane));
	}
 
    public void FixedUpdate()
    {
        if (CameraManager.use.CurrentState() && CameraManager.use.CurrentState().stateName == CameraManager.use.actionState) // if the global state is an action
            return;

        crane.SetTarget(pointer.position);
    }
}
