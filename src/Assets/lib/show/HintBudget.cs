/*
 * Shows a budget explanation panel that fades in over half a second. After eight seconds or on any
 * left click, it fades out over one second and destroys its GameObject. The fade value drives GUI
 * alpha in OnGUI, and isDone makes FadeOut run only once and stops FadeIn.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Gameplay/Hint Popups/Hint Budget")]
[Serializable]
public class HintBudget : MonoBehaviour
{
	public GUISkin skin;
	public Rect rect;

	private bool isDone = false;
	private float fade = 0;

	public IEnumerator Start()
	{
		StartCoroutine(FadeIn());
		yield return new WaitForSeconds(8);
		StartCoroutine(FadeOut());
	}

	public void OnGUI()
	{
		GUI.skin = skin;
		Color c = GUI.color;
		// Only alpha changes; the color's RGB stays as the skin set it.
		c.a = fade;
		GUI.color = c;
		GUILayout.BeginArea(rect, "Your Budget", "window");
		GUILayout.Label("The Union spends a lot of money.");
		GUILayout.Label("Using the crane is expensive.  Destroying property is expensive.  NOT using the crane is expensive.");
		GUILayout.Label("When your budget is $0 the game is over.");
		GUILayout.EndArea();
	}

	public void Update()
	{
		if(Input.GetMouseButtonDown(0)) StartCoroutine(FadeOut());
	}

	public IEnumerator FadeIn()
	{
		while(fade < 1) {
			if(isDone) yield break;
			fade += Time.deltaTime/0.5f;
			yield return 0;
		}
		fade = 1;
	}

	public IEnumerator FadeOut()
	{
		if(isDone) yield break;
		isDone = true;
		while(fade > 0) {
			fade -= Time.deltaTime;
			yield return 0;
		}
		fade = 0;
		Destroy(gameObject);
	}

	public void Main() {
	}
}
