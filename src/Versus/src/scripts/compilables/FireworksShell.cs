/*
 * Runs one shell's life: after one random delay its particle emitter stops and the object is
 * scheduled for removal, while a separate random delay spawns burst effects and flings trail
 * fragments outward.
 */
using System.Collections;
using UnityEngine;

public class FireworksShell : MonoBehaviour
{
	public GameObject ballEffect;
	public GameObject flareEffect;
	public Rigidbody trailFragment;
	public int minTrailFragments = 1;
	public int maxTrailFragments = 3;
	public int minTrailFragmentForce = 800;
	public int maxTrailFragmentForce = 1200;
	public float minEmitterOffTime = 0.7f;
	public float maxEmitterOffTime = 1.3f;
	public float minExplosionTime = 1.0f;
	public float maxExplosionTime = 1.5f;
	public int SuicideTime = 2;
	public void Start()
	{
		StartCoroutine(TurnOffEmit());
		StartCoroutine(Explode());
	}
	
	public IEnumerator TurnOffEmit()
	{
		yield return new WaitForSeconds(Random.Range(minEmitterOffTime, maxEmitterOffTime));
		particleEmitter.emit = false;
		// With the defaults, removal comes at 2.7 s or later, after the latest explosion at 1.5 s.
		Destroy(gameObject, SuicideTime);
	}
	
	public IEnumerator Explode()
	{
		yield return new WaitForSeconds(Random.Range(minExplosionTime, maxExplosionTime));
		GameObject ballEffectClone = (GameObject)Instantiate(ballEffect, transform.position, transform.rotation);	
		GameObject flareEffectClone = (GameObject)Instantiate(flareEffect, transform.position, transform.rotation);
	
		// The +1 makes the max inclusive, giving 1 to 3 fragments by default.
		int trailFragmentQuantity = Random.Range(minTrailFragments, maxTrailFragments + 1);
		for (int i = 0; i < trailFragmentQuantity; i++)
		{
			Rigidbody trailFragmentClone = (Rigidbody)Instantiate(trailFragment, transform.position, transform.rotation);
			Vector3 force = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)); 
			// Integer Range gives a force of 800 to 1199, scaled by an unnormalized random vector.
			trailFragmentClone.rigidbody.AddForce(force * Random.Range(minTrailFragmentForce, maxTrailFragmentForce));
		}
	}
}
