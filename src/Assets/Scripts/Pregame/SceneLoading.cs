/*
 * Shows the MainMenu level's streaming percentage and loads that level as soon as it can.
 */
using UnityEngine;

public class SceneLoading : MonoBehaviour {

	public TextMesh percentageText;
	
	public void Update() {
		percentageText.text = (Mathf.RoundToInt(100 * Application.GetStreamProgressForLevel("MainMenu"))) + "%";
		
		if (Application.CanStreamedLevelBeLoaded("MainMenu"))
			Application.LoadLevel("MainMenu");
	}
}
