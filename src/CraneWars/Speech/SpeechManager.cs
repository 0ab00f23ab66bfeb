using UnityEngine;

/// Hands each speech popup to the portrait named in it.
public class SpeechManager : MonoBehaviour {
	public static SpeechManager use;
	
	/// How long a speech bubble shows, in seconds.
	public float textTime = 4;
	
	public void Awake() {
		use = this;
	}
	
	public void NewSpeechPopup(SpeechPopup popup) {
		foreach (SpeechPortrait portrait in GetPortraits()) {
			if (portrait.portraitName == popup.portrait)
				portrait.NewSpeechPopup(popup);
		}
	}
	
	public bool PortraitIsVisible() {
		foreach (SpeechPortrait portrait in GetPortraits()) {
			if (portrait.IsVisible())
				return true;
		}
		return false;
	}
	
	private SpeechPortrait[] GetPortraits() {
		return FindObjectsOfType(typeof(SpeechPortrait)) as SpeechPortrait[];
	}
}
