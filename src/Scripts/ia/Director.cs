/*
 * Tracks a smoothed point and level of interest around the crane: FixedUpdate aims a target at the
 * hook or its load, blended toward a just-released pickup while a coroutine fades that pickup's
 * weight, and Update eases toward the target.
 */
using System.Collections;
using UnityEngine;

public class Director : MonoBehaviour
{
	public Vector3 interestPoint;
	public float interestLevel;
	public float speedPointChange = 2.2f;
	public float speedLevelChange = 0.1f;
	public float timeLastPickupInteresting = 2.5f; 
	
	private Vector3 targetPoint;
	private float targetLevel;
	private Pickupable lastPickup;
	private float pickupInterest = 0;
	private Crane crane;
	
	public static Director use;
	
	public void Awake()
	{
		use = this;
	}
	
	public void Start()
	{
		crane = ConstructionManager.use.unionSite.crane;
		
		Messenger.use.Listen("crane", this);
	}
	
	public IEnumerator _HookDetached(MessageHookDetached msg)
	{
		if (msg.property.last == EnumSide.Union) {
			lastPickup = msg.pickup;
			// Weight falls from 1 to 0 over timeLastPickupInteresting seconds, so with 2.5 the
			// released pickup matters for about 2.5 s.
			float life = 1.0f;
			while (life > 0) {
				pickupInterest = life;
				yield return new WaitForFixedUpdate();
				life -= Time.deltaTime / timeLastPickupInteresting;
			}
			pickupInterest = 0;
		}
	}
	
	public void Update()
	{
		// Easing scales with frame time: at 60 fps, 2.2 closes about 3.7% of the remaining gap
		// each frame.
		interestPoint = Vector3.Lerp(interestPoint, targetPoint, speedPointChange * Time.deltaTime);
		interestLevel = Mathf.Lerp(interestLevel, targetLevel, speedLevelChange * Time.deltaTime);
	}
	
	public void FixedUpdate()
	{
		if (crane.hook.pickup) {
			targetPoint = crane.hook.pickup.transformC.position;
			targetLevel = 0.8f;
		} else {
			targetPoint = crane.hook.transformC.position;
			targetLevel = 0.4f;
			if (lastPickup && !Mathf.Approximately(pickupInterest, 0)) {
				// Weighted blend: pickupInterest 0.25 puts the target 75% at the hook and 25% at
				// the released pickup, and 0.1 gives level Clamp(0.2) = 0.4.
				Vector3 hookPoint = crane.hook.transformC.position * (1 - pickupInterest);
				Vector3 lastPickPoint = lastPickup.transformC.position * pickupInterest;
				targetPoint = hookPoint + lastPickPoint;
				targetLevel = Mathf.Clamp(pickupInterest*2, 0.4f, 0.8f);
			}
		}
	}
	
	// DEBUG
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawCube(targetPoint, Vector3.one*0.25f);
		
		Gizmos.color = Color.white;
		Color gizmoColor = Gizmos.color;
		gizmoColor.a = interestLevel;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(interestPoint, Vector3.one*interestLevel);
	}
}
