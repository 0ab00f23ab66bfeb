/*
 * Clicking this object sends the main menu camera toward cameraTarget.
 */
using UnityEngine;

public class MainMenuItem : MonoBehaviour {
	
	public Transform cameraTarget;
	
	public void OnMouseDown() {
		SceneMainMenu.use.activeCameraTarget = cameraTarget;
	}
}
