/*
 * Listens on four message channels and turns game events into stored records and achievement
 * unlocks. Start registers with Messenger and caches the RecordKeeper. Each handler then filters
 * the message by side, adds to or saves a named record through the keeper, and compares a value
 * with a threshold before starting the matching Did coroutine on EvvivanAchievements.instance. Two
 * fields carry state across messages: the list of stacked floors, and the nothingDestroyed flag,
 * which destruction handlers clear and building completion reads.
 */
using UnityEngine;
using System.Collections;

public class RecordManager : MonoBehaviour
{
	private RecordKeeper keeper;
	/// <summary>
	/// Starts true and is only ever set to false, so one non-Scab floor loss or one Union-caused
	/// background destruction blocks the related unlock for this component's lifetime.
	/// </summary>
	private bool nothingDestroyed;
	/// <summary>
	/// Holds distinct floor objects, so the 20-piece test counts different floors rather than
	/// repeated additions to the same one.
	/// </summary>
	private ArrayList stackedPieces;//for achievements
	
	public RecordManager()
	{
		nothingDestroyed = true;
		stackedPieces = new ArrayList();
	}
	
	public void Start()
	{
		Messenger.use.Listen("building", this);
		Messenger.use.Listen("crane", this);
		Messenger.use.Listen("collision", this);
		Messenger.use.Listen("gameplay", this);
		// Every handler dereferences keeper, so a message handled before Start would fail here.
		keeper = RecordKeeper.use;
		StartCoroutine_Auto(SpecialDayAchievements());
	}
	
	public IEnumerator SpecialDayAchievements()
	{
		yield return new WaitForSeconds(120f);
		yield return null;
	}
	
	//--- Messages --- 
	public void _BuildingFloorAdded(MessageBuildingFloorAdded msg)
	{
		if(msg.property.last == EnumSide.Union)
		{
			DataRecord r = keeper.AddTo("Pieces Stacked");
			// The Contains check keeps a floor reported twice from being counted twice.
			if(!stackedPieces.Contains(msg.floor))
				stackedPieces.Add(msg.floor);
			if(stackedPieces.Count >= 20)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(171));
			if(r.GetGlobal() >= 500)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(162));
			if(msg.floor.buildingHistory.Count >= 5)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(158));
		}
		
	}
	public void _Impact(MessageImpact msg)
	{
		// A flightTime of zero or less is ignored, so only items that were actually in flight save
		// a distance.
		if(msg.property.last == EnumSide.Union && msg.flightTime > 0)
		{
			keeper.Save("Farthest Throw", msg.flightDistance);
			if(msg.flightDistance >= 60f)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(166));
		}
		
	}
	public void _BuildingFinished(MessageBuildingFinished msg)
	{
		
		if(msg.property.last == EnumSide.Union)
		{
			DataRecord r = keeper.AddTo("Buildings Completed");
			if(r.GetGlobal() >= 100)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(160));
			if(msg.floorCount >= 7)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(168));
			// Combines the record's level with the lifetime flag, so an earlier non-Scab floor
			// loss blocks this unlock even after the level reaches 3.
			if(r.GetLevel() >= 3 && nothingDestroyed)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(164));
			bool allComplete = true;
			// An empty foundation counts as incomplete, so a site with three finished buildings
			// and one empty slot fails this test.
			foreach(Foundation f in ConstructionManager.use.unionSite.foundations)
			{
				if(!f.building)
					allComplete = false;
				if(f.building && !f.building.isFinished)
					allComplete = false;
			}
			if(allComplete)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(154));
			int superbuildings = 0;
			// Counts buildings with six or more floors; floor counts of 6, 7 and 3 give 2, one
			// short of the three needed.
			foreach(Foundation f in ConstructionManager.use.unionSite.foundations)		
			{
				if(f.building && f.building.floors.Count >= 6)
					superbuildings++;
			}
			if(superbuildings >= 3)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(155));
			
			//a building was completed here
			keeper.Save("Tallest Building Completed", msg.floorCount);
		}
	}
	public void _FloorDamaged(MessageFloorDamaged msg)
	{
		//scab attacks
		if(msg.property.owner == EnumSide.Scab)
		{
			Pickupable damagedBy = msg.damagedByObject.GetComponent<Pickupable>();
			if(damagedBy && damagedBy.type == "barrel")
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(151));
		}

	}
	public void _FloorDestroyed(MessageFloorDestroyed msg)
	{
		if(msg.isAttackVictim && msg.property.owner == EnumSide.Scab)
		{
			DataRecord r = keeper.AddTo("Scab Pieces Destroyed");
			// This threshold uses a strict comparison, unlike the >= tests elsewhere in this
			// class.
			if(r.GetGlobal() > 100)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(169));
			Pickupable floorPickup = msg.floor.GetComponent<Pickupable>();
			if(floorPickup && floorPickup.hook)
			{
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(156));
			}
			Pickupable damagedBy = msg.damagedByObject.GetComponent<Pickupable>();
			if(damagedBy && damagedBy.type == "truck" && damagedBy.property.owner == EnumSide.Scab)
			{
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(170));
			}
			
			BuildingPiece damagedByPiece = msg.damagedByObject.GetComponent<BuildingPiece>();
			if(damagedByPiece)
			{
				Breakable damagedByBreakable = damagedByPiece.GetComponent<Breakable>();
				if(damagedByBreakable && damagedByBreakable.health < 50)
					EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(161));
			}
			
		}
		// Sits outside the Scab branch, so it runs for every destroyed floor, attacked or not.
		if(msg.property.owner != EnumSide.Scab)
			nothingDestroyed = false;
	}
	public void _AttackFinished(MessageAttackFinished msg)
	{
		
		if(msg.side == EnumSide.Scab)
		{
			keeper.AddTo("Scab Attacks");
			// An attack counts as ineffectual below 20 total damage: 19 counts, 20 does not.
			if(msg.totalDamage < 20)
			{
				DataRecord r = keeper.AddTo("Ineffectual Scab Attacks");
				if(r.GetGlobal() >= 20)
					EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(159));
			}
		}
		
		//fireworks time!
		if(msg.side == EnumSide.Union && msg.buildingsDestroyed >= 4)
			EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(165));
	}
	public void _HookDetached(MessageHookDetached msg)
	{
		if(msg.side != EnumSide.Union) return;
		// Slow releases return before any record is touched, so a truck released at speed 9 adds
		// to neither Trucks Thrown nor Items Thrown.
		if(msg.pickup.rigidbodyC.velocity.magnitude < 10) return;//only fast stuff counts
		if(msg.pickup.type == "truck")
		{
			DataRecord r = keeper.AddTo("Trucks Thrown");
			if(r.GetGlobal() >= 100)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(163));
		}
		
		// Every fast Union release reaches this line, trucks included, so a thrown truck adds to
		// both records.
		DataRecord itemsThrown = keeper.AddTo("Items Thrown");
		if(itemsThrown.GetLevel() >= 25)
				EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(150));
	}
	//random city buildings
	public void _BackgroundDestroyed(MessageBackgroundDestroyed msg)
	{
		// Only Union-caused destruction is recorded; other culprits leave both the record and the
		// flag unchanged.
		if(msg.culprit == EnumSide.Union)
		{
			nothingDestroyed = false;
			keeper.AddTo("City Buildings Destroyed");
		}
	}
	
	public void Main()
	{
	}
	
}
