// Stand-in for Unity's immediate GUI and on-screen texts (GUI, GUILayout, GUISkin, GUIStyle, GUIText,
// GUITexture, TextMesh), not Unity: nothing is drawn; the texts of each frame's labels, area titles and
// buttons are collected into Player.screen, and a button is pressed when the host clicks its text.
namespace UnityEngine
{
	public class GUISkin : Object {}

	public class GUIStyle
	{
		// a style of the skin by name
		public static implicit operator GUIStyle(string name)
		{
			return new GUIStyle();
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;

		public static void Label(Rect position, string text)
		{
			Player.Show(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Player.Show(text);
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) {}

		public static void BeginArea(Rect screenRect, string text, GUIStyle style)
		{
			Player.Show(text);
		}

		public static void EndArea() {}

		public static void Label(string text)
		{
			Player.Show(text);
		}

		// true in the frame the host clicks this text
		public static bool Button(string text)
		{
			Player.Show(text);
			return Player.Pressed(text);
		}

		public static void FlexibleSpace() {}
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Material material = new Material((Shader)null);
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	// shown while its object's renderer (if any) is enabled
	public class TextMesh : Component
	{
		public string text;
	}
}
