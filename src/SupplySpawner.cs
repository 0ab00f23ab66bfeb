/*
 * Periodically spawns a building piece at a spawn point for its site, unless the last piece is
 * still nearby or the spawn area is occupied. Each spawn may arrive already finished, with a
 * chance that grows between spawns and resets when it hits.
 */
using UnityEngine;

[AddComponentMenu("Construction/Supply Spawner")]
[RequireComponent(typeof(TriggerTrackByLayer))]
public class SupplySpawner :MonoBehaviour {
	
	private SiteHandler site;	
	public BuildingPiece prefabPiece;
	public Transform spawnPoint;
	public float rechargeTime =5.0f;
	public float maxDistance = 10.0f;
	public float chanceIncreasePerFloor =0.08f;
	private float chanceOfFinishedSpawn = 0.0f;
	private BuildingPiece spawnedPiece;
	private float lastSpawnTime =-1000;
	[HideInInspector]
	public bool isBlocked =false;
	
	private TriggerTrackByLayer tracker; //to make sure that their area is clear
	
	public void Start(){
		site = (SiteHandler) Helpers.GetComponentUpwards(gameObject, typeof(SiteHandler));
		// SpawnCheck runs immediately and then every half second; Main must already have set
		// tracker.
		InvokeRepeating("SpawnCheck", 0.0f, 0.5f);
	}
	
	//all the logic of whether we can spawn
	public void SpawnCheck(){
		isBlocked = false;
		// lastSpawnTime starts at -1000 so the first check is not held back by rechargeTime.
		if(Time.time - lastSpawnTime < rechargeTime)return;
		
		// Waits while the previous piece is buildable and within maxDistance; squared lengths are
		// compared, so 10 becomes 100.
		if(spawnedPiece && spawnedPiece.isBuildable)
			if((spawnedPiece.transform.position - transform.position).sqrMagnitude < maxDistance*maxDistance)//if it is close
				return; 				//stil not empty
		
		if(tracker.GetObjects(-1).Count > 0){ //spawn area not clear
			isBlocked = true;
		}else{
			DoSpawn();
		}
	}
	
	private void DoSpawn(){
		spawnedPiece = (BuildingPiece)Instantiate(prefabPiece, spawnPoint.position, spawnPoint.rotation);
		lastSpawnTime = Time.time;
		
		//apply owner and all that
		if(site){
			Property.SetOwner(spawnedPiece, site.side);
			// Starting at 0 the roll cannot succeed, so the first spawn is unfinished. Each miss
			// adds the tallest unfinished building's floors times chanceIncreasePerFloor, e.g. 3
			// floors at 0.08 adds 0.24.
			if(chanceOfFinishedSpawn > Random.Range(0.0f, 1.0f)){
				spawnedPiece.visuals.JumpToFinished();
				spawnedPiece.isFinished = true;
				chanceOfFinishedSpawn = 0;
			}else{
				int height = site.TallestBuildingHeight(false);
				chanceOfFinishedSpawn += height * chanceIncreasePerFloor;
			}
		}else{ //debug mode
			if(chanceOfFinishedSpawn > Random.Range(0.0f, 1.0f)){
				spawnedPiece.visuals.JumpToFinished();
				spawnedPiece.isFinished = true;
				chanceOfFinishedSpawn = 0;
			}else{
				chanceOfFinishedSpawn += chanceIncreasePerFloor;
			}
		}
		
	}
	
	public void OnDrawGizmos(){
		Gizmos.matrix = this.transform.localToWorldMatrix;
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}
	
	public void Main(){
		tracker = (TriggerTrackByLayer)GetComponent(typeof(TriggerTrackByLayer));
	}
}
