/// A named conversation: its lines in order.
[System.Serializable]
public class Conversation {
	public string name;
	/// <summary>
	/// Starts empty rather than null.
	/// </summary>
	public SpeechPopup[] dialogue = new SpeechPopup[0];
}
