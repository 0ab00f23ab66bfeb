/*
 * Base of a building site: it owns a catcher, creates a Building on the first piece caught, and
 * moves or disables the catcher as the top floor changes.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Construction/Foundation")]
public class Foundation : MonoBehaviour
{
	[HideInInspector] public SiteHandler site;
	public Transform locatorFirstPiece;
	
	[HideInInspector] public Building building;
	[HideInInspector] public BuildCatcher catcher;

	public void Start () {
		// The catcher starts at the first-piece locator and points back to this foundation.
		catcher = Instantiate (ConstructionManager.use.prefabCatcher, locatorFirstPiece.position, locatorFirstPiece.rotation) as BuildCatcher;
		catcher.transform.parent = transform;
		catcher.foundation = this;
	}
	
	public void BuildingCreate (BuildingPiece bp)
	{
		Building b = bp.gameObject.AddComponent(typeof(Building)) as Building;
		b.groundFloor = bp;
		b.foundation = this;
		bp.building = b;
		building = b;

		bp.buildingHistory.Add(building);

		new MessageBuildingStarted(building);
	}
	
	public void BuildingDisconnect ()
	{
		Destroy(building);
		catcher.StartCoroutine(catcher.Enable(locatorFirstPiece));
	}
	
	public void BuildingDestroy ()
	{
	}
	
	public void OnTriggerEmpty ()
	{
		catcher.StartCoroutine(catcher.Enable(locatorFirstPiece));
	}

	public void BuildingUpdate ()
	{
		// A top floor that isn't open disables the catcher. An open, unfinished top floor reopens
		// it at that floor's next-piece locator, and a finished top floor keeps it disabled.
		if (building.topFloor.sensor.state != StateFloor.Open) catcher.Disable();
		if (building.topFloor.isFinished) {
			catcher.Disable();
		} else if (building.topFloor.sensor.state == StateFloor.Open) {
			catcher.StartCoroutine(catcher.Enable(building.topFloor.locatorNextPiece));
		}
	}
}
