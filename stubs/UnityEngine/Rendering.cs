// Stand-in for Unity's drawing (cameras, renderers, materials, shaders, textures, GL, quality settings,
// gizmos, particles and animations), not Unity: it keeps the state the game sets and reads and draws
// nothing. Cameras do real perspective projection so that the mouse and screen positions mean something.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1
	}

	public class Camera : Behaviour
	{
		const float near = 0.3f;
		public float fieldOfView = 60;   // vertical, degrees
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		// the first enabled camera
		public static Camera main
		{
			get
			{
				foreach (Camera c in Player.All<Camera>())
				{
					if (c.enabled) return c;
				}
				return null;
			}
		}

		public float pixelWidth
		{
			get { return Screen.width; }
		}

		public float pixelHeight
		{
			get { return Screen.height; }
		}

		// from the near plane through the screen point (pixels from the bottom left)
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 view = new Vector3((position.x / pixelWidth * 2 - 1) * tan * pixelWidth / pixelHeight, (position.y / pixelHeight * 2 - 1) * tan, 1);
			Vector3 direction = transform.rotation * view;
			return new Ray(transform.position + direction * near, direction);
		}

		// pixels from the bottom left, z the distance in front of the camera
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float x = view.x / (view.z * tan * pixelWidth / pixelHeight);
			float y = view.y / (view.z * tan);
			return new Vector3((x + 1) / 2 * pixelWidth, (y + 1) / 2 * pixelHeight, view.z);
		}

		// the other camera's settings and place
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			clearFlags = other.clearFlags;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		public void RenderWithShader(Shader shader, string replacementTag) {}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;

		// this renderer's own copy of its shared material, made on first use
		public Material material
		{
			get
			{
				if (!ownMaterial) sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material((Shader)null);
				ownMaterial = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}

		// a unit box about the object, scaled with it
		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class MeshRenderer : Renderer {}

	public class ParticleRenderer : Renderer {}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		// white until set
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public void SetFloat(string propertyName, float value) {}

		public int passCount
		{
			get { return 1; }
		}

		public bool SetPass(int pass)
		{
			return true;
		}
	}

	public class Shader : Object
	{
		public Shader(string name)
		{
			this.name = name;
		}

		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// one shader per name
		public static Shader Find(string name)
		{
			Shader shader;
			if (!shaders.TryGetValue(name, out shader)) shaders[name] = shader = new Shader(name);
			return shader;
		}

		public static void SetGlobalTexture(string propertyName, Texture texture) {}

		public static void SetGlobalVector(string propertyName, Vector4 vector) {}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture {}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.ARGB32)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp) {}
	}

	public static class GL
	{
		public const int QUADS = 7;

		public static void Begin(int mode) {}

		public static void End() {}

		public static void TexCoord2(float x, float y) {}

		public static void Vertex3(float x, float y, float z) {}

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) {}

		public static void PushMatrix() {}

		public static void PopMatrix() {}

		public static void LoadOrtho() {}
	}

	public enum QualityLevel
	{
		Fastest,
		Fast,
		Simple,
		Good,
		Beautiful,
		Fantastic
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) {}

		public static void Blit(Texture source, RenderTexture dest, Material mat) {}

		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) {}
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
		public static float shadowDistance = 50;
	}

	// the graphics card of the machine the stand-in plays on: shader model 3, 256 MB, everything supported
	// (fields, so that a test may play on another)
	public static class SystemInfo
	{
		public static int graphicsShaderLevel = 30;
		public static int graphicsMemorySize = 256;
		public static bool supportsImageEffects = true;
		public static bool supportsRenderTextures = true;
		public static bool supportsShadows = true;

		public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
		{
			return supportsRenderTextures;
		}
	}

	// the editor's scene drawing: never shown here
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix;

		public static void DrawLine(Vector3 from, Vector3 to) {}

		public static void DrawRay(Vector3 from, Vector3 direction) {}

		public static void DrawRay(Ray r) {}

		public static void DrawSphere(Vector3 center, float radius) {}

		public static void DrawWireSphere(Vector3 center, float radius) {}

		public static void DrawCube(Vector3 center, Vector3 size) {}

		public static void DrawWireCube(Vector3 center, Vector3 size) {}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	// autodestruct: its object goes once its emitter no longer emits
	public class ParticleAnimator : Component
	{
		public bool autodestruct;
	}

	public class Animation : Behaviour
	{
		public bool Play()
		{
			return true;
		}

		public bool Play(string animation)
		{
			return true;
		}
	}
}
