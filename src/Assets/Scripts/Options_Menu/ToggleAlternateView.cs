/*
 * A checkbox that flips the profile's toggleAlternateView value between 0 and 1, and shows a check
 * mark while it is nonzero.
 */
using UnityEngine;

public class ToggleAlternateView : MonoBehaviour {
	
	string settingKey = "toggleAlternateView";
	
	// Use this for initialization
	void Start () {
		UpdateVisuals();
	}
	
	public void OnMouseDown() {
		
		// A missing key reads as 0, so the first click stores 1.
		if (Evvivan.instance.profile.GetInt(settingKey, 0) == 0)
			Evvivan.instance.profile.SetInt(settingKey, 1);
		else
			Evvivan.instance.profile.SetInt(settingKey, 0);
			
		UpdateVisuals();
		// Saves after every click so the choice is kept.
		Evvivan.instance.SaveProfile();
	}
	
	void UpdateVisuals() {
		if (Evvivan.instance.profile.GetInt(settingKey, 0) == 0)
			checkRenderer.enabled = false;
		else
			checkRenderer.enabled = true;
	}

	public Renderer checkRenderer;
}
