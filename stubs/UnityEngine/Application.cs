// Stand-in for Unity's Time, Application, Screen and Debug, not Unity: one frame is one fixed step of 0.02 s
// of real time (scaled by timeScale for the game), the levels are the host's scene builders, the screen is
// 1024x768, and Debug writes to Player's log.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;

		public static float time
		{
			get { return (float)Player.time; }
		}

		public static float deltaTime
		{
			get { return 0.02f * timeScale; }
		}

		// the frame's one physics step, on the same scaled time
		public static float fixedDeltaTime
		{
			get { return deltaTime; }
		}

		// 0.02 a frame, whatever the scale
		public static float realtimeSinceStartup
		{
			get { return Player.frame * 0.02f; }
		}
	}

	public static class Application
	{
		public static string absoluteURL
		{
			get { return ""; }
		}

		// at the end of the frame
		public static void LoadLevel(string name)
		{
			Player.levelToLoad = name;
		}

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return Player.scenes.ContainsKey(levelName);
		}

		public static float GetStreamProgressForLevel(string levelName)
		{
			return CanStreamedLevelBeLoaded(levelName) ? 1 : 0;
		}

		public static void Quit()
		{
			Player.Log("quit");
			Player.quit = true;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1024; }
		}

		public static int height
		{
			get { return 768; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Player.Log("log: " + message);
		}

		public static void LogWarning(object message)
		{
			Player.Log("warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Player.Log("error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
	}
}
