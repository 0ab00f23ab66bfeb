/*
 * Lives for 4.5 seconds as a registered tracker that listens to building messages and sums damage
 * and floors destroyed on properties not owned by its side. It then reports the totals in a
 * MessageAttackFinished, leaves the tracker list and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class AttackTrack : MonoBehaviour 
{
	public static ArrayList activeTrackers = new ArrayList();
	
	public EnumSide side = EnumSide.Nobody;
	
	private float totalDamage = 0.0f;
	private int buildingsDestroyed = 0;

	public IEnumerator Start() 
	{
		activeTrackers.Add(this);
		
		Messenger.instance.Listen("building", this);
		
		yield return new WaitForSeconds(4.5f);
		new MessageAttackFinished(side, totalDamage, buildingsDestroyed);
		
		activeTrackers.Remove(this);
		Destroy(gameObject);
	}
	
	public void _FloorDamaged(MessageFloorDamaged msg) {
		if (msg.property.owner != side)
			totalDamage += msg.damage;
	}
	
	public void _FloorDestroyed(MessageFloorDestroyed msg) {
		if (msg.property.owner != side)
			buildingsDestroyed++;
	}
}
