/*
 * Watches the trigger volume of a building piece and turns what it contains into a floor state,
 * which it pushes to its BuildingPiece. Trigger enter and exit only mark the sensor dirty;
 * FixedUpdate then forces Tilted or runs DetermineState, and SetState reports each real change.
 * Main must run first to fill tracker and transformC.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Construction/Sensor Building Piece")]
[RequireComponent(typeof(TriggerTrackByLayer))]
public class SensorBuildingPiece : MonoBehaviour {
	
	public StateFloor state = StateFloor.Open;
	public BuildingPiece buildingPiece;//for now, only works with pieces
	
	private TriggerTrackByLayer tracker;
	public bool isDirty =false;//whether to determine state on next FixedUpdate
	
	//caches
	private Transform transformC;
	
	
	public void OnTriggerEnter(){ isDirty = true; }
	public void OnTriggerExit(){ isDirty = true; }
	
	public void FixedUpdate(){
		
		transformC.position = transformC.position; //HAX! stupid Unity rigidbody physics bug... now works if isKinematic is false
		
		// Above 20 degrees between the piece's up and world up, e.g. 30 degrees, the piece is
		// Tilted whatever it contains; staying dirty makes the state be recomputed once it is
		// upright again.
		if(Vector3.Angle(transformC.up, Vector3.up) > 20){//if is crooked, tilted
			SetState(StateFloor.Tilted);
			isDirty=true; //because state changes in many more cases
		}else if(isDirty){
			DetermineState();
			isDirty = false;
		}
	}
	
	//determines this piece's current state
	public void DetermineState(){
		// Destroyed parts take priority, so any wreckage gives Blocked before building parts are
		// looked at.
		ArrayList others = tracker.GetObjects(Layers.DestroyedBuildingParts);
		if(others.Count > 0){ SetState(StateFloor.Blocked); return; }
		
		others = tracker.GetObjects(Layers.BuildingParts);
		if(others.Count > 0){
			bool connected = false;
			
			// Only the first tracked building part is examined; a finished piece connects only to
			// a part of its own building, an unfinished one to any part.
			BuildingPiece piece = (BuildingPiece)((GameObject)others[0]).GetComponent(typeof(BuildingPiece));
			if(buildingPiece.isFinished){
				if(buildingPiece.building == piece.building)connected = true;
			}else{
				connected = true;
			}
			
			if(connected){SetState(StateFloor.Connected); return;};
		}
		
		SetState(StateFloor.Open); //treat as open by default
	}
	
	public void SetState(StateFloor newState){
		// Returning on an unchanged state means OnStateChange and FloorAdded fire once per real
		// change.
		if(newState == state)return;
		
		StateFloor oldState = state;
		state = newState;
		
		if(newState == StateFloor.Connected){
			ArrayList others = tracker.GetObjects(Layers.BuildingParts);
			GameObject other = (GameObject)others[0];
			BuildingPiece piece = (BuildingPiece)other.GetComponent(typeof(BuildingPiece));
			buildingPiece.upstairs = piece;
			if(buildingPiece.building)buildingPiece.building.FloorAdded(piece);
		}
		
		buildingPiece.OnStateChange(oldState, newState);
	}
	
	public void OnDrawGizmos(){
		Color[] colors = {Color.white, Color.green, Color.red, Color.yellow, Color.magenta};

		// The state's integer value picks the color; a finished piece overrides it with gold.
		Gizmos.color = colors[(int)state];
		
		if(buildingPiece.isFinished)Gizmos.color = new Color(1.0f,0.7f,0.0f); //gold
		
		Gizmos.matrix = this.transform.localToWorldMatrix;
		
		BoxCollider bc = (BoxCollider)GetComponent(typeof(BoxCollider));
		Gizmos.DrawWireCube(bc.center, bc.size);
	}
	
	public void Main(){
		tracker = (TriggerTrackByLayer)GetComponent(typeof(TriggerTrackByLayer));
		transformC = transform;
	}
}
