/*
 * Spawns a random number of shell copies at this transform and pushes each mostly upward with a
 * random force.
 */
using UnityEngine;

public class FireworksLauncher : MonoBehaviour
{
	public Rigidbody fireworksShell;
	public int minFireworksShellQuantity = 0;
	public int maxFireworksShellQuantity = 0;
	public float minLaunchForce = 8000;
	public float maxLaunchForce = 13000;
	
	public void Fire()
	{
		// Integer Range excludes the max, so with both defaults 0 no shells spawn.
		int fireworksShellQuantity = Random.Range(minFireworksShellQuantity, maxFireworksShellQuantity);
		for (int i = 0; i < fireworksShellQuantity; i++)
		{
			Rigidbody fireworksShellClone = (Rigidbody)Instantiate(fireworksShell, transform.position, transform.rotation);
			// A Y component of 0.5 to 1 keeps the normalized direction pointing upward.
			Vector3 force = new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(0.5f, 1.0f), Random.Range(-0.3f, 0.3f)).normalized; 
			fireworksShellClone.rigidbody.AddForce(force * Random.Range(minLaunchForce, maxLaunchForce));
		}
	}
}
