/*
 * A serializable pair naming an emotion and a sound; both default to empty strings.
 */
using UnityEngine;

[System.Serializable]
public class EmotionSoundPair {
	public EmotionSoundPair() {
		emotion = string.Empty;
		sound = string.Empty;
	}
	
	public string emotion;
	public string sound;
}
