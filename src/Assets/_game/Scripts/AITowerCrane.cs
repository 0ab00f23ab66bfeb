using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//////////////////////////////
//---  AI Tower Crane.cs  ---//
//////////////////////////////

[System.Serializable] public class AITowerCrane : MonoBehaviour
{
	/// <summary>
	/// Used as the radius of the scan sphere around the crane.
	/// </summary>
	public float rangeOfInfluence; //If things are outside of this range, the crane is passive

	//Positions the crane will hover above objects it is stacking or picking up
	public float heightPickup = 5;
	public float heightStack = 7;

	//Radius around the hook guide that is checked for buildings to lift the hook over
	public float buildingAvoidanceRadius = 20;

	//Percent chance the crane will attack the enemy site instead of build
	public float chanceOfAttack = 0.2f;
	//Percent chance the crane will build when it finishes a throw instead of attack (unavoidable attacks notwithstanding)
	//Ex. if you have two cranes, the first one has throws some buildings and neither fall over/the other player attacks, there 
	//is a 75% chance that the second crane will build and the first will attack. The first crane will then by default build again,
	//but the second will attack.
	public float chanceOfBuildCombo = 0.75f;

	//The truce is a set amount of time at the beginning of each round when the cranes cannot attack. This 
	//prevents an unfun rush of attacking and allows the player time to load in, claim pickmen, etc.
	//This unfortunately applies to pickmen too, so you might see the AI crane not do anything for a little while.
	public float truceTime = 45;
	
	//Set by _AttackFinished to have the crane attack immediately after a successful union crane raid 
	bool forceAttack = false;
	
	/// <summary>
	/// This is compared with the squared speed, so 1.5 means a speed of about 1.22.
	/// </summary>
	public float calmSpeedSquared = 1.5f; //How slow the hook needs to be moving for the crane to determine it is "done" with the action (once target is reached)
	public float calmDistance = 1.5f; //How close the hook needs to be to the target for the crane to determine it is "done" with the action (once target is reached)
	public float maxTimeWaitForAction = 5;

	//The amount of force to throw extra to the sides of the hook for a throw
	//Since the crane is not very precise, this is a way to ensure that it always has a decent shot at hitting the enemy tower
	public float throwHelperForce = 0;
	
	//Crane waits for the hook to swing past the target before beginning the throw.
	//This is the dot product from where it started.
	public float throwReleaseThreshold = 10;
	//Random part of the previous threshold.
	public float throwReleaseRandomOffset = 4;
	
	//Crane also waits for the hook to begin swinging again (ending target), before determining the throw is complete.
	public float throwDropThreshold = 1;
	public float throwMinimumCarryTime = 1; //Time minimum that must happen before the swing direction check, to ensure something is meaningfully connected
	
	public Transform locatorThrowStart;

	//The target position for attacks is randomly moved by these random amounts
	public Vector3 attackTargetRandomMultiplier = new Vector3(1,1,10);
	//The target position for attacks is permanently moved by these random amounts
	public Vector3 attackTargetOffset = new Vector3(10,0,-20);
	
	//Objects within rangeOfInfluence
	ArrayList nearbyBuildable = new ArrayList();
	ArrayList nearbyPickups = new ArrayList();
	ArrayList nearbyPickupsNoBuildings = new ArrayList();
	
	//Target the crane is aiming for (before height modifiers)
	Vector3 target = Vector3.zero;
	Vector3 targetOriginal = Vector3.zero;

	bool avoidBuildings = false; //Enable if any of the target methods have height shifting >0 or hook shift >0
	
	//Hook variables -
	Pickupable targetPickup;
	BuildCatcher lastCatcher = null;
	Vector3 lastHookVelocity;
	Vector3 hookAccel;
	Vector3 throwDirection;
	
	//How much time the cranes have been performing their actions
	float timeInOperation = 0;
	
	[HideInInspector] public Crane crane;
	
	float originalYawSpeed;
	float originalYawAcceleration;
	
	//Crane AI built in methods to avoid multiple finds every frame
	CraneHookAI hookAI;
	public CraneHookGuide hookGuide;
	
	SiteHandler mySite;
	SiteHandler enemySite;
	Transform transformC;

	//Before doing things
	public IEnumerator Start()
	{		
		crane = (Crane)GetComponent(typeof(Crane));	
		hookAI = (CraneHookAI)crane.hook.GetComponent(typeof(CraneHookAI));
		transformC = transform;
		
		mySite = ConstructionManager.use.scabSite;
		enemySite = ConstructionManager.use.unionSite;
		
		originalYawSpeed = crane.yawMaxSpeed;
		originalYawAcceleration = crane.yawMaxAcceleration;
		
		Messenger.instance.Listen("gameplay", this);
			
		while(Gameplay.use.isIntro)
			yield return null;
		
		StartCoroutine( MainLoop() );
	}
	
	//Runs loop update to find objects and goes to build or attack
	public IEnumerator MainLoop()
	{	
		while(true)
		{
			yield return StartCoroutine( UpdateNearby() );
			
			// forceAttack skips both the dice roll and the truce. timeInOperation only grows after
			// the intro, because FixedUpdate returns early while it runs.
			if( forceAttack || (chanceOfAttack > Random.Range(0f,1f) && timeInOperation > truceTime) ) //If *isn't* peacetime
				yield return StartCoroutine( Attack() );
			else
				yield return StartCoroutine( Build() );
			
			yield return new WaitForSeconds(0.25f);
		}
	}	
	
	public void _AttackFinished(MessageAttackFinished msg)
	{		
		//Attack if the enemy successfully combos buildings
		if(msg.side == EnumSide.Union)
			if(msg.buildingsDestroyed >= 2)
				forceAttack = true;
	}
	
	#region States
	//AI Methods
	
	//Loop of Pickup Target, Throw at Enemy
	public IEnumerator Attack()
	{		
		//Used to prevent the possibility of doing two combos at once
		//Set as part of _AttackFinished
		forceAttack = false;
		
		Pickupable pickup = GetRandomPickup();
		if(!pickup)
			yield break;
		yield return StartCoroutine( Pickup(pickup) );
		
		SetSpeed(1);
		SetTarget(locatorThrowStart.position, true); 
		
		// A fixed wait rather than a calm check, so the hook may still be swinging when the throw
		// aiming starts.
		yield return new WaitForSeconds(4);
		
		new MessageAIBeganThrow(this);
		yield return StartCoroutine( ThrowAtEnemy() );
		
		yield return new WaitForSeconds (5);
	}
	
	public IEnumerator ThrowAtEnemy()
	{	
		Vector3 randomTargetShift = Random.insideUnitSphere;
		randomTargetShift.Scale(attackTargetRandomMultiplier);
		
		Vector3 finalAttackTarget = enemySite.transform.position + attackTargetOffset;
		finalAttackTarget += randomTargetShift;
		// The height is set relative to the pulley, so the target always sits 5 units under it,
		// whatever the enemy site's height.
		finalAttackTarget.y = crane.pulley.position.y - 5; //To ensure the AI swings it properly
		SetTarget(finalAttackTarget, true);
		
		yield return StartCoroutine( WaitForThrowReady() ); 
		
		//Drop the thing
		crane.hook.Detach(false);
	}
	
	//Loop of Pickup Target, Stack it
	public IEnumerator Build()
	{	
		if(nearbyBuildable.Count > 0)
		{
			BuildingPiece bpTest = (BuildingPiece)(nearbyBuildable[Random.Range(0, nearbyBuildable.Count)]);
			if(!bpTest) yield break; //Destroyed since the nearby scan
			Pickupable pickupTest = (Pickupable)bpTest.GetComponent(typeof(Pickupable));
		
			yield return StartCoroutine( Pickup(pickupTest) );

			if(pickupTest)
			{
				//Determine if we're going to throw at the enemy
				BuildCatcher nextCatcher = null;
				
				//First of all, if the last thing we threw is buildable and not complete
				//AND there aren't already too many floors here
				//AND it rolls the dice
				//Then make it the next target
				if(lastCatcher && lastCatcher.isActive && chanceOfBuildCombo > Random.Range(0f, 1f) )
				{
					nextCatcher = lastCatcher;
					
					// More than 3 floors rules a catcher out. GetRandomCatcher applies the same
					// limit.
					if(nextCatcher.foundation.building && nextCatcher.foundation.building.floors.Count > 3)
						nextCatcher = null; //Just don't build so high
				}
								
				//If we couldn't use the last catcher, find a random one
				if(!nextCatcher)
					nextCatcher = GetRandomCatcher();
				
				//If we're targeting a piece with more of itself above it, ALWAYS use that catcher again
				if(bpTest.isFinished)
				{	
					// A finished piece overrides the combo and random choices, as long as the
					// tallest building's catcher is active.
					Building building = mySite.GetTallestBuilding(false);
					if(building)
					{
						BuildCatcher catcher = building.foundation.catcher;
						if(catcher.isActive)
							nextCatcher = catcher;
					}
						
				}
				
				if(nextCatcher)
					yield return StartCoroutine( StackOn(nextCatcher) );
				else
					yield return StartCoroutine( ThrowAtEnemy() ); //Otherwise throw at enemy
			}
				
		}
	}

	//Movement of the hook to a pickupable object
	public IEnumerator Pickup(Pickupable pickup)
	{
		SetSpeed(0.6f);
		// Kept in a field so FixedUpdate does not lift the hook to avoid the piece it is heading
		// for.
		targetPickup = pickup; //Set the target globally so we can avoid it
		
		Vector3 floatingTarget = pickup.transformC.position + new Vector3(0,heightPickup,0);
		SetTarget(floatingTarget, true);
			
		yield return StartCoroutine( WaitForCalmHook() );
		
		//Move the hook down to the pickup
		
		if(pickup)
		{
			hookAI.canConnect = true;
			// Avoidance is turned off so the target can drop to the piece instead of being raised
			// over it.
			SetTarget(pickup.transformC.position, false);
			yield return StartCoroutine( WaitForHookConnect() );
		}
		else
		{
			yield break;
		}
		
		//Raise the hook back up		
		
		hookAI.canConnect = false;
		SetTarget(floatingTarget, true);
		yield return new WaitForSeconds(0.5f);
	}
	
	//Movement of the hook to stack it on top of another building
	public IEnumerator StackOn(BuildCatcher catcher)
	{	
		SetSpeed(0.4f);
		
		Vector3 floatingTarget = catcher.transform.position + new Vector3(0,heightStack,0);
		SetTarget(floatingTarget, true);
		yield return StartCoroutine( WaitForCalmHook() );
		
		// The same point is set again without avoidance, so nearby buildings no longer hold the
		// hook above the catcher while it settles.
		SetTarget(floatingTarget, false);
		yield return StartCoroutine( WaitForCalmHook() );
		
		yield return new WaitForSeconds( Random.Range(2f, 3f));
		
		//See if we need to shift it to account for off balance pickups - physics is not worth the effort at this point
		
		Vector3 posShiftForOffBalance = Vector3.zero;
		if(crane.hook.pickup)
		{
			// The shift goes opposite to where the load hangs, flattened to horizontal. A load
			// hanging 1 unit east of the target moves the target 1 unit west.
			posShiftForOffBalance = floatingTarget - crane.hook.pickup.transformC.position;
			posShiftForOffBalance.y = 0;
		}
		
		//Try to achieve floatingTarget + posShift
		SetTarget(floatingTarget + posShiftForOffBalance, false);
		yield return new WaitForSeconds( Random.Range(0.75f, 1.5f));
		
		//Drop the thing
		crane.hook.Detach(false);
		// Remembered so the next Build can stack on the same catcher.
		lastCatcher = catcher;
				
		yield return new WaitForSeconds(1);
	}

	#endregion
		
	//Toggles the crane's rotation speed to create a faster or slower target
	//0.4 is a solid speed for all action except throws
	void SetSpeed(float percent)
	{
		// Scaled from the values captured in Start, so repeated calls set an absolute fraction
		// instead of compounding.
		crane.yawMaxSpeed = originalYawSpeed * percent;
		crane.yawMaxAcceleration = originalYawAcceleration * percent;
	}
	
	//Waits until the hook is close to the target and has slowed down
	IEnumerator WaitForCalmHook()
	{
		float timeElapsed = 0;
		while(true)
		{	
			//Also break out the coroutine if it takes too long
			bool speedCalm = crane.hook.rigidbodyC.velocity.sqrMagnitude < calmSpeedSquared;
			bool distCalm = Vector3.Distance(crane.hook.transformC.position, target) < calmDistance;
			
			timeElapsed += Time.deltaTime;
			// The timeout is checked before the calm test, so the wait ends after
			// maxTimeWaitForAction even if the hook never settles.
			if(timeElapsed > maxTimeWaitForAction) break;

			if(speedCalm && distCalm) break;
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	//Waits to detect when a hook connects to something, rips it off the ground etc.
	IEnumerator WaitForHookConnect()
	{
		float timeElapsed = 0;
		while(true)
		{
			// Any attached pickup ends the wait, not only the one requested.
			if(crane.hook.pickup) break;
			
			timeElapsed += Time.deltaTime;
			if(timeElapsed > maxTimeWaitForAction) break;
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	//Waits for the hook to swing past the target (using cooked dot products!) and then swing back towards the target
	//So it's about to let go of a pickup
	IEnumerator WaitForThrowReady()
	{		
		float timeElapsed = 0;
		// The release band is throwReleaseThreshold ± throwReleaseRandomOffset. With 10 and 4 it
		// falls between 6 and 14. After throwMinimumCarryTime, the loop ends once the hook's
		// horizontal acceleration points back against throwDirection by more than that amount, or
		// once its speed drops to throwDropThreshold or below.
		float throwReady = throwReleaseThreshold + (Random.Range(-1f,1f) * throwReleaseRandomOffset);
		
		//We see if the acceleration is opposite of the throw direction to measure the hook swinging back towards the bottom of the arc
		while( timeElapsed < throwMinimumCarryTime || (Vector3.Dot(hookAccel, throwDirection) > (throwReady * -1) && lastHookVelocity.sqrMagnitude > (throwDropThreshold * throwDropThreshold)) )
		{
			timeElapsed += Time.deltaTime;
			
			//Update the direction the hook is headed currently
			Vector3 throwDirT = enemySite.transform.position - crane.pulley.position;
			throwDirection = new Vector3(throwDirT.x, 0, throwDirT.z);
			throwDirection.Normalize();
		
			//Lightly help throwers by adding to the side of their swing
			crane.hook.rigidbodyC.AddForce(throwHelperForce * throwDirection, ForceMode.Acceleration);
				
			yield return new WaitForFixedUpdate();
		}		
	}	
	
	void SetTarget(Vector3 target, bool avoidBuildings)
	{
		// targetOriginal keeps the unraised point that FixedUpdate restores each step while
		// avoidance may raise target.
		this.target = target;
		targetOriginal = target;

		this.avoidBuildings = avoidBuildings;

		// The crane gets the target at once. When avoidance is on, FixedUpdate resends a possibly
		// raised copy each physics step.
		crane.SetTarget(target);
	}

	//Helper methods
	
	BuildCatcher GetRandomCatcher() //Gets a random unoccupied catcher
	{	
		ArrayList temp = new ArrayList();
		
		foreach(Foundation foundation in mySite.foundations)
		{
			if(foundation.catcher && foundation.catcher.isActive)
			{
				temp.Add(foundation.catcher);
			}
		}	
		
		if(temp.Count == 0)
			return null;
		
		// Shuffling and then taking the first catcher that passes gives a random valid catcher. It
		// returns null if all are too tall.
		Helpers.ShuffleArrayList(temp);
		foreach(BuildCatcher catcher in temp)
			if(catcher.foundation.building && catcher.foundation.building.floors.Count > 3){}
			else
				if(catcher.isActive)
					return catcher;
		
		return null;
	}
	
	Pickupable GetRandomPickup() //Gets a random pickup, preferring ones that aren't building pieces
	{		
		if(nearbyPickups.Count == 0)
			return null;
		else if(nearbyPickupsNoBuildings.Count>0)
			return (Pickupable)nearbyPickupsNoBuildings[Random.Range(0,nearbyPickupsNoBuildings.Count)];
		else
			return (Pickupable)nearbyPickups[Random.Range(0,nearbyPickups.Count)];
	}
	
	IEnumerator UpdateNearby()
	{
		// The scan waits one physics step per collider, so the lists fill over several frames. An
		// entry may be destroyed before Build or Attack uses it.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, rangeOfInfluence);		
		nearbyBuildable.Clear();
		nearbyPickups.Clear();
		nearbyPickupsNoBuildings.Clear();
		
		BuildingPiece bp = null;
		Pickupable pickup = null;
		
		for(int i=0; i < hitColliders.Length; i++)
		{
			if(!hitColliders[i])
				continue;

			pickup = (Pickupable)hitColliders[i].GetComponent(typeof(Pickupable));		
			
			if(!pickup)
				continue;
			
			bp = (BuildingPiece)hitColliders[i].GetComponent(typeof(BuildingPiece));
			
			// Buildable pieces are listed even when hooked or finished. Only the pickup lists are
			// filtered below.
			if(bp && bp.isBuildable)
				nearbyBuildable.Add(bp);
	
			if(pickup && !pickup.hook && pickup.aiWillThrow)
			{
				//Don't add complete pickups because we don't need them
				if(bp && (bp.isFinished || !bp.isBuildable))
					continue;
				
				//Add specifically building pieces to one list and all pickups to another 
				if(!bp)
					nearbyPickupsNoBuildings.Add(pickup);
				
				// Every entry added to nearbyPickupsNoBuildings is also added here. That is why
				// GetRandomPickup can test this list for emptiness first.
				nearbyPickups.Add(pickup);
			}		
	
			yield return new WaitForFixedUpdate();
		}	
	}
	
	#region Physics!
	
	//Hook target setting is delayed to allow for height adjustment based on environmental factors, like buildings and the hook's rotation
	public void FixedUpdate()
	{
		if(Gameplay.use.isIntro) return;
		
		timeInOperation += Time.deltaTime;

		// This is a finite difference over one physics step. Only the horizontal part is kept,
		// because the throw test compares it with the flat throwDirection. On the first step after
		// the intro, lastHookVelocity is still zero.
		hookAccel = (crane.hook.rigidbodyC.velocity - lastHookVelocity) / Time.deltaTime;
		hookAccel.y = 0;
		lastHookVelocity = crane.hook.rigidbodyC.velocity;

		//Raising the crane based on distance to buildings
		//This changes the target to accomodate the hook swing radius
		
		Vector3 targetHook;
		Collider[] hitColliders;
		Vector3 maxHeightV = Vector3.zero;
		
		if(avoidBuildings)
		{	
			// target.y is only ever raised below, so it starts from the undistorted target every
			// step. Otherwise a height from a building the hook has left would stay.
			target = targetOriginal; //Reset to our undistorted target, so if we move away from a building we put down the height effect

			targetHook = hookGuide.transform.position;
			hitColliders = Physics.OverlapSphere(targetHook, buildingAvoidanceRadius, Layers.CreateInclusiveMask(Layers.BuildingParts) );

			maxHeightV = Vector3.zero;

			for(int i=0; i < hitColliders.Length; i++)
			{
				// The carried piece and the piece being approached are skipped. If they counted,
				// the hook would be lifted away from the very thing it has to grab or hold.
				if(crane.hook.pickup && crane.hook.pickup.gameObject == hitColliders[i].gameObject)
					continue;
				
				if(targetPickup && targetPickup.gameObject == hitColliders[i].gameObject)
					continue;
				
				Vector3 dirTo = hitColliders[i].transform.position;
				dirTo.y += 4;
				Vector3 dirToFlat = dirTo;
				dirToFlat.y = targetHook.y;
				
				// A piece's raised height (position + 4) applies at up to a quarter of the radius
				// from the guide, blending to target.y at the full radius. With a radius of 20 the
				// band runs from 5 to 20 units.
				float normalizedDist = Helpers.RemapRange( Vector3.Distance(targetHook, dirToFlat), buildingAvoidanceRadius*0.25f, buildingAvoidanceRadius, dirTo.y, target.y);
				dirTo.y = normalizedDist;
				
				// maxHeightV starts at zero, so pieces whose raised height is at or below y = 0
				// never change the target.
				if(dirTo.y > maxHeightV.y)
					maxHeightV = dirTo;
			}
			
			Debug.DrawRay(maxHeightV, Vector3.up, Color.magenta);
			
			if(maxHeightV.y > target.y)
				target.y = maxHeightV.y;
			
			crane.SetTarget(target);
		}
	}
	public void OnDrawGizmos()
	{
		if(!crane) return;
		
		Gizmos.color = Color.blue; 
		// Draws the acceleration component that the throw release test compares against the
		// threshold.
		Gizmos.DrawRay(crane.hook.transform.position, Vector3.Dot(hookAccel, throwDirection) * throwDirection);
		
		Gizmos.color = Color.green; 
		Gizmos.DrawRay(crane.hook.transform.position, 5 * throwDirection);
	}
	#endregion
}
