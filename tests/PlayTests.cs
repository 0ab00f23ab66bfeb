/*
 * Plays whole games through the Player host and checks the crane game's scoring, budget, game end,
 * achievements, conversations, cameras, highlights and sounds. Game skips the intro by marking two
 * earlier games of this version on the fresh profile, sets the view toggle and sandbox flag, then
 * loads Game directly. Hook and Throw act for the user by moving an object onto the union crane's
 * hook while the button is held. Seen, At and Count read back the screen and the log, so order
 * checks compare first-seen indexes; frames are counted at 50 a second, as in Play.Until.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Scab AI, score and budget, game end, records, conversations, cameras, highlights, sounds
public class PlayTests
{
	// a later game of this version (no intro), as a second Start Game click gives
	static void Game(bool sandbox = false, int toggleView = 0)
	{
		// MainMenu is loaded first so Play.Scene's reset and new profile come before the profile
		// values are set.
		Play.Scene("MainMenu");
		Evvivan.instance.profile.SetInt("_games_played_sameversion", 2);
		Evvivan.instance.profile.SetInt("toggleAlternateView", toggleView);
		Global.use.isSandbox = sandbox;
		Player.Load("Game");
	}

	// every text shown over that time, in the order it first showed
	static List<string> Seen(float seconds)
	{
		List<string> seen = new List<string>();
		// Frames are 0.02 s, so Seen(8) runs 400 frames.
		for (int i = 0; i < seconds / 0.02f; i++)
		{
			Player.Frames(1);
			// Only texts not collected yet are added, so each keeps the index of its first frame
			// on screen.
			seen.AddRange(Player.screen.Where(s => !seen.Contains(s)));
		}
		return seen;
	}

	static int At(List<string> seen, string text)
	{
		// Gives -1 when the text never showed, which the tests use for conversations that must not
		// play.
		return seen.FindIndex(s => s.Contains(text));
	}

	static int Count(string line)
	{
		// Prefix matching counts each logged play of a sound, such as every "sound siren" line.
		return Player.log.Count(l => l.StartsWith(line));
	}

	static Crane Union { get { return ConstructionManager.use.unionSite.crane; } }

	/// <summary>
	/// An empty name when no camera state is current, as Unity's bool check on the state is false.
	/// </summary>
	static string View { get { CameraStateBase state = CameraManager.use.CurrentState(); return state ? state.stateName : ""; } }

	// the user holds the button and puts the object against the union hook, which takes it
	static GameObject Hook(string name)
	{
		GameObject go = Player.Find(name);
		// The button goes down before the move so the hook takes the object while it is held; two
		// frames let it attach.
		Player.Button(0, true);
		go.transform.position = Union.hook.transform.position;
		Player.Frames(2);
		return go;
	}

	// lets the hooked object go and sends it off at that velocity (given already as it leaves the hook when fast)
	static GameObject Throw(string name, Vector3 velocity, bool fast = false)
	{
		GameObject go = Hook(name);
		Player.Button(0, false);
		Player.Frames(1);
		// With fast set the velocity is also given in the frame the object leaves the hook, not
		// only after it.
		if (fast) go.rigidbody.velocity = velocity;
		Player.Frames(1);
		go.rigidbody.velocity = velocity;
		Player.Frames(5);
		return go;
	}

	static int Earned(int id)
	{
		// 1 or 0 so the result compares directly with the int test data.
		return EvvivanAchievements.instance.earned.Contains(id) ? 1 : 0;
	}

	// --- the features ---

	[Fact]
	public void ScabCraneStacksAPieceOnItsSite()
	{
		Game();
		// Up to 15 seconds, which is 750 frames.
		Assert.True(Play.Until(() => ConstructionManager.use.scabSite.CountBuildings() > 0, 15));
	}

	[Fact]
	public void WagesAndCraneComeOffTheBudget()
	{
		Game();
		Player.Wait(2);
		Assert.Equal(10000f, (float)ScoreManager.use.receipts["Wages"], 0);
		Assert.InRange((float)ScoreManager.use.receipts["Crane"], 600, 1400);
		// If the budget starts at the 5,000,000 the sandbox keeps, wages of 10,000 and a crane
		// cost of 600 to 1,400 leave 4,988,600 to 4,989,400; the lower bound allows 200 more.
		Assert.InRange(ScoreManager.use.money, 4988400, 4989400);
		Assert.True(Play.Until(() => Play.Shown("$4,98"), 2));   // the display rolls after the budget
	}

	[Fact]
	public void TimerRunsOutEndsTheGame()
	{
		Game();
		// A five-second game leaves 3.5 s after the wait, which shows as 0:03.
		Player.Find("Timer").GetComponent<Timer>().gameLength = 5;
		Player.Wait(1.5f);
		Assert.True(Play.Shown("0:03"));
		Assert.True(Play.Until(() => Player.Find("Timer").transform.localScale.x > 1.1f, 2));
		Assert.True(Play.Until(() => Time.timeScale == 0, 4));
		Player.Wait(2);
		Assert.True(Play.Logged("sound endHorn"));
		Assert.True(Play.Shown("Score: 40000"));   // the empty-scab bonus
		Player.Wait(8);
		// Eight more seconds after the end bring the music volume to zero within two decimal
		// places.
		Assert.Equal(0, Player.Find("Music").GetComponent<AudioSource>().volume, 2);
		Player.Click("Main Menu");
		Player.Frames(1);
		Assert.True(Player.Find("Start Game"));
	}

	[Fact]
	public void FastThrowsAreRecordedPerLevelForAchievement150()
	{
		Game();
		// 24 fast throws in one game do not earn achievement 150, and after a new game 1 + 24 = 25
		// throws do, so the records are counted per game.
		for (int i = 0; i < 24; i++) Throw("Car", new Vector3(-30, 0, 0), true);
		Assert.Equal(0, Earned(150));
		Global.use.FlowGame();   // a new game: the level's records start again
		Player.Frames(2);
		Throw("Car", new Vector3(-30, 0, 0), true);
		Assert.Equal(0, Earned(150));
		for (int i = 0; i < 24; i++) Throw("Car", new Vector3(-30, 0, 0), true);
		Assert.Equal(1, Earned(150));
	}

	[Fact]
	public void ConversationPlaysLineByLineWithPortraitAndVoice()
	{
		// A fresh profile has no games played, so loading Game plays the intro conversation.
		Play.Scene("Game");   // the first game's intro says hello
		Transform face = Player.Find("Union Picture").transform;
		float down = face.position.y;
		Player.Wait(1.5f);
		Assert.True(Play.Shown("Union crane here. We"));
		// The union portrait rises more than 2 units while the union speaks, and only the union
		// voice has played by then.
		Assert.True(face.position.y > down + 2);
		Assert.True(Play.Logged("sound unionHappy"));
		Assert.False(Play.Logged("sound scabHappy"));
		Player.Wait(3.5f);
		Assert.True(Play.Shown("Scab crane."));
		Assert.True(Play.Logged("sound scabHappy"));
	}

	[Fact]
	public void HoldingSpaceShowsTheBlimpView()
	{
		Game();
		Player.Wait(1);
		// Distance from the main camera to the named view's object; under 1 means the camera has
		// arrived.
		Func<string, float> off = view => Vector3.Distance(Camera.main.transform.position, Player.Find(view).transform.position);
		Player.Key("space", true);
		Player.Wait(2);
		Assert.True(off("Blimp Camera") < 1);
		Player.Key("space", false);
		Player.Wait(2);
		Assert.True(off("Crane Camera") < 1);
	}

	[Fact]
	public void CarryingAPieceShowsStackGlowsInsteadOfPickupGlows()
	{
		Game();
		Player.Wait(1);
		// Highlights are counted by clone name: two pickup glows while idle, eight stack glows
		// once a piece is hooked.
		Func<string, int> glows = name => (UnityEngine.Object.FindObjectsOfType(typeof(ActionHighlight)) as ActionHighlight[]).Count(h => h.name == name + "(Clone)");
		Assert.Equal(2, glows("Highlight Pickup"));
		Assert.Equal(0, glows("Highlight Stack"));
		Hook("Union Piece(Clone)");
		Player.Frames(2);
		Assert.Equal(0, glows("Highlight Pickup"));
		Assert.Equal(8, glows("Highlight Stack"));
	}

	[Fact]
	public void ThrownCarHonksFliesAndHonksOnLanding()
	{
		Game();
		Player.Wait(1);
		Hook("Car");
		Assert.True(Play.Logged("sound hookAttach") && Play.Logged("sound carHorn"));
		Throw("Car", new Vector3(-20, -8, 0), true);
		Assert.True(Play.Logged("sound hookDetatch") && Play.Logged("sound carFlying"));
		// The short honk is not logged at the throw, only when the car lands within three seconds.
		Assert.False(Play.Logged("sound carHornShort"));
		Assert.True(Play.Until(() => Play.Logged("sound carHornShort"), 3));
	}

	// --- the rules they rest on ---

	[Fact]
	public void ScoreKeeperCombosNormalizesAndBonuses()
	{
		Play.Scene("MainMenu");
		ScoreKeeper k = ScoreKeeper.instance;
		Assert.Equal(1000, k.ScoreEvent("stack", "a", 1049).points);
		Assert.Equal(1550, k.ScoreEvent("stack", "b", 1049).points);   // x1.5
		Assert.Equal(1000, k.ScoreEvent("throw", "c", 1049).points);   // another combo
		Player.Wait(21);
		Assert.Equal(1000, k.ScoreEvent("stack", "d", 1049).points);   // timed out
		Assert.Equal(1000, k.ScoreEvent("what", "e", 1049).points);
		Assert.True(Play.Logged("warning: Tried to score an unknown combo type: 'what'"));
		Assert.Equal(50000, k.Bonus("unionwin").points);
		Assert.Null(k.Bonus("nothing"));
		Assert.True(Play.Logged("warning: No bonus found: nothing"));
		// The five scores add up to 1000 + 1550 + 1000 + 1000 + 1000 = 5550; the unknown bonus
		// adds nothing.
		Assert.Equal(5550 + 50000, k.scoresLevel.total);
	}

	[Theory]
	[InlineData(-10, 0)]
	[InlineData(-100, 1)]
	public void ThrowsScoreOver20mAndAchieve60m(float speed, int far)
	{
		Game();
		Player.Wait(1);
		Throw("Car", new Vector3(speed, -8, 0));
		Player.Wait(3);
		Assert.Equal(far, Earned(166));
		// The slow throw scores nothing, while the fast one earns achievement 166 and at least
		// 12,000 points.
		Assert.True(far == 1 ? ScoreKeeper.instance.scoresLevel.total >= 12000 : ScoreKeeper.instance.scoresLevel.total == 0);
	}

	[Theory]
	[InlineData(true, 225000)]
	[InlineData(false, 0)]
	public void CityLawsuitOnlyWhenUnionWrecksACityBuilding(bool hooked, int cost)
	{
		Game();
		Player.Wait(1);
		Vector3 toCity = new Vector3(-45, -7, 20);
		if (hooked) Throw("Car", toCity);
		else
		{
			// The car is placed 4 units below the hook so it is never hooked, then given the same
			// velocity as a throw.
			Player.Find("Car").transform.position = Union.hook.transform.position + Vector3.down * 4;
			Player.Find("Car").rigidbody.velocity = toCity;
		}
		Assert.True(Play.Until(() => Player.Find("City Rubble(Clone)"), 2));
		Player.Frames(2);
		// With no lawsuit the receipt entry is null, so ?? 0f makes the unhooked row compare 0.
		Assert.Equal(cost, (float)(ScoreManager.use.receipts["City Lawsuit"] ?? 0f));
		Assert.Equal(hooked, Play.Shown("-$225k Collateral Damage"));
		Assert.NotNull(Camera.main.GetComponent<ShakeCamera>());
	}

	[Fact]
	public void LowBudgetWarnsSlowsTimeAndEndsOnceAtZero()
	{
		Game();
		ScoreManager.use.money = 30000;
		// Money is set just above the warning level; the low-money sound follows within two
		// frames.
		ScoreManager.use.endMoneyWarning = 20000;
		Player.Frames(2);
		Assert.True(Play.Logged("sound lowMoney"));
		Assert.True(Play.Until(() => Time.timeScale < 0.9f && Time.timeScale > 0, 4));
		List<string> seen = Seen(8);
		Assert.True(At(seen, "The budget's running") >= 0);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("$0", Player.screen);
		// The end horn and the game log form each appear once even though the budget sits at zero
		// for the rest of the run.
		Assert.Equal(1, Count("sound endHorn"));
		Assert.Equal(1, Count("log: form player_game_log"));
	}

	[Fact]
	public void SandboxSpendsNothing()
	{
		Game(sandbox: true);
		Player.Wait(1);
		// The sandbox budget stays at 5,000,000 and no dollar amounts are shown.
		Assert.Equal(5000000, ScoreManager.use.money);
		Assert.True(Play.Shown("Sandbox Mode"));
		Assert.False(Play.Shown("$"));
	}

	[Theory]
	[InlineData(2, true)]
	[InlineData(1, false)]
	public void UnionComboMakesScabThrowWithSirensAndActionCamera(int destroyed, bool attacks)
	{
		Game();
		Player.Frames(1);
		// Only the constructor is run; the message object is not kept.
		new MessageAttackFinished(EnumSide.Union, 0, destroyed);
		// Waits for either outcome: the scab's attack switches to the action view, otherwise the
		// scab builds.
		Assert.True(Play.Until(() => View == "action" || ConstructionManager.use.scabSite.CountBuildings() > 0, 20));
		Assert.Equal(attacks, View == "action");
		if (!attacks) return;
		int money = ScoreManager.use.money;
		Player.Wait(2.1f);
		// No money is spent during the action view, while three sirens play; the cost comes after
		// the camera is back at the crane.
		Assert.Equal(money, ScoreManager.use.money);
		Assert.Equal(3, Count("sound siren"));
		Assert.True(Play.Until(() => View == "crane", 3));
		Player.Wait(0.1f);
		Assert.True(ScoreManager.use.money < money);
	}

	[Fact]
	public void ConversationQueueIgnoresEarlyThenPlaysByPriorityUntilExpired()
	{
		Game();
		ConversationQueue q = ConversationQueue.use;
		q.Enqueue(new QueuedConversation("AttackWeakUnion", 900, 30));   // within the initial ignore period
		Player.Wait(1.1f);
		q.Enqueue(new QueuedConversation("StackScab", 300, 30));
		Player.Frames(1);
		q.Enqueue(new QueuedConversation("TipBuildingUnion", 350, 30));
		q.Enqueue(new QueuedConversation("FinishBuildingScab", 400, 30));
		// Entries here are 1.1 s in with priorities from 300 to 500; the checks go by the texts
		// shown, in first-seen order.
		q.Enqueue(new QueuedConversation("AttackWeakScab", 500, 1));   // dies while another plays
		List<string> seen = Seen(9);
		Assert.Equal(-1, At(seen, "Was that"));
		Assert.Equal(-1, At(seen, "Ha! You"));
		Assert.True(At(seen, "He's stacking") > At(seen, "Look at my"));
		Assert.True(At(seen, "Done! And") > At(seen, "He's stacking"));
		Assert.Equal(-1, At(seen, "Timber!"));
	}

	[Fact]
	public void OneLineConversationIsNotCutOffByTheNext()
	{
		Game();
		Player.Wait(1.1f);
		// The one-line conversation plays in full and the lower one never shows within four
		// seconds.
		ConversationQueue.use.Enqueue(new QueuedConversation("TipBuildingUnion", 300, 30));
		ConversationQueue.use.Enqueue(new QueuedConversation("StackUnion", 200, 30));
		List<string> seen = Seen(4);
		Assert.True(At(seen, "Timber!") >= 0);
		Assert.Equal(-1, At(seen, "Going up!"));
	}

	[Theory]
	[InlineData("No conversation for dialogue at line 1", "Union\tHi\tHappy\t0")]
	[InlineData("Invalid number of parameters(3) on line 2", "Hello\nUnion\tHi\tHappy")]
	public void ConversationFileErrorsGiveTheLine(string error, string text)
	{
		Play.Scene("MainMenu");
		Player.scenes["Talk"] = () => Scenes.Add<CraneWarsSpeechEventManager>(new GameObject("Talk")).conversationFile = new TextAsset(text);
		Player.Load("Talk");
		Assert.True(Play.Logged("error: " + error));
	}

	[Theory]
	[InlineData(3, 0, "That's what a")]
	[InlineData(0, 150, "Special")]
	[InlineData(0, 50, "Was that")]
	public void AttackReactionIsComboStrongOrWeak(int destroyed, float damage, string line)
	{
		Game();
		Player.Wait(1.1f);
		new MessageAttackFinished(EnumSide.Union, damage, destroyed);
		List<string> seen = Seen(8.5f);
		Assert.True(At(seen, "Bullseye!") >= 0);
		Assert.True(At(seen, line) > At(seen, "Bullseye!"));
		// Exactly one of the three reactions plays, always after "Bullseye!".
		Assert.Equal(1, new[] { "That's what a", "Special", "Was that" }.Count(s => At(seen, s) >= 0));
	}

	[Fact]
	public void HighlightStateFollowsTheUnionHook()
	{
		Game();
		Assert.Equal(HighlightState.Idle, HighlightManager.use.state);
		// The state starts Idle and becomes CanPickup within 0.1 s, which is 5 frames.
		Assert.True(Play.Until(() => HighlightManager.use.state == HighlightState.CanPickup, 0.1f));
		Hook("Car");
		Assert.Equal(HighlightState.CanThrow, HighlightManager.use.state);
		Player.Button(0, false);
		Player.Frames(2);
		Assert.Equal(HighlightState.Idle, HighlightManager.use.state);
		// After release it stays Idle for a while and is CanPickup again 0.8 s later.
		Player.Wait(0.8f);
		Assert.Equal(HighlightState.CanPickup, HighlightManager.use.state);
		Hook("Union Piece(Clone)");
		Assert.Equal(HighlightState.CanStack, HighlightManager.use.state);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void SpaceHoldsOrTogglesTheBlimpView(int toggle, bool afterRelease)
	{
		Game(toggleView: toggle);
		Player.Frames(2);
		Player.Key("space", true);
		Player.Frames(1);
		Assert.True(CameraManager.use.IsStateActive("blimp"));
		Player.Key("space", false);
		Player.Frames(1);
		// With the toggle off the view lasts only while space is held; with it on, a second press
		// turns it off.
		Assert.Equal(afterRelease, CameraManager.use.IsStateActive("blimp"));
		Player.Key("space", true);
		Player.Frames(1);
		Player.Key("space", false);
		Player.Frames(1);
		Assert.False(CameraManager.use.IsStateActive("blimp"));
	}

	[Fact]
	public void SoundsKeepTheirLimitsAndMute()
	{
		Game();
		Player.Frames(1);
		SoundPlayer p = GameSounds.instance.player;
		p.Play("siren");
		p.Play("siren");
		Player.Frames(1);
		Assert.Equal(1, Count("sound siren"));   // one at a time
		Player.Wait(0.52f);
		p.Play("siren");
		Player.Frames(1);
		Assert.Equal(2, Count("sound siren"));
		p.Play("impact");
		p.Play("impact");
		Player.Frames(1);
		Assert.Equal(1, Count("sound impact"));   // not within 20% of the clip
		for (int i = 0; i < 3; i++)
		{
			Player.Wait(0.12f);
			p.Play("impact");
		}
		Player.Frames(1);
		// Four impact plays give three log lines in total.
		Assert.Equal(3, Count("sound impact"));   // three at once
		p.Play("nothing");
		Player.Frames(1);
		Assert.True(Play.Logged("warning: Sound Player tried to play an unknown event: nothing"));
		Global.use.muteSound = Global.use.muteMusic = true;
		Player.Wait(1);
		p.Play("siren");
		Player.Frames(1);
		// Muted, the siren played after a second is not logged, and the union crane's and music's
		// volumes are zero.
		Assert.Equal(2, Count("sound siren"));
		Assert.Equal(0, Union.GetComponent<AudioSource>().volume);
		Assert.Equal(0, Player.Find("Music").GetComponent<AudioSource>().volume);
	}
}
