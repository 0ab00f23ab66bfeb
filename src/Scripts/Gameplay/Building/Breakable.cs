/*
 * Tracks a building piece's health, turns each collision into damage and, once health reaches
 * zero, swaps the object for a broken prefab. OnCollisionEnter filters out harmless contacts,
 * scales the impact speed by the other object, recent hooking, tilt and owning side, subtracts the
 * result and posts damage or destroyed messages. BreakApart spawns the fragments, gives them the
 * original's motion plus an outward push, copies its side and optionally its material, frees the
 * particle emitters and then destroys the object. Start must run first so initialHealth and the
 * cached components are set.
 */
using UnityEngine;

[System.Serializable]
public class Breakable : MonoBehaviour
{
	// INSPECTOR
	public float health = 100;
	[HideInInspector]
	public float initialHealth = 100;
	public Transform destroyedPrefab;
	public bool shouldInheritMaterial = true;
	public bool ignoreDamage = false;
	
	// INTERNAL
	private bool destroyed = false;
	/// <summary>
	/// Together with lastHitTime, stops one object from dealing damage on every contact while it
	/// bounces against this one.
	/// </summary>
	private GameObject lastHitObject;
	private float lastHitTime;
	[HideInInspector]
	public Pickupable pickup;
	[HideInInspector]
	public BuildingVisuals visuals;
	
	
	public void Start()
	{		
		initialHealth = health;
		visuals = (BuildingVisuals)GetComponent(typeof(BuildingVisuals));
		pickup = (Pickupable)GetComponent(typeof(Pickupable));
	}
	
	public void BreakApart()
	{
		// Several collisions can reach zero health in one frame, and this flag makes the breakage
		// happen only once.
		if (destroyed)
			return;
		
		SendMessage("OnBuildingDestroyed", SendMessageOptions.DontRequireReceiver);
		
		destroyed = true;
		
		Transform t = (Transform) Instantiate(destroyedPrefab, transform.position, transform.rotation);

		// Fragments are pushed away from this point: the renderer's bounds centre, or the pivot
		// when there is no renderer.
		Vector3 exp;
		if (renderer == null)
			exp = transform.position;
		else
			exp = renderer.bounds.center;
		
		Component[] parts = t.GetComponentsInChildren(typeof(Rigidbody));
		Rigidbody r = rigidbody;
		// Faster-moving originals give the fragments a stronger random spin.
		float velocity = r.velocity.magnitude;
		foreach (Rigidbody rbt in parts)
		{
			rbt.angularVelocity = Random.insideUnitSphere * velocity;
			rbt.velocity = r.velocity;
			// The push is a velocity change equal to each fragment's offset, so fragments farther
			// from the centre fly off faster.
			rbt.AddForce((rbt.transform.position - exp), ForceMode.VelocityChange);
			Property.CopySide(this, rbt);

		}
		if (shouldInheritMaterial)
		{
			Renderer newRender = visuals.rendererC;
			parts = t.GetComponentsInChildren(typeof(Renderer));
			foreach (Renderer rt in parts)
			{
				// Particle renderers keep their own material.
				if (rt.GetType() != typeof(ParticleRenderer))
					rt.material = newRender.material;
			}
			Component[] partEs = GetComponentsInChildren(typeof(ParticleEmitter));
			foreach (ParticleEmitter pet in partEs)
			{
				// Unparented so they outlive the destroyed object; they stop emitting and
				// autodestruct once their particles are gone.
				pet.transform.parent = null;
				pet.emit = false;
				ParticleAnimator pa = (ParticleAnimator) pet.GetComponent(typeof(ParticleAnimator));
				pa.autodestruct = true;
			}
		}
		
		Helpers.DestroyWithWarning(gameObject);
	}

	public void OnCollisionEnter(Collision col)
	{
		if (ignoreDamage)
			return;
		
		// Don't hurt things while being held up
		if (pickup && pickup.IsConnected() && col.gameObject.layer == LayerMask.NameToLayer("Crane"))
			return;
		
		// Don't hurt hook things
		if (col.gameObject.GetComponent(typeof(CraneHook)))
			return;
		
		float impactForce = col.relativeVelocity.magnitude;
		// Contacts slower than 1 unit per second do no damage.
		if (impactForce < 1)
			return;
		
		BuildingPiece bp = (BuildingPiece) GetComponent(typeof(BuildingPiece));
		// Harder hits get a longer cooldown against the same object, from 0.5 s for a speed of 1
		// up to 1.5 s for a speed of 4.
		float impactTimeout = Helpers.RemapRange(impactForce, 1.0f, 4.0f, 0.5f, 1.5f);
		if (Time.time - lastHitTime < impactTimeout && lastHitObject == col.gameObject)
			return;
		lastHitObject = col.gameObject;
		lastHitTime = Time.time;

		float damage = impactForce;
		DamageMagnifier mag = (DamageMagnifier) col.gameObject.GetComponent(typeof(DamageMagnifier));
		if (mag)
			damage *= mag.amount;
		
		float time = Mathf.Infinity;
		Pickupable collidingPickup = (Pickupable) col.gameObject.GetComponent(typeof(Pickupable));
		// Uses the shortest time since hooking of either this piece or the other object.
		if (pickup && pickup.GetTimeSinceHook() < time) time = pickup.GetTimeSinceHook();
		if (collidingPickup && collidingPickup.GetTimeSinceHook() < time) time = collidingPickup.GetTimeSinceHook();
		float recentlyConnected = Helpers.RemapRange(time, 1.25f, 0.85f, 0.0f, 1.0f); 
		float fastImpact = Helpers.PercentInRange(impactForce, 11f, 9.5f);
		recentlyConnected *= fastImpact;
		float armor = Helpers.RemapRange((health / initialHealth), 0.3f, 0.5f, 0.0f, 1.0f);
		// The reduction multiplies three factors, so it is large only when all three are high; at
		// 1 the hit deals no damage.
		recentlyConnected *= armor;
		
		damage *= 1 - recentlyConnected;
		
		// Example: speed 12 with magnifier 2 and an upright piece gives 24 damage, or 9.6 for a
		// finished Union piece.
		float impactMagnifier = Helpers.RemapRange(impactForce, 10.0f, 15.0f, 1.0f, 3.0f);
		damage *= impactMagnifier;
		
		float angle = Vector3.Angle(transform.up, Vector3.up);
		// An upright piece takes normal damage, and a piece tipped 90 degrees takes four times as
		// much.
		float angleMagnifier = Helpers.RemapRange(angle, 45.0f, 90.0f, 1.0f, 4.0f);
		damage *= angleMagnifier;
		
		if (bp && bp.isFinished && bp.property.owner == EnumSide.Union)
			damage *= 0.4f;
		
		if (bp && bp.isFinished && bp.property.owner == EnumSide.Scab)
			damage *= 0.8f;
		
		health -= damage;
		
		if (bp)
			new MessageFloorDamaged(bp, col.collider, damage);
		
		// The destroyed check keeps a second lethal hit from posting another destroyed message.
		if (health <= 0)
		{
			// Raise event only once
			if (bp && !destroyed)
				new MessageFloorDestroyed(bp, col.collider, damage);
			BreakApart();
		}
		else
		{
			SendMessage("OnDamaged", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// For things healing this object
	public void SetHealth(float health)
	{
		// The value is stored as given; OnDamaged lets listeners refresh as they do after a hit.
		this.health = health;
		SendMessage("OnDamaged", SendMessageOptions.DontRequireReceiver);
	}
}
