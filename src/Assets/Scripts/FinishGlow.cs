/*
 * Fades the _TintColor alpha from 0 up to 0.25 and back down, then destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FinishGlow : MonoBehaviour {
	
	public Renderer targetRenderer;

	public IEnumerator Start () {

		Color color = targetRenderer.material.GetColor("_TintColor");

		float defaultLightTimer = 0;

		while (defaultLightTimer < 1) {

			color.a = defaultLightTimer;
            color.a *= 0.25f; //brightness mod
			targetRenderer.material.SetColor("_TintColor", color);

			yield return null;
			// Dividing by 1.2 makes each fade last about 1.2 seconds. The timer advances after the
			// yield, so each loop's first frame shows its starting alpha.
			defaultLightTimer += Time.deltaTime / 1.2f;
		}

		defaultLightTimer = 0;
		
		while (defaultLightTimer < 1) {
			
			color.a = 1 - defaultLightTimer;
            color.a *= 0.25f; //brightness mod
			targetRenderer.material.SetColor("_TintColor", color);
			
			yield return null;
			defaultLightTimer += Time.deltaTime / 1.2f;
		}

		Destroy(gameObject);
	}
}
