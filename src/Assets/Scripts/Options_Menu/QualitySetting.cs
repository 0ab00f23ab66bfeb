using UnityEngine;

// One entry of the quality menu: what the graphics card must have for it and the quality level it applies.
[System.Serializable]
public class QualitySetting {
	public string name = string.Empty;
	public QualityLevel level;

	// Requirements
	public ShaderModels shaderModel;
	public int videoMemory; // in megabytes
	public bool postProcessing;
	public bool depthRenderTextures;
	public bool shadows;

	// What the graphics card failed of the above (set by the QualityManager)
	public GraphicsTestResults testResults;
}
