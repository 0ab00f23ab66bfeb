using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Construction/Building")]
public class Building : MonoBehaviour
{
	// DEFINE THE BUILDING
	public ArrayList floors = new ArrayList();
	[HideInInspector]
	public int highest = 0;
	public bool isFinished = false;
	[HideInInspector]
	public Foundation foundation;
	[HideInInspector]
	public BuildingPiece groundFloor;
	[HideInInspector]
	public BuildingPiece topFloor;
	
	private string msg = string.Empty;
	
	public void Start()
	{
		UpdateFloors();
		
		if (topFloor.isFinished)
			StartCoroutine(DoFinish());
	}
	
	public IEnumerator DoFinish()
	{
		if (isFinished)
			yield break;
		isFinished = true;
		
		Pickupable prior = (Pickupable) topFloor.GetComponent(typeof(Pickupable));
		if (prior.hook)
			prior.hook.Detach(false);
		yield return StartCoroutine(WaitForNoBuildingMovement());
		yield return new WaitForSeconds(0.5f);
		
		// The stack can change while the coroutine waits. If the top is no longer finished, the
		// flag is cleared so that a later call can try again.
		if (!topFloor.isFinished)
		{
			isFinished = false;
			yield break;
		}
		
		foundation.catcher.Disable();
		new MessageBuildingFinished(this);
		Instantiate(ConstructionManager.use.prefabFinishGlow, foundation.transform.position, foundation.transform.rotation);
		
		float del = 0.0f;
		float time = 1.65f;
		foreach (BuildingPiece piece in floors)
		{
			// Each piece is frozen, made immune to damage and restored to full health so that
			// nothing disturbs it while it animates into place.
			piece.rigidbodyC.isKinematic = true;
			piece.breakableC.ignoreDamage = true;
			piece.isFinished = true;
			piece.breakableC.SetHealth(piece.breakableC.initialHealth);
			
			GameObject target = new GameObject("Finish Target");
			Transform targetT = target.transform;
			// Floors are in bottom-up order, so the piece below already received its FinishPiece
			// in an earlier pass. This piece is aimed at the slot above that piece's destination,
			// not above its current position.
			if (piece.downstairs)
			{
				FinishPiece fin = (FinishPiece) piece.downstairs.GetComponent(typeof(FinishPiece));
				Transform parent = fin.target;
				Vector3 local = piece.downstairs.locatorNextPiece.localPosition;
				targetT.position = parent.TransformPoint(local);
				targetT.rotation = foundation.transform.rotation;
				Helpers.BestMatchYRotation(targetT, piece.transform, 90);

			}
			else
			{
				// A temporary transform lets BestMatchYRotation choose the foundation-aligned yaw,
				// in 90 degree steps, that is closest to the piece's current heading. It is
				// destroyed once its rotation has been copied.
				Transform startTarget = new GameObject("Foundation Target").transform;
				Helpers.MatchTransform(startTarget, foundation.transform);
				Helpers.BestMatchYRotation(startTarget, piece.transform, 90);
				targetT.position = foundation.locatorFirstPiece.position;
				targetT.rotation = startTarget.rotation;
				Destroy(startTarget.gameObject);
			}
			FinishPiece f = (FinishPiece) piece.gameObject.AddComponent(typeof(FinishPiece));
			f.target = targetT;
			f.delay = del;
			f.time = time;
			// Each higher floor animates 0.1 s faster, down to a minimum of 0.75 s. For three
			// floors the pairs are (delay 0, time 1.65), (0.09, 1.55) and (0.18, 1.45).
			time = Mathf.Clamp(time - 0.1f, 0.75f, 2.0f);
			del += 0.09f;
		}
		// This uses the values left after the loop. For three floors that is 0.27 + 1.35 = 1.62 s.
		yield return new WaitForSeconds(del + time);
			
		foreach (BuildingPiece piece in floors)
		{
			piece.rigidbodyC.isKinematic = false;
			piece.breakableC.ignoreDamage = false;
		}
		
		yield return null;
	}

	private IEnumerator WaitForNoBuildingMovement()
	{
		bool moving = true;
		
		while (moving)
		{
			moving = false;
			foreach (BuildingPiece piece in floors)
			{
				// A squared speed above 1 means the piece is moving faster than 1 unit per second.
				if (piece.rigidbodyC.velocity.sqrMagnitude > 1)
					moving = true;
			}
			if (moving)
				yield return new WaitForFixedUpdate();
		}
		yield return null;
	}
	
	
	
	public void FloorAdded(BuildingPiece bp)
	{
		UpdateFloors();
		bp.buildingHistory.Add(this);
		
		new MessageBuildingFloorAdded(this, bp);
		
		// highest records the most floors ever reached and never decreases.
		if (floors.Count > highest)
			highest = floors.Count;
		
		if (bp && bp.isFinished)
			StartCoroutine(DoFinish());
		
		msg = string.Format("Added floor");
	}

	// Called by FloorUp when its destructed, regardless of who did it
	public void FloorDestroyed(BuildingPiece bp)
	{
		UpdateFloors();
		new MessageBuildingFloorRemoved(this, bp);
		msg = string.Format("Floor destroyed");
	}
	
	// Called by FloorUp when its disconnected
	public void FloorDisconnected(BuildingPiece bp)
	{
		UpdateFloors();
		new MessageBuildingFloorRemoved(this, bp);
		msg = string.Format("Floor disconnected");
	}

	public void FloorStateChange(BuildingPiece bp)
	{
		UpdateFloors();
	}

	public void UpdateFloors()
	{
		// Links from the previous chain are cleared first, so pieces that have fallen off keep no
		// stale building or downstairs reference.
		foreach (BuildingPiece fp in floors)
			if (fp)
			{
				fp.building = null;
				fp.downstairs = null;
			}
		floors.Clear();
		// The walk starts at groundFloor and follows upstairs links until a piece has none, so the
		// last entry becomes topFloor.
		AddUpstairsRecursive(groundFloor);
		topFloor = floors[floors.Count - 1] as BuildingPiece;
		
		if (foundation)
			foundation.BuildingUpdate();
	}
	
	private void AddUpstairsRecursive(BuildingPiece piece)
	{
		piece.building = this;
		floors.Add(piece);
		piece.isBuildable = false;
		if (piece.upstairs)
		{
			// Each piece's downstairs is set here from the chain, and DoFinish relies on it to
			// stack the pieces' finish targets.
			piece.upstairs.downstairs = piece;
			AddUpstairsRecursive(piece.upstairs);
		}
	}
	
	public void OnGUI()
	{
		if (!Global.use.debug)
			return;
		
		string status = "N/A";
		if (floors.Count > 0)
		{
			BuildingPiece bp = (BuildingPiece) floors[floors.Count - 1];
			status = bp.sensor.state.ToString();
		}
		string str = string.Format("Building: {0} floors\n{1}\n{2}", floors.Count, msg, status);
		Vector3 v3 = Camera.main.WorldToScreenPoint(transform.position);
		GUI.contentColor = Color.green;
		// Screen y is flipped because WorldToScreenPoint measures from the bottom while GUI
		// measures from the top.
		GUI.Label(new Rect(v3.x + 64, Screen.height - v3.y, 256, 128), str);
	}
}
