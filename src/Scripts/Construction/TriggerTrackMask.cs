using UnityEngine;
using System.Collections;

// Keeps the GameObjects that are inside this object's trigger, reports those on the mask's layers.
[System.Serializable]
[AddComponentMenu("Construction/Trigger Track Mask")]
public class TriggerTrackMask : TriggerTrackByLayer
{
	public LayerMask mask;

	// The live objects inside on the mask's layers
	public ArrayList GetObjects ()
	{
		ArrayList result = new ArrayList();
		foreach (GameObject obj in GetObjects(-1)) {
			if ((mask & (1 << obj.layer)) != 0) result.Add(obj);
		}
		return result;
	}
}
