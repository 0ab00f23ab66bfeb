/*
 * Every frame turns the key and fill lights to face the target, using world up as their up
 * direction.
 */
using UnityEngine;

public class SpotlightManager : MonoBehaviour
{
	public Transform keyLight;
	public Transform fillLight;
	public Transform target;
	
	public void Update () 
	{
		keyLight.rotation = Quaternion.LookRotation(target.position - keyLight.position, Vector3.up);
		fillLight.rotation = Quaternion.LookRotation(target.position - fillLight.position, Vector3.up);
	}
}
