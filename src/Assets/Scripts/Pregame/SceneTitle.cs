/*
 * Holds an empty per-frame Update that does nothing.
 */
using UnityEngine;

public class SceneTitle : MonoBehaviour {
	
	void Update () {
	}
}
