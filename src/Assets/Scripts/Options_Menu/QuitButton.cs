/*
 * A quit button that exists only in the standalone build, where clicking closes the application.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if (!(Global.use.build == EnumBuildTarget.EvvivanStandalone))
			Destroy(gameObject);
	}
	
	public void OnMouseDown() {
		Application.Quit();
	}
}
