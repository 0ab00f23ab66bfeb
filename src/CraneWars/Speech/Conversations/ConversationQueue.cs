using UnityEngine;
using System.Collections;

/// Conversation queue is a way to put an event onto a queue to be played as
/// soon as possible. We don't want to interrupt conversations, "we'll get to your problem in a minute!".
/// Maintains queue order by priority, and removes old events from the queue when their lifespan runs out.
[System.Serializable]
public class ConversationQueue : MonoBehaviour {
	public static ConversationQueue use;
	
	public float initialIgnorePeriod = 1;
	
	private ArrayList queue = new ArrayList();
	private ArrayList remove = new ArrayList();
	
	public void Awake() {
		use = this;
	}
	
	public void Update() {
		remove.Clear();

		foreach (QueuedConversation e in queue) {
			e.lifeSpan = e.lifeSpan - Time.deltaTime;
			if (e.lifeSpan < 0) {
				remove.Add(e);
			}
		}
		
		foreach (QueuedConversation e in remove)
			queue.Remove(e);
		
		ProcessQueue();
	}
	
	public void ProcessQueue() {
		//Don't send to the speechman if someone's already (maybe) talking
		if (CraneWarsSpeechEventManager.use.ConversationIsPlaying())
			return;
			
		if (queue.Count > 0) {
			CraneWarsSpeechEventManager.use.StartConversation(((QueuedConversation) queue[0]).name);
			queue.RemoveAt(0);
		}
	}
	
	
	public void Enqueue(QueuedConversation @event) {
		if (Time.time < initialIgnorePeriod)
			return;
	
		queue.Add(@event);
		SortByPriority();
	}
	

	private void SortByPriority(bool ascend = false) {
		queue.Sort();

		if (!ascend)
			queue.Reverse();
	}
	
	public static void DoExplanation(string conversationName) {
		use.Enqueue(new QueuedConversation(conversationName, 500, 20));
	}
	
}
