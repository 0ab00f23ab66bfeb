/*
 * Writes the profile's name, after a label, into an attached GUIText and TextMesh, whichever
 * exist.
 */
using UnityEngine;

public class LoggedInAs : MonoBehaviour {
	
	void Start () {
		string displayName = "Logged in as: " + Evvivan.instance.profile.name;
		
		if (guiText)
			guiText.text = displayName;
		
		// Try 3D Text
		TextMesh textMesh = (TextMesh)GetComponent(typeof(TextMesh));
		if (textMesh)
			textMesh.text = displayName;
	}
}
