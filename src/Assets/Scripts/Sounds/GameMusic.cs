/*
 * Plays music that follows the global mute setting and fades out after a timer-finished message.
 */
using UnityEngine;
using System.Collections;

public class GameMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		initialVolume = audio.volume;
	
		Messenger.use.Listen("gameplay", this);
	}
	
	void _TimerFinished(MessageTimerFinished msg) {
		StartCoroutine(FadeOut());
	}
	
	void Update() {
		
		// Volume is rebuilt every frame from the starting volume, so the mute setting and the fade
		// combine: a starting volume of 0.8 at scale 0.5 plays at 0.4.
		audio.volume = (Global.use.muteMusic) ? 0f : initialVolume;
		audio.volume = audio.volume * scale;
	}

	IEnumerator FadeOut() {

		for (float i = 0; i < 1f; i += Global.realDeltaTime / 8f) {
			scale = 1f - i;
			yield return null;
		}
	}
	
	float scale = 1f;
	float initialVolume;
	
}
