/*
 * Acts as a magnet that grabs a buildable piece entering its trigger, eases it into the catcher's
 * pose over 0.3 to 1.5 seconds, and then hands it back to physics as a placed piece that is no
 * longer buildable. Enable parents the catcher to a transform and magnetizes it, after a
 * one-second wait if it was inactive. Disable detaches it and releases any held piece.
 * currentFloor and the piece's catcher field link the two in both directions, and isWorking blocks
 * new catches while a move runs. foundation must be assigned before Start because SetEmitters
 * reads it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Construction/Build Catcher")]
public class BuildCatcher : MonoBehaviour
{
	[HideInInspector]
	public Foundation foundation;
	
	// CURRENT INFO
	[HideInInspector]
	public bool isWorking = false;
	[HideInInspector]
	public bool isActive = true;
	[HideInInspector]
	public bool isMagnetized = true;
	
	// INTERNAL
	private ParticleEmitter[] emitters;
	private MeshRenderer[] meshRenderers;
	
	/// <summary>
	/// Helper object that marks the pose a caught piece ends up in.
	/// </summary>
	private Transform target;
	
	public BuildingPiece currentFloor;
	private Vector3 originalScale;
	
	
	public void Start()
	{
		// Restored on Disable, because Enable forces the scale to one while the catcher is
		// parented.
		originalScale = transform.localScale;
		
		GameObject targetObject = new GameObject("Catcher Target");
		target = targetObject.transform;
		Helpers.SetParentAndPosition(target, transform);
		
		emitters = GetComponentsInChildren<ParticleEmitter>();
		meshRenderers = GetComponentsInChildren<MeshRenderer>();
		SetEmitters(true);
	}
	
	public void Disable()
	{
		if (!isActive)
			return;
		
		// Hands the held piece back to physics and marks it as no longer buildable.
		if (currentFloor)
		{
			currentFloor.rigidbody.isKinematic = false;
			currentFloor.catcher = null;
			currentFloor.isBuildable = false;
		}
		currentFloor = null;
		
		transform.parent = null;
		transform.localScale = originalScale;
		
		isActive = false;
		isWorking = false;
		
		SetEmitters(false);
	}
	
	// Scale in
	public IEnumerator Enable(Transform at)
	{
		bool prior = isActive;
		isActive = true;
		isWorking = false;
		currentFloor = (BuildingPiece) at.root.GetComponent(typeof(BuildingPiece));
		
		Helpers.SetParentAndPosition(transform, at);
		transform.localScale = Vector3.one;
		
		SetEmitters(true);
		
		// Only a catcher that was inactive waits a second before it starts pulling pieces.
		if (!prior)
			yield return new WaitForSeconds(1.0f);
		
		if (isActive)
			isMagnetized = true;
	}
	
	private void SetEmitters(bool emit)
	{
		// Catchers on the Scab side never show their particles or meshes.
		if (foundation.site.side == EnumSide.Scab)
			emit = false;
		
		foreach (ParticleEmitter pe in emitters) if (pe) pe.emit = emit;
		foreach (MeshRenderer mr in meshRenderers) if (mr) mr.enabled = emit;
	}
	
	public IEnumerator BringInPiece(BuildingPiece piece)
	{
		isWorking = true;
		Pickupable prior = (Pickupable) piece.GetComponent(typeof(Pickupable));
		// The piece is detached from the hook before the move, so the hook does not keep holding
		// it.
		if (prior && prior.IsConnected())
			prior.hook.Detach(false);

		if (currentFloor)
			currentFloor.catcher = null;
		currentFloor = piece;
		piece.catcher = this;
		
		Vector3 localV = piece.rigidbody.velocity;
		piece.rigidbody.isKinematic = true;
		
		Helpers.SetParentAndPosition(target, transform);
		Helpers.BestMatchYRotation(target, piece.transform, 10);
		
		Vector3 startPosition = piece.transform.position;
		Quaternion startRotation = piece.transform.rotation;
		// Example: 3 units away at 6 units per second gives 0.5 s; a stationary piece gives
		// infinity, which is clamped to 1.5 s.
		float time = Vector3.Distance(startPosition, target.position) / localV.magnitude;
		time = Mathf.Clamp(time, 0.3f, 1.5f);
		
		// Detached so the goal pose stays fixed for the whole move.
		target.parent = null;
		
		piece.transform.position = target.position;
		piece.transform.rotation = target.rotation;
		
		for (float t = 0.0f; t < 1; t += Time.deltaTime / time)
		{
			// If the catcher is disabled or the piece is destroyed mid-move, the piece goes back
			// to physics and the catch is dropped.
			if (!isActive || !piece)
			{
				if (piece)
				{
					piece.rigidbody.isKinematic = false;
					piece.catcher = null;
				}
				currentFloor = null;
				break;
			}
			
			// Hermite easing makes the move start and end slowly.
			float mix = Mathfx.Hermite(0.0f, 1.0f, t);
			piece.transform.position = Vector3.Lerp(startPosition, target.position, mix);
			piece.transform.rotation = Quaternion.Lerp(startRotation, target.rotation, mix);
			yield return null;
		}
		
		// A piece destroyed during the move also shuts the catcher down.
		if (!piece)
			Disable();
		else if (isActive)
		{
			// Final snap to the exact pose before physics resumes.
			piece.transform.position = target.position;
			piece.transform.rotation = target.rotation;

			piece.isBuildable = false;
			piece.rigidbody.isKinematic = false;
			piece.rigidbody.detectCollisions = true;
			
			Helpers.SetParentAndPosition(target, transform);
			isWorking = false;
			yield return null;
		}
	}
	
	// A buildable piece entering the magnetized catcher is brought into place
	public void OnTriggerEnter(Collider col)
	{
		BuildingPiece piece = (BuildingPiece) col.GetComponent(typeof(BuildingPiece));
		// A kinematic current piece is still being moved, so no second catch starts.
		bool bringing = currentFloor && currentFloor.rigidbody.isKinematic; // the last piece is still on its way
		if (piece && piece.isBuildable && isActive && isMagnetized && !isWorking && !bringing)
			StartCoroutine(BringInPiece(piece));
	}
	
	// Warn this is being destroyed so it doesn't attach it
	public void OnDestroyWarning()
	{
		// Unparenting here also covers an already inactive catcher, where Disable returns early,
		// so it is not destroyed with its parent.
		transform.parent = null;
		Disable();
	}
}
