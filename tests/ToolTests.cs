/*
 * Drives the game's scenes through a scripted player to check hints, sandbox mode,
 * post-processing, camera lights, debug tools, joint helpers and the score log sent when a game
 * ends. Each test loads a scene with Play.Scene, moves time on with Player.Wait or Player.Frames,
 * feeds input through Player.Key, Player.Button and Player.Click, then checks what is shown,
 * logged or submitted. Intro and Sandbox put a game into a known starting state. Press gives a
 * one-frame tap, and Count tallies matching lines in Player.log.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// Hints, sandbox, post-processing, spotlights, debug tools, joint helpers, level score log
public class ToolTests
{
	// a first game: the intro runs until the crane-controls hint
	static void Intro()
	{
		// The tests treat twenty seconds as enough for the intro to reach the crane hint;
		// HintPausesUntilOk expects that hint up and time stopped straight after.
		Play.Scene("Game");
		Player.Wait(20);
	}

	// a sandbox game started as the menu does, its hint closed
	static void Sandbox()
	{
		Play.Scene("MainMenu");
		// Starts the menu's sandbox flow directly instead of clicking through the menu;
		// SandboxShowsNoBudget covers the clicking path.
		Global.use.StartCoroutine(Global.use.FlowSandbox());
		// Four frames let the flow put up its hint before Begin is clicked, and the 1.2 second
		// wait gives the hint time to close, the same delay the hint tests allow.
		Player.Frames(4);
		Player.Click("Begin");
		Player.Wait(1.2f);
	}

	static void Press(string key)
	{
		// Key down for one frame, then up, so the game sees a single tap rather than a held key.
		Player.Key(key, true);
		Player.Frames(1);
		Player.Key(key, false);
	}

	/// <summary>
	/// The tests use button 0 for the left mouse button and 1 for the right.
	/// </summary>
	static void Press(int button)
	{
		Player.Button(button, true);
		Player.Frames(1);
		Player.Button(button, false);
	}

	static int Count(string text)
	{
		// A line counts once however many times the text appears in it.
		return Player.log.FindAll(line => line.Contains(text)).Count;
	}

	// --- the features ---

	[Fact]
	public void HintPausesUntilOk()
	{
		Intro();
		Assert.True(Play.Shown("Controlling the Crane"));
		// A timeScale of 0 is how the hint pauses the game; closing it must bring back 1.
		Assert.Equal(0, Time.timeScale);
		Player.Click("OK");
		Player.Wait(1.2f);
		Assert.False(Play.Shown("Controlling the Crane"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SandboxShowsNoBudget()
	{
		// Points and presses through Play and then Play Sandbox for the EvvivanStandalone target,
		// the path that Sandbox() skips.
		Play.Scene("MainMenu", EnumBuildTarget.EvvivanStandalone);
		Player.Frames(2);
		Play.Point(Player.Find("Play").transform.position);
		Press(0);
		Player.Wait(3);
		Play.Point(Player.Find("Play Sandbox").transform.position);
		Press(0);
		Player.Frames(4);
		Player.Click("Begin");
		Player.Wait(3);
		Assert.True(Play.Shown("Sandbox Mode"));
		// No text on screen may start with a dollar sign, so no budget is drawn even though money
		// is set.
		Assert.DoesNotContain(Player.screen, text => text.StartsWith("$"));
		Assert.Equal(5000000, ScoreManager.use.money);
		Player.Wait(10);
		Assert.True(Play.Shown("5:00"));   // the timer stays: only ESC ends a sandbox game
	}

	[Fact]
	public void PostProcessingRunsOnTheCamera()
	{
		Play.Scene("Game");
		Player.Frames(2);
		Camera pp = PostProcessingHelper.GetPPCamera();
		Assert.NotNull(pp.targetTexture);
		// After two frames no temporary depth texture is left, and the active render texture is a
		// different one from the post-processing camera's target.
		Assert.Null(PostProcessingHelper.GetTemporaryRenderTexture("depthRenderTexture"));
		Assert.NotNull(RenderTexture.active);
		Assert.NotSame(pp.targetTexture, RenderTexture.active);
	}

	[Fact]
	public void SpotlightsAimAtTheTarget()
	{
		Play.Scene("Game");
		Player.Frames(1);
		Vector3 target = Player.Find("Union Site").transform.position;
		foreach (string name in new[] { "Key Light", "Fill Light" })
		{
			Transform light = Player.Find(name).transform;
			// Each light's forward axis must be within 0.1 degrees of the direction to Union Site;
			// the light's name is the failure message.
			Assert.True(Vector3.Angle(light.forward, target - light.position) < 0.1f, name);
		}
	}

	[Fact]
	public void DebugKeyBSpawnsABuildablePiece()
	{
		Play.Scene("Game");
		Player.Frames(1);
		// Counted before the key press, so the test checks for one new piece rather than a fixed
		// total.
		int before = (Object.FindObjectsOfType(typeof(BuildingPiece)) as BuildingPiece[]).Length;
		Press("b");
		BuildingPiece[] pieces = Object.FindObjectsOfType(typeof(BuildingPiece)) as BuildingPiece[];
		Assert.Equal(before + 1, pieces.Length);
		// The new piece must be buildable and lie within 0.5 units of the Debug Tools object.
		Assert.Contains(pieces, p => p.isBuildable && Vector3.Distance(p.transform.position, Player.Find("Debug Tools").transform.position) < 0.5f);
	}

	[Fact]
	public void PinObjectsHoldsTogether()
	{
		Play.Scene("Game");
		GameObject car = Player.Find("Car"), barrel = Player.Find("Barrel");
		LorvezaHelper.PinObjects(car, barrel);
		Vector3 offset = car.transform.position - barrel.transform.position;
		barrel.rigidbody.velocity = new Vector3(0, 0, 5);
		car.rigidbody.angularVelocity = new Vector3(0, 0, 2);
		Player.Wait(0.5f);
		Assert.True(barrel.transform.position.z > 7);
		// The car must keep its offset to the pushed barrel within 0.01 and stay upright within
		// 0.1 degrees despite its spin, so the pin holds rotation as well as position.
		Assert.True(Vector3.Distance(offset, car.transform.position - barrel.transform.position) < 0.01f);
		Assert.True(Vector3.Angle(Vector3.up, car.transform.up) < 0.1f);
	}

	[Fact]
	public void GameEndSendsTheLevelScoreLog()
	{
		Sandbox();
		Press("escape");
		Player.Wait(2.5f);
		Hashtable form = (Hashtable)EvvivanForm.submitted["player_game_log"];
		// The scorelog field is searched for one comma-separated entry of the level score log.
		Assert.Contains("bonus,emptyscab,40000,", (string)form["scorelog"]);
	}

	// --- the rules they rest on ---

	[Theory]
	[InlineData("crane", "return")]
	[InlineData("sandbox", "Begin")]
	[InlineData("sandbox", "return")]
	public void HintPausesUntilClosed(string hint, string close)
	{
		// Starts as the crane hint text and is replaced when the sandbox hint is the one tested.
		string text = "The crane automatically follows the mouse.";
		if (hint == "crane") Intro();
		else
		{
			Play.Scene("MainMenu");
			Global.use.StartCoroutine(Global.use.FlowSandbox());
			Player.Frames(4);
			text = "Play indefinitely in Sandbox Mode!";
		}
		float time = Time.time;
		Player.Wait(3);
		Assert.True(Play.Shown(text));
		// Time.time standing still through three seconds of waiting shows the game is paused while
		// the hint is up.
		Assert.Equal(time, Time.time);
		if (close == "return") Press("return");
		else Player.Click(close);
		Player.Wait(1.2f);
		Assert.False(Play.Shown(text));
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BudgetHintClosesByClickOrAfter8s(bool click)
	{
		Intro();
		Press("return");
		// Unlike the crane hint, the budget hint leaves timeScale at 1, so the game keeps running
		// while it is shown.
		Player.Wait(7.5f);
		Assert.True(Play.Shown("Your Budget"));
		Assert.Equal(1, Time.timeScale);
		if (click) Press(0);
		else
		{
			// Without a click it is still up 14.5 seconds after the crane hint closed; by 16.7
			// seconds it must be gone on its own.
			Player.Wait(7);
			Assert.True(Play.Shown("Your Budget"));
		}
		Player.Wait(2.2f);
		Assert.False(Play.Shown("Your Budget"));
	}

	[Fact]
	public void SandboxSkipsIntroAndCraneHint()
	{
		Sandbox();
		Assert.False(Gameplay.use.isIntro);
		// Creating the hint by hand checks that the hint itself stays hidden in sandbox, not only
		// that the intro never creates it.
		Object.Instantiate(Gameplay.use.hintControls);
		Player.Frames(2);
		Assert.False(Play.Shown("Controlling the Crane"));
		Assert.Equal(1, Time.timeScale);
	}

	// both union supplies boxed in (their pieces carried off, the car and the barrel in their place): achievement 153
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SandboxEarnsNoAchievements(bool sandbox)
	{
		if (sandbox) Sandbox();
		else Play.Scene("Game");
		Player.Frames(2);
		// Every piece is moved 30 units back in z, clearing the supplies before the car and the
		// barrel are set 1.2 units above them.
		foreach (BuildingPiece piece in Object.FindObjectsOfType(typeof(BuildingPiece)) as BuildingPiece[]) piece.transform.position += new Vector3(0, 0, -30);
		Player.Find("Car").transform.position = Player.Find("Union Supply 1").transform.position + new Vector3(0, 1.2f, 0);
		Player.Find("Barrel").transform.position = Player.Find("Union Supply 2").transform.position + new Vector3(0, 1.2f, 0);
		Player.Wait(10);
		// Expected in a normal game and absent in sandbox.
		Assert.Equal(!sandbox, EvvivanAchievements.instance.earned.Contains(153));
	}

	[Fact]
	public void EscEndsOnlyASandboxGameOnce()
	{
		Play.Scene("Game");
		Press("escape");
		Player.Wait(2.5f);
		// In a normal game ESC ends nothing, so the end horn never sounds.
		Assert.Equal(0, Count("sound endHorn"));
		Sandbox();
		Press("escape");
		Player.Wait(2.5f);
		// A second ESC must not end the sandbox game again: one horn and one submitted log in all.
		Press("escape");
		Player.Wait(2.5f);
		Assert.Equal(1, Count("sound endHorn"));
		Assert.Equal(1, Count("form player_game_log"));
		Assert.True(Play.Shown("Game Summary"));
	}

	[Theory]
	[InlineData(false, false, false)]
	[InlineData(true, false, true)]
	[InlineData(false, true, true)]
	public void DepthPassForSoftParticlesOrDebugDepth(bool debugDepth, bool softParticles, bool depth)
	{
		Play.Scene("Game");
		PostProcessing post = Player.Find("Main Camera").GetComponent<PostProcessing>();
		post.debugDepth = debugDepth;
		post.softParticlesOptions.enabled = softParticles;
		Player.Frames(1);
		// The camera gets a target texture only when debug depth or soft particles call for a
		// depth pass.
		Assert.Equal(depth, PostProcessingHelper.GetPPCamera().targetTexture != null);
	}

	[Fact]
	public void RightButtonThrowsTowardTheCursor()
	{
		Play.Scene("Game");
		Player.Frames(1);
		Vector3 target = Player.Find("City Building").transform.position;
		Play.Point(target);
		Press(1);
		Player.Frames(1);
		Rigidbody crate = Player.Find("Crate(Clone)").rigidbody;
		Assert.True(Vector3.Angle(crate.velocity, target - crate.transform.position) < 3);
		// The crate must fly within 3 degrees of the line to the pointed building at a speed above
		// 25.
		Assert.True(crate.velocity.magnitude > 25);
	}

	[Theory]
	[InlineData("a", -1)]
	[InlineData("d", 1)]
	[InlineData("a d", 0)]
	public void KeysOrbitTheBlimpCamera(string keys, int turn)
	{
		Play.Scene("Game");
		Transform blimp = Player.Find("Blimp Camera").transform;
		Vector3 center = Player.Find("City Center").transform.position;
		Vector3 before = blimp.position - center;
		// Keys are held, not tapped; "a d" holds both at once, and they are expected to cancel.
		foreach (string key in keys.Split(' ')) Player.Key(key, true);
		Player.Wait(3);
		Vector3 after = blimp.position - center;
		// The distance to City Center stays equal to two decimal places, so the camera orbits
		// instead of moving in or out.
		Assert.Equal(before.magnitude, after.magnitude, 2);
		// The angle times the y part of the cross product gives a signed turn about the vertical;
		// rounding makes tiny drift read as 0.
		Assert.Equal(turn, Math.Sign(Math.Round(Vector3.Angle(before, after) * Vector3.Cross(before, after).y)));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DebugShowsLabelsButtonsAndWatches(bool debug)
	{
		Play.Scene("Game");
		Global.use.debug = debug;
		// ScoreKeeper debug is on in both cases, so Global.use.debug alone decides whether the
		// labels show.
		ScoreKeeper.instance.debug = true;
		Player.Frames(2);
		// a union piece touched by the hook, then set on a foundation: a building
		Transform piece = Player.Find("Union Piece(Clone)").transform;
		Player.Button(0, true);
		// With the left button held, the piece is placed 3.9 units below the hook so the hook
		// touches it, then it is let go and set on the foundation.
		piece.position = Player.Find("Union Hook").transform.position + new Vector3(0, -3.9f, 0);
		Player.Frames(2);
		Player.Button(0, false);
		Player.Frames(2);
		piece.position = Player.Find("Union Foundation 1").transform.position + new Vector3(0, 1.2f, 0);
		Player.Frames(2);
		Assert.Equal(debug, Play.Shown("Building: 1 floors"));
		Assert.Equal(debug, Play.Shown("HelloSequence"));
		Assert.Equal(debug, Play.Shown("Score Game: 16000"));
	}

	[Fact]
	public void Create2dLockAndPinObjectsFree()
	{
		Play.Scene("Game");
		GameObject car = Player.Find("Car");
		Vector3 start = car.transform.position;
		LorvezaHelper.Create2dLock(car);
		car.rigidbody.velocity = new Vector3(3, 0, 3);
		car.rigidbody.angularVelocity = new Vector3(1, 1, 1);
		Player.Wait(0.5f);
		Assert.True(car.transform.position.x > start.x + 1);
		Assert.Equal(start.z, car.transform.position.z, 3);
		Assert.True(Vector3.Angle(Vector3.forward, car.transform.forward) < 0.1f);
		// The 2D lock pins z to three places and keeps forward within 0.1 degrees, while x motion
		// and a tilt of over 5 degrees about z still happen.
		Assert.True(Vector3.Angle(Vector3.up, car.transform.up) > 5);

		Play.Scene("Game");
		car = Player.Find("Car");
		GameObject barrel = Player.Find("Barrel");
		LorvezaHelper.PinObjectsFree(car, barrel);
		Vector3 offset = car.transform.position - barrel.transform.position;
		barrel.rigidbody.velocity = new Vector3(0, 0, 5);
		car.rigidbody.angularVelocity = new Vector3(0, 0, 2);
		Player.Wait(0.5f);
		Assert.True(Vector3.Distance(offset, car.transform.position - barrel.transform.position) < 0.01f);
		// PinObjectsFree keeps the offset as PinObjects does, but lets the car tilt over 5 degrees
		// where PinObjects held it within 0.1.
		Assert.True(Vector3.Angle(Vector3.up, car.transform.up) > 5);
	}
}
