/*
 * Draws a version label: the game version, a dot, the asset server version, a dash, then the
 * version ID.
 */
using UnityEngine;

public class ShowVersion : MonoBehaviour {
	
  void OnGUI () {
    GUILayout.Label(Global.use.gameVersion + "." + Global.use.assetServerVersion + "-" + Evvivan.instance.versionID);
  }
}
