/*
 * Queues speech about tall stacks and finished buildings for each side. Start listens on
 * Messenger's "building" channel and fetches the ConversationQueue from the same GameObject. Floor
 * additions feed per-side repeat trackers that ProcessStacking reads each frame, while finished
 * buildings enqueue at once.
 */
using UnityEngine;

[System.Serializable]
public class BuildConversationManager : MonoBehaviour {
	public RepeatTracker unionStackTracker = new RepeatTracker(2.5f);
	public RepeatTracker scabStackTracker = new RepeatTracker(2.5f);
	
	public int stackEventHeightThreshold = 3;
	
	public QueuedConversation stackUnion;
	public QueuedConversation stackScab;
	
	public QueuedConversation finishBuildingUnion;
	public QueuedConversation finishBuildingScab;
	
	private ConversationQueue queue;
	
	public void Start() {
		Messenger.use.Listen("building", this);
		
		queue = (ConversationQueue) GetComponent(typeof(ConversationQueue));
	}
	
	public void Update() {
		ProcessStacking();
	}
	
	/// <summary>
	/// A stack line is queued whenever a tracker's timer runs out, whatever its count, and then the
	/// tracker is disabled.
	/// </summary>
	public void  ProcessStacking() {
		if (!unionStackTracker.TimerUp()) {
			unionStackTracker.TickDown();
			if (unionStackTracker.TimerUp()) {
				queue.Enqueue(stackUnion.Clone());
				unionStackTracker.Disable();
			}
		}
		
		if (!scabStackTracker.TimerUp()) {
			scabStackTracker.TickDown();
			if (scabStackTracker.TimerUp()) {
				queue.Enqueue(stackScab.Clone());
				scabStackTracker.Disable();
			}
		}
	}

	/// <summary>
	/// Counts only unfinished buildings at or above stackEventHeightThreshold floors: with 3,
	/// adding the third floor counts and the second does not.
	/// </summary>
	public void _BuildingFloorAdded(MessageBuildingFloorAdded msg) {
		if (ConstructionManager.GetPositionOwner(msg.floor.transform.position) == EnumSide.Union && msg.floorCount >= stackEventHeightThreshold && !msg.floor.isFinished)
			unionStackTracker.AddCount();

		if (ConstructionManager.GetPositionOwner(msg.floor.transform.position) == EnumSide.Scab && msg.floorCount >= stackEventHeightThreshold && !msg.floor.isFinished)
			scabStackTracker.AddCount();
	}
	
	public void _BuildingFinished(MessageBuildingFinished msg) {
		if (ConstructionManager.GetPositionOwner(msg.foundation.transform.position) == EnumSide.Union)
			queue.Enqueue(finishBuildingUnion.Clone());

		if (ConstructionManager.GetPositionOwner(msg.foundation.transform.position) == EnumSide.Scab)
			queue.Enqueue(finishBuildingScab.Clone());
	}
}
