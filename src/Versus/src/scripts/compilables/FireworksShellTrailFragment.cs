/*
 * Stops the emitter after a random delay between the min and max times, then destroys the fragment
 * SuicideTime seconds later.
 */
using System.Collections;
using UnityEngine;

public class FireworksShellTrailFragment : MonoBehaviour
{
	public float minEmitterOffTime = 0.7f;
	public float maxEmitterOffTime = 1.3f;
	public float SuicideTime = 2;
	public IEnumerator Start() 
	{
		yield return new WaitForSeconds(Random.Range(minEmitterOffTime, maxEmitterOffTime));
		particleEmitter.emit = false;
		Destroy(gameObject, SuicideTime);
	}
}
