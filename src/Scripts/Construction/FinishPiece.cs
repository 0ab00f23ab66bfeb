/*
 * After delay seconds, plays a finish effect and eases this piece onto the target transform over
 * time seconds. It then welds the piece to the piece below with a FixedJoint, lets Breakable take
 * damage, and removes both the target object and itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FinishPiece : MonoBehaviour
{
	public Transform target;
	public float delay;
	public float time;
	
	private Transform transformC;

	public IEnumerator Start ()
	{
		yield return new WaitForSeconds(delay);

		/* Do the finish */
		{
			BuildingVisuals visuals = GetComponent(typeof(BuildingVisuals)) as BuildingVisuals;
			visuals.FinishEffect(12, 3.5f, 360, 3, 3);
		}
		
		Vector3 startPos = transform.position;
		Quaternion startRot = transform.rotation;
		
		// i advances by deltaTime/time each frame, so the loop lasts about time seconds; the eased
		// value is eased a second time for a steeper start and stop.
		float i = 0;
		while ( i < 1 ) {
			i += Time.deltaTime / time;
			var smooth = Mathfx.Hermite(i);
			smooth = Mathfx.Hermite(smooth);
			transformC.position = Vector3.Lerp(startPos, target.position, smooth);
			transformC.rotation = Quaternion.Slerp(startRot, target.rotation, smooth);
			yield return null;
		}
		// Snaps exactly to the target, since the last step can overshoot i = 1.
		Helpers.MatchTransform(transform, target);
		
		/* Add a fixed joint to the parent */
		FixedJoint parentJoint = gameObject.AddComponent(typeof(FixedJoint)) as FixedJoint;
		{
			BuildingPiece piece = GetComponent(typeof(BuildingPiece)) as BuildingPiece;
			// With no piece below, connectedBody stays null, which pins the piece to the world.
			if (piece.downstairs) parentJoint.connectedBody = piece.downstairs.rigidbodyC;
		}

		/* Enable the breakable script */
		Breakable b = GetComponent(typeof(Breakable)) as Breakable;
		b.ignoreDamage = false;
		
		/* Remove the target (beacon) */
		Destroy(target.gameObject);
		
		/* Destroy this script */
		Destroy(this);
		yield return 1;
	}
	
	public void OnDrawGizmos ()
	{
		Gizmos.matrix = target.localToWorldMatrix;
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(new Ray(Vector3.zero, Vector3.forward));
		Gizmos.color = Color.red;
		Gizmos.DrawRay(new Ray(Vector3.zero, Vector3.right));
		Gizmos.color = Color.green;
		Gizmos.DrawRay(new Ray(Vector3.zero, Vector3.up));
	}
	
	public void Main ()
	{
		transformC = transform;
	}
}
