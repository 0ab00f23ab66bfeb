/*
 * Loads named conversations from the inspector array and from a tab-separated text asset, then
 * plays one on request by passing its popups to SpeechManager one at a time. Awake parses the file
 * and groups every conversation by name, so repeated names become alternatives that
 * GetConversation picks between at random. StartConversation fills speechQueue and schedules one
 * SendNextSpeechPopup per popup, and each of those calls takes the front entry.
 * ConversationIsPlaying reads the same queue to tell callers whether speech is still pending.
 */
using UnityEngine;
using System.Collections;

using System.Globalization;

[System.Serializable]
[RequireComponent(typeof(SpeechManager))]
public class CraneWarsSpeechEventManager : MonoBehaviour {
	public bool debug = true;
	public Conversation[] conversations;
	
	public TextAsset conversationFile;
	private ArrayList allConversations;
	private Hashtable conversationsLookup = new Hashtable();
	private ArrayList speechQueue = new ArrayList();
	
	public static CraneWarsSpeechEventManager use;
	
	public void Awake() {
		// A second instance disables itself and skips parsing, so the first one stays reachable
		// through use.
		if (use) {
			Debug.LogWarning("Already instance of singleton", this);
			this.enabled = false;
			return;
		}
		
		use = this;
		
		allConversations = new ArrayList(conversations);
		
		if (conversationFile) {
			Conversation curConversation = null;
			string[] lines = conversationFile.text.Split('\n');
			int lineNumber = 0;
			
			foreach (string lineString in lines) {
				lineNumber += 1;
				string line = lineString.Trim();

				if (line == "")
					continue;

				if (line.IndexOf("#") == 0) {
					//Comment
					continue;
				}

				// A line without tabs names a new conversation. A dialogue line needs exactly four
				// tab-separated fields: portrait, text, emotion and delay.
				string[] substrings = line.Split('\t');
				if (substrings.Length == 1) {
					//Conversation name line
					//Create conversation
							
					if (curConversation != null)
						allConversations.Add(curConversation);
					
					// The conversation being built is added to allConversations only when the next
					// name line arrives, or after the loop for the last one.
					curConversation = new Conversation();
					curConversation.name = substrings[0];
				} else {
					//Dialog
					if (curConversation == null) {
						Debug.LogError("No conversation for dialogue at line "+lineNumber);
						continue;
					}
					
					if (substrings.Length != 4) {
						Debug.LogError("Invalid number of parameters("+substrings.Length+") on line "+lineNumber);
						continue;
					}
					
					SpeechPopup popup = new SpeechPopup();
					popup.portrait = substrings[0];
					popup.display = substrings[1];
					// An @ in the text becomes a line break in the shown popup.
					popup.display = popup.display.Replace('@', '\n');
					popup.emotion = substrings[2];
					
					
					// Invariant culture keeps a value like 1.5 readable whatever the machine's
					// locale.
					popup.delay = float.Parse(substrings[3], CultureInfo.InvariantCulture.NumberFormat);
					
					// Dialogue grows by one slot per line by copying into a new array, so popups
					// keep file order.
					SpeechPopup[] outpopups;
					if (curConversation.dialogue != null)
						outpopups = new SpeechPopup[curConversation.dialogue.Length+1];
					else
						outpopups = new SpeechPopup[1];
					
					if (curConversation.dialogue != null)
						curConversation.dialogue.CopyTo(outpopups, 0);
					outpopups[outpopups.Length - 1] = popup;
					curConversation.dialogue = outpopups;
				}
			}
			if (curConversation != null) {
				allConversations.Add(curConversation);
			}
		}
		
		// Names may repeat, and each name maps to a list of all conversations that carry it.
		foreach (Conversation c in allConversations) {
			if (!conversationsLookup.ContainsKey(c.name))
				conversationsLookup[c.name] = new ArrayList();
			
			((ArrayList) conversationsLookup[c.name]).Add(c);
		}
		
	}
	
	public void Start() {
		Messenger.instance.Listen("buildings", this);
		
		// A placeholder popup is queued and sent at once. SendNextSpeechPopup drops it without
		// output, which leaves the queue empty.
		SpeechPopup popup = new SpeechPopup();
		popup.portrait = "Dummy";
		speechQueue.Add(popup);
		
		SendNextSpeechPopup();
	}
	
	
	public void StartConversation(string conversationName) {
		Conversation conversation = GetConversation(conversationName);
		if (conversation == null) {
			Debug.LogWarning("Conversation not found: "+conversationName);
			return;
		}
		
		speechQueue.Clear();
		
		speechQueue.AddRange(conversation.dialogue);
		
		// Pending sends from an earlier conversation are cancelled so they do not pull entries
		// from the new queue.
		CancelInvoke("SendNextSpeechPopup");
		
		// Each delay counts from this call, not from the previous popup, and each invocation sends
		// whatever is at the queue front. Delays of 0, 2 and 5 send popups at 0, 2 and 5 seconds.
		foreach (SpeechPopup popup in conversation.dialogue) {
			Invoke("SendNextSpeechPopup", popup.delay);
		}
	}
	
	private Conversation GetConversation(string conversationName) {
		if (conversationsLookup[conversationName] == null) {
			Debug.LogError("Unknown conversation: "+conversationName); 
			return null;
		}
			
		ArrayList options = (ArrayList) conversationsLookup[conversationName];
		if (options.Count == 0) {
			Debug.Log("No events for: "+conversationName);
			return null;
		}

		// Unity's integer Random.Range excludes the upper bound, so with two variants the index is
		// 0 or 1.
		return (Conversation) options[Random.Range(0, options.Count)];
	}
	
	private void SendNextSpeechPopup() {
		SpeechPopup toSend = (SpeechPopup) speechQueue[0];
		speechQueue.RemoveAt(0);
		
		//do not care, no output
		if (toSend.portrait == "Dummy") {
			return;
		}

		SpeechManager.use.NewSpeechPopup(toSend);
	}
	
	
	public bool ConversationIsPlaying() {
		// After the last popup is sent the queue is empty, so a portrait that is still visible
		// keeps this true.
		bool isPlaying = speechQueue.Count > 0;
		if (!isPlaying) {
			isPlaying = SpeechManager.use.PortraitIsVisible();
		}
		return isPlaying;
	}
	

	
	public void OnGUI() {
		// Buttons appear only when both this component's flag and the global debug flag are set.
		// There is one button per conversation name, in sorted order.
		if (!debug || !Global.use.debug)
			return;
		
		foreach (string s in Helpers.GetSortedHashtableKeys(conversationsLookup)) {
			if (GUILayout.Button(s)) {
				StartConversation(s);
			}
		}
		
	}
}
