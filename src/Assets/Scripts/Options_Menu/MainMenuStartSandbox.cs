using UnityEngine;

public class MainMenuStartSandbox : MonoBehaviour {

	TextMesh textMesh;
	
	// Use this for initialization
	void Start () {
		
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));
		
		if (!Evvivan.use.profile.subscriber && 
		Global.use.build != EnumBuildTarget.EvvivanStandalone && 
		!Evvivan.use.profile.purchased)
		
		// Destroy all if not subscribed, not playing in a standalone and has not purchased
		Destroy(gameObject);
	
	}
	
	public void OnMouseDown() {
		if (Application.CanStreamedLevelBeLoaded(Global.instance.levelGame))
			Global.use.StartCoroutine(Global.use.FlowSandbox());
	}
	
	public void Update() {

		if (Application.CanStreamedLevelBeLoaded(Global.instance.levelGame))
			textMesh.text = "Play Sandbox";
		else
			textMesh.text = "Loading - " + Mathf.RoundToInt(Application.GetStreamProgressForLevel(Global.instance.levelGame) * 100) + "%";
	
	}
	
}
