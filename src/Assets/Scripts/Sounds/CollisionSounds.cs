using UnityEngine;

[System.Serializable]
public class CollisionSounds : MonoBehaviour {
	
	// Min speed to give a generic impact sound
	public float impactThreshold = 2f;
	
	// When object is this type, use sounds that are specific to this type
	public string objectType;
	
	float sqrImpactThreshold;
	
	// Use this for initialization
	void Start () {
		
		// Cache sqr magnitude values
		sqrImpactThreshold = impactThreshold * impactThreshold;
	
	}
	
	void OnCollisionEnter(Collision col) {
		
		if (col.relativeVelocity.sqrMagnitude > sqrImpactThreshold) {
			// Regular impact sound
			if(objectType == "Car"){
				GameSounds.instance.Impact(transform.position);
				
				// Ignore hook
				if(col.gameObject.layer == Layers.CraneHook)
					return;
				
				// Additional Car Impact Sound
				GameSounds.instance.CarImpact(transform.position);
			}else{
				GameSounds.instance.Impact(transform.position);
			}
		}
	}
}
