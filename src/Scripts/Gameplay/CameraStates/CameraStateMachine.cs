/*
 * Keeps camera states by name, registered by the states themselves, and an ordered list of the
 * active ones. Each LateUpdate, the state started most recently and not stopped since moves this
 * object's camera.
 */
using UnityEngine;
using System.Collections;

// Runs the camera states: the last started state that is still active moves this object's camera.
[System.Serializable]
public class CameraStateMachine : MonoBehaviour {

private Hashtable states = new Hashtable();
private ArrayList activeStates = new ArrayList();

public void Awake()
{
	this.OnAwake();
}

public virtual void OnAwake()
{
}

public void RegisterState(CameraStateBase state)
{
	this.states[state.stateName] = state;
}

public bool IsStateRegistered(string name)
{
	return this.states.ContainsKey(name);
}

public void StartState(string name)
{
	// Removing first moves an already active state to the end, so it becomes current and is never
	// listed twice.
	this.activeStates.Remove(this.states[name]);
	this.activeStates.Add(this.states[name]);
}

public void StopState(string name)
{
	this.activeStates.Remove(this.states[name]);
}

public bool IsStateActive(string name)
{
	return this.activeStates.Contains(this.states[name]);
}

public CameraStateBase CurrentState()
{
	if ( this.activeStates.Count == 0 )
		return null;
	return (CameraStateBase)this.activeStates[this.activeStates.Count - 1];
}

public void LateUpdate()
{
	CameraStateBase state = this.CurrentState();
	// Nothing moves the camera while no state is active.
	if ( state )
		state.UpdateCamera(this.camera);
}

public virtual void Main()
{
}

}
