using System;
using UnityEngine;

[System.Serializable]
public class BackgroundBuilding : MonoBehaviour {

	public Transform[] floors;
	public float breakThreshold = 20.0f;
	bool isBroken = false;
	
	public void OnCollisionEnter(Collision col) {
		// do not destroy on craneHook
		CraneHook hook = (CraneHook)col.gameObject.GetComponent(typeof(CraneHook));
		if(hook) return;
		
		// collisions must be strong enough
		float mag = col.relativeVelocity.magnitude;
		
		DamageMagnifier dmm = (DamageMagnifier)col.gameObject.GetComponent(typeof(DamageMagnifier));
		if(dmm) mag *= dmm.amount;
		if(mag > breakThreshold) Break(col);
	}
	
	/// <summary>
	/// Breaks the building into two pieces. It doesn't
	/// break apart efficiently -- if we went for a game
	/// with destructible buildings this would have to be
	/// totally re-thought.
	/// </summary>
	public void Break(Collision col) {
		if(isBroken == true) return;
		isBroken = true;

		Property prop = (Property)col.gameObject.GetComponent(typeof(Property));
		EnumSide owner = ( prop ? prop.last : EnumSide.Nobody );
		
		// instantiate per floor
		foreach(Transform floor in floors) {
			Transform newfloor = (Transform)Instantiate(
				ConstructionManager.use.prefabBackgroundRubble,
				floor.position,floor.rotation
			);
			
			// add some force
			foreach(Rigidbody part in newfloor.GetComponentsInChildren(typeof(Rigidbody))) {
				part.AddForce(col.relativeVelocity*15 + UnityEngine.Random.insideUnitSphere*8,ForceMode.Acceleration);
			}
			
			Instantiate(ConstructionManager.use.prefabExplosionDust,floor.position,Quaternion.identity);
			Instantiate(ConstructionManager.use.prefabExplosionFlash,floor.position,Quaternion.identity);
			Instantiate(ConstructionManager.use.prefabExplosionSmoke,floor.position,Quaternion.identity);
		}
		new MessageBackgroundDestroyed(this,col,owner);
		
		// delete the old building
		Destroy(gameObject);
	}
}
