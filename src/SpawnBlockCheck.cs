/*
 * Every three seconds, checks whether every spawner is blocked and, if so, asks the achievements
 * singleton to award it; an empty array counts as all blocked, and the award repeats each cycle.
 */
using UnityEngine;
using System.Collections;

public class SpawnBlockCheck :MonoBehaviour {
	
	public SupplySpawner[] spawners;
	
	public IEnumerator  Start() {
		while(true){
			bool allBlocked = true;

			foreach(SupplySpawner spawner in spawners){
				if(!spawner.isBlocked)allBlocked = false;
			}
			
			if(allBlocked)EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(153)); //33 - Crane empty, buildings boxed in
			
			yield return new WaitForSeconds(3);
		}
	}
}
