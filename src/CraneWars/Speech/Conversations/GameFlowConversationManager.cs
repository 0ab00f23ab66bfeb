/*
 * Queues one-time speech the first time any building is started, finished or attacked, for
 * whichever side it belongs to. Start listens on the "building" and "gameplay" channels and
 * fetches the ConversationQueue from the same GameObject. Each event kind has one flag shared by
 * both sides, so only the side that acts first gets its line.
 */
using UnityEngine;

[System.Serializable]
public class GameFlowConversationManager : MonoBehaviour {
	public QueuedConversation firstStackUnion;
	public QueuedConversation firstStackScab;
	
	public QueuedConversation firstFinishUnion;
	public QueuedConversation firstFinishScab;
	
	public QueuedConversation firstAttackUnion;
	public QueuedConversation firstAttackScab;
	
	/// <summary>
	/// Cleared only when a line is actually queued; an event matched to neither side leaves the
	/// flag set for the next one.
	/// </summary>
	private bool firstStack = true;
	
	private bool firstFinish = true;
	
	private bool firstAttack = true;
	
	private ConversationQueue queue;
	
	public void Start() {
		Messenger.use.Listen("building", this);
		Messenger.use.Listen("gameplay", this);
		
		queue = (ConversationQueue) GetComponent(typeof(ConversationQueue));
	}
	
	public void Update() {
		
	}

	public void _BuildingStarted(MessageBuildingStarted msg) {		
		if (!firstStack)
			return;
		
		if (ConstructionManager.GetPositionOwner(msg.foundation.transform.position) == EnumSide.Union) {
			queue.Enqueue(firstStackUnion.Clone());
			firstStack = false;
		}
		
		if (ConstructionManager.GetPositionOwner(msg.foundation.transform.position) == EnumSide.Scab) {
			queue.Enqueue(firstStackScab.Clone());
			firstStack = false;
		}
	}
	
	public void _BuildingFinished(MessageBuildingFinished msg) {
		if (!firstFinish)
			return;
		
		if (ConstructionManager.GetPositionOwner(msg.foundation.transform.position) == EnumSide.Union) {
			queue.Enqueue(firstFinishUnion.Clone());
			firstFinish = false;
		}
		
		if (ConstructionManager.GetPositionOwner(msg.foundation.transform.position) == EnumSide.Scab) {
			queue.Enqueue(firstFinishScab.Clone());
			firstFinish = false;
		}
	}

	/// <summary>
	/// Uses msg.side, not the position owner, to choose the line.
	/// </summary>
	public void _AttackFinished(MessageAttackFinished msg) {
		if (!firstAttack)
			return;
		
		if (msg.side == EnumSide.Union) {
			queue.Enqueue(firstAttackUnion.Clone());
			firstAttack = false;
		}
		
		if (msg.side == EnumSide.Scab) {
			queue.Enqueue(firstAttackScab.Clone());
			firstAttack = false;
		}
	}
	
}
