/*
 * Moves this object each physics step to a point above whatever lies under the mouse, and moves
 * the damped transform part of the way toward it. The raycast skips ignored colliders and the
 * carried pickup. Objects in the trigger volume can raise the point so it clears stacked pieces.
 * Holding the left mouse button with nothing hooked uses the lowered offset and turns that raising
 * off.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Construction/Mouse Target")]
public class MouseTarget : MonoBehaviour
{
	public Crane crane;
	public Transform damped;
	public TriggerTrackMask trigger;
	public float triggerHeight;
	public Vector3 offset;
	public Vector3 offsetClicked;
	public float dampedSpeed;
	public Collider[] ignoreColliders;
	
	private Transform transformC;
	
	public MouseTarget ()
	{
		triggerHeight = 5.0f;
		offset = Vector3.up;
		offsetClicked = Vector3.zero;
		dampedSpeed = 2;
	}
	
	public void Start ()
	{
		/* Parent transforms break prediction */
		damped.parent = null;
	}
	
	public void FixedUpdate ()
	{
		/* Set the triggers horizontal location */
		Vector3 pos = trigger.transform.position;
		pos.y = triggerHeight;
		trigger.transform.position = pos;

		Vector3 newOffset;
		if (IsPlayerLowering()) newOffset = offsetClicked;
		else newOffset = offset;
		
		/* Determine where which objects are behind the mouse */
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		if (hits.Length == 0) return;
		RaycastHit bestHit = new RaycastHit();
		// Hits are checked from the last to the first. If every hit is rejected, bestHit is left
		// as hits[0].
		for (int i = hits.Length; i > 0; i--) {
			bestHit = hits[i -1];
			bool usable = true;
			foreach (Collider col in ignoreColliders) if (bestHit.collider.gameObject == col.gameObject) usable = false;
			if (crane.hook.pickup) if (crane.hook.pickup.gameObject == bestHit.collider.gameObject) usable = false;
			if (usable) break;
		}
		
		Vector3 bestPos = bestHit.point + newOffset;
		
		/* Find the nearest spot empty spot */
		ArrayList objs = trigger.GetObjects();
		Vector3 bestVector = Vector3.zero;
		foreach (GameObject obj in objs)
		{
			if (crane.hook.pickup && crane.hook.pickup.gameObject == obj) continue;

			// Each object counts as 4 units above its origin. pos2 moves it to the target's own
			// height, so the distance below is horizontal only.
			Vector3 bounds = obj.transform.position;
			bounds.y += 4;
			Vector3 pos2 = bounds;
			pos2.y = transformC.position.y;
			
			// Remaps the horizontal distance from the 7 to 10 range onto a height between the
			// object's raised top and the cursor height, so distant objects lift the target less.
			float height = Helpers.RemapRange(Vector3.Distance(transformC.position, pos2), 7, 10, bounds.y, bestPos.y);

			bounds.y = height;
			
			// bestVector starts at zero, so only objects whose adjusted height is above 0 can be
			// chosen.
			if (bounds.y > bestVector.y) {
				bestVector = bounds;
			}
		}
		Debug.DrawRay(bestVector, Vector3.up, Color.magenta);
		if (!IsPlayerLowering() && bestVector.y > bestPos.y) bestPos.y = bestVector.y;

		if (crane.hook.pickup) {
			/* Make sure the pickup isn't covering the cursor */
			bestPos.y += 5.5f;
		}
		transformC.position = bestPos;
		Debug.DrawLine(bestHit.point, bestPos, Color.blue);
		
		
		// In FixedUpdate, Time.deltaTime gives the fixed step. With dampedSpeed 2 and a 0.02 step,
		// damped covers 4% of the remaining gap each step.
		damped.position = Vector3.Lerp(damped.position, bestPos, dampedSpeed * Time.deltaTime);
	}
	
	bool IsPlayerLowering ()
	{
		// Lowering only applies while nothing is hooked and the left mouse button is held.
		if (crane.hook.pickup) return false;
		if (Input.GetMouseButton(0)) return true;
		return false;
	}
	
	public void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, 0.3f);
		Gizmos.DrawWireSphere(transform.position, 0.5f);
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(damped.position, 0.3f);
		Gizmos.DrawWireSphere(damped.position, 0.5f);
	}
	
	public void Main ()
	{
		// FixedUpdate reads transformC, so this must run before the first physics step.
		transformC = transform;
	}
}
