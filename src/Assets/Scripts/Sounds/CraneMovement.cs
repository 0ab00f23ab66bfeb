/*
 * Drives a crane audio source each frame, raising pitch and volume with the crane's angular speed
 * and silencing it when sound is muted or time is paused.
 */
using UnityEngine;

public class CraneMovement : MonoBehaviour {
	
	public Crane crane;
	public AudioSource audioSource;
	
	public float pitchMin = 0.8f;
	public float pitchMax = 2f;
	
	public float volumeMin = 0.5f;
	public float volumeMax = 1f;
	
	public float pitchSmoothing = 0.1f;
	
	float oldPitch;
	
	// Use this for initialization
	void Start () {
		audioSource.volume = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Angular speed 5.5 gives SmoothStep input 0.5, a pitch of 1.4 with the defaults; speeds
		// above 11 clamp to pitchMax.
		float pitch = Mathf.SmoothStep(pitchMin, pitchMax, Mathf.Abs(crane.angularVelocity)/11);
		float smoothPitch = Mathf.Lerp(oldPitch, pitch, Time.fixedDeltaTime / pitchSmoothing);
		oldPitch = smoothPitch;
		
		float volume = Mathf.Lerp(volumeMin, volumeMax, Mathf.Abs(crane.angularVelocity)/6);
		
		
		audioSource.pitch = smoothPitch;
		audioSource.volume = (Global.use.muteSound) ? 0f : volume;
		
		if(Mathf.Approximately(Time.timeScale,0.0f))
			audioSource.volume = 0f;
	
	}
}
