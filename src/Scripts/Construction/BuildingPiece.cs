/*
 * One stackable floor piece: it caches its sibling components, links to the pieces above and
 * below, and passes floor-state changes and its own destruction to its Building. Foundation,
 * FinishPiece and the highlight scripts read its fields.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Construction/Building Piece")]
public class BuildingPiece : MonoBehaviour
{
	public SensorBuildingPiece sensor;
	public bool isBuildable;
	public bool isBackground;
	public bool isFinished;
	public Transform locatorNextPiece;
	/// <summary>
	/// Buildings this piece has been the ground floor of; Foundation.BuildingCreate appends to it.
	/// </summary>
	public ArrayList buildingHistory;
	
	[HideInInspector] public BuildingPiece upstairs;
	[HideInInspector] public BuildingPiece downstairs;
	[HideInInspector] public Building building;
	[HideInInspector] public BuildCatcher catcher;
	
	[HideInInspector] public Rigidbody rigidbodyC;
	[HideInInspector] public BuildingVisuals visuals;
	[HideInInspector] public Breakable breakableC;
	[HideInInspector] public Pickupable pickup;
	[HideInInspector] public Property property;

	public BuildingPiece ()
	{
		isBackground = false;
		isFinished = false;
		buildingHistory = new ArrayList();
	}

	public void Awake ()
	{
		visuals = GetComponent(typeof(BuildingVisuals)) as BuildingVisuals;
		breakableC = GetComponent(typeof(Breakable)) as Breakable;
		pickup =  GetComponent(typeof(Pickupable)) as Pickupable;
		property = GetComponent(typeof(Property)) as Property;
		
		rigidbodyC = rigidbody;
	}
	
	public void Start ()
	{
		// Background pieces start asleep, so physics leaves them still until something disturbs
		// them.
		if (isBackground) rigidbody.Sleep();
	}
	
	public void OnStateChange (StateFloor oldState, StateFloor newState)
	{
		// Only a change away from Connected cuts the upward link. upstairs is cleared before
		// FloorDisconnected runs, so the building already sees the piece as detached.
		if (newState != StateFloor.Connected && oldState == StateFloor.Connected) {
			if (building && upstairs) {
				BuildingPiece old = upstairs;
				upstairs = null;
				building.FloorDisconnected(old);
			}
			upstairs = null;
		}
		if (building) building.FloorStateChange(this);
	}
	
	public void OnDestroyWarning ()
	{
		if (downstairs) downstairs.upstairs = null;
		if (building) building.FloorDestroyed(this);
		if (catcher) catcher.Disable();
	}
	
	public void OnHookAttach () {
		isBuildable = true;
	}
	
}
