using UnityEngine;

public class SceneMainMenu : MonoBehaviour {

	// Main menu camera
	public Transform mainMenuCameraTransform;
	
	// Lerp speed between targets of main menu camera
	public float cameraLerpSpeed = 10f;
	
	public Transform startingCameraTarget;

	[HideInInspector]
	public Transform activeCameraTarget;
	
	// Keep static use variable to access the SceneMainMenu script
	public static SceneMainMenu use;
	
	public void Awake() {
		// Check if there's already an instance
		if (use) {
			Debug.LogWarning("SceneMainMenu already exists.");
			enabled = false;
		}
		// If not, make this the original
		else {
			use = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		activeCameraTarget = startingCameraTarget;
	}
	
	// Update is called once per frame
	void Update () {
		mainMenuCameraTransform.position =
			Vector3.Lerp(mainMenuCameraTransform.position, activeCameraTarget.position,
			cameraLerpSpeed * Time.deltaTime);
	}
}
