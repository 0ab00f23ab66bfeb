/*
 * Shows a side's speech as a bubble beside a portrait that slides on screen while a bubble is
 * live. NewSpeechPopup retires the current bubble, spawns a new one at bubbleStart with
 * word-wrapped text, and plays the emotion animation and the side's voice sound; Update then eases
 * portraitTransform between portraitStart and portraitEnd.
 */
using UnityEngine;

[System.Serializable]
public class CraneWarsPortrait : SpeechPortrait {
	public SpeechBubble speechBubblePrefab;
	
	public Transform bubbleStart;
	public Transform bubbleEnd;

	public Transform portraitStart;
	public Transform portraitEnd;
	public float portraitInterpSpeed = 3;
	public Animation portraitAnimation;
	
	public Transform portraitTransform;
	
	public int maxCharactersPerLine = 25;
	private float lastPopup = 0;
	
	private string emotion = string.Empty;
	
	private SpeechBubble  activeBubble;
	
	private float portraitInterp = 0;
	
	public override void NewSpeechPopup(SpeechPopup speechPopup) {
		// The old bubble is only flagged dead; SpeechBubble then sinks it back to bubbleStart and
		// destroys it.
		if (activeBubble) {
			activeBubble.isDead = true;
		}
		activeBubble =(SpeechBubble) Instantiate(speechBubblePrefab, bubbleStart.position, bubbleStart.rotation);
		activeBubble.textMesh.text = Helpers.Wrap(speechPopup.display, maxCharactersPerLine);
		activeBubble.parentPortrait = this;
		lastPopup = Time.time;
		SetEmotion(speechPopup.emotion);
		
		if (speechPopup.portrait == "Union")
			GameSounds.instance.UnionSpeak(speechPopup.emotion);
		if (speechPopup.portrait == "Scab")
			GameSounds.instance.ScabSpeak(speechPopup.emotion);
	}
	
	public void Start() {
		if (portraitTransform)
			portraitTransform.position = portraitStart.position;
	}

	public void Update() {
		if (!portraitTransform)
			return;
			
		// portraitInterp climbs while a live bubble exists and falls otherwise, clamped to 0..1;
		// at speed 3 a full slide takes about a third of a second.
		if (activeBubble && !activeBubble.isDead) {
			portraitInterp += portraitInterpSpeed * Time.deltaTime;
		} else {
			portraitInterp -= portraitInterpSpeed * Time.deltaTime;
		}

		portraitInterp = Mathf.Clamp01(portraitInterp);

		float newX = Mathfx.Berp(portraitStart.position.x, portraitEnd.position.x, Mathfx.Sinerp(portraitInterp));
		portraitTransform.position = portraitTransform.position.Change(x:newX);
		
		float newY = Mathfx.Berp(portraitStart.position.y, portraitEnd.position.y, Mathfx.Sinerp(portraitInterp));
		portraitTransform.position = portraitTransform.position.Change(y:newY);
		
		float newZ = Mathfx.Berp(portraitStart.position.z, portraitEnd.position.z, Mathfx.Sinerp(portraitInterp));
		portraitTransform.position = portraitTransform.position.Change(z:newZ);
	}
	
	private void SetEmotion(string emotion) {
		this.emotion = emotion;
		if (portraitAnimation != null)
			portraitAnimation.Play(emotion);
	}
	
	/// <summary>
	/// True as soon as the portrait has left its start, not only when fully out.
	/// </summary>
	public override bool IsVisible() {
		return portraitInterp > 0;
	}

}
