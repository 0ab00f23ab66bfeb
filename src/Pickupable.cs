using UnityEngine;

public class Pickupable :MonoBehaviour {

	[HideInInspector]
	public CraneHook hook;//reference to hook when attached to one
	public bool isFresh=true;
	private float dragUnattached;//physics drag when it's unattached
	private float angularDragUnattached;
	public float dragAttached =0.7f;//physics drag when it's attached to a hook
	public float angularDragAttached =1.3f;
	public float pickupCooldown=1.0f;//seconds between being picked up
	private float pickupTimer=-1.0f;
	public bool canBePickedUp=true;//whether the object can be picked up
	public bool aiWillThrow =false;//if an ai turret customer decides to throw the crate and forget about it
	public string type;//crates types are:default,sticky,sting,steel
	[HideInInspector]
	public bool isFlying=false;
	[HideInInspector]
	public float flightStartTime=0;
	[HideInInspector]
	public Vector3 flightStartPosition;
	[HideInInspector]
	public float timeLastOnHook=0;
	
	
	//caches
	[HideInInspector]
	public Transform transformC;
	[HideInInspector]
	public Rigidbody rigidbodyC;
	[HideInInspector]
	public Property property;

	public void Awake(){
		rigidbodyC = rigidbody;
		transformC = transform;
		property = (Property)GetComponent(typeof(Property));
		
		canBePickedUp=true;
		// Captured once here so Detach can restore the rigidbody's own drag after any number of
		// attach cycles.
		dragUnattached = rigidbodyC.drag;
		angularDragUnattached = rigidbodyC.angularDrag;
	}
	
	//called to attach to a hook
	public void Attach(CraneHook hook){
		this.hook = hook;
		rigidbodyC.drag = dragAttached;
		rigidbodyC.angularDrag = angularDragAttached;
	}
	
	//called by the hook when this is released or it's parent hook is deleted
	public void Detach(){
		// Starts a flight at the release point; only an impact faster than 1 clears isFlying.
		timeLastOnHook = Time.time;
		isFlying = true;
		flightStartTime = Time.time;
		flightStartPosition = transformC.position;
		
		hook = null;
		rigidbodyC.drag = dragUnattached;
		rigidbodyC.angularDrag = angularDragUnattached;
		SetCooldownTimer();
	}
	
	/// <summary>
	/// Unity's object-to-bool test, false when the hook is null or destroyed.
	/// </summary>
	public bool IsConnected(){ return hook; }//if the pickup is attached to a hook
	private void SetCooldownTimer(){ pickupTimer = pickupCooldown;}
	
	public void OnCollisionEnter(Collision col){
		//to avoid the original thrower's hook from being interpreted me as a collider
		CraneHook hook = (CraneHook)col.gameObject.GetComponent(typeof(CraneHook));
		// Contact with any CraneHook is ignored: no impact message, and the flight continues.
		if(hook)return;
		
		float velocity =col.relativeVelocity.magnitude;
		
		// Impacts at relative speed 1 or less send nothing and leave isFlying set.
		if(velocity > 1.0f){
			new MessageImpact(this, col.collider, velocity);
			isFlying = false;
		}
	}
	
	//called if the joint breaks. Normally with dynamite
	public void OnJointBreak(float bf) {
		// Only acts while attached.
		if(hook)hook.Detach(true); //for when the dynamite explodes above a crane
	}
	
	public float GetTimeSinceHook(){ return Time.time - timeLastOnHook; }
}
