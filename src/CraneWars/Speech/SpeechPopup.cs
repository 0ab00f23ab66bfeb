/// One line of a conversation: who says it, the text, the emotion shown, and when (seconds from the conversation's start).
[System.Serializable]
public class SpeechPopup {
	public string portrait;
	public string display;
	public string emotion;
	public float delay;
}
