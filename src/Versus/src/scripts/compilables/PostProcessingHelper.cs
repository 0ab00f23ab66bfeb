/*
 * Shared state for post-processing effects: temporary render textures kept under names so effects
 * can fetch each other's buffers until ReleaseTemporaryRenderTextures returns them all, one lazily
 * made hidden camera, one material per shader, and an in-place blur built on TextureProcessing.
 */
using UnityEngine;
using System.Collections;

// Shared pieces of the post-processing: named temporary render textures, a hidden camera, cached materials, blur.
public static class PostProcessingHelper {

	static Hashtable temporaryRenderTextures = new Hashtable();
	static Hashtable materials = new Hashtable();
	static Camera ppCamera;

	public static void ReleaseTemporaryRenderTextures() {
		foreach (RenderTexture rt in temporaryRenderTextures.Values)
			RenderTexture.ReleaseTemporary(rt);
		temporaryRenderTextures.Clear();
	}

	// A disabled camera that renders only when told to
	public static Camera GetPPCamera() {
		// Unity's null test also catches a destroyed camera, which is then made again.
		if (!ppCamera) {
			GameObject go = new GameObject("Post Processing Camera");
			ppCamera = (Camera)go.AddComponent(typeof(Camera));
			ppCamera.enabled = false;
			Object.DontDestroyOnLoad(go);
		}
		return ppCamera;
	}

	public static RenderTexture NewTemporaryRenderTexture(string name, int width, int height, int depth, RenderTextureFormat format) {
		RenderTexture rt = RenderTexture.GetTemporary(width, height, depth, format);
		temporaryRenderTextures[name] = rt;
		return rt;
	}

	public static RenderTexture GetTemporaryRenderTexture(string name) {
		return (RenderTexture)temporaryRenderTextures[name];
	}

	public static Material GetMaterial(Shader shader) {
		// Each shader gets one material, reused by every caller along with its property values.
		if (!materials.ContainsKey(shader))
			materials[shader] = new Material(shader);
		return (Material)materials[shader];
	}

	// Cone-tap blur in place, spreading further each iteration
	public static void BlurRenderTexture(RenderTexture rt, int iterations, float spread) {
		Material blurMaterial = GetMaterial(Shader.Find("Hidden/BlurEffectConeTap"));
		RenderTexture buffer = RenderTexture.GetTemporary(rt.width, rt.height, 0);
		for (int i = 0; i < iterations; i++) {
			// For example, with spread 0.6 the taps sit at 0.5, 1.1 and 1.7 in successive
			// iterations.
			float offset = 0.5f + i * spread;
			Graphics.BlitMultiTap(rt, buffer, blurMaterial, new Vector2(-offset, -offset), new Vector2(-offset, offset), new Vector2(offset, offset), new Vector2(offset, -offset));
			// Copying back puts each pass's result into rt, so the next pass blurs the already
			// blurred image.
			TextureProcessing.CopyTexture(buffer, rt);
		}
		RenderTexture.ReleaseTemporary(buffer);
	}
}
