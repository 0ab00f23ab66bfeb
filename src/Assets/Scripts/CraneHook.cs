/*
 * Drives a crane's hook by easing a Spring's length toward a target length and holding a picked-up
 * object with a FixedJoint. MatchHeight sets the target, FixedUpdate moves the spring toward it at
 * a capped rate, and Attach and Detach form a pair that switches the spring and stabilizer between
 * loose and stiff strengths. Start must run first, because it caches the Spring and
 * ConfigurableJoint that every other method uses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CraneHook : MonoBehaviour {

	/// <summary>
	/// Added by AttachJoint to the pickup's object, not to the hook; IsConnected reads it.
	/// </summary>
	FixedJoint joint;

	[HideInInspector] public Pickupable pickup;
	
	ConfigurableJoint stabilizer;
	public float stabilizerStrength 				= 5;
	public float stabilizerStrengthAttached 	 	= 100;
	public float breakForce				 	 	= 100;
	
	float targetLength;

	public float speedUp 					= 1;
	public float speedDown					= 0.5f;
	public float speedMaxChange				= 10;

	/// <summary>
	/// Time.time of the latest Detach; CraneHookGuide uses it to fade the hook's drag back in.
	/// </summary>
	public float timeLastDetach				= 0;

	public Crane crane;
	
	Spring spring;
	public float springStrength 				= 150;
	public float springStrengthAttached 		= 500;


	public bool avoidBuildingPenetration = false;
		  LayerMask layersHeightCheck;

	[HideInInspector] public Transform  transformC;
	[HideInInspector] public Rigidbody  rigidbodyC;

	public void Start () {
		transformC = transform;
		rigidbodyC = rigidbody;

		spring = (Spring) GetComponent(typeof(Spring));
		spring.strength = springStrength;

		stabilizer = (ConfigurableJoint) GetComponent(typeof(ConfigurableJoint));

		JointDrive stabilizerDrive = stabilizer.slerpDrive;
		stabilizerDrive.positionSpring = stabilizerStrength;
		stabilizer.slerpDrive = stabilizerDrive;

		// The starting rope length is the hook's vertical distance below the pulley, measured in
		// the pulley's local space, so the spring starts at rest.
		spring.length = Mathf.Abs(crane.pulley.InverseTransformPoint(transform.position).y);

		// variables
		targetLength = spring.length;
		layersHeightCheck = Layers.CreateInclusiveMask(new int[] {Layers.BuildingParts});
		
		transform.parent = null; //don't go shrinking later
	}



	public void FixedUpdate () {

		// Lengthening (lowering the hook) uses speedDown; shortening uses speedUp.
		float speed = targetLength > spring.length ? speedDown : speedUp;

		float targetLengthLerping = Mathf.Lerp(spring.length, targetLength, speed * Time.deltaTime);
		float changeInLength = targetLengthLerping - spring.length;

		// Example: length 10, target 20, speedDown 0.5 and deltaTime 0.02 give a lerp step of 0.1,
		// which is under the cap of 10 × 0.02 = 0.2, so it is kept.
		if (Mathf.Abs(changeInLength) > speedMaxChange * Time.deltaTime)
			changeInLength = speedMaxChange * Time.deltaTime * Mathf.Sign(changeInLength);
		
		spring.length += changeInLength;
	}


	public void MatchHeight (Vector3 point) {

        //find y difference between ray-cast (world at radius) and pulley
        Vector3 relativePosition = crane.pulley.InverseTransformPoint(point);

        float height = Mathf.Abs(relativePosition.y);
		
		Vector3 position = transformC.position;
		// The ray starts at the swivel's height straight above the hook, not at the hook itself.
		position.y = crane.craneArmSwivel.transform.position.y;

		if (avoidBuildingPenetration) {
			RaycastHit hit = new RaycastHit(); 
			if (Physics.Raycast(position, Vector3.up * -1, out hit, height, layersHeightCheck)) {
				height = hit.distance;
				
				Debug.DrawRay(hit.point, Vector3.up, Color.white);
			}

		}
		
		// Leaves two units of clearance below the measured height; CraneHookGuide lowers its point
		// by the same 2.
		targetLength =  height - 2; 
	}
	
	public void Attach (Pickupable pickup) {
		
		// The joint starts without a break force; see AttachJoint.
		StartCoroutine(AttachJoint(pickup));

		this.pickup = pickup;
		pickup.isFresh = false;
		pickup.Attach(this); // let parts know

        new MessageHookAttached(this, pickup);
		Property.SetLast(pickup, crane.side);

        // Ownership is claimed only for unowned pickups, while the last handler is updated on
        // every attach.
        if (Property.GetOwner(pickup) == EnumSide.Nobody)
		    Property.SetOwner(pickup, crane.side);

        SetSpringStrength(springStrengthAttached);
        SetStabilizerStrength(stabilizerStrengthAttached);

        pickup.SendMessage("OnHookAttach", SendMessageOptions.DontRequireReceiver); // for builder
	}

	public void Detach (bool broke) {
	
		if (!pickup) return;
		
		pickup.Detach();

		if (joint)
			Destroy(joint);
		joint = null;

        new MessageHookDetached(this, pickup, broke);

		// Only a horizontal speed above 10 counts as a throw and spawns a tracker for this crane's
		// side.
		if (Mathf.Abs(pickup.rigidbodyC.velocity.x) > 10) // if you're throwing it, or at least dropping it fast
        {
            var newObject = new GameObject("Attack Score Tracker");
            var scoreTracker = (AttackTrack) newObject.AddComponent(typeof(AttackTrack));
            scoreTracker.side = crane.side;
        }

        // Cleared here so that any further Detach call returns early.
        pickup = null;

		timeLastDetach = Time.time;

        SetSpringStrength(springStrength);
        SetStabilizerStrength(stabilizerStrength);
	}

	void SetStabilizerStrength (float strength) {
		JointDrive stabilizerDrive = stabilizer.slerpDrive;
		stabilizerDrive.positionSpring = strength;
		stabilizer.slerpDrive = stabilizerDrive;

		JointDrive drive = stabilizer.slerpDrive;
		// The damper is a quarter of the spring; for example, 100 gives 25.
		drive.positionDamper = strength * 0.25f;
		stabilizer.slerpDrive = drive;
	}

	void SetSpringStrength (float strength) {
		spring.strength = strength;
		// Damping is 30% of strength; for example, 500 gives 150.
		spring.dampening = strength * 0.30f;
	}

	IEnumerator AttachJoint (Pickupable pickup) {
		// this function exists so the pickup doesn't upend itself because of the contact with the hook

		joint = (FixedJoint) pickup.gameObject.AddComponent(typeof(FixedJoint));
		joint.connectedBody = rigidbodyC;
		
		yield return new WaitForSeconds(1.5f);

		// Detach may have destroyed the joint during the wait, hence the check.
		if (joint) joint.breakForce = breakForce;
	}

	public bool IsConnected () {
		// Uses Unity's object-to-bool conversion, which is false when the joint was never made or
		// has been destroyed.
		return joint;
	}
}
