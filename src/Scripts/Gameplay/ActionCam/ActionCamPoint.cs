/*
 * Marks a spot and field of view that the action camera can jump to, caching its transform at
 * Awake.
 */
using UnityEngine;

[System.Serializable]
public class ActionCamPoint : MonoBehaviour {

public float fieldOfView;
[HideInInspector]
public Transform transformC;

public ActionCamPoint()
{
	this.fieldOfView = 35f;
}

public void Awake()
{
				this.transformC = this.transform;
}

public void Main()
{
}

}
