/*
 * Drives the title flow and the 3D main menu through the Player host, checking the log, on-screen
 * text, scene objects and the saved profile after scripted input. Each test starts with Play.Scene
 * or Menu, which reset the Player and give a new profile, so profile values start empty. Press
 * turns a point into a click with a frame after the button goes down and after it goes up. Menu
 * loads MainMenu, presses one page item and waits a second, so the tests that use it start on that
 * page.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void Point(string name)
	{
		// Play.Point projects through Camera.main, so the cursor lands wherever the object is on
		// screen from the camera's position at the time of the call.
		Play.Point(Player.Find(name).transform.position);
	}

	// a click on a 3D menu item, as the host's point/down/up
	static void Press(string name)
	{
		Point(name);
		Player.Button(0, true);
		// The frame after the down lets the press be seen before the release, and the frame after
		// the up lets the click be handled before the caller asserts.
		Player.Frames(1);
		Player.Button(0, false);
		Player.Frames(1);
	}

	// the menu, one page opened with its item ("Play" or "Options")
	static void Menu(string page, EnumBuildTarget build = EnumBuildTarget.EvvivanWeb)
	{
		Play.Scene("MainMenu", build);
		Player.Frames(1);
		Press(page);
		// One second is the time the Play click needs to bring the camera to x = 20 in
		// MenuCamera_HoverGrowsAndClickMovesCamera.
		Player.Wait(1);
	}

	static float Scale(string name)
	{
		// Items rest at scale 1; the hover checks compare against 1.09 when grown and 1.01 when
		// back.
		return Player.Find(name).transform.localScale.x;
	}

	static bool Underlined(string quality)
	{
		// The current quality item is marked by the renderer of its "<quality> Underline" object.
		return Player.Find(quality + " Underline").GetComponent<Renderer>().enabled;
	}

	[Fact]
	public void Logos_FadesLogosAndShowsWarning()
	{
		Play.Scene("Logos");
		Player.Wait(6);
		Assert.True(Player.Find("Partner Logo").GetComponent<GUITexture>().color.a <= 0);
		Assert.False(Player.Find("Evnerix Logo").GetComponent<GUITexture>().enabled);
		// Setting show by hand brings up the requirements warning on the next frame without
		// waiting for the scene to set it.
		Player.Find("Logos").GetComponent<SceneLogos>().show = 1;
		Player.Frames(1);
		Assert.True(Play.Shown("System Requirements Not Met"));
	}

	[Theory]
	[InlineData(EnumBuildTarget.EvvivanWeb)]
	[InlineData(EnumBuildTarget.EvvivanStandalone)]
	public void Logos_LicenceRefusedStops(EnumBuildTarget build)
	{
		Play.Scene("Logos", build);
		Player.Wait(12);
		Assert.False(Play.Logged("scene Loading"));
		// After 12 seconds with no sign-in neither build reaches Loading, but only the web build
		// has faded the partner logo to zero alpha.
		Assert.Equal(build == EnumBuildTarget.EvvivanWeb, Player.Find("Partner Logo").GetComponent<GUITexture>().color.a <= 0);
	}

	[Fact]
	public void Login_SignsInAndLoadsMenuThroughLoading()
	{
		Play.Scene("Logos");
		Global.use.FlowLogin(false);
		// Two frames cover the guest sign-in, Loading at 100% and the load of MainMenu.
		Player.Frames(2);
		Assert.True(Play.Logged("signed in as Guest"));
		Assert.True(Play.Logged("scene Loading"));
		Assert.True(Play.Shown("100%"));
		Assert.True(Play.Logged("scene MainMenu"));
	}

	[Fact]
	public void MenuCamera_HoverGrowsAndClickMovesCamera()
	{
		Play.Scene("MainMenu");
		Player.Frames(1);
		Point("Play");
		Player.Frames(20);
		Assert.True(Scale("Play") > 1.09f);
		// Moving the cursor to the screen corner takes it off the item, so 40 frames shrink it
		// back.
		Player.Mouse(0, 0);
		Player.Frames(40);
		Assert.True(Scale("Play") < 1.01f);
		Press("Play");
		Player.Wait(1);
		// With precision 1 xUnit rounds both values to one decimal place, so x must be about 20.0.
		Assert.Equal(20, Camera.main.transform.position.x, 1);
	}

	[Fact]
	public void StartGame_CountsGameAndLoadsGame()
	{
		Menu("Play");
		Global.use.isSandbox = true;   // as back from a sandbox game
		Press("Start Game");
		Assert.True(Play.Logged("scene Game"));
		Assert.False(Global.use.isSandbox);
		// The fresh profile has no count, so one Start Game press gives exactly 1.
		Assert.Equal(1, Evvivan.instance.profile.GetInt("_games_played_sameversion", 0));
	}

	[Theory]
	[InlineData("Start Game")]
	[InlineData("Play Sandbox")]
	public void StartItems_WaitForStreamedLevel(string item)
	{
		Menu("Play", EnumBuildTarget.EvvivanStandalone);
		// Removing Game from the host's scenes makes the level unavailable, so both items show
		// their loading label and ignore presses until Scenes.Register adds it back.
		Player.scenes.Remove("Game");
		Player.Frames(1);
		Assert.Equal("Loading - 0%", Player.Find(item).GetComponent<TextMesh>().text);
		Press(item);
		Player.Frames(3);
		Assert.False(Play.Logged("scene Game"));
		Assert.Equal(0, Evvivan.instance.profile.GetInt("_games_played_sameversion", 0));
		Scenes.Register();
		Player.Frames(1);
		Assert.Equal(item, Player.Find(item).GetComponent<TextMesh>().text);
	}

	[Fact]
	public void StartSandbox_LoadsSandboxGameWithHint()
	{
		// The standalone build is used so the sandbox item is there without setting subscriber or
		// purchased.
		Menu("Play", EnumBuildTarget.EvvivanStandalone);
		Press("Play Sandbox");
		Player.Frames(3);
		Assert.True(Play.Logged("scene Game"));
		Assert.True(Global.use.isSandbox);
		Assert.Equal(1, Evvivan.instance.profile.GetInt("_games_played_sameversion", 0));
		Assert.True(Play.Shown("Play indefinitely in Sandbox Mode!"));
	}

	[Theory]
	[InlineData(false, false, false)]
	[InlineData(true, false, true)]
	[InlineData(false, true, true)]
	public void SandboxItem_OnlyForPayingInWeb(bool subscriber, bool purchased, bool stays)
	{
		Play.Scene("MainMenu");
		Evvivan.instance.profile.subscriber = subscriber;
		Evvivan.instance.profile.purchased = purchased;
		Player.Frames(1);
		// Unity's bool conversion of the found object is false when none is found or it was
		// destroyed.
		Assert.Equal(stays, (bool)Player.Find("Play Sandbox"));
	}

	[Theory]
	[InlineData(EnumBuildTarget.EvvivanStandalone, true)]
	[InlineData(EnumBuildTarget.EvvivanWeb, false)]
	public void Quit_OnlyStandaloneQuits(EnumBuildTarget build, bool quits)
	{
		Play.Scene("MainMenu", build);
		Player.Frames(1);
		// The button is only pressed, not released, at world point (0, -2, 0); Player.quit then
		// shows whether the build quit.
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(0, -2, 0));
		Player.Mouse(p.x, p.y);
		Player.Button(0, true);
		Player.Frames(1);
		Assert.Equal(quits, Player.quit);
	}

	[Fact]
	public void Quality_ClickMakesSettingCurrentAndSaves()
	{
		Menu("Options");
		// With a fresh profile, Good is the current setting when the page opens.
		Assert.True(Underlined("Good"));
		Press("Fastest");
		Assert.True(Underlined("Fastest"));
		Assert.False(Underlined("Good"));
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Assert.Equal("Fastest", Evvivan.instance.profile.GetString("quality", ""));
	}

	[Theory]
	[InlineData("graphicsShaderLevel", 20)]
	[InlineData("graphicsMemorySize", 128)]
	[InlineData("supportsImageEffects", false)]
	[InlineData("supportsShadows", false)]
	public void Quality_FailedSettingGreyInertNotGrowing(string test, object failing)
	{
		// Reflection reads and writes the public static field of the host's SystemInfo named by
		// the row; Play.Scene does not reset these, so the finally block restores both changed
		// values.
		var field = typeof(SystemInfo).GetField(test);
		object passing = field.GetValue(null);
		int memory = SystemInfo.graphicsMemorySize;
		try
		{
			// Memory is raised to 1024 so only the row's field fails; in the memory row the next
			// line sets it to 128 instead.
			SystemInfo.graphicsMemorySize = 1024;
			field.SetValue(null, failing);
			Menu("Options");
			// Read before the press, so the checks show the failing press changed nothing.
			string current = QualityManager.instance.currentSetting.name;
			Assert.Equal(Color.gray, Player.Find("Fantastic").GetComponent<Renderer>().material.color);
			Point("Fantastic");
			Player.Frames(20);
			Assert.True(Scale("Fantastic") < 1.01f);
			Press("Fantastic");
			Assert.True(Underlined(current));
			Assert.Equal(current, Evvivan.instance.profile.GetString("quality", ""));
		}
		finally
		{
			SystemInfo.graphicsMemorySize = memory;
			field.SetValue(null, passing);
		}
	}

	[Fact]
	public void AlternateView_ClickFlipsOptionAndGameToggles()
	{
		Menu("Options");
		Press("Alternate View");
		Assert.Equal(1, Evvivan.instance.profile.GetInt("toggleAlternateView", 0));
		Assert.True(Player.Find("Alternate View Check").GetComponent<Renderer>().enabled);
		Assert.True(Play.Logged("profile saved"));
		Press("Alternate View");
		// The default of 1 makes this fail if the key were missing, so it proves a saved 0.
		Assert.Equal(0, Evvivan.instance.profile.GetInt("toggleAlternateView", 1));
		Assert.False(Player.Find("Alternate View Check").GetComponent<Renderer>().enabled);
		// A third press leaves the option on, so in the game a space press and release keeps the
		// blimp view.
		Press("Alternate View");
		Player.Load("Game");
		Player.Frames(3);
		Player.Key("space", true);
		Player.Frames(1);
		Player.Key("space", false);
		Player.Frames(2);
		Assert.True(CameraManager.use.IsStateActive("blimp"));
	}

	[Theory]
	[InlineData(EnumBuildTarget.EvvivanStandalone, true)]
	[InlineData(EnumBuildTarget.EvvivanWeb, false)]
	public void Labels_ShowLoginOwnerAndVersion(EnumBuildTarget build, bool owner)
	{
		Play.Scene("MainMenu", build);
		// Both values are set before the first frame, when the labels read them; "2.1" is shown as
		// "2.1.0-0".
		Evvivan.instance.profile.name = "Ann";
		Global.use.gameVersion = "2.1";
		Player.Frames(1);
		Assert.True(Play.Shown("Logged in as: Ann"));
		Assert.True(Play.Shown("2.1.0-0"));
		Assert.Equal(owner, Play.Shown("Property of  <>"));
	}
}
