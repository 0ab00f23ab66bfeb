using UnityEngine;

// Full-screen texture operations for the post-processing.
public static class TextureProcessing {

	// A quad over the whole target; the caller sets the material pass and an ortho matrix
	public static void DrawQuad() {
		GL.Begin(GL.QUADS);
		GL.TexCoord2(0, 0); GL.Vertex3(0, 0, 0);
		GL.TexCoord2(1, 0); GL.Vertex3(1, 0, 0);
		GL.TexCoord2(1, 1); GL.Vertex3(1, 1, 0);
		GL.TexCoord2(0, 1); GL.Vertex3(0, 1, 0);
		GL.End();
	}

	public static void CopyTexture(Texture source, RenderTexture destination) {
		Graphics.Blit(source, destination);
	}

	// Blends the source over the destination with the blend shader of that mode, by amount (0..1)
	public static void BlendTextures(Texture source, RenderTexture destination, BlendModes blendMode, float amount) {
		Material blendMaterial = PostProcessingHelper.GetMaterial(Shader.Find("Hidden/Blend " + blendMode));
		blendMaterial.SetFloat("_Amount", amount);
		Graphics.Blit(source, destination, blendMaterial);
	}
}
