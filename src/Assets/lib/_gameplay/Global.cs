/*
 * Persistent game-wide object that survives level loads, times real frames, lets ESC end a sandbox
 * game, draws the debug watches, and starts the login, game and sandbox flows; the game and
 * sandbox flows each add one played game to the profile before loading the game level.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Gameplay/Global")]
public class Global : MonoBehaviour
{
	public bool isSandbox = false;
	public bool debug = false;
	public bool muteSound = false;
	public bool muteMusic = false;
	public EnumBuildTarget build = EnumBuildTarget.EvvivanWeb;
	public string levelGame = "Game";
	public string gameVersion = "1.0";
	public string assetServerVersion = "0";
	public HintSandbox hintSandbox;

	public static Global use;
	public static Global instance;
	public static float realDeltaTime = 0;

	private static float lastRealTime = 0;
	private bool sandboxEnded = false;

	public void Awake()
	{
		// Keeps a single instance: any later copy destroys itself, so a scene loaded again never
		// replaces the first.
		if (use && use != this)
		{
			Destroy(gameObject);
			return;
		}
		use = this;
		instance = this;
		DontDestroyOnLoad(gameObject);
		lastRealTime = Time.realtimeSinceStartup;
	}

	public void Update()
	{
		// Measured on the real-time clock, so it is unaffected by Time.timeScale.
		realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;

		// the sandbox hint promises that ESC ends the game
		if (isSandbox && !sandboxEnded && Gameplay.use && Input.GetKeyDown("escape"))
		{
			sandboxEnded = true;
			new MessageTimerFinished();
		}
	}

	public void OnGUI()
	{
		if (debug)
			DebugWatch.OnGUI();
	}

	public IEnumerator WaitForRealSeconds(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
			yield return null;
	}

	public void FlowLogin(bool relogin)
	{
		Evvivan.use.Login();
		Application.LoadLevel("Loading");
	}

	public void FlowGame()
	{
		isSandbox = false;
		CountGame();
		Application.LoadLevel(levelGame);
	}

	public IEnumerator FlowSandbox()
	{
		isSandbox = true;
		sandboxEnded = false;
		CountGame();
		Application.LoadLevel(levelGame);
		// Waits two frames so the hint is created after the level load has taken effect, not in
		// the scene being unloaded.
		yield return null;
		yield return null;
		Instantiate(hintSandbox);
	}

	private void CountGame()
	{
		EvvivanProfile profile = Evvivan.use.profile;
		profile.SetInt("_games_played_sameversion", profile.GetInt("_games_played_sameversion", 0) + 1);
	}
}
