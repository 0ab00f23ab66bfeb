/*
 * Keeps one instance across scene loads and destroys later copies in Awake. At Start it tests each
 * setting against SystemInfo, then applies the profile's saved name or else the highest-level
 * setting that passed every test. SetQualitySetting applies only a setting that passed, stores its
 * name in the profile and creates a MessageQualityUpdated.
 */
using UnityEngine;

// Tests the graphics card against each quality setting, applies the chosen one and keeps it in the profile.
[System.Serializable]
public class QualityManager : MonoBehaviour {

	public static QualityManager instance;

	public QualitySetting[] qualitySettings;

	[System.NonSerialized]
	public QualitySetting currentSetting;

	public void Awake() {
		if (instance) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Start() {
		QualitySetting best = null;
		foreach (QualitySetting s in qualitySettings) {
			s.testResults = RunTests(s);
			if (s.testResults == GraphicsTestResults.PassedAll && (best == null || s.level > best.level))
				best = s;
		}

		// The saved setting, else the best one that passed
		SetQualitySetting(Evvivan.instance.profile.GetString("quality", string.Empty));
		// currentSetting stays null when the saved name is empty or names a failed setting; if no
		// setting passed, no level is applied.
		if (currentSetting == null && best != null)
			SetQualitySetting(best.name);
	}

	// Makes the named setting current, unless it failed its tests
	public void SetQualitySetting(string name) {
		foreach (QualitySetting s in qualitySettings) {
			if (s.name == name && s.testResults == GraphicsTestResults.PassedAll) {
				currentSetting = s;
				QualitySettings.currentLevel = s.level;
				Evvivan.instance.profile.SetString("quality", name);
				new MessageQualityUpdated();
				return;
			}
		}
	}

	GraphicsTestResults RunTests(QualitySetting s) {
		GraphicsTestResults results = GraphicsTestResults.PassedAll;
		// Failures are OR'd onto PassedAll, so several flags can be set together and any one of
		// them makes the result differ from PassedAll.
		if (SystemInfo.graphicsShaderLevel < (int)s.shaderModel * 10)
			results |= GraphicsTestResults.FailedShaderModel;
		if (SystemInfo.graphicsMemorySize < s.videoMemory)
			results |= GraphicsTestResults.FailedVideoMemory;
		if (s.postProcessing && !(SystemInfo.supportsImageEffects && SystemInfo.supportsRenderTextures))
			results |= GraphicsTestResults.FailedPostProcessing;
		if (s.depthRenderTextures && !SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth))
			results |= GraphicsTestResults.FailedDepthRenderTextures;
		if (s.shadows && !SystemInfo.supportsShadows)
			results |= GraphicsTestResults.FailedShadows;
		return results;
	}
}
