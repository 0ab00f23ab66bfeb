/*
 * Holds a float amount per object, set to 1 by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class DamageMagnifier : MonoBehaviour
{
	public float amount;
	
	public DamageMagnifier ()
	{
		amount = 1.0f;
	}
}
