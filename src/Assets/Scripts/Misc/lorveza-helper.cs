/*
 * Static helpers that add a ConfigurableJoint to a GameObject. One keeps the object in the XY
 * plane, turning only about Z; the other two pin it to a second object's rigidbody, either rigidly
 * or free to spin about Z.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LorvezaHelper : MonoBehaviour {

	//
	// convenience functions
	//
	public static void Create2dLock(GameObject obj) {
		ConfigurableJoint cj  = (ConfigurableJoint)obj.AddComponent(typeof(ConfigurableJoint));
		cj.zMotion = ConfigurableJointMotion.Locked;
		cj.angularXMotion = ConfigurableJointMotion.Locked;
		cj.angularYMotion = ConfigurableJointMotion.Locked;
		cj.configuredInWorldSpace = true;
	}

	/// <summary>
	/// Locks all six degrees of freedom with the anchor at the object's origin, so the two bodies
	/// move as one.
	/// </summary>
	public static void PinObjects(GameObject obj, GameObject obj2) {
		ConfigurableJoint cj  = (ConfigurableJoint)obj.AddComponent(typeof(ConfigurableJoint));
		cj.connectedBody = obj2.rigidbody;
		cj.xMotion = ConfigurableJointMotion.Locked;
		cj.yMotion = ConfigurableJointMotion.Locked;
		cj.zMotion = ConfigurableJointMotion.Locked;
		cj.angularXMotion = ConfigurableJointMotion.Locked;
		cj.angularYMotion = ConfigurableJointMotion.Locked;
		cj.angularZMotion = ConfigurableJointMotion.Locked;
		cj.anchor = Vector3.zero;
		cj.configuredInWorldSpace = true;
	}
	
	/// <summary>
	/// Same as PinObjects, but angularZMotion keeps its default of Free, so the object can spin
	/// about Z around the pin.
	/// </summary>
	public static void PinObjectsFree(GameObject obj, GameObject obj2) {
		ConfigurableJoint cj  = (ConfigurableJoint)obj.AddComponent(typeof(ConfigurableJoint));
		cj.connectedBody = obj2.rigidbody;
		cj.xMotion = ConfigurableJointMotion.Locked;
		cj.yMotion = ConfigurableJointMotion.Locked;
		cj.zMotion = ConfigurableJointMotion.Locked;
		cj.angularXMotion = ConfigurableJointMotion.Locked;
		cj.angularYMotion = ConfigurableJointMotion.Locked;
		cj.anchor = Vector3.zero;
		cj.configuredInWorldSpace = true;
	}
}
