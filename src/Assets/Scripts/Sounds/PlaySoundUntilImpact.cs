using UnityEngine;

public class PlaySoundUntilImpact : MonoBehaviour {
	
	public GameObject callbackObject;
	public string callbackFunction;
	
	public void Start() {
		// Start playing the continuous part of the sound effect only when no longer attached
		if (!Global.use.muteSound)
			audio.Play();
	}
	
	public void OnCollisionEnter() {
		// If we've got a collision, stop playing the sound effect
		audio.Stop();
		
		// Play the continued flying sound, remove this component if the object has
		// been removed between the frames
		if (callbackObject)
			callbackObject.SendMessage(callbackFunction, this);
		
		Destroy(this);
	}
}
