/*
 * Turns attack results and floors lost to attacks into queued speech lines for the union and scab
 * sides. Start listens on Messenger's "gameplay" and "building" channels and fetches the
 * ConversationQueue on the same GameObject, which every enqueue needs. Update drives the two
 * repeat trackers, while the handlers enqueue at once.
 */
using UnityEngine;

[System.Serializable]
public class AttackConversationManager : MonoBehaviour {
	public RepeatTracker unionAttackTracker = new RepeatTracker(5.0f);
	public RepeatTracker scabAttackTracker = new RepeatTracker(5.0f);
	public int bigAttackThreshold = 3;
	
	public float weakAttackDamageThreshold = 100;
	
	Pickupable aiThrownObject;

	public QueuedConversation attackUnion;
	public QueuedConversation attackScab;
	public QueuedConversation attackComboUnion;
	public QueuedConversation attackComboScab;
	public QueuedConversation attackWeakUnion;
	public QueuedConversation attackWeakScab;

	public QueuedConversation destroyFinishedUnion;
	public QueuedConversation destroyFinishedScab;
	public QueuedConversation destroyHookedUnion;
	public QueuedConversation destroyHookedScab;
	
	
	private ConversationQueue queue;
	
	public void Start() {
		Messenger.use.Listen("gameplay", this);
		Messenger.use.Listen("building", this);
		
		queue = (ConversationQueue) GetComponent(typeof(ConversationQueue));
	}
	
	public void Update() {
		ProcessAttacks();
	}
	
	/// <summary>
	/// Enqueues only in the one frame where TickDown makes TimerUp turn true; Disable then keeps
	/// the branch from running again.
	/// </summary>
	public void ProcessAttacks() {
		if (!unionAttackTracker.TimerUp()) {
			unionAttackTracker.TickDown();
			if (unionAttackTracker.TimerUp()) {
				if (unionAttackTracker.GetCount() >= bigAttackThreshold)
					queue.Enqueue(attackComboUnion.Clone());
				unionAttackTracker.Disable();
			}
		}
		
		if (!scabAttackTracker.TimerUp()) {
			scabAttackTracker.TickDown();
			if (scabAttackTracker.TimerUp()) {
				if (scabAttackTracker.GetCount() >= bigAttackThreshold)
					queue.Enqueue(attackComboScab.Clone());
				scabAttackTracker.Disable();
			}
		}
	}
	
	/// <summary>
	/// With thresholds 3 and 100, three buildings destroyed gives the combo line, one building and
	/// 150 damage gives the normal line, and exactly 100 damage gives the weak line, as that test
	/// is strict.
	/// </summary>
	public void _AttackFinished(MessageAttackFinished msg) {
		if (msg.side == EnumSide.Union) {
			if (msg.buildingsDestroyed >= bigAttackThreshold) {
				queue.Enqueue(attackComboUnion.Clone());
			} else if (msg.totalDamage > weakAttackDamageThreshold) {
				queue.Enqueue(attackUnion.Clone());
			} else {
				queue.Enqueue(attackWeakUnion.Clone());
			}
		}

		if (msg.side == EnumSide.Scab) {
			if (msg.buildingsDestroyed >= bigAttackThreshold) {
				queue.Enqueue(attackComboScab.Clone());
			} else if (msg.totalDamage > weakAttackDamageThreshold) {
				queue.Enqueue(attackScab.Clone());
			} else {
				queue.Enqueue(attackWeakScab.Clone());
			}
		}
		
	}
	
	public void _FloorDestroyed(MessageFloorDestroyed msg) {
		// A finished floor on a scab-owned position gets the union line, and the reverse.
		if (msg.isAttackVictim && msg.floor.isFinished) {
			if (ConstructionManager.GetPositionOwner(msg.floor.transform.position) == EnumSide.Scab)
				queue.Enqueue(destroyFinishedUnion.Clone());
			if (ConstructionManager.GetPositionOwner(msg.floor.transform.position) == EnumSide.Union)
				queue.Enqueue(destroyFinishedScab.Clone());
		}
		
		// Tested apart from the finished case, so one floor can queue two lines; the side here
		// comes from property.last.
		if (msg.isAttackVictim && msg.floor.pickup.IsConnected()) {
			if (msg.property.last == EnumSide.Scab)
				queue.Enqueue(destroyHookedUnion.Clone());
			if (msg.property.last== EnumSide.Union)
				queue.Enqueue(destroyHookedScab.Clone());
		}
	}
}
