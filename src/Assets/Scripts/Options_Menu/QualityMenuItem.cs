/*
 * One entry in the quality settings menu: clicking asks QualityManager to switch to the setting
 * named by qualityName, and the "quality" message handler redraws the entry. The underline shows
 * only on the active setting. The label is black with hover scaling on when its setting passed all
 * graphics tests, and gray with hover scaling off otherwise.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class QualityMenuItem : MonoBehaviour {
	
	public string qualityName = string.Empty;
	
	public Renderer underlineRenderer;
	
	ScaleMouseOver scaleMouseOver;
	
	public void Awake() {
		scaleMouseOver = (ScaleMouseOver)GetComponent(typeof(ScaleMouseOver));
	}
	
	/// <summary>
	/// Polls once per frame until the manager exists and has a current setting, because
	/// UpdateVisuals reads both.
	/// </summary>
	public IEnumerator Start() {
	
		Messenger.instance.Listen("quality", this);
		
		// Wait until the quality manager has a current setting
		while (QualityManager.instance == null || QualityManager.instance.currentSetting == null)
			yield return 0;
		
		// Set up visuals
		UpdateVisuals();
	}
	
	public void OnMouseDown() {
		QualityManager.instance.SetQualitySetting(qualityName);
	}
	
	public void _QualityUpdated(MessageQualityUpdated msg) {
		UpdateVisuals();
	}
	
	public void UpdateVisuals() {
		
		// Update visuals
		if (QualityManager.instance.currentSetting.name == qualityName) {
			underlineRenderer.enabled = true;
		}
		else {
			underlineRenderer.enabled = false;
		}
		
		foreach (QualitySetting s in QualityManager.instance.qualitySettings) {
			if (s.name == qualityName) {
				if (s.testResults == GraphicsTestResults.PassedAll) {
					renderer.material.color = Color.black;
					// Allow clicking once passed tests
					if (scaleMouseOver)
						scaleMouseOver.disable = false;
				}
				else {
					renderer.material.color = Color.gray;
					// Disable clicking
					if (scaleMouseOver)
						scaleMouseOver.disable = true;
				}
				// Only the first setting whose name matches is styled.
				break;
			}
		}
	}
	
}
