/*
 * Fires child FireworksLauncher components on start, then destroys this object.
 */
using UnityEngine;

[System.Serializable]
public class Fireworks : MonoBehaviour {
	
	public void Start () {
        FireworksLauncher[] launchers = GetComponentsInChildren(typeof(FireworksLauncher)) as FireworksLauncher[];
        
        foreach (FireworksLauncher launcher in launchers)
            launcher.Fire();
        
        Destroy(gameObject);
	}
}
