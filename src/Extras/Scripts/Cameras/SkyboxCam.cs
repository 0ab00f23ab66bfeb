/*
 * Copies the main camera's field of view onto this camera every frame.
 */
using UnityEngine;

[System.Serializable]
public class SkyboxCam : MonoBehaviour {
	public void LateUpdate() {
		camera.fieldOfView = Camera.main.camera.fieldOfView;
	}
}
