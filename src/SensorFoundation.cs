/*
 * Starts a building on the foundation when an unfinished, buildable, unattached building piece
 * enters the trigger and was last touched by the site's side. It disconnects that building when it
 * leaves the trigger.
 */
using UnityEngine;

[AddComponentMenu("Construction/Sensor Foundation")]
[RequireComponent(typeof(TriggerTrackByLayer))]
public class SensorFoundation :MonoBehaviour {
	
	public Foundation foundation;
	
	private TriggerTrackByLayer tracker; //gets other occupants of the trigger
	
	public void Start(){
		tracker = (TriggerTrackByLayer)GetComponent(typeof(TriggerTrackByLayer));
	}
	
	public void OnTriggerEnter(Collider col){
		if(foundation.building)return;
		if(col.gameObject.layer != Layers.BuildingParts)return;
		
		BuildingPiece piece = (BuildingPiece)col.GetComponent(typeof(BuildingPiece));
		if(!piece)return;
		if(piece.building)return;
		if(!piece.isBuildable)return;
		if(piece.isFinished)return;
		if(Property.GetLast(piece) != foundation.site.side)return;
		
		foundation.BuildingCreate(piece);
	}
	
	public void OnTriggerExit(Collider col){
		Building building = (Building)col.GetComponent(typeof(Building));
		if(!building)return;
		if(foundation.building == building)foundation.BuildingDisconnect();
		// This is reached only for colliders that carry a Building; when the tracker then reports
		// no objects, the foundation is told the trigger is empty.
		if(tracker.GetObjects(-1).Count == 0) foundation.OnTriggerEmpty();
	}
}
