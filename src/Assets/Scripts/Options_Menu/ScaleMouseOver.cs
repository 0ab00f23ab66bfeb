using UnityEngine;

public class ScaleMouseOver : MonoBehaviour {
	
	public Vector3 scaleOffset = new Vector3(0.1f, 0.1f, 0.1f);
	public float scaleLerpSpeed = 10f;

	// Disable reacting to mouse over stuff
	public bool disable = false;

	// Store the initial scale
	private Vector3 initialScale;
	private Vector3 targetScale;
	
	// Use this for initialization
	void Start () {
		initialScale = transform.localScale;
		targetScale = initialScale;
	}
	
	void Update() {
		// Ignore mouse over
		if (disable)
			targetScale = initialScale;
	
		transform.localScale = Vector3.Lerp(transform.localScale, targetScale, scaleLerpSpeed * Time.deltaTime);
	
	}
	
	void OnMouseEnter() {
		targetScale = initialScale + scaleOffset;
	}
	
	void OnMouseExit() {
		targetScale = initialScale;
	}
}
