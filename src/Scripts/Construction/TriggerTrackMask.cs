using UnityEngine;
using System.Collections;

// Keeps the GameObjects that are inside this object's trigger, reports those on the mask's layers.
[System.Serializable]
[AddComponentMenu("Construction/Trigger Track Mask")]
public class TriggerTrackMask : MonoBehaviour
{
	public LayerMask mask;

	private ArrayList objects = new ArrayList();

	public void OnTriggerEnter (Collider col)
	{
		if (!objects.Contains(col.gameObject)) objects.Add(col.gameObject);
	}

	public void OnTriggerExit (Collider col)
	{
		objects.Remove(col.gameObject);
	}

	// The live objects inside on the mask's layers
	public ArrayList GetObjects ()
	{
		ArrayList result = new ArrayList();
		foreach (GameObject obj in objects.ToArray()) {
			if (!obj) objects.Remove(obj);
			else if ((mask & (1 << obj.layer)) != 0) result.Add(obj);
		}
		return result;
	}
}
