using UnityEngine;

/// A character who shows the speech popups sent to its name.
public abstract class SpeechPortrait : MonoBehaviour {
	public string portraitName;
	
	public abstract void NewSpeechPopup(SpeechPopup speechPopup);
	
	public abstract bool IsVisible();
}
