using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene played from the start; the rules of damage, floor sensors and supplies
public class GameTests
{
	/// <summary>
	/// Tests set pieces here to keep them away from both cranes while they are hit or while a
	/// supply is watched.
	/// </summary>
	static readonly Vector3 Spot = new Vector3(0, 1.2f, -30);   // open ground out of both cranes' reach

	// hears the game's messages
	class Spy : MonoBehaviour
	{
		/// <summary>
		/// Static, so that Listen can hand back the list the handlers fill; Listen clears it, so
		/// earlier tests' messages don't leak in.
		/// </summary>
		public static List<Message> got = new List<Message>();
		void _NewGame(MessageNewGame m) { got.Add(m); }
		void _FloorDestroyed(MessageFloorDestroyed m) { got.Add(m); }
		void _BuildingFinished(MessageBuildingFinished m) { got.Add(m); }
		void _AttackFinished(MessageAttackFinished m) { got.Add(m); }
		void _BackgroundDestroyed(MessageBackgroundDestroyed m) { got.Add(m); }
	}

	static List<Message> Listen()
	{
		Spy.got.Clear();
		Spy spy = (Spy)new GameObject("Spy").AddComponent(typeof(Spy));
		// The Spy listens on all four channels, so one list gathers game, building, gameplay and
		// collision messages together.
		foreach (string channel in new[] { "game", "building", "gameplay", "collision" }) Messenger.use.Listen(channel, spy);
		return Spy.got;
	}

	// the Game scene as a later game of this version (no intro), a couple of frames in
	static List<Message> Game()
	{
		Play.Scene("Game");
		// Set after the scene is loaded but before the two frames run, so that the intro is
		// skipped.
		Evvivan.instance.profile.SetInt("_games_played_sameversion", 2);
		List<Message> got = Listen();
		Player.Frames(2);
		return got;
	}

	static T Get<T>(string name) where T : Component
	{
		// Player.Find skips prefabs and destroyed objects and returns null when no such object
		// exists, so a wrong name fails here.
		return Player.Find(name).GetComponent<T>();
	}

	// the piece waiting at that union supply
	static BuildingPiece Supply(int n)
	{
		Vector3 at = Player.Find("Union Supply " + n).transform.position;
		// A piece counts as that supply's piece if it lies within 2 units of the supply;
		// FirstOrDefault gives null when none is there.
		return UnityEngine.Object.FindObjectsOfType(typeof(BuildingPiece)).Cast<BuildingPiece>().FirstOrDefault(p => (p.transform.position - at).magnitude < 2);
	}

	// the user's crane: hold the button over the thing until the hook has it
	static CraneHook PickUp(Component thing)
	{
		CraneHook hook = Get<CraneHook>("Union Hook");
		Play.Point(thing.transform.position);
		Player.Button(0, true);
		// Waits until the hook holds this very object, not just any pickup; the button stays held
		// on return, so callers release it.
		Play.Until(() => hook.pickup && hook.pickup.gameObject == thing.gameObject, 6);
		return hook;
	}

	// carried to Union Foundation 5; let go once its catcher takes the piece
	static Building Ground(BuildingPiece piece)
	{
		CraneHook hook = PickUp(piece);
		Foundation f = Get<Foundation>("Union Foundation 5");
		Play.Point(f.transform.position);
		// The hook lets go once the foundation's catcher has the piece; the button is released
		// only after that, then 3 s (150 frames) let it settle.
		Play.Until(() => !hook.pickup, 12);
		Player.Button(0, false);
		Player.Wait(3);
		// Null if the foundation never got a building, which then fails the caller's asserts.
		return f.building;
	}

	// the hands: the piece set above the top floor, where the catcher takes it
	static void Stack(Building b, BuildingPiece piece)
	{
		// Two units above the top floor's locator, so the catcher can take it within the 2 s that
		// follow.
		piece.transform.position = b.topFloor.locatorNextPiece.position + Vector3.up * 2;
		Player.Wait(2);
	}

	// the hands: the hitter set just left of the target and pushed into it, then lifted away till the contact ends
	static void Hit(Component target, Component hitter, float speed)
	{
		BoxCollider a = target.GetComponent<BoxCollider>(), b = hitter.GetComponent<BoxCollider>();
		// The gap is half of each box's width plus 0.05: at 5 m/s a 0.02 s step moves 0.1 m, so
		// contact comes within the first frame.
		hitter.transform.position = target.transform.TransformPoint(a.center) - Vector3.right * (a.size.x / 2 + b.size.x / 2 + 0.05f);
		hitter.rigidbody.velocity = Vector3.right * speed;
		Player.Frames(2);
		// Lifting the hitter 100 up and stopping it ends the contact, so each call makes one
		// impact.
		hitter.transform.position += Vector3.up * 100;
		hitter.rigidbody.velocity = Vector3.zero;
		Player.Frames(1);
	}

	// --- the features ---

	[Fact]
	public void FirstGamePlaysIntro()
	{
		// No profile setting here, so the scene plays as a first game and runs the intro.
		Play.Scene("Game");
		List<Message> got = Listen();
		Crane crane = Get<Crane>("Union Crane");
		Play.Point(new Vector3(-30, 0, 30));
		Player.Wait(3);
		Assert.Single(got.OfType<MessageNewGame>());
		Assert.True(Gameplay.use.isIntro);
		Assert.True(Play.Shown("Union crane here."));
		// Rounded to one decimal place: the arm still faces forward although the cursor points
		// elsewhere.
		Assert.Equal(0, Vector3.Angle(crane.craneArmSwivel.forward, Vector3.forward), 1);
		Player.Wait(7);
		// Ten seconds in, the blimp camera is showing; at 21 s it is gone again.
		Assert.True(CameraManager.use.IsStateActive("blimp"));
		Player.Wait(11);
		Assert.False(CameraManager.use.IsStateActive("blimp"));
		Assert.True(Play.Shown("Controlling the Crane"));
		// The dialog pauses the game; Player.Wait still passes because it counts frames, though
		// FixedUpdate and physics are skipped while timeScale is 0.
		Assert.Equal(0, Time.timeScale);
		Player.Click("OK");
		// The button is matched by its text in the next frame's OnGUI.
		Player.Wait(2);
		Assert.False(Gameplay.use.isIntro);
		Player.Wait(6);
		Assert.True(Play.Shown("That number up top"));
		Assert.True(Play.Logged("profile saved"));
	}

	[Fact]
	public void LaterGameAndSandboxSkipIntro()
	{
		Game();
		Player.Wait(3);
		Assert.False(Gameplay.use.isIntro);
		Assert.False(Play.Shown("Union crane here."));
		Play.Scene("MainMenu");
		// Started on Global by hand; the 3 s that follow let it load the Game scene, which
		// Player.Load logs as "scene Game".
		Global.use.StartCoroutine(Global.use.FlowSandbox());
		Player.Wait(3);
		Assert.True(Play.Logged("scene Game"));
		Assert.False(Gameplay.use.isIntro);
		Assert.False(Play.Shown("Union crane here."));
	}

	[Fact]
	public void PlayerCranePicksUpAndDrops()
	{
		Game();
		Pickupable barrel = Get<Pickupable>("Barrel");
		Crane crane = Get<Crane>("Union Crane");
		Play.Point(Player.Find("Car").transform.position);   // the hook comes from the car, lowering between the camera and the barrel
		Player.Wait(6);
		CraneHook hook = PickUp(barrel);
		Assert.Equal(barrel, hook.pickup);
		Vector3 toBarrel = barrel.transform.position - crane.craneArmSwivel.position;
		Assert.True(Vector3.Angle(crane.craneArmSwivel.forward, new Vector3(toBarrel.x, 0, toBarrel.z)) < 10);
		Player.Wait(1);
		Assert.True(barrel.transform.position.y > 1.5f);   // lifted (it stands at 0.7)
		Player.Button(0, false);
		Player.Frames(2);
		Assert.Null(hook.pickup);
		Assert.False(barrel.IsConnected());
		Play.Point(new Vector3(17, 0, 0));
		Player.Wait(8);
		// Rounded to two decimal places, the pulley ends at the arm's full length.
		Assert.Equal(crane.maxArmLength, crane.pulley.localPosition.z, 2);
	}

	[Fact]
	public void SupplySpawnsAgainAfterItsPieceLeft()
	{
		Game();
		BuildingPiece first = Supply(1);
		first.transform.position = Spot;
		Player.Wait(4);
		// Four seconds after its piece left there is no new one yet; two seconds later there is.
		Assert.Null(Supply(1));
		Player.Wait(2);
		BuildingPiece next = Supply(1);
		Assert.NotNull(next);
		Assert.Equal(EnumSide.Union, next.property.owner);
	}

	[Fact]
	public void BuildingStartsOnFoundationAndStacks()
	{
		Game();
		BuildingPiece ground = Supply(2), next = Supply(1);
		Building b = Ground(ground);
		SiteHandler site = ConstructionManager.use.unionSite;
		Assert.Equal(ground, b.groundFloor);
		Assert.Equal(1, site.CountBuildings());
		// Log lines from the game's sound calls are checked by their text.
		Assert.True(Play.Logged("sound buildingStarted"));
		// Set by hand 3 above the locator, so the catcher stacks it without the crane.
		next.transform.position = ground.locatorNextPiece.position + Vector3.up * 3;
		Player.Wait(2);
		Assert.Equal(next, ground.upstairs);
		Assert.Equal(2, site.CountFloors());
		Assert.Equal(2, site.TallestBuildingHeight());
		Assert.True(Play.Logged("sound floor2"));
	}

	[Fact]
	public void FinishedPieceOnTopCompletesBuilding()
	{
		List<Message> got = Game();
		Building b = Ground(Supply(2));
		Foundation f = b.foundation;
		BuildingPiece finished = null;
		// the user keeps stacking supplies until one comes finished (more likely as the building grows)
		for (int i = 0; i < 40 && !finished; i++)
		{
			foreach (BuildingPiece p in new[] { Supply(1), Supply(2) })
			{
				if (!p) continue;
				// If both supplies hold finished pieces, the second one checked is kept.
				if (p.isFinished) finished = p;
				else if (b.floors.Count < 4) Stack(b, p);
				else p.transform.position = Spot - Vector3.right * 5 * i;
			}
			Player.Wait(0.5f);
		}
		Assert.NotNull(finished);
		Stack(b, finished);
		Assert.True(b.isFinished);
		Assert.Single(got.OfType<MessageBuildingFinished>());
		Assert.True(Player.Find("Finish Glow(Clone)"));
		// At least four shells must exist.
		Assert.True(UnityEngine.Object.FindObjectsOfType(typeof(FireworksShell)).Length >= 4);   // from the glow and the ground floor
		Player.Wait(4);
		Assert.False(b.groundFloor.renderer.enabled);
		Assert.Equal(b.groundFloor.transform, Player.Find("Awning(Clone)").transform.parent);
		Assert.True((f.locatorFirstPiece.position - b.groundFloor.transform.position).magnitude < 0.01f);
		foreach (BuildingPiece floor in b.floors)
		{
			Assert.True(floor.isFinished);
			Assert.Equal(1f, floor.visuals.rendererC.material.GetColor("_BlendData").a);
			// Every floor but the ground one is joined to the floor below it.
			if (floor.downstairs) Assert.Equal(floor.downstairs.rigidbody, floor.GetComponent<FixedJoint>().connectedBody);
		}
	}

	[Fact]
	public void DamageSmokesBurnsAndBreaksPiece()
	{
		List<Message> got = Game();
		BuildingPiece piece = Supply(1);
		piece.transform.position = Spot;
		Rigidbody car = Get<Rigidbody>("Car");
		// Each wait of 1.5 s keeps the next car hit from being ignored as a repeat by the same
		// hitter.
		Player.Wait(1.5f);
		Hit(piece, car, 6);
		Assert.True(Player.Find("Smoke(Clone)"));
		Assert.False(Player.Find("Flames(Clone)"));
		Player.Wait(1.5f);
		Hit(piece, car, 10);
		Assert.True(Player.Find("Flames(Clone)"));
		Player.Wait(1.5f);
		Hit(piece, car, 20);
		// A destroyed piece tests false.
		Assert.False(piece);
		Assert.True(Player.Find("Union Piece Rubble(Clone)"));
		Assert.Single(got.OfType<MessageFloorDestroyed>());
	}

	[Fact]
	public void CityBuildingBreaksOnHardHitAndBlamesThrower()
	{
		List<Message> got = Game();
		BuildingPiece scab = Get<BuildingPiece>("Scab Piece(Clone)");
		scab.transform.position = new Vector3(-12, 1.2f, 0);
		PickUp(scab);
		Player.Button(0, false);
		Player.Frames(2);
		// Player.Find returns the first live match in creation order, so after the first City
		// Building is gone the same name finds the next one.
		GameObject first = Player.Find("City Building");
		Hit(first.transform, Get<Rigidbody>("Car"), 12);   // the car's magnifier makes it hard enough
		Assert.False(first);
		Assert.True(Player.Find("City Rubble(Clone)"));
		GameObject second = Player.Find("City Building");
		// The scab was lifted and dropped by the user's crane, so this hit is blamed on Union; 19
		// leaves the building standing, 22 breaks it.
		Hit(second.transform, scab, 19);
		Assert.True(second);
		Hit(second.transform, scab, 22);
		Assert.False(second);
		Assert.Equal(new[] { EnumSide.Nobody, EnumSide.Union }, got.OfType<MessageBackgroundDestroyed>().Select(m => m.culprit));
	}

	[Fact]
	public void FastReleaseTracksAttackOnOtherSide()
	{
		List<Message> got = Game();
		BuildingPiece scab = Player.Find("Scab Piece(Clone)").GetComponent<BuildingPiece>(), union = Supply(1);
		scab.transform.position = Spot;
		union.transform.position = Spot + Vector3.forward * 10;
		Rigidbody car = Get<Rigidbody>("Car");
		PickUp(car);
		Play.Point(new Vector3(-32.6f, 0, 27.6f));
		Player.Wait(4);
		Play.Point(new Vector3(-1.4f, 0, 27.6f));
		// The car is thrown once it moves faster than 12 m/s along x.
		Play.Until(() => car.velocity.x > 12, 4);
		Player.Button(0, false);
		Player.Frames(2);
		Assert.True(Player.Find("Attack Score Tracker"));
		Hit(union, Get<Rigidbody>("Barrel"), 5);
		Hit(scab, car, 20);   // 19.84 m/s x2 (car) x3 (hard impact)
		Assert.False(scab);
		Player.Wait(4.5f);
		MessageAttackFinished attack = got.OfType<MessageAttackFinished>().Single();
		Assert.Equal(EnumSide.Union, attack.side);
		// 119.04 is the car's hit on the scab alone; the barrel's hit on the union piece adds
		// nothing to it.
		Assert.Equal(119.04, attack.totalDamage, 0.01);
		Assert.Equal(1, attack.buildingsDestroyed);
		Assert.False(Player.Find("Attack Score Tracker"));
	}

	// --- the rules ---

	// the car (magnifier 2) loses 0.8% of its speed to drag before it touches
	[Theory]
	[InlineData("Union", false, 0, 5, 90.08)]       // damage: impact speed times the magnifier
	[InlineData("Union", false, 0, 12.5, 51.39)]    // impacts of 10..15 m/s: x1..x3
	[InlineData("Union", false, 67.5, 5, 75.2)]     // tilted 45..90 degrees: x1..x4
	[InlineData("Union", true, 0, 5, 96.03)]        // finished union floor: x0.4
	[InlineData("Scab", true, 0, 5, 92.06)]         // finished scab floor: x0.8
	public void BreakableDamageRule(string side, bool finished, float tilt, float speed, double health)
	{
		Game();
		BuildingPiece piece = Get<BuildingPiece>(side + " Piece(Clone)");
		piece.transform.position = Spot;
		piece.transform.rotation = Quaternion.Euler(tilt, 0, 0);
		// Forced by hand, so the finished multipliers apply whatever the piece was spawned as.
		piece.isFinished = finished;
		Player.Wait(1.5f);
		Hit(piece, Get<Rigidbody>("Car"), speed);
		// Worked from 100: 5 m/s loses 0.8% to 4.96, times 2 is 9.92, leaving 90.08; at 12.5 m/s
		// the speed is 12.4, x1.96 in the 10..15 range, giving 48.61 and 51.39; a 67.5 degree tilt
		// is x2.5, giving 24.8 and 75.2; finished union x0.4 gives 96.03, finished scab x0.8 gives
		// 92.06.
		Assert.Equal(health, piece.breakableC.health, 0.01);
	}

	[Fact]
	public void BreakableIgnoresHookAndRepeatedHits()
	{
		Game();
		BuildingPiece piece = Supply(1);
		piece.transform.position = Spot;
		Rigidbody car = Get<Rigidbody>("Car");
		Player.Wait(1.5f);
		Hit(piece, car, 5);
		Hit(piece, car, 5);   // the same car again within 1.5 s: ignored
		Assert.Equal(90.08, piece.breakableC.health, 0.01);
		Player.Wait(1.5f);
		Hit(piece, car, 5);
		Hit(piece, Get<Rigidbody>("Barrel"), 5);   // 9.92 + 7.44 (magnifier 1.5)
		// 90.08 minus 9.92 for the car and minus 7.44 (4.96 times 1.5) for the barrel.
		Assert.Equal(72.72, piece.breakableC.health, 0.01);
		Hit(Get<CraneHook>("Union Hook"), piece, 10);
		// The piece is thrown against the hook at 10 m/s and loses no health.
		Assert.Equal(72.72, piece.breakableC.health, 0.01);
	}

	[Fact]
	public void SensorConnectsOpensAndDisconnectsWhenTilted()
	{
		Game();
		BuildingPiece ground = Supply(2), next = Supply(1);
		Building b = Ground(ground);
		Assert.Equal(StateFloor.Open, ground.sensor.state);
		Stack(b, next);
		Assert.Equal(StateFloor.Connected, ground.sensor.state);
		Assert.Equal(2, b.floors.Count);
		// Tilted 25 degrees about z; two frames are enough for the sensor to drop the floor above.
		ground.transform.rotation = Quaternion.Euler(0, 0, 25);
		Player.Frames(2);
		Assert.Equal(StateFloor.Tilted, ground.sensor.state);
		Assert.Null(ground.upstairs);
		Assert.Single(b.floors);
		Assert.True(Play.Logged("sound floorRemoved"));
		ground.transform.rotation = Quaternion.identity;
		// Moved 6 units back off the foundation, which then no longer holds the building.
		ground.transform.position -= Vector3.forward * 6;
		Player.Frames(2);
		Assert.False(b.foundation.building);
		Assert.Equal(0, ConstructionManager.use.unionSite.CountBuildings());
	}

	[Fact]
	public void RubbleOfDestroyedFloorBlocksFloorBelow()
	{
		Game();
		BuildingPiece ground = Supply(2), next = Supply(1);
		Building b = Ground(ground);
		Stack(b, next);
		Assert.Equal(2, b.floors.Count);
		Hit(next, Get<Rigidbody>("Car"), 20);
		Player.Frames(2);
		Assert.False(next);
		Assert.Single(b.floors);
		Assert.True(Play.Logged("sound floorRemoved"));
		// The destroyed floor's rubble lies on the ground floor, so its sensor reads Blocked
		// rather than Open.
		Assert.Equal(StateFloor.Blocked, ground.sensor.state);
	}

	[Fact]
	public void CatcherBringsInOnePieceAtATime()
	{
		Game();
		Building b = Ground(Supply(2));
		BuildingPiece first = Supply(1);
		first.isBuildable = true;
		first.transform.position = b.topFloor.locatorNextPiece.position + Vector3.up * 2;
		// The first piece gets 20 frames to be caught before the key spawns another.
		Player.Frames(20);
		Player.Key("b", true); Player.Frames(1); Player.Key("b", false);
		// The test takes the last BuildingPiece found as the one the key made.
		BuildingPiece second = (UnityEngine.Object.FindObjectsOfType(typeof(BuildingPiece)) as BuildingPiece[]).Last();
		second.transform.position = first.locatorNextPiece.position + Vector3.up * 2;
		Player.Wait(3);
		Assert.Equal(2, b.floors.Count);
		// While the first piece is brought in, the second gets no catcher, so only one floor is
		// added on top.
		Assert.Null(second.catcher);
	}

	[Fact]
	public void SupplyWaitsForItsPieceAndIsBlockedByClutter()
	{
		Game();
		SupplySpawner one = Get<SupplySpawner>("Union Supply 1"), two = Get<SupplySpawner>("Union Supply 2");
		BuildingPiece first = Supply(1);
		Supply(2).transform.position = Spot;
		// The car on supply 2's spawn point keeps it from spawning again.
		Get<Transform>("Car").position = two.spawnPoint.position;
		Player.Wait(6.5f);
		Assert.Equal(first, Supply(1));
		Assert.False(one.isBlocked);
		Assert.Null(Supply(2));
		Assert.True(two.isBlocked);
		// Achievement 153 is absent while supply 1 is clear, and present once the barrel blocks it
		// too.
		Assert.DoesNotContain(153, EvvivanAchievements.instance.earned.Cast<int>());
		first.transform.position = Spot + Vector3.forward * 10;
		Get<Transform>("Barrel").position = one.spawnPoint.position;
		Player.Wait(6);
		Assert.Null(Supply(1));
		Assert.True(one.isBlocked);
		Assert.Contains(153, EvvivanAchievements.instance.earned.Cast<int>());
	}
}
