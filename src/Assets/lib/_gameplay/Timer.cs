/*
 * Counts down gameLength seconds on a TextMesh, using the component's enabled flag as the pause,
 * since Update only runs while enabled. Sandbox mode pauses it right after Start. Below ten
 * seconds the display pulses once per second, and at zero the timer stops and constructs a
 * MessageTimerFinished.
 */
#pragma warning disable 0219 // unused var
#pragma warning disable 0168

using UnityEngine;
using System;

[Serializable]
public class Timer : MonoBehaviour
{
	private TextMesh textMesh;
	private float timeRemaining = 0; //in seconds
	public float gameLength = 5*60; //in seconds



	public void Start()
	{
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));
		timeRemaining = gameLength;
		textMesh.text = Helpers.FormatTime(timeRemaining);
		Begin();
		if(Global.use.isSandbox) Pause();
	}

	public void Begin()
	{
		enabled = true;
	}

	public void Pause()
	{
		enabled = false;
	}

	public void Reset()
	{
		timeRemaining = gameLength;
	}

	public void Update()
	{
		timeRemaining -= Time.deltaTime;

		if(timeRemaining < 0) {
			timeRemaining = 0;
			Pause();

			new MessageTimerFinished();
		}
		else if(timeRemaining < 10) {
			float percentInRange = Helpers.PercentInRange(timeRemaining, 10, 1);
			float amount = percentInRange * 0.5f;
			// Pulse cycles from 0 to 1 once per second.
			float pulse = (Mathf.Sin(timeRemaining*Mathf.PI*2)+1)/2f;
			transform.localScale = Vector3.one + Vector3.one * pulse * amount;
		}

		textMesh.text = Helpers.FormatTime(timeRemaining);
	}



	public void Main() {
	}

}
