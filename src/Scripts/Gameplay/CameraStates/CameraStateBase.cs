using UnityEngine;

// One camera view: its own (disabled) Camera is the reference view; when it is the machine's current
// state, UpdateCamera moves the machine's camera toward it.
[System.Serializable]
public class CameraStateBase : MonoBehaviour {

public string stateName;

public void Start()
{
	// Registers with the first machine found; a later state with the same stateName replaces the
	// earlier one.
	CameraStateMachine machine = (CameraStateMachine)FindObjectOfType(typeof(CameraStateMachine));
	machine.RegisterState(this);
	this.OnStart();
}

public virtual void OnStart()
{
}

public virtual void UpdateCamera(Camera camera)
{
}

public virtual void Main()
{
}

}
