/*
 * A clickable TextMesh that starts the game level once it has streamed in, and shows download
 * progress until then.
 */
using UnityEngine;

public class MainMenuStartGame : MonoBehaviour {

	TextMesh textMesh;
	
	// Use this for initialization
	void Start () {
	
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));
	
	}
	
	/// <summary>
	/// Clicks do nothing until the level can be loaded.
	/// </summary>
	public void OnMouseDown() {
		if (Application.CanStreamedLevelBeLoaded(Global.instance.levelGame))
			Global.use.FlowGame();
	}
	
	public void Update() {

		if (Application.CanStreamedLevelBeLoaded(Global.instance.levelGame))
			textMesh.text = "Start Game";
		else
			textMesh.text = "Loading - " + Mathf.RoundToInt(Application.GetStreamProgressForLevel(Global.instance.levelGame) * 100) + "%";
	
	}
	
}
