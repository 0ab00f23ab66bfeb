/*
 * Animates one speech bubble: it rises from the portrait's bubbleStart to bubbleEnd with a single
 * tilt swing, is marked dead after SpeechManager's textTime or by a newer popup, then sinks back
 * and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpeechBubble : MonoBehaviour {
	public TextMesh textMesh;
	[HideInInspector]
	public bool isDead = false;
	public CraneWarsPortrait parentPortrait;
	

	public float speed = 3;
	public float rotationAmount = 10;
	
	private Transform transformC;

	public void Awake() {
		transformC = transform;
	}
	
	public IEnumerator Start () {
		yield return new WaitForSeconds(SpeechManager.use.textTime);
		isDead = true;
		yield return null;
	}
	
	private float interp = 0;
	
	public void Update () {
		if (!isDead) {
			float newY = Mathfx.Berp(parentPortrait.bubbleStart.position.y, parentPortrait.bubbleEnd.position.y, Mathfx.Sinerp(interp));
			transformC.position = transformC.position.Change(y : newY);
			
			float rot = 1;
			if (parentPortrait.portraitName == "Scab")
				rot = -1;
			// Lerp clamps its t, so the swing is sin over 0..π during the first half of the ease:
			// Sinerp 0.25 gives 10 degrees, and 0.5 and beyond give 0; scab bubbles tilt the other
			// way.
			float newRot = Mathf.Sin(Mathf.Lerp(0, Mathf.PI * rot, Mathfx.Sinerp(interp) * 2)) * rotationAmount;
			Quaternion angles = transformC.rotation;
			angles.eulerAngles = angles.eulerAngles.Change(z:newRot);
			transformC.rotation = angles;
			
			interp += speed * Time.deltaTime;
			interp = Mathf.Clamp01(interp);
		} else {
			float newY = Mathf.Lerp(transformC.position.y, parentPortrait.bubbleStart.position.y, 0.2f);

			transformC.position = transformC.position.Change(y : newY);
		}
		
		if (isDead && Vector3.Distance(transformC.position, parentPortrait.bubbleStart.position) < 0.1f)
			Destroy(gameObject);
	}
}
