/*
 * Queues speech when a side breaks its own floors, tips floors off its own buildings, or destroys
 * background scenery. Start listens on the "building" and "collision" channels and fetches the
 * ConversationQueue from the same GameObject. Floor handlers only add to per-side repeat trackers;
 * Update's ProcessClumsyBreaks and ProcessTips read those counts once each tracker's timer runs
 * out, while background hits enqueue immediately.
 */
using UnityEngine;

[System.Serializable]
public class BreakConversationManager : MonoBehaviour {
	public RepeatTracker unionClumsyBreakTracker = new RepeatTracker(2.0f);
	public RepeatTracker scabClumsyBreakTracker = new RepeatTracker(2.0f);
	public int bigClumsyBreakThreshold = 3;

	public RepeatTracker unionTipTracker = new RepeatTracker(1.0f);
	public RepeatTracker scabTipTracker = new RepeatTracker(1.0f);
	public int tipThreshold = 3;
	
	public QueuedConversation clumsyBreakUnion;
	public QueuedConversation clumsyBreakScab;
	public QueuedConversation clumsyBreakComboUnion;
	public QueuedConversation clumsyBreakComboScab;
	
	public QueuedConversation tipBuildingUnion;
	public QueuedConversation tipBuildingScab;
	
	public QueuedConversation brokeBackgroundUnion;
	public QueuedConversation brokeBackgroundScab;
	
	private ConversationQueue queue;
	
	public void Start() {
		Messenger.use.Listen("building", this);
		Messenger.use.Listen("collision", this);
		
		queue = (ConversationQueue) GetComponent(typeof(ConversationQueue));
	}
	
	public void Update() {
		ProcessClumsyBreaks();
		ProcessTips();
	}
	
	/// <summary>
	/// Unlike tips, a finished clumsy-break burst always speaks: with bigClumsyBreakThreshold 3, a
	/// count of 3 or more picks the combo line and anything less picks the single line.
	/// </summary>
	public void ProcessClumsyBreaks() {
		if (!unionClumsyBreakTracker.TimerUp()) {
			unionClumsyBreakTracker.TickDown();
			if (unionClumsyBreakTracker.TimerUp()) {
				if (unionClumsyBreakTracker.GetCount() >= bigClumsyBreakThreshold)
					queue.Enqueue(clumsyBreakComboUnion.Clone());
				else
					queue.Enqueue(clumsyBreakUnion.Clone());
				unionClumsyBreakTracker.Disable();
			}
		}
		
		if (!scabClumsyBreakTracker.TimerUp()) {
			scabClumsyBreakTracker.TickDown();
			if (scabClumsyBreakTracker.TimerUp()) {
				if (scabClumsyBreakTracker.GetCount() >= bigClumsyBreakThreshold)
					queue.Enqueue(clumsyBreakComboScab.Clone());
				else
					queue.Enqueue(clumsyBreakScab.Clone());
				scabClumsyBreakTracker.Disable();
			}
		}
	}
	
	/// <summary>
	/// A tip burst speaks only if its count reached tipThreshold; with 3, two removals when the
	/// timer runs out queue nothing and just disable the tracker.
	/// </summary>
	public void ProcessTips() {
		if (!unionTipTracker.TimerUp()) {
			unionTipTracker.TickDown();
			if (unionTipTracker.TimerUp()) {
				if (unionTipTracker.GetCount() >= tipThreshold)
					queue.Enqueue(tipBuildingUnion.Clone());
				unionTipTracker.Disable();
			}
		}
		
		if (!scabTipTracker.TimerUp()) {
			scabTipTracker.TickDown();
			if (scabTipTracker.TimerUp()) {
				if (scabTipTracker.GetCount() >= tipThreshold)
					queue.Enqueue(tipBuildingScab.Clone());
				scabTipTracker.Disable();
			}
		}
	}
	
	/// <summary>
	/// Counts a break as clumsy only when it was not an attack and the side that last held the
	/// floor also owns the position where it fell.
	/// </summary>
	public void _FloorDestroyed(MessageFloorDestroyed msg) {
		if (msg.property.last == EnumSide.Union && ConstructionManager.GetPositionOwner(msg.floor.transform.position) == EnumSide.Union && !msg.isAttackVictim)
			unionClumsyBreakTracker.AddCount();
		if (msg.property.last == EnumSide.Scab && ConstructionManager.GetPositionOwner(msg.floor.transform.position) == EnumSide.Scab && !msg.isAttackVictim)
			scabClumsyBreakTracker.AddCount();
	}
	
	/// <summary>
	/// Counts floors removed from a building when the last holder and the position owner are the
	/// same side.
	/// </summary>
	public void _BuildingFloorRemoved(MessageBuildingFloorRemoved msg) {
		if (msg.property.last == EnumSide.Union && ConstructionManager.GetPositionOwner(msg.floor.transform.position) == EnumSide.Union)
			unionTipTracker.AddCount();
		if (msg.property.last == EnumSide.Scab && ConstructionManager.GetPositionOwner(msg.floor.transform.position) == EnumSide.Scab)
			scabTipTracker.AddCount();
	}
	
	public void _BackgroundDestroyed(MessageBackgroundDestroyed msg) {
		if (msg.culprit == EnumSide.Union)
			queue.Enqueue(brokeBackgroundUnion.Clone());
		if (msg.culprit == EnumSide.Scab)
			queue.Enqueue(brokeBackgroundScab.Clone());
	}
}
