using UnityEngine;
using System.Collections;

// Keeps the GameObjects that are inside this object's trigger.
[System.Serializable]
[AddComponentMenu("Construction/Trigger Track By Layer")]
public class TriggerTrackByLayer : MonoBehaviour
{
	private ArrayList objects = new ArrayList();

	public void OnTriggerEnter (Collider col)
	{
		if (!objects.Contains(col.gameObject)) objects.Add(col.gameObject);
	}

	public void OnTriggerExit (Collider col)
	{
		objects.Remove(col.gameObject);
	}

	// The live objects inside on that layer, -1 for all
	public ArrayList GetObjects (int layer)
	{
		ArrayList result = new ArrayList();
		foreach (GameObject obj in objects.ToArray()) {
			if (!obj) objects.Remove(obj);
			else if (layer == -1 || obj.layer == layer) result.Add(obj);
		}
		return result;
	}
}
