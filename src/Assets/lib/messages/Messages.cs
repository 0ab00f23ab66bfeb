/*
 * Message classes for the Messenger: each constructor fills its fields and then sends itself on a
 * fixed channel, so creating one delivers it at once to each listener's matching method,
 * MessageNewGame to _NewGame and so on. Fields are captured at construction, so handlers see
 * values as of the event.
 */
using UnityEngine;

// Every message sends itself on its channel when constructed (see Messenger).
public class Message
{
	/// <summary>
	/// Handlers run synchronously before the constructor returns, so Send has to stay the last
	/// statement of each constructor or handlers would see unset fields.
	/// </summary>
	protected void Send(string channel)
	{
		// Messenger.use is a static instance, so sending works at any time, but a channel with no
		// listeners drops the message.
		Messenger.use.Send(channel, this);
	}
}

// channel "game"

public class MessageNewGame : Message
{
	public MessageNewGame() { Send("game"); }
}

public class MessageNewLevel : Message
{
	public MessageNewLevel() { Send("game"); }
}

// channel "gameplay"

public class MessageTimerFinished : Message
{
	/// <summary>
	/// Also raised by Global when ESC is pressed during a sandbox game.
	/// </summary>
	public MessageTimerFinished() { Send("gameplay"); }
}

public class MessageAttackFinished : Message
{
	public EnumSide side;
	public float totalDamage;
	public int buildingsDestroyed;

	/// <summary>
	/// Side, total damage and buildings destroyed come from the sender; nothing is computed here.
	/// </summary>
	public MessageAttackFinished(EnumSide side, float totalDamage, int buildingsDestroyed)
	{
		this.side = side;
		this.totalDamage = totalDamage;
		this.buildingsDestroyed = buildingsDestroyed;
		Send("gameplay");
	}
}

// channel "collision"

public class MessageImpact : Message
{
	public Pickupable pickupable;
	public Property property;
	public float magnitude;
	public float flightTime; // since the pickup left the hook, 0 unless it was flying
	public float flightDistance;
	public float percent; // magnitude through 2..10 as 0..1

	public MessageImpact(Pickupable pickupable, Collider collider, float magnitude)
	{
		this.pickupable = pickupable;
		property = pickupable.property;
		this.magnitude = magnitude;
		// Flight values are read only while the pickup is flying; otherwise both stay 0.
		if (pickupable.isFlying)
		{
			flightTime = Time.time - pickupable.flightStartTime;
			flightDistance = Vector3.Distance(pickupable.flightStartPosition, pickupable.transformC.position);
		}
		// For example magnitude 6 gives (6-2)/8 = 0.5; below 2 clamps to 0 and above 10 to 1.
		percent = Mathf.Clamp01((magnitude - 2) / 8);
		Send("collision");
	}
}

public class MessageBackgroundDestroyed : Message
{
	public BackgroundBuilding backgroundBuilding;
	public Collision collision;
	public EnumSide culprit;

	public MessageBackgroundDestroyed(BackgroundBuilding backgroundBuilding, Collision collision, EnumSide culprit)
	{
		this.backgroundBuilding = backgroundBuilding;
		this.collision = collision;
		this.culprit = culprit;
		Send("collision");
	}
}

// channel "building"

public class MessageBuildingStarted : Message
{
	public Building building;
	public Foundation foundation;
	public Property property;

	public MessageBuildingStarted(Building building)
	{
		this.building = building;
		foundation = building.foundation;
		// The property comes from the ground floor, not from any particular floor.
		property = building.groundFloor.property;
		Send("building");
	}
}

public class MessageBuildingFinished : Message
{
	public Building building;
	public Foundation foundation;
	public int floorCount;
	public Property property;

	public MessageBuildingFinished(Building building)
	{
		this.building = building;
		foundation = building.foundation;
		// The floor count is the size of the building's floor list at the moment of sending.
		floorCount = building.floors.Count;
		property = building.groundFloor.property;
		Send("building");
	}
}

public class MessageBuildingFloorAdded : Message
{
	public Building building;
	public BuildingPiece floor;
	public int floorCount;
	public Property property;

	public MessageBuildingFloorAdded(Building building, BuildingPiece floor)
	{
		this.building = building;
		this.floor = floor;
		floorCount = building.floors.Count;
		// Here the property comes from the added floor rather than from the ground floor.
		property = floor.property;
		Send("building");
	}
}

public class MessageBuildingFloorRemoved : Message
{
	public Building building;
	public BuildingPiece floor;
	public Property property;

	public MessageBuildingFloorRemoved(Building building, BuildingPiece floor)
	{
		this.building = building;
		this.floor = floor;
		property = floor.property;
		Send("building");
	}
}

public class MessageFloorDamaged : Message
{
	public BuildingPiece floor;
	public GameObject damagedByObject;
	public float damage;
	public Property property;

	public MessageFloorDamaged(BuildingPiece floor, Collider collider, float damage)
	{
		this.floor = floor;
		// Only the collider's GameObject is kept, not the collider itself.
		damagedByObject = collider.gameObject;
		this.damage = damage;
		property = floor.property;
		Send("building");
	}
}

public class MessageFloorDestroyed : Message
{
	public BuildingPiece floor;
	public GameObject damagedByObject;
	public float damage;
	public Property property;
	public bool isAttackVictim; // an attack of the other side is running

	public MessageFloorDestroyed(BuildingPiece floor, Collider collider, float damage)
	{
		this.floor = floor;
		damagedByObject = collider.gameObject;
		this.damage = damage;
		property = floor.property;
		// True when any active attack track belongs to a side other than this floor's owner; with
		// no active tracks it stays false.
		foreach (AttackTrack track in AttackTrack.activeTrackers)
			if (track.side != property.owner)
				isAttackVictim = true;
		Send("building");
	}
}

public class MessageFloorStartedBurning : Message
{
	public BuildingPiece floor;

	public MessageFloorStartedBurning(BuildingPiece floor)
	{
		this.floor = floor;
		Send("building");
	}
}

public class MessageFloorStartedSmoking : Message
{
	public BuildingPiece floor;

	public MessageFloorStartedSmoking(BuildingPiece floor)
	{
		this.floor = floor;
		Send("building");
	}
}

// channel "crane"

public class MessageHookAttached : Message
{
	public CraneHook hook;
	public Pickupable pickup;
	public EnumSide side;
	public Property property;

	public MessageHookAttached(CraneHook hook, Pickupable pickup)
	{
		this.hook = hook;
		this.pickup = pickup;
		// The side is that of the crane owning the hook, and the property is the pickup's.
		side = hook.crane.side;
		property = pickup.property;
		Send("crane");
	}
}

public class MessageHookDetached : Message
{
	public CraneHook hook;
	public Pickupable pickup;
	public bool broke;
	public EnumSide side;
	public Property property;

	public MessageHookDetached(CraneHook hook, Pickupable pickup, bool broke)
	{
		this.hook = hook;
		this.pickup = pickup;
		this.broke = broke;
		side = hook.crane.side;
		property = pickup.property;
		Send("crane");
	}
}

// channel "cpuplayer"

public class MessageAIBeganThrow : Message
{
	public AITowerCrane ai;

	/// <summary>
	/// Sent on its own cpuplayer channel, so only components listening there hear of AI throws.
	/// </summary>
	public MessageAIBeganThrow(AITowerCrane ai)
	{
		this.ai = ai;
		Send("cpuplayer");
	}
}

// channel "camera"

public class MessageCameraActionEventStarted : Message
{
	/// <summary>
	/// Camera action start and end carry no data; camera listeners learn only that they happened.
	/// </summary>
	public MessageCameraActionEventStarted() { Send("camera"); }
}

public class MessageCameraActionEventEnded : Message
{
	public MessageCameraActionEventEnded() { Send("camera"); }
}

// channel "highlights"

public class MessageHighlightStateChanged : Message
{
	public HighlightState oldState;
	public HighlightState newState;

	public MessageHighlightStateChanged(HighlightState oldState, HighlightState newState)
	{
		this.oldState = oldState;
		this.newState = newState;
		Send("highlights");
	}
}

// channel "quality"

public class MessageQualityUpdated : Message
{
	public MessageQualityUpdated() { Send("quality"); }
}
