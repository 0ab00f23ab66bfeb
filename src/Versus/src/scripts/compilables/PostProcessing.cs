/*
 * Runs a post-processing chain for one camera. Before culling, it renders scene depth into a named
 * temporary texture and publishes it to shaders. In OnRenderImage it can overlay a depth view,
 * blur the frame and blend a tinted texture over it, writing each effect into the source image
 * before one final copy to the destination. Helper temporaries are released at the start of
 * culling, after each image and when the component is disabled.
 */
using UnityEngine;

[System.Serializable]
public class SoftParticlesOptions {
	public bool enabled = false;
	
	public SoftParticlesOptions () {
		enabled = false;
	}
}

[System.Serializable]
public class ScreenBlurOptions {
	public bool enabled = false;
	public float amount = 1.0f;
	public int iterations = 3;
	public float spread = 0.6f;
	
	public ScreenBlurOptions () {
		enabled = false;
		amount = 1.0f;
		iterations = 3;
		spread = 0.6f;
	}
}

[System.Serializable]
public class TextureBlendOptions {
	public bool enabled = false;
	public Color textureTint = Color.white;
	public Texture2D texture;
	public BlendModes blendMode = BlendModes.Normal;
	
	public TextureBlendOptions () {
		enabled = false;
		textureTint = Color.white;
		blendMode = BlendModes.Normal;
	}
}

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostProcessing : MonoBehaviour 
{
	public bool debugDepth = false;
	public SoftParticlesOptions softParticlesOptions;
	public ScreenBlurOptions screenBlurOptions;
	public TextureBlendOptions textureBlendOptions;
	
	public void OnPreCull () {
		PostProcessingHelper.ReleaseTemporaryRenderTextures();

		// A separate helper camera copies this camera's settings, so the depth pass changes the
		// helper's clear flags and target and not this camera's.
		Camera ppCamera = PostProcessingHelper.GetPPCamera();
		ppCamera.CopyFrom(camera);
		
		if (debugDepth || softParticlesOptions.enabled) {
			// Created only when depth is needed, and the name must match the lookup in
			// OnRenderImage.
			RenderTexture depthTexture = PostProcessingHelper.NewTemporaryRenderTexture("depthRenderTexture", (int)camera.pixelWidth, (int)camera.pixelHeight, 24, RenderTextureFormat.Depth);
			RenderTexture.active = depthTexture;
			GL.Clear(true, true, Color.white);
			ppCamera.clearFlags = CameraClearFlags.Depth;
			ppCamera.targetTexture = depthTexture;
			// Replacement rendering with the RenderType tag swaps each object's shader for the
			// matching subshader of the depth shader.
			ppCamera.RenderWithShader(Shader.Find("Hidden/Depth Replace"), "RenderType");
			Shader.SetGlobalTexture("_GlobalDepthTexture", depthTexture);
			Shader.SetGlobalVector("_GlobalDepthTextureData", new Vector4(depthTexture.width, depthTexture.height, 0, 1));
		}
	}
	
	public void OnRenderImage (RenderTexture source, RenderTexture destination) {
		// Render Debug Depth
		if (debugDepth) {
			RenderTexture depthTexture = PostProcessingHelper.GetTemporaryRenderTexture("depthRenderTexture");
			if (depthTexture) {
				Material depthCompositeMaterial = PostProcessingHelper.GetMaterial(Shader.Find("Hidden/Depth Composite"));
				RenderTexture.active = source;
				GL.PushMatrix();
				GL.LoadOrtho();
				for (int i = 0; i < depthCompositeMaterial.passCount; i++) {
					depthCompositeMaterial.SetPass(i);
					TextureProcessing.DrawQuad();
				}
				GL.PopMatrix();
			}
		}

		// Screen Blur Options
		if (screenBlurOptions.enabled) {
			// Blurs a copy of the frame, then blends it back over the source with amount as the
			// strength.
			RenderTexture screenBlurRenderTexture = RenderTexture.GetTemporary(source.width, source.height, 0);
			TextureProcessing.CopyTexture(source, screenBlurRenderTexture);
			PostProcessingHelper.BlurRenderTexture(screenBlurRenderTexture, screenBlurOptions.iterations, screenBlurOptions.spread);
			TextureProcessing.BlendTextures(screenBlurRenderTexture, source, BlendModes.Normal, screenBlurOptions.amount);
			RenderTexture.ReleaseTemporary(screenBlurRenderTexture);
		}
		
		// Texture Blend Options
		if (textureBlendOptions.enabled) {
			RenderTexture textureBlendRenderTexture = RenderTexture.GetTemporary(source.width, source.height, 0);
			RenderTexture.active = textureBlendRenderTexture;
			// The texture is multiplied onto a buffer filled with the tint, and the tint's alpha
			// is then used as the blend amount onto the source.
			GL.Clear(true, true, textureBlendOptions.textureTint);
			if (textureBlendOptions.texture)
				TextureProcessing.BlendTextures(textureBlendOptions.texture, textureBlendRenderTexture, BlendModes.Multiply, 1.0f);
			TextureProcessing.BlendTextures(textureBlendRenderTexture, source, textureBlendOptions.blendMode, textureBlendOptions.textureTint.a);
			RenderTexture.ReleaseTemporary(textureBlendRenderTexture);
		}
		
		TextureProcessing.CopyTexture(source, destination);
		
		PostProcessingHelper.ReleaseTemporaryRenderTextures();
		
		// Clears the width and height published in OnPreCull once the frame is done.
		Shader.SetGlobalVector("_GlobalDepthTextureData", new Vector4(0, 0, 0, 0));
	}
	
	public void OnDisable () {
		PostProcessingHelper.ReleaseTemporaryRenderTextures();
	}
}
