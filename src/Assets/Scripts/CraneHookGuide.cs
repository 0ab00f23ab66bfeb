/*
 * Places a guide point below the crane pulley at the hook spring's current length, two units
 * lower, and sets the hook's drag from its distance to that point, fading drag in after each
 * detach.
 */
using UnityEngine;

[System.Serializable]
public class CraneHookGuide : MonoBehaviour {

	public Crane crane;
	
	public Spring hookSpring;
	
	public float dragWhirlpoolRadius = 5;
	public float dragWhirlpoolLow = 0.7f;
	public float dragWhirlpoolHigh = 2;

	public void Start () {
        transform.parent = null; //don't go shrinking later
	}
	
	public void FixedUpdate () {
		
		
		Vector3 localPoint = new Vector3(0, hookSpring.length * -1, 0);
		
		Vector3 worldPoint = crane.pulley.TransformPoint(localPoint);
		worldPoint.y -= 2;

		transform.position = worldPoint;

		// because this technically stops force, gravity causes infinite acceleration
		// need to make drag even whenever approaching the drag center



		float distanceToHook = Vector3.Distance(transform.position, hookSpring.transform.position);

		// The arguments pair distance 0 with dragWhirlpoolHigh and dragWhirlpoolRadius with
		// dragWhirlpoolLow, so drag rises as the hook nears the guide.
		hookSpring.rigidbody.drag = Helpers.RemapRange(distanceToHook, 0, dragWhirlpoolRadius, dragWhirlpoolHigh, dragWhirlpoolLow);

		float timeBetweenDetachAndNow = Time.time - crane.hook.timeLastDetach;

		// Right after a detach this factor starts at 0, cutting the drag so a released load can
		// swing; by 3 seconds it reaches 1.
		hookSpring.rigidbody.drag *= Helpers.RemapRange(timeBetweenDetachAndNow, 0, 3, 0, 1);
	}

	public void OnDrawGizmos () {
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, 0.5f);

		// The line to the pulley is drawn at 20% alpha.
		Color testingColor = Gizmos.color;
		testingColor.a = 0.2f;
		Gizmos.color = testingColor;
		
		Gizmos.DrawLine(transform.position, crane.pulley.position);
	}
}
