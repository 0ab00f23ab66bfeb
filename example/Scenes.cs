/*
 * Builds the game's scenes in code. Register names the project's layers and maps each scene name
 * to a builder method here. Each builder first calls Persistent to create the managers that carry
 * over between scenes, then makes its own objects through small helpers such as Obj, Child, Box,
 * Trigger and Body. Part builders such as Piece, Effect and Rubble configure an object, pass it
 * through Player.Prefab and return the component that fields expect. Game orders its steps so that
 * prefabs exist before the managers given them, and sites and cranes exist before anything looks
 * them up by name.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The four scenes as Unity's scene files hold them: objects, components, inspector values and prefabs.
// Art and sounds are blank placeholders: renderers with empty materials, AudioClips with only a name and a length.
// Metres; the union site lies at x < 0, the scab site mirrored at x > 0: a crane at z 12 with its foundations on a ring
// before it; the cameras look along +z.
public static class Scenes
{
	/// <summary>
	/// Copied into Global.build by Persistent whenever a scene is built, so it has to be set before
	/// a builder runs.
	/// </summary>
	public static EnumBuildTarget build = EnumBuildTarget.EvvivanWeb;
	/// <summary>
	/// Copied into Global, ScoreKeeper and the union crane's debugWatch when a scene is built; it
	/// defaults to false.
	/// </summary>
	public static bool debug;

	public static void Register()
	{
		// Reads every public static field of Layers by reflection; a field whose value is not an
		// int makes the cast below throw InvalidCastException.
		foreach (FieldInfo f in typeof(Layers).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			int layer = (int)f.GetValue(null);
			// Layers 0 to 7 are Unity's built-in layers and keep their names, so only higher
			// numbers are renamed, e.g. a field holding 9 names layer 9 after the field.
			if (layer > 7) LayerMask.SetName(layer, f.Name);
		}
		// Each value is a builder method stored as a delegate, not run here.
		Player.scenes["Logos"] = Logos;
		Player.scenes["Loading"] = Loading;
		Player.scenes["MainMenu"] = MainMenu;
		Player.scenes["Game"] = Game;
	}

	// --- helpers ---

	public static Vector3 V(float x, float y, float z)
	{
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Components are added in the order given, and Unity runs a component's Awake as it is added,
	/// so it sees only the components listed before it.
	/// </summary>
	public static GameObject Obj(string name, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
	{
		// Made at the origin and then parented, because assigning a parent keeps the world
		// position; the local position and rotation must be set afterwards to place the child
		// relative to its parent.
		GameObject go = Obj(name, Vector3.zero, components);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	public static T Get<T>(GameObject go) where T : Component
	{
		return go.GetComponent<T>();
	}

	public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
	{
		// Size and center are in the object's local space, e.g. the hook's box of height 3 centred
		// at (0, -1.5, 0) runs from the pivot down to 3 m below it.
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		box.center = center;
		return box;
	}

	// a trigger volume, kept out of raycasts
	public static BoxCollider Trigger(GameObject go, Vector3 size, Vector3 center)
	{
		// The layer is set on the whole GameObject, so the foundations, supplies, piece sensors
		// and mouse trigger made this way leave raycasts with everything on them.
		go.layer = Layers.IgnoreRaycast;
		BoxCollider box = Box(go, size, center);
		box.isTrigger = true;
		return box;
	}

	public static Rigidbody Body(GameObject go, float drag, float mass)
	{
		Rigidbody body = Add<Rigidbody>(go);
		body.drag = drag;
		body.mass = mass;
		return body;
	}

	public static GameObject Particles(GameObject go)
	{
		// The emitter spawns particles, the animator moves them and the renderer draws them, so
		// each particle effect in this class gets all three.
		go.AddComponent(typeof(ParticleEmitter));
		go.AddComponent(typeof(ParticleAnimator));
		go.AddComponent(typeof(ParticleRenderer));
		return go;
	}

	// a menu entry: a 3D text with a collider that grows under the cursor
	static GameObject Item(string name, Vector3 position, Transform cameraTarget, params Type[] components)
	{
		// The TextMesh shows the object's name, so renaming an entry also changes its label.
		GameObject go = Obj(name, position, typeof(MeshRenderer), typeof(TextMesh), typeof(ScaleMouseOver));
		Get<TextMesh>(go).text = name;
		// This 4 by 1 m box, 0.2 m deep, is what the cursor hits; the text has no collider of its
		// own.
		Box(go, V(4, 1, 0.2f), Vector3.zero);
		// Unity's implicit bool is false for a null Transform, so entries such as Quit get no
		// MainMenuItem and act through their extra components.
		if (cameraTarget) Add<MainMenuItem>(go).cameraTarget = cameraTarget;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static T Hint<T>(string name) where T : Component
	{
		// T is read from the object Player.Prefab returns, so callers keep that object's
		// component.
		return Get<T>(Player.Prefab(Obj(name, Vector3.zero, typeof(T))));
	}

	// the objects that live on (the first of each stays, later copies remove themselves)
	static void Persistent()
	{
		// Each builder calls this, so every scene load makes fresh copies; setting fields on a
		// copy that removes itself in Awake is harmless, as Unity's Destroy takes effect at the
		// end of the frame.
		Global global = Add<Global>(new GameObject("Global"));
		global.build = build;
		global.debug = debug;
		global.hintSandbox = Hint<HintSandbox>("Hint Sandbox");
		global.hintSandbox.skin = new GUISkin();
		Add<EvvivanAchievements>(new GameObject("EvvivanAchievements"));
		Add<RecordKeeper>(new GameObject("RecordKeeper"));
		ScoreKeeper keeper = Add<ScoreKeeper>(new GameObject("ScoreKeeper"));
		keeper.debug = debug;
		// One ScoreCombo per listed name, with only its type set.
		keeper.combos = Array.ConvertAll(new[] { "stack", "finishbuilding", "throw", "newbuilding", "attack" }, type => new ScoreCombo { type = type });
		keeper.bonuses = new[] {
			Bonus("unionwin", "Union Victory", "More floors standing than the scabs", 50000),
			Bonus("tallbuilding", "Skyscraper", "A building of 6 floors or more", 30000),
			Bonus("emptyscab", "Scab-Free Block", "No scab building left standing", 40000),
			Bonus("wreckingball", "Wrecking Ball", "4 or more city buildings wrecked", 20000),
			Bonus("expansion", "Expansion", "8 buildings standing", 30000),
			Bonus("blockcomplete", "Block Complete", "8 finished buildings", 60000) };
		QualityManager quality = Add<QualityManager>(new GameObject("QualityManager"));
		// SetQualitySetting finds a setting by exact name, and the options page creates
		// QualityMenuItems with these same three names as qualityName.
		quality.qualitySettings = new[] {
			Quality("Fastest", QualityLevel.Fastest, ShaderModels.ShaderModel1, 32, false, false),
			Quality("Good", QualityLevel.Good, ShaderModels.ShaderModel2, 128, true, false),
			Quality("Fantastic", QualityLevel.Fantastic, ShaderModels.ShaderModel3, 512, true, true) };
	}

	static DataScoreBonus Bonus(string name, string display, string description, int points)
	{
		return new DataScoreBonus { name = name, display = display, description = description, points = points };
	}

	static QualitySetting Quality(string name, QualityLevel level, ShaderModels shaderModel, int videoMemory, bool postProcessing, bool shadows)
	{
		// depthRenderTextures follows postProcessing, so Good and Fantastic also need depth render
		// textures while Fastest needs neither.
		return new QualitySetting { name = name, level = level, shaderModel = shaderModel, videoMemory = videoMemory,
			postProcessing = postProcessing, depthRenderTextures = postProcessing, shadows = shadows };
	}

	// --- the scenes ---

	public static void Logos()
	{
		Persistent();
		Obj("Main Camera", V(0, 0, -10), typeof(Camera));
		SceneLogos logos = Add<SceneLogos>(new GameObject("Logos"));
		// GUITexture positions are viewport fractions, so x and y of 0.5 centre both logos; only
		// their z differs, which stacks them.
		logos.logoPartner = Add<GUITexture>(Obj("Partner Logo", V(0.5f, 0.5f, 1)));
		logos.logoEvnerix = Add<GUITexture>(Obj("Evnerix Logo", V(0.5f, 0.5f, 0)));
		logos.fadeEvnerixLogo = true;
		logos.validUrls = new[] { "evvivan.com", "evnerix.com" };
	}

	public static void Loading()
	{
		Persistent();
		Obj("Main Camera", V(0, 0, -10), typeof(Camera));
		Add<SceneLoading>(new GameObject("Loading")).percentageText = Add<TextMesh>(Obj("Percentage", Vector3.zero));
	}

	// three pages side by side: title (x 0), play (x 20), options (x -20); the camera glides between them
	public static void MainMenu()
	{
		Persistent();
		GameObject cam = Obj("Main Camera", V(0, 0, -10), typeof(Camera));
		SceneMainMenu menu = Add<SceneMainMenu>(cam);
		menu.mainMenuCameraTransform = cam.transform;
		// The title view shares the camera's starting pose, so the first target is where the
		// camera already stands.
		Transform title = Obj("Title View", V(0, 0, -10)).transform;
		Transform play = Obj("Play View", V(20, 0, -10)).transform;
		Transform options = Obj("Options View", V(-20, 0, -10)).transform;
		menu.startingCameraTarget = title;
		// Entries stand at z 0, 10 m ahead of the views at z -10; Play and Options carry the view
		// they move the camera to.
		Item("Play", V(0, 1, 0), play);
		Item("Options", V(0, -0.5f, 0), options);
		Item("Quit", V(0, -2, 0), null, typeof(QuitButton));
		Item("Start Game", V(20, 1, 0), null, typeof(MainMenuStartGame));
		Item("Play Sandbox", V(20, -0.5f, 0), null, typeof(MainMenuStartSandbox));
		Item("Back from Play", V(20, -3, 0), title);
		for (int i = 0; i < 3; i++)
		{
			string name = new[] { "Fastest", "Good", "Fantastic" }[i];
			// Rows fall at y 2.5, 1 and -0.5 for i of 0, 1 and 2.
			QualityMenuItem item = Add<QualityMenuItem>(Item(name, V(-20, 2.5f - 1.5f * i, 0), null));
			item.qualityName = name;
			// The underline is a child 0.6 m below the text, so it moves and scales with the entry
			// when ScaleMouseOver grows it.
			item.underlineRenderer = Child(item.gameObject, name + " Underline", V(0, -0.6f, 0), typeof(MeshRenderer)).GetComponent<Renderer>();
		}
		GameObject alternate = Item("Alternate View", V(-20, -2, 0), null);
		Add<ToggleAlternateView>(alternate).checkRenderer = Child(alternate, "Alternate View Check", V(-2.5f, 0, 0), typeof(MeshRenderer)).GetComponent<Renderer>();
		Item("Back from Options", V(-20, -3.5f, 0), title);
		// These labels get no collider and no ScaleMouseOver, so the cursor does not pick them.
		Obj("Logged In As", V(0, 4.5f, 0), typeof(TextMesh), typeof(LoggedInAs));
		Obj("Property Of", V(0, -4.5f, 0), typeof(TextMesh), typeof(PropertyOf));
		Obj("Version", V(0, 0, 0), typeof(ShowVersion));
	}

	public static void Game()
	{
		Persistent();
		// The camera starts above and behind the union crane at x -17, looking down onto (-17, 0,
		// 20).
		GameObject cam = Obj("Main Camera", V(-17, 26, -14), typeof(Camera), typeof(CameraManager), typeof(PostProcessing), typeof(CameraShakeController));
		cam.transform.LookAt(V(-17, 0, 20));
		// The 1 m thick box is centred at y -0.5, so its top face is the ground at y 0; 400 m
		// square around z 25 covers both sites and the city.
		GameObject terrain = Obj("Terrain", V(0, -0.5f, 25));
		terrain.layer = Layers.Terrain;
		Box(terrain, V(400, 1, 400), Vector3.zero);

		// prefabs
		Rigidbody shell = Firework();
		// Both sides' floors are built by the same helper and share the one shell from the line
		// above; only their names differ.
		BuildingPiece unionPiece = Piece("Union Piece", shell);
		BuildingPiece scabPiece = Piece("Scab Piece", shell);
		ConstructionManager construction = Add<ConstructionManager>(new GameObject("Construction Manager"));
		GameObject catcher = Obj("Build Catcher", Vector3.zero, typeof(BuildCatcher));
		Trigger(catcher, V(3.4f, 8, 3.4f), V(0, 4, 0));
		Particles(Child(catcher, "Catcher Glow", Vector3.zero, typeof(MeshRenderer)));
		construction.prefabCatcher = Get<BuildCatcher>(Player.Prefab(catcher));
		GameObject glow = Obj("Finish Glow", Vector3.zero, typeof(MeshRenderer), typeof(FinishGlow));
		Get<FinishGlow>(glow).targetRenderer = glow.GetComponent<Renderer>();
		// The launcher sits on a child of a child of the glow, so the fireworks go with the glow
		// prefab.
		Launcher(Child(Child(glow, "Fireworks", Vector3.zero, typeof(Fireworks)), "Fireworks Launcher", Vector3.zero), shell);
		construction.prefabFinishGlow = Get<FinishGlow>(Player.Prefab(glow));
		construction.prefabFlameEffect = Effect("Flames", false);
		construction.prefabSmokeEffect = Effect("Smoke", false);
		construction.prefabExplosionDust = Effect("Explosion Dust", true);
		construction.prefabExplosionFlash = Effect("Explosion Flash", true);
		construction.prefabExplosionSmoke = Effect("Explosion Smoke", true);
		construction.prefabHighlightPickup = Highlight("Highlight Pickup");
		construction.prefabHighlightPickupFinished = Highlight("Highlight Pickup Finished");
		construction.prefabHighlightStack = Highlight("Highlight Stack");
		construction.prefabHighlightComplete = Highlight("Highlight Complete");
		construction.prefabBackgroundRubble = Rubble("City Rubble");
		GameObject finish = Obj("Finish Effect", Vector3.zero);
		Get<ParticleAnimator>(Particles(Child(finish, "Finish Sparkles", Vector3.zero))).autodestruct = true;
		construction.prefabFinishEffect = Player.Prefab(finish).transform;
		construction.prefabAwningPart = Player.Prefab(Obj("Awning", Vector3.zero, typeof(MeshRenderer))).GetComponent<Renderer>();

		// the two sites with their cranes
		construction.unionSite = Site(EnumSide.Union, unionPiece);
		construction.scabSite = Site(EnumSide.Scab, scabPiece);
		Crane union = construction.unionSite.crane, scab = construction.scabSite.crane;
		MouseTarget mouse = Add<MouseTarget>(Obj("Mouse Target", V(-17, 1, 24)));
		mouse.crane = union;
		mouse.damped = Child(mouse.gameObject, "Damped Target", Vector3.zero).transform;
		mouse.trigger = Add<TriggerTrackMask>(Child(mouse.gameObject, "Target Trigger", Vector3.zero));
		// An 80 m column centred on the target at y 1 spans from 39 m below ground to 41 m above
		// it, so floors stacked under the cursor fall inside.
		Trigger(mouse.trigger.gameObject, V(6, 80, 6), Vector3.zero);
		// Shifting 1 by the layer number gives a mask holding only BuildingParts, the layer Piece
		// puts floors on.
		mouse.trigger.mask = 1 << Layers.BuildingParts;
		mouse.dampedSpeed = 3;
		// Player.Find is given the names Crane gives both towers, so this line depends on the Site
		// calls above.
		mouse.ignoreColliders = new Collider[] { Player.Find("Union Tower").GetComponent<BoxCollider>(), Player.Find("Scab Tower").GetComponent<BoxCollider>(), union.hook.GetComponent<BoxCollider>() };
		Add<PlayerTowerCrane>(union.gameObject).pointer = mouse.damped;
		union.hook.gameObject.AddComponent(typeof(CraneHookPlayer));
		union.hook.speedDown = 0.15f;
		union.debugWatch = debug;
		CraneMovement motor = Add<CraneMovement>(union.gameObject);
		motor.crane = union;
		motor.audioSource = Add<AudioSource>(union.gameObject);
		motor.audioSource.clip = new AudioClip("craneMotor", 2);
		scab.hook.gameObject.AddComponent(typeof(CraneHookAI));
		AITowerCrane ai = Add<AITowerCrane>(scab.gameObject);
		ai.rangeOfInfluence = 16;
		ai.calmDistance = 3;
		// Looked up by the name Crane gives the scab hook guide.
		ai.hookGuide = Get<CraneHookGuide>(Player.Find("Scab Hook Guide"));
		// At the scab crane's x, 12 m up and 14 m in front of the crane at z 12.
		ai.locatorThrowStart = Obj("Scab Throw Start", V(17, 12, -2)).transform;
		ai.attackTargetOffset = Vector3.zero;
		ai.attackTargetRandomMultiplier = V(3, 0, 3);
		Add<SpawnBlockCheck>(new GameObject("Spawn Block Check")).spawners =
			construction.unionSite.GetComponentsInChildren(typeof(SupplySpawner)) as SupplySpawner[];

		// cameras
		PostProcessing post = Get<PostProcessing>(cam);
		post.softParticlesOptions.enabled = true;
		post.screenBlurOptions.enabled = true;
		post.screenBlurOptions.amount = 0.2f;
		post.textureBlendOptions.enabled = true;
		post.textureBlendOptions.texture = new Texture2D();
		post.textureBlendOptions.blendMode = BlendModes.Overlay;
		CameraShakeController shake = Get<CameraShakeController>(cam);
		shake.epicenter = construction.unionSite.transform;
		shake.radius = 50;
		// The crane view copies the main camera's starting pose, with a 60° field of view.
		CameraCrane craneView = Add<CameraCrane>(View("Crane Camera", V(-17, 26, -14), V(-17, 0, 20), 60));
		craneView.stateName = "crane";
		craneView.windshieldRenderer = Child(craneView.gameObject, "Windshield", V(0, 0, 1), typeof(MeshRenderer)).GetComponent<Renderer>();
		// The blimp looks at (0, 0, 20), the same point its CameraRotate turns around.
		CameraBlimp blimp = Add<CameraBlimp>(View("Blimp Camera", V(0, 60, -25), V(0, 0, 20), 50));
		blimp.stateName = "blimp";
		blimp.pointOfInterestLookAtTransform = Child(blimp.gameObject, "Blimp Look", Vector3.zero).transform;
		Add<CameraRotate>(blimp.gameObject).rotateAround = Obj("City Center", V(0, 0, 20)).transform;
		Add<CameraAction>(View("Action Camera", V(0, 10, 0), V(-17, 0, 24), 35)).stateName = "action";
		foreach (Vector3 p in new[] { V(-35, 8, 0), V(0, 6, 0), V(-30, 12, 40) }) Obj("Action Camera Point", p, typeof(ActionCamPoint));
		Obj("Skybox Camera", Vector3.zero, typeof(Camera), typeof(SkyboxCam));
		Add<Director>(new GameObject("Director"));
		SpotlightManager lights = Add<SpotlightManager>(new GameObject("Spotlights"));
		lights.keyLight = Child(lights.gameObject, "Key Light", V(-40, 30, 0)).transform;
		lights.fillLight = Child(lights.gameObject, "Fill Light", V(10, 20, 0)).transform;
		lights.target = construction.unionSite.transform;
		Add<HighlightManager>(new GameObject("Highlight Manager"));

		// flow, score and hud
		Gameplay gameplay = Add<Gameplay>(new GameObject("Gameplay"));
		gameplay.hintControls = Hint<HintCraneControls>("Hint Crane Controls");
		gameplay.hintControls.skin = new GUISkin();
		gameplay.hintControls.rect = Helpers.RectCentered(300, 220);
		gameplay.hintBudget = Hint<HintBudget>("Hint Budget");
		gameplay.hintBudget.skin = new GUISkin();
		gameplay.hintBudget.rect = Helpers.RectCentered(300, 200);
		ScoreManager score = Add<ScoreManager>(new GameObject("Score Manager"));
		// With this format a budget of 1234567 shows as $1,234,567; points use the same grouping
		// without the dollar sign.
		score.displayBudget = Display("Budget", V(0.05f, 0.95f, 0), "${0:#,0}");
		score.displayPoints = Display("Points", V(0.75f, 0.95f, 0), "{0:#,0}");
		GUIText ticker = Player.Prefab(Obj("Ticker", Vector3.zero, typeof(GUIText))).GetComponent<GUIText>();
		// The tickers sit 0.05 of the screen below their displays and share one ticker prefab.
		score.tickerBudget = Add<TickerSpawner>(Obj("Budget Ticker", V(0.05f, 0.9f, 0)));
		score.tickerPoints = Add<TickerSpawner>(Obj("Points Ticker", V(0.75f, 0.9f, 0)));
		score.tickerBudget.prefab = score.tickerPoints.prefab = ticker;
		// Shares the budget display's spot and starts disabled.
		score.sandboxText = Add<GUIText>(Obj("Sandbox Text", V(0.05f, 0.95f, 0)));
		score.sandboxText.text = "Sandbox Mode";
		score.sandboxText.enabled = false;
		Add<TextTicker>(new GameObject("Text Ticker"));
		// The HUD camera stands 100 m below the ground, away from the playfield; the timer is 8 m
		// ahead of it.
		GameObject hud = Obj("HUD Camera", V(0, -100, 0), typeof(Camera));
		Child(hud, "Timer", V(0, 3.5f, 8), typeof(TextMesh), typeof(Timer));
		Add<RecordManager>(new GameObject("Record Manager"));

		// the portraits before the conversations: a portrait shows its line before the queue looks again
		GameObject bubble = Obj("Speech Bubble", Vector3.zero, typeof(TextMesh), typeof(SpeechBubble));
		Get<SpeechBubble>(bubble).textMesh = Get<TextMesh>(bubble);
		// Set by hand because the bubble is not under the HUD camera and so misses the relayering
		// below.
		bubble.layer = Layers.GUI;
		Player.Prefab(bubble);
		Portrait("Union", hud, -4, Get<SpeechBubble>(bubble));
		Portrait("Scab", hud, 4, Get<SpeechBubble>(bubble));
		// conversations: every QueuedConversation field plays the conversation of its name, capitalized
		GameObject talk = Obj("Conversations", Vector3.zero, typeof(ConversationQueue), typeof(CraneWarsSpeechEventManager),
			typeof(BuildConversationManager), typeof(BreakConversationManager), typeof(AttackConversationManager), typeof(GameFlowConversationManager));
		// Read from Resources beside the assembly holding Gameplay; a missing file makes
		// File.ReadAllText throw and the rest of Game is not built.
		Get<CraneWarsSpeechEventManager>(talk).conversationFile = new TextAsset(File.ReadAllText(
			Path.Combine(Path.GetDirectoryName(typeof(Gameplay).Assembly.Location), "Resources", "Conversations.txt")));
		// GetComponentsInChildren includes talk itself, where the components added above sit.
		foreach (MonoBehaviour manager in talk.transform.GetComponentsInChildren(typeof(MonoBehaviour)))
		{
			foreach (FieldInfo f in manager.GetType().GetFields())
			{
				// GetFields() returns public fields; a field named firstBreak would get FirstBreak
				// with 200 as the second argument, while one named attack would get Attack with
				// 100.
				if (f.FieldType == typeof(QueuedConversation))
					f.SetValue(manager, new QueuedConversation(char.ToUpper(f.Name[0]) + f.Name.Substring(1), f.Name.StartsWith("first") ? 200 : 100, 10));
			}
		}
		// Runs after the portraits and timer exist, so they, their children and the HUD camera
		// itself end up on the GUI layer.
		foreach (Transform t in hud.transform.GetComponentsInChildren(typeof(Transform))) t.gameObject.layer = Layers.GUI;

		// sounds
		GameObject sounds = Obj("Game Sounds", Vector3.zero, typeof(AudioSource), typeof(SoundPlayer), typeof(GameSounds));
		SoundPlayer player = Get<SoundPlayer>(sounds);
		player.defaultAudioSource = Get<AudioSource>(sounds);
		// Split on single spaces; each joined segment starts with one, so no name comes out empty.
		// carImpact and impact end in impact after ToLower and get a limit of 3 and 0.2 overlap;
		// endHorn gets a 1.5 s clip, the rest 0.5 s.
		player.sounds = Array.ConvertAll(("siren lowMoney hookAttach hookDetatch carHorn carHornShort buildingStarted floorRemoved floor2 floor3 floor4 floor5 floor6"
			+ " floorScab1 floorScab2 floorScab3 floorScab4 floorScab5 floorScab6 breakLevelOne breakLevelTwo breakLevelThree guitarChord carImpact impact"
			+ " chimes fireworks endHorn unionNeutral unionHappy unionAngry unionShocked scabNeutral scabHappy scabAngry scabShocked").Split(' '),
			name => new SoundEvent { name = name, clips = new[] { new AudioClip(name, name == "endHorn" ? 1.5f : 0.5f) },
				simultaneousLimit = name.ToLower().EndsWith("impact") ? 3 : 1, minimumOverlap = name.ToLower().EndsWith("impact") ? 0.2f : 0 });
		GameSounds game = Get<GameSounds>(sounds);
		game.player = player;
		// The names Emotions builds, such as unionHappy, match entries in the list above.
		game.unionEmotionSoundPairs = Emotions("union");
		game.scabEmotionSoundPairs = Emotions("scab");
		GameObject music = Obj("Music", Vector3.zero, typeof(AudioSource), typeof(GameMusic));
		Get<AudioSource>(music).clip = new AudioClip("music", 120);
		Get<AudioSource>(music).volume = 0.6f;

		// the city, things to throw, debug tools
		foreach (Vector3 p in new[] { V(-42, 6, 32), V(-17, 6, 40), V(17, 6, 40), V(42, 6, 32) })
		{
			// The 12 m box centred at y 6 stands from 0 to 12 m, putting the floors at local -4, 0
			// and 4 at 2, 6 and 10 m.
			GameObject city = Obj("City Building", p, typeof(BackgroundBuilding));
			Box(city, V(8, 12, 8), Vector3.zero);
			Get<BackgroundBuilding>(city).floors = Array.ConvertAll(new[] { -4, 0, 4 }, y => Child(city, "City Floor", V(0, y, 0)).transform);
		}
		// Throwable makes objects at the origin, so positions are set afterwards; the car's 1.4 m
		// box centred at 0.8 leaves its base 0.1 m above ground, as does the barrel's.
		Throwable("Car", "car", V(2, 1.4f, 4), 2).transform.position = V(-3, 0.8f, 4);
		Throwable("Barrel", "barrel", V(1, 1.2f, 1), 1.5f).transform.position = V(6, 0.7f, 6);
		GameObject tools = Obj("Debug Tools", V(-17, 6, 20), typeof(DebugPieceSpawner), typeof(DebugThrow));
		Get<DebugPieceSpawner>(tools).prefabBuildingPiece = unionPiece;
		// Of the three throwables, only the crate goes through Player.Prefab.
		Get<DebugThrow>(tools).prefabToThrow = Player.Prefab(Throwable("Crate", "crate", V(1, 1, 1), 1)).rigidbody;
		Get<DebugThrow>(tools).throwForce = 30;
	}

	// --- parts of the game scene ---

	// a disabled camera: a camera state's reference view
	static GameObject View(string name, Vector3 position, Vector3 lookAt, float fieldOfView)
	{
		GameObject go = Obj(name, position, typeof(Camera));
		go.transform.LookAt(lookAt);
		Get<Camera>(go).fieldOfView = fieldOfView;
		Get<Camera>(go).enabled = false;
		return go;
	}

	// the crane with its foundations on a ring of 17 m before it (from the outer side inwards) and the supplies close before it:
	// a piece carried from the nearer supply swings round near the crane and runs out to its foundation without crossing another
	static SiteHandler Site(EnumSide side, BuildingPiece piece)
	{
		// s mirrors every x and angle below, placing the union crane at (-17, 0, 12) and its site
		// at (-17, 0, 24).
		float s = side == EnumSide.Union ? -1 : 1;
		Vector3 crane = V(17 * s, 0, 12);
		SiteHandler site = Add<SiteHandler>(Obj(side + " Site", V(17 * s, 0, 24)));
		site.side = side;
		for (int i = 0; i < 8; i++)
		{
			// For the union, i of 0 gives -85°, a foundation near (-33.9, 0, 13.5); i of 7 gives
			// 55°, near (-3.1, 0, 21.8), the innermost.
			float angle = (85 - 20 * i) * s * Mathf.Deg2Rad;
			// The world point minus the site's position equals the local position only because the
			// site has no rotation or scale.
			GameObject f = Child(site.gameObject, side + " Foundation " + (i + 1), crane + 17 * V((float)Math.Sin(angle), 0, (float)Math.Cos(angle)) - site.transform.position,
				typeof(Foundation), typeof(SensorFoundation), typeof(HighlightFoundation));
			// The trigger spans 0.1 to 3.1 m up, around a first piece centred 1.2 m up.
			Trigger(f, V(3.2f, 3, 3.2f), V(0, 1.6f, 0));
			Foundation foundation = Get<Foundation>(f);
			foundation.locatorFirstPiece = Child(f, "First Piece", V(0, 1.2f, 0)).transform;
			Get<SensorFoundation>(f).foundation = Get<HighlightFoundation>(f).foundation = foundation;
		}
		for (int i = 0; i < 2; i++)
		{
			// Supplies sit 2.5 m either side of the site's x at world z 15, 3 m in front of the
			// crane.
			SupplySpawner spawner = Add<SupplySpawner>(Child(site.gameObject, side + " Supply " + (i + 1), V(5 * i - 2.5f, 0, -9)));
			Trigger(spawner.gameObject, V(4, 3, 4), V(0, 1.7f, 0));
			spawner.prefabPiece = piece;
			spawner.spawnPoint = Child(spawner.gameObject, "Spawn Point", V(0, 1.2f, 0)).transform;
			spawner.maxDistance = 5;
		}
		site.crane = Crane(side, crane);
		return site;
	}

	// tower, arm swivel at 28 m, pulley running out along the arm, hook hanging from it on a spring
	static Crane Crane(EnumSide side, Vector3 position)
	{
		Crane crane = Add<Crane>(Obj(side + " Crane", position));
		GameObject tower = Child(crane.gameObject, side + " Tower", V(0, 14, 0));
		tower.layer = Layers.Crane;
		// The 28 m box is centred 14 m up, so the tower reaches from the ground to the swivel.
		Box(tower, V(2, 28, 2), Vector3.zero);
		crane.craneName = side.ToString();
		crane.side = side;
		crane.craneArmSwivel = Child(crane.gameObject, side + " Swivel", V(0, 28, 0)).transform;
		crane.pulley = Child(crane.craneArmSwivel.gameObject, side + " Pulley", V(0, 0, 10)).transform;
		crane.minArmLength = 4;
		crane.maxArmLength = 28;
		crane.yawMaxSpeed = 50;
		crane.yawMaxAcceleration = 40;
		crane.pulleyMaxSpeed = 4;
		crane.pulleyMaxAcceleration = 4;
		crane.terrainLayerMask = 1 << Layers.Terrain;
		// The hook hangs 18 m below the pulley, 10 m above the ground.
		GameObject hook = Child(crane.pulley.gameObject, side + " Hook", V(0, -18, 0), typeof(Spring), typeof(ConfigurableJoint), typeof(CraneHook));
		hook.layer = Layers.CraneHook;
		Body(hook, 1, 1);
		Box(hook, V(1.5f, 3, 1.5f), V(0, -1.5f, 0));
		Spring spring = Get<Spring>(hook);
		spring.anchor = crane.pulley;
		// Spring divides velocity by 1 + 45·dt each physics step; at a dt of 0.02 that is 1.9,
		// roughly halving the speed.
		spring.dampening = 45;
		crane.hook = Get<CraneHook>(hook);
		crane.hook.crane = crane;
		// Placed at the hook's starting point: the pulley's height of 28 m, 10 m out, minus 18 m.
		CraneHookGuide guide = Add<CraneHookGuide>(Child(crane.gameObject, side + " Hook Guide", V(0, 10, 10)));
		guide.crane = crane;
		guide.hookSpring = spring;
		return crane;
	}

	// a floor: box on BuildingParts, a sensor on top of it, the next floor's place, fireworks launcher below
	static BuildingPiece Piece(string name, Rigidbody shell)
	{
		GameObject go = Obj(name, Vector3.zero, typeof(MeshRenderer), typeof(BuildingPiece), typeof(Property), typeof(Pickupable),
			typeof(Breakable), typeof(BuildingVisuals), typeof(CollisionSounds));
		go.layer = Layers.BuildingParts;
		// Body sets only drag and mass, so angular drag is set on the body it returns.
		Body(go, 0.4f, 1).angularDrag = 1;
		Box(go, V(3, 2, 3), Vector3.zero);
		BuildingPiece piece = Get<BuildingPiece>(go);
		piece.isBuildable = true;
		// The 2 m box is centred on the pivot, so y 2 is where the next floor's centre lies when
		// it rests on this one's top.
		piece.locatorNextPiece = Child(go, "Next Piece", V(0, 2, 0)).transform;
		GameObject sensor = Child(go, "Sensor", Vector3.zero, typeof(SensorBuildingPiece), typeof(HighlightBuilding));
		// Spans 1.1 to 3.0 m, the space a stacked floor fills, starting 0.1 m above this floor's
		// top so its own box stays outside.
		Trigger(sensor, V(2.6f, 1.9f, 2.6f), V(0, 2.05f, 0));
		piece.sensor = Get<SensorBuildingPiece>(sensor);
		piece.sensor.buildingPiece = Get<HighlightBuilding>(sensor).piece = piece;
		Get<Pickupable>(go).type = "piece";
		Get<Pickupable>(go).aiWillThrow = true;
		Get<Breakable>(go).destroyedPrefab = Rubble(name + " Rubble");
		Get<BuildingVisuals>(go).rendererC = go.GetComponent<Renderer>();
		Get<CollisionSounds>(go).objectType = "Piece";
		Launcher(Child(go, "Fireworks Launcher", V(0, -1, 0)), shell);
		return Get<BuildingPiece>(Player.Prefab(go));
	}

	static void Launcher(GameObject go, Rigidbody shell)
	{
		FireworksLauncher launcher = Add<FireworksLauncher>(go);
		launcher.fireworksShell = shell;
		launcher.minFireworksShellQuantity = 2;
		launcher.maxFireworksShellQuantity = 4;
	}

	// a shell (heavy, so the launch force sends it at about 10 m/s) that bursts into effects and trail fragments
	static Rigidbody Firework()
	{
		GameObject shell = Particles(Obj("Fireworks Shell", Vector3.zero, typeof(FireworksShell)));
		FireworksShell fireworks = Get<FireworksShell>(shell);
		fireworks.ballEffect = Effect("Fireworks Ball", true).gameObject;
		fireworks.flareEffect = Effect("Fireworks Flare", true).gameObject;
		GameObject trail = Particles(Obj("Fireworks Trail", Vector3.zero, typeof(FireworksShellTrailFragment)));
		// Both rigidbodies are added after Player.Prefab, on the returned objects.
		fireworks.trailFragment = Body(Player.Prefab(trail), 0.5f, 10);
		return Body(Player.Prefab(shell), 0.5f, 20);
	}

	static ParticleGroup Effect(string name, bool selfDestruct)
	{
		GameObject go = Obj(name, Vector3.zero, typeof(ParticleGroup));
		Particles(Child(go, name + " Particles", Vector3.zero));
		Get<ParticleGroup>(go).selfDestruct = selfDestruct;
		// Set for every effect, including those whose selfDestruct is false.
		Get<ParticleGroup>(go).selfDestructTimer = 1.5f;
		return Get<ParticleGroup>(Player.Prefab(go));
	}

	static ActionHighlight Highlight(string name)
	{
		GameObject go = Obj(name, Vector3.zero, typeof(MeshRenderer), typeof(ActionHighlight));
		Get<ActionHighlight>(go).glow = go.GetComponent<Renderer>();
		return Get<ActionHighlight>(Player.Prefab(go));
	}

	static Transform Rubble(string name)
	{
		GameObject go = Obj(name, Vector3.zero);
		for (int i = 0; i < 3; i++)
		{
			// Chunks at x -1, 0 and 1 with 0.9 m boxes leave 0.1 m gaps.
			GameObject chunk = Child(go, name + " Chunk", V(i - 1, 0, 0), typeof(MeshRenderer));
			chunk.layer = Layers.DestroyedBuildingParts;
			Body(chunk, 1, 0.3f);
			Box(chunk, V(0.9f, 0.9f, 0.9f), Vector3.zero);
		}
		return Player.Prefab(go).transform;
	}

	static GameObject Throwable(string name, string type, Vector3 size, float damage)
	{
		GameObject go = Obj(name, Vector3.zero, typeof(Property), typeof(Pickupable), typeof(CollisionSounds), typeof(DamageMagnifier), typeof(AudioSource));
		Body(go, 0.4f, 1);
		Box(go, size, Vector3.zero);
		Get<Pickupable>(go).type = type;
		Get<Pickupable>(go).aiWillThrow = true;
		Get<CollisionSounds>(go).objectType = name;
		Get<DamageMagnifier>(go).amount = damage;
		// Named from the type, e.g. carFlying.
		Get<AudioSource>(go).clip = new AudioClip(type + "Flying", 2);
		return go;
	}

	static BlurredNumberDisplay Display(string name, Vector3 position, string format)
	{
		BlurredNumberDisplay display = Add<BlurredNumberDisplay>(Obj(name, position, typeof(GUIText)));
		display.stringFormat = format;
		return display;
	}

	// the portrait slides up from below the camera's view; its bubble rises beside it
	static void Portrait(string name, GameObject cam, float x, SpeechBubble bubble)
	{
		// A child of the HUD camera, 6 m ahead and 2 m below its centre.
		CraneWarsPortrait portrait = Add<CraneWarsPortrait>(Child(cam, name + " Portrait", V(x, -2, 6)));
		portrait.portraitName = name;
		portrait.speechBubblePrefab = bubble;
		// The picture and this start point both sit 3 m below portraitEnd.
		portrait.portraitStart = Child(portrait.gameObject, name + " Portrait Start", V(0, -3, 0)).transform;
		portrait.portraitEnd = Child(portrait.gameObject, name + " Portrait End", Vector3.zero).transform;
		portrait.bubbleStart = Child(portrait.gameObject, name + " Bubble Start", V(0, -1, 0)).transform;
		portrait.bubbleEnd = Child(portrait.gameObject, name + " Bubble End", V(0, 2.5f, 0)).transform;
		GameObject picture = Child(portrait.gameObject, name + " Picture", V(0, -3, 0), typeof(MeshRenderer), typeof(Animation));
		portrait.portraitTransform = picture.transform;
		portrait.portraitAnimation = Get<Animation>(picture);
	}

	static EmotionSoundPair[] Emotions(string who)
	{
		// For union this gives the pairs Neutral with unionNeutral, Happy with unionHappy, Angry
		// with unionAngry and Shocked with unionShocked.
		return Array.ConvertAll(new[] { "Neutral", "Happy", "Angry", "Shocked" }, e => new EmotionSoundPair { emotion = e, sound = who + e });
	}
}
