/*
 * Shows or hides an action highlight on one building piece when the global highlight state changes
 * or a trigger fires. DetermineState picks a prefab from HighlightManager.use.state and the
 * piece's hook, building, owner and sensor. ShowHighlight and HideHighlight keep at most one live
 * instance, tracked with lastPrefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[AddComponentMenu("Construction/Highlight Building")]
public class HighlightBuilding : MonoBehaviour
{
	ActionHighlight highlight;
	public BuildingPiece piece;
	SensorBuildingPiece sensor;
	
	ActionHighlight lastPrefab;
	
	public void Start ()
	{
		Messenger.use.Listen("highlights", this);
		sensor = GetComponent("SensorBuildingPiece") as SensorBuildingPiece;
	}
	
	public void _HighlightStateChanged (MessageHighlightStateChanged msg)
	{
		DetermineState();
	}
	
	public void DetermineState()
	{
		// Stack and complete highlights need a piece in a building, last touched by Union, with an
		// open sensor and not finished. Pickup highlights need a loose piece not owned by Scab
		// with an open sensor, and use the finished prefab for finished pieces.
		if (piece.pickup.hook) {
			/* Nothing should be highlighted if this building is attached to the unstacker */
			HideHighlight();
		} else if (HighlightManager.use.state == HighlightState.CanStack) {
			if (!piece.building) {
				HideHighlight();
			} else if (!(piece.property.last == EnumSide.Union)) {
				HideHighlight();
			} else if (!(sensor.state == StateFloor.Open)) {
				HideHighlight();
			} else if (piece.isFinished) {
				HideHighlight();
			} else {
				ShowHighlight(ConstructionManager.use.prefabHighlightStack);
			}
		} else if (HighlightManager.use.state == HighlightState.CanComplete) {
			if (!piece.building) {
				HideHighlight();
			} else if (!(piece.property.last == EnumSide.Union)) {
				HideHighlight();
			} else if (!(sensor.state == StateFloor.Open)) {
				HideHighlight();
			} else if (piece.isFinished) {
				HideHighlight();
			} else {
				ShowHighlight(ConstructionManager.use.prefabHighlightComplete);
			}
		} else if (HighlightManager.use.state == HighlightState.CanPickup) {
			if (piece.property.owner == EnumSide.Scab) {
				HideHighlight();
			} else if (piece.building) {
				HideHighlight();
			} else if (!(sensor.state == StateFloor.Open)) {
				HideHighlight();
			} else if (piece.isFinished) {
				ShowHighlight(ConstructionManager.use.prefabHighlightPickupFinished);
			} else {
				ShowHighlight(ConstructionManager.use.prefabHighlightPickup);
			}
		} else {
			HideHighlight();
		}
	}
	
	public void ShowHighlight (ActionHighlight prefab) {
		// Asking again for the prefab already shown does nothing, so repeated state checks don't
		// respawn it.
		if (prefab == lastPrefab) return;

		if (highlight) HideHighlight();
		
		lastPrefab = prefab;
		highlight = Instantiate (prefab, transform.position, transform.rotation) as ActionHighlight;
		highlight.transform.parent = transform;
	}
	
	public void HideHighlight ()
	{
		if (highlight) {
			highlight.Kill();
			highlight = null;
			// Clearing lastPrefab lets the next ShowHighlight spawn even the same prefab.
			lastPrefab = null;
		}
	}
	
	public IEnumerator OnTriggerEnter ()
	{
		// Waits one frame, so the check reads state after this trigger step rather than during it.
		yield return null;
		DetermineState();
	}
	
	public IEnumerator OnTriggerExit ()
	{
		yield return null;
		DetermineState();
	}
}
