/*
 * Update latches mouse presses and releases, because they last only one frame, and FixedUpdate
 * consumes them. A release drops the carried piece and restores speedDown, while a press triples
 * speedDown. Colliding while the button is held attaches a free piece. All input is ignored while
 * the camera is in its action state.
 */
using UnityEngine;

[System.Serializable]
public class CraneHookPlayer : MonoBehaviour {

	CraneHook hook;
	
	float originalSpeedDown = 0;
	
    bool mouseButtonDown = false;
    bool mouseButtonUp = false;

	public void Start () {
		hook = (CraneHook) GetComponent(typeof(CraneHook));

		originalSpeedDown = hook.speedDown;
	}
	
	public void Update () {

        if (CameraManager.use.CurrentState() && CameraManager.use.CurrentState().stateName == CameraManager.use.actionState) // if the global state is an action
            return;

        if(Input.GetMouseButtonDown(0))
            mouseButtonDown = true;
        
        if (Input.GetMouseButtonUp(0))
            mouseButtonUp = true;
    }

	public void FixedUpdate () {
        
        if (CameraManager.use.CurrentState() && CameraManager.use.CurrentState().stateName == CameraManager.use.actionState) // if the global state is an action
            return;
        
        if (mouseButtonUp && hook.pickup)
            hook.Detach(false);

        if (mouseButtonDown)
            hook.speedDown *= 3;

        if (mouseButtonUp)
            hook.speedDown = originalSpeedDown;

        // The flags are cleared so each press or release acts only once.
        mouseButtonDown = false;
        mouseButtonUp = false;
	}

	public void OnCollisionEnter(Collision col)
	{
        if (!Input.GetMouseButton(0))
            return;

		if (hook.pickup)
			return;

		Pickupable piece = (Pickupable) col.gameObject.GetComponent(typeof(Pickupable));
		if (!piece)
			return;
		
		if (piece.IsConnected())
			return;
		
		if (!piece.canBePickedUp)
			return;
		
		hook.Attach(piece);
	}

}
