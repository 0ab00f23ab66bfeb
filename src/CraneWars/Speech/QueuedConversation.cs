using System;

/// A conversation waiting in the ConversationQueue: higher priority plays first, dropped when its life span runs out.
[Serializable]
public class QueuedConversation : IComparable {
	public string name;
	public int priority;
	public float lifeSpan;
	
	public QueuedConversation() {
	}
	
	public QueuedConversation(string name, int priority, float lifeSpan) {
		this.name = name;
		this.priority = priority;
		this.lifeSpan = lifeSpan;
	}
	
	public QueuedConversation Clone() {
		return new QueuedConversation(name, priority, lifeSpan);
	}
	
	/// Ascending by priority (the queue sorts, then reverses).
	public int CompareTo(object obj) {
		return priority.CompareTo(((QueuedConversation) obj).priority);
	}
}
