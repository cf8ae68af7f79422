// The game's two scenes, built in code as the Unity editor would have saved them: the first commit's classes,
// with every public field the scripts read set. Art is a blank placeholder: clips are names with lengths.
using System.Linq;
using UnityEngine;

/// <summary>
/// Each builder is handed to Engine under its scene name in Register. It wires every script's
/// public fields directly to the objects it creates.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This layer number is given to every enemy in Dino, and the player's enemyLayer mask is built
	/// from it as 1 &lt;&lt; 8 = 256, so the two must change together.
	/// </summary>
	public const int EnemyLayer = 8;

	// Set when a scene has been built; host/ runs its first frame before anything meets it.
	public static bool Built;

	/// <summary>
	/// The lambdas set Built only after building finishes; Program.FirstFrame checks that flag to
	/// run the new scene's first frame.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("MenuScene", () => { BuildMenu(); Built = true; });
		Engine.RegisterScene("GameScene", () => { BuildGame(); Built = true; });
	}

	#region Helpers
	/// <summary>
	/// SetParent uses worldPositionStays false, so x, y and z are local to the parent, or world
	/// coordinates for a root object. The object is switched off last, after it has been placed.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Puts the label on its own child object, and the returned component gives access to its text.
	/// </summary>
	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		UILabel label = Obj(name, parent, active: active).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// With one channel at 1000 samples a second, a sample count of seconds * 1000 gives the clip
	/// that length: 1.5 becomes 1500 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

	// Clips are given as "name:seconds"; a name starting with '~' loops.
	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in clips)
		{
			// "~run:0.8" splits into "~run" and "0.8", giving a looping clip named "run" that
			// lasts 0.8 seconds. An entry with no colon would make parts[1] throw.
			string[] parts = clip.Split(':');
			string name = parts[0].TrimStart('~');
			// Clips without '~' play once. Each clip is added under its trimmed name, and the
			// scripts' animation-name fields must match that name.
			animation.AddClip(new AnimationClip { name = name, length = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), wrapMode = parts[0].StartsWith("~") ? WrapMode.Loop : WrapMode.Once }, name);
		}
		return animation;
	}

	/// <summary>
	/// Always adds a Rigidbody and a BoxCollider whatever T is, and returns null unless T is
	/// BoxCollider, which is what every caller passes. The box centre is raised by half its height
	/// so the bottom sits at the object's origin: a size of (2, 2, 4) spans y 0 to 2.
	/// </summary>
	static T Body<T>(GameObject go, Vector3 size, float drag = 0) where T : Collider, new()
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.drag = drag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = new Vector3(0, size.y / 2, 0);
		return box as T;
	}

	/// <summary>
	/// The bar sits on its own child object at the given height, with the filled renderer on the
	/// same object.
	/// </summary>
	static EnergyBar Bar(GameObject parent, float height)
	{
		GameObject go = Obj("EnergyBar", parent, 0, height, 0);
		go.AddComponent<EnergyBarToolkit.FilledRendererUGUI>();
		return go.AddComponent<EnergyBar>();
	}
	#endregion

	#region MenuScene
	/// <summary>
	/// MenuRoot carries Menu and its click handler. Every submenu and popup hangs under it switched
	/// off, and the menu's fields point to their labels and objects.
	/// </summary>
	static void BuildMenu()
	{
		GameObject root = Obj("MenuRoot");
		Menu menu = root.AddComponent<Menu>();
		root.AddComponent<MenuClickHandler>().menu = menu;
		menu.currencyLabel = Label("CoinsLabel", root);
		menu.levelLabel = Label("LevelLabel", root);

		menu.familyMenu = Obj("FamilyMenu", root, active: false);
		FamilyPanel family = menu.familyPanel = menu.familyMenu.AddComponent<FamilyPanel>();
		// These names match the "idle" and "death" clips added to both mates below.
		family.normalAnim = "idle";
		family.deathAnim = "death";
		family.familyMember1 = Obj("Mate1", menu.familyMenu);
		family.familyMember2 = Obj("Mate2", menu.familyMenu);
		Anim(family.familyMember1, "~idle:1", "death:1");
		Anim(family.familyMember2, "~idle:1", "death:1");
		family.family1Eggs = new[] { Obj("Mate1Egg1", menu.familyMenu), Obj("Mate1Egg2", menu.familyMenu) };
		family.family2Eggs = new[] { Obj("Mate2Egg1", menu.familyMenu), Obj("Mate2Egg2", menu.familyMenu) };
		family.family1Babbies = new[] { Obj("Mate1Baby1", menu.familyMenu), Obj("Mate1Baby2", menu.familyMenu) };
		family.family2Babbies = new[] { Obj("Mate2Baby1", menu.familyMenu), Obj("Mate2Baby2", menu.familyMenu) };
		family.family1TimeLabels = new[] { Label("Mate1Egg1Time", menu.familyMenu), Label("Mate1Egg2Time", menu.familyMenu) };
		family.family2TimeLabels = new[] { Label("Mate2Egg1Time", menu.familyMenu), Label("Mate2Egg2Time", menu.familyMenu) };

		menu.killsMenu = Obj("KillsMenu", root, active: false);
		// The types that Controller.GetTotalKills counts: GameController.GetEnemyTypeNumber 1 to 9, in that order.
		string[] types = { "Trex", "Pig", "Spinosaurus", "Parasaurolophus", "Rabbit", "Raptor", "Triceratops", "BirdDino", "Pteranodon" };
		// The labels are built in the order of the types array, so killsLabels[0] is the Trex
		// label and killsLabels[8] the Pteranodon one.
		menu.killsLabels = types.Select(t => Label(t + "Kills", menu.killsMenu)).ToArray();
		menu.totalKillsLabel = Label("TotalKills", menu.killsMenu);

		menu.upgradesMenu = Obj("UpgradesMenu", root, active: false);
		menu.strengthPriceLabel = Label("StrengthPrice", menu.upgradesMenu);
		menu.speedPriceLabel = Label("SpeedPrice", menu.upgradesMenu);
		menu.staminaPriceLabel = Label("StaminaPrice", menu.upgradesMenu);
		menu.strengthPointsLabel = Label("StrengthPoints", menu.upgradesMenu);
		menu.speedPointsLabel = Label("SpeedPoints", menu.upgradesMenu);
		menu.staminaPointsLabel = Label("StaminaPoints", menu.upgradesMenu);
		menu.upgradesPopup = Obj("UpgradesPopup", root, active: false);
		Label("PopupText", menu.upgradesPopup, "Not enough coins");

		menu.adventuresMenu = Obj("AdventuresMenu", root, active: false);
		// Creates one button per adventure, named LevelButton_N for N from 1 to
		// Controller.maxAdventures.
		for (int i = 1; i <= Controller.maxAdventures; i++)
			Obj("LevelButton_" + i, menu.adventuresMenu).AddComponent<UIButton>();
		menu.battlesMenu = Obj("BattlesMenu", root, active: false);
		menu.howToPlayMenu = Obj("HowToPlayMenu", root, active: false);
		Label("HowToPlayText", menu.howToPlayMenu, "Move with the joystick, hunt with Attack, call your family for help");

		menu.bossMenu = Obj("BossMenu", root, active: false);
		BossScript boss = menu.bossScript = menu.bossMenu.AddComponent<BossScript>();
		boss.spinoAnimation = Anim(Obj("SpinoBoss", menu.bossMenu), "~idle:1", "death:1");
		boss.parasaurolophusAnimation = Anim(Obj("ParasaurolophusBoss", menu.bossMenu), "~idle:1", "death:1");
		boss.trexAnimation = Anim(Obj("TrexBoss", menu.bossMenu), "~idle:1", "death:1");
		boss.raptorAnimation = Anim(Obj("RaptorBoss", menu.bossMenu), "~idle:1", "death:1");
		boss.triceratopsAnimation = Anim(Obj("TriceratopsBoss", menu.bossMenu), "~idle:1", "death:1");
		boss.pteranodonAnimation = Anim(Obj("PteranodonBoss", menu.bossMenu), "~idle:1", "death:1");
		// The chained assignments give all six bosses the same idle and death names that Anim
		// added to their models above.
		boss.spinodleAnim = boss.parasaurolophusIdleAnim = boss.trexIdleAnim = boss.raptorIdleAnim = boss.tricertopsIdleAnim = boss.pteranodonIdleAnim = "idle";
		boss.spinoDeathAnim = boss.parasaurolophusDeathAnim = boss.trexDeathAnim = boss.raptorDeathAnim = boss.tricertopsDeathAnim = boss.pteranodonDeathAnim = "death";

		// The menu camera is a root object starting at (0, 20, -40), with CameraMove given its
		// target pose. SmoothFollow is added switched off, so Program.Screen does not report the
		// camera as following.
		GameObject cam = Obj("MainCamera", null, 0, 20, -40);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraMove move = cam.AddComponent<CameraMove>();
		move.targetPos = new Vector3(0, 4, -12);
		move.targetAngles = new Vector3(10, 0, 0);
		cam.AddComponent<SmoothFollow>().enabled = false;
	}
	#endregion

	#region GameScene
	/// <summary>
	/// Builds the game in a fixed order: terrain, controller and sounds, the UI, the player and the
	/// enemy generator. After these come the eggs, mates, bosses, raptor nest, fire and weather
	/// effects.
	/// </summary>
	static void BuildGame()
	{
		GameObject terrain = Obj("Terrain", null, 0, -1, 0);
		terrain.tag = "Terrain";
		// A box 2 high centred on an object at y -1 spans -2 to 0, so the ground surface is at y
		// 0, where the other objects stand.
		terrain.AddComponent<BoxCollider>().size = new Vector3(1000, 2, 1000);

		GameObject gc = Obj("GameController");
		GameController controller = gc.AddComponent<GameController>();
		gc.AddComponent<GameplayClickHandler>();
		controller.terrain = terrain;
		controller.adShowTimeInSeconds = 60;
		controller.mateAttackTimeInSeconds = 20;
		// The value 480 matches the player's movement limits of ±480, which lie inside the
		// terrain's half-width of 500.
		controller.maxTerrainXPos = controller.maxTerrainZPos = 480;

		SoundManager sound = controller.soundManager = Obj("SoundManager").AddComponent<SoundManager>();
		sound.fireClip = Clip("fire", 1);
		sound.taskClip = Clip("task", 1.5f);
		sound.lowEnergyClip = Clip("lowEnergy", 1);
		sound.gameOverClip = Clip("gameOver", 2);
		sound.battleStartClip = Clip("battleStart", 2);
		sound.levelUpClip = Clip("levelUp", 1.5f);
		sound.dayBackgroundClip = Clip("dayBackground", 30);
		sound.nightBackgroundClip = Clip("nightBackground", 30);
		sound.familyClip = Clip("family", 1.5f);
		sound.bossClip = Clip("boss", 2);
		sound.youWonClip = Clip("youWon", 3);
		sound.eatClip = Clip("eat", 1);

		// BuildUI and BuildPlayer fill in controller fields as they go. BuildPlayer returns the
		// player so the mates can be attached to it below.
		BuildUI(controller);
		KTPlayer player = BuildPlayer(controller);
		BuildGenerator(controller);

		// Creates four inactive eggs, Egg1 to Egg4, at x = -4 + 2i (that is -2, 0, 2 and 4) on the
		// line z = -20.
		controller.eggs = Enumerable.Range(1, 4).Select(i => Obj("Egg" + i, null, -4 + 2 * i, 0, -20, false)).ToArray();
		// The first two of the four mates also become the controller's firstMate and secondMate.
		player.familyMembers = new[] { Mate(1, 0, 25), Mate(2, -20, 30), Mate(3, 30, -30), Mate(4, -30, -25) };
		controller.firstMate = player.familyMembers[0].gameObject;
		controller.secondMate = player.familyMembers[1].gameObject;

		// These names serve as object names and task texts, and the i-th boss is given enemy type
		// i + 1.
		string[] bosses = { "PteranodonBoss", "parasaurolophusBoss", "TriceratopsBoss", "SpinoBoss", "TrexBoss", "RaptorBoss" };
		controller.bosses = new GameObject[bosses.Length];
		for (int i = 0; i < bosses.Length; i++)
		{
			// The bosses stand on a circle of radius 150 at 60-degree steps: i = 0 is at (0, 0,
			// 150) and i = 1 at about (129.9, 0, 75).
			float angle = i * 60 * Mathf.Deg2Rad;
			Vector3 at = new Vector3(150 * (float)System.Math.Sin(angle), 0, 150 * (float)System.Math.Cos(angle));
			// Every boss gets the same arguments: speed 300, damage 10, health 300, size 5 and
			// reward 500.
			Enemy boss = Dino(bosses[i], (Constants.EnemyType)(i + 1), true, 300, 10, 300, 5, 500);
			boss.isColliderTriggerEnemy = true;
			boss.transform.position = at;
			// Unlike the generator's templates, bosses are active from the start. They are
			// kinematic so physics does not move them, and they are flagged as collider-trigger
			// enemies.
			boss.gameObject.SetActive(true);
			boss.GetComponent<Rigidbody>().isKinematic = true;
			Task task = boss.gameObject.AddComponent<Task>();
			// Task numbers run from 2 to 7 in the order of the names.
			task.taskNumber = 2 + i;
			task.taskText = "Task Complete:\n" + bosses[i];
			boss.task = task;
			controller.bosses[i] = boss.gameObject;
			// A trigger sphere of radius 25 is centred on each boss and linked back to it through
			// bigEnemy.
			EnemyCreatorPlace place = TriggerPlace(bosses[i] + "Place", at, 25, Constants.EnemyTriggerType.kEnemyTriggerBig);
			place.bigEnemy = boss;
		}

		// The nest trigger's radius of 12 covers both raptors, since each stands sqrt(3² + 10²) ≈
		// 10.4 from the centre at (0, 0, 45).
		EnemyCreatorPlace nest = TriggerPlace("RaptorNest", new Vector3(0, 0, 45), 12, Constants.EnemyTriggerType.kEnemyTriggerSmall);
		nest.smallEnemies = new Enemy[2];
		for (int i = 0; i < 2; i++)
		{
			// Size 1 is not below 1, so Dino marks these raptors as not small.
			Enemy raptor = Dino("NestRaptor", Constants.EnemyType.kEnemySmallRaptor, true, 500, 10, 40, 1, 40);
			raptor.isColliderTriggerEnemy = true;
			raptor.transform.position = new Vector3(-3 + 6 * i, 0, 55);
			raptor.gameObject.SetActive(true);
			raptor.GetComponent<Rigidbody>().isKinematic = true;
			nest.smallEnemies[i] = raptor;
		}

		controller.fireObjects = Obj("FireObjects");
		// The fire's trigger box is 6 by 6 and 2 high, with its centre at y 1, so it rests on the
		// ground at (-40, 0, 40) under FireObjects.
		GameObject fire = Obj("Fire", controller.fireObjects, -40, 0, 40);
		fire.AddComponent<Fire>();
		BoxCollider flames = fire.AddComponent<BoxCollider>();
		flames.size = new Vector3(6, 2, 6);
		flames.center = new Vector3(0, 1, 0);
		flames.isTrigger = true;

		EffectsHandler effects = Obj("Effects").AddComponent<EffectsHandler>();
		// All rain objects start switched off. The Lightning script only counts strikes, and
		// Screen reports them once there is at least one.
		effects.rainEffects = new[] { Obj("Rain", null, active: false), Obj("HeavyRain", null, active: false) };
		effects.fireRainEffects = new[] { Obj("FireRain", null, active: false) };
		effects.thunderAndLightening = Obj("Lightning").AddComponent<DigitalRuby.ThunderAndLightning.ThunderAndLightningScript>();
		effects.firstRainTime = 0.5f;
		effects.otherRainTime = 2;
		effects.rainDuration = 0.5f;
		effects.firstFireRainTime = 1;
		effects.otherFireRainTime = 2;
		effects.fireRainDuration = 0.5f;
	}

	/// <summary>
	/// Every HUD element hangs under "UI Root", and the labels and panels not shown at the start
	/// are built inactive.
	/// </summary>
	static void BuildUI(GameController controller)
	{
		GameObject ui = Obj("UI Root");
		controller.currencyLabel = Label("CoinsLabel", ui);
		controller.levelLabel = Label("LevelLabel", ui);
		controller.helpLabel = Label("HelpLabel", ui, active: false);
		controller.msgLabel = Label("MsgLabel", ui, active: false);
		controller.adShowLabel = Label("AdShowLabel", ui, active: false);
		controller.saveTimeLabel = Label("SaveTimeLabel", ui);
		controller.saveTimeTitle = Label("SaveTimeTitle", ui, "Save your mate");

		// KTSlider shares its object with the UISlider, because Program.Screen reads the value
		// through slider.GetComponent<UISlider>().
		GameObject slider = Obj("StaminaSlider", ui);
		slider.AddComponent<UISlider>();
		controller.staminaSlider = slider.AddComponent<KTSlider>();
		controller.staminaSlider.overlaySprite = Obj("StaminaOverlay", slider).AddComponent<UISprite>();

		controller.pausePanel = Obj("PausePanel", ui, active: false);
		controller.pauseMoreGamesButton = Obj("PauseMoreGamesButton", controller.pausePanel);
		controller.gameOverPanel = Obj("GameOverPanel", ui, active: false);
		controller.gameOverLabel = Label("GameOverLabel", controller.gameOverPanel, "Game Over");
		controller.gameOverSpriteTransform = Obj("GameOverSprite", controller.gameOverPanel).transform;
		controller.gameOverExtraItems = Obj("GameOverExtraItems", controller.gameOverPanel, active: false);
		controller.messagePanel = Obj("MessagePanel", ui, active: false);
		Label("MessageText", controller.messagePanel, "Loading...");
		controller.loadingPanel = Obj("LoadingPanel", ui, active: false);

		// The joystick starts switched off and sends its messages to the GameController object.
		// joystickValue is the axis times speed, so an axis of (0.5, -1) sends (50, -100).
		controller.joystick = Obj("Joystick", ui, active: false);
		EasyJoystick joystick = controller.joystick.AddComponent<EasyJoystick>();
		joystick.receiverGameObject = controller.gameObject;
		joystick.speed = new Vector2(100, 100);

		// The panel starts inactive, so its play button is not active in the hierarchy, and
		// Program.Click refuses AdventuresPlayClicked until the panel is switched on.
		GameObject panel = Obj("AdventuresPanel", ui, active: false);
		AdventuresPanel adventures = controller.adventuresPanel = panel.AddComponent<AdventuresPanel>();
		adventures.titleLabel = Label("AdventureTitle", panel);
		adventures.headingLabel = Label("AdventureHeading", panel);
		adventures.descriptionLabel = Label("AdventureDescription", panel);
		adventures.stars = Enumerable.Range(1, 3).Select(i => Obj("Star" + i, panel).AddComponent<UISprite>()).ToArray();
		// Giving the stars a sprite name makes Screen list them, since it skips sprites with empty
		// names.
		foreach (UISprite star in adventures.stars)
			star.spriteName = "Star";
		adventures.restartButton = Obj("RestartButton", panel).AddComponent<UIButton>();
		adventures.homeButton = Obj("HomeButton", panel).AddComponent<UIButton>();
		adventures.playButton = Obj("PlayButton", panel).AddComponent<UIButton>();
	}

	/// <summary>
	/// The player object gets the Player tag, layer 9, a 2x2x4 box body with drag 10, a disabled
	/// RadarSystem and a model child with its clips.
	/// </summary>
	static KTPlayer BuildPlayer(GameController controller)
	{
		GameObject go = Obj("Player");
		go.tag = "Player";
		go.layer = 9;
		Body<BoxCollider>(go, new Vector3(2, 2, 4), 10);
		go.AddComponent<RadarSystem>().enabled = false;
		KTPlayer player = controller.player = go.AddComponent<KTPlayer>();
		player.xUpLimit = player.zUpLimit = 480;
		player.xDownLimit = player.zDownLimit = -480;
		player.sphereRadius = 20;
		player.flyingModelYPos = 0.5f;
		// This is the mask bit for EnemyLayer: 1 << 8 = 256.
		player.enemyLayer = 1 << EnemyLayer;
		player.terrainLayer = 1;
		player.model = Obj("PlayerModel", go);
		player.model.AddComponent<Renderer>();
		// Idle, walk and run loop, while the attacks, damage and death play once.
		Anim(player.model, "~idle:1", "~walk:1", "~run:0.8", "attack1:0.6", "attack2:0.6", "damage:0.5", "death:1.5");
		player.startingClip = new[] { Clip("roar1", 2), Clip("roar2", 2), Clip("roar3", 2) };
		player.attackingClip = new[] { Clip("bite1", 0.5f), Clip("bite2", 0.5f), Clip("bite3", 0.5f) };
		player.runningClip = Clip("steps", 1);
		player.flyingClip = Clip("wings", 1);
		player.deathClip = Clip("death", 2);

		GameObject target = Obj("CameraTarget", go, 0, 1, 0);
		// The game camera is a child of the player at local (0, 60, -80). Its KTCamera is switched
		// off and aimed at the CameraTarget child through both target and targetTransform.
		GameObject cam = Obj("MainCamera", go, 0, 60, -80);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().farClipPlane = 300;
		KTCamera camera = cam.AddComponent<KTCamera>();
		camera.enabled = false;
		camera.target = camera.targetTransform = target.transform;
		camera.speed = 2;
		camera.targetPos = new Vector3(0, 7, -14);
		camera.targetRotation = new Vector3(15, 0, 0);
		camera.topTargetPos = new Vector3(0, 30, -4);
		camera.topTargetRotation = new Vector3(80, 0, 0);
		return player;
	}

	/// <summary>
	/// Each mate gets the Family tag, a box body, a model with its clips, an energy bar, a voice
	/// source and a home point at x = -6 + 3n, z = -15. So mate 1's home is at x -3 and mate 4's at
	/// x 6.
	/// </summary>
	static FamilyMember Mate(int number, float x, float z)
	{
		GameObject go = Obj("Mate" + number, null, x, 0, z);
		go.tag = "Family";
		Body<BoxCollider>(go, new Vector3(1.5f, 1.5f, 2));
		FamilyMember mate = go.AddComponent<FamilyMember>();
		mate.familyNumber = number;
		mate.homeTransform = Obj("Mate" + number + "Home", null, -6 + 3 * number, 0, -15).transform;
		mate.model = Obj("Mate" + number + "Model", go);
		mate.model.AddComponent<Renderer>();
		Anim(mate.model, "~idle:1", "~run:0.8", "~attack:0.6", "eat:1", "roar:1", "hit:0.5", "death:1.5");
		mate.energyBar = Bar(go, 2.5f);
		mate.speakSource = go.AddComponent<AudioSource>();
		mate.speed = 1000;
		mate.isHelpful = true;
		return mate;
	}

	/// <summary>
	/// The sphere trigger, EnemyTrigger and EnemyCreatorPlace share one object. The trigger points
	/// to the place, which is returned so the caller can fill it with enemies.
	/// </summary>
	static EnemyCreatorPlace TriggerPlace(string name, Vector3 at, float radius, Constants.EnemyTriggerType type)
	{
		GameObject go = Obj(name, null, at.x, at.y, at.z);
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = true;
		EnemyTrigger trigger = go.AddComponent<EnemyTrigger>();
		trigger.type = type;
		return trigger.creatorPlace = go.AddComponent<EnemyCreatorPlace>();
	}

	/// <summary>
	/// Each maximum caps one enemy type. The enemies array holds one inactive template for each of
	/// the eleven types, with arguments in Dino's order: name, type, canAttack, speed, damage,
	/// health, size, reward, canFly.
	/// </summary>
	static void BuildGenerator(GameController controller)
	{
		EnemyGenerator generator = controller.enemyGenerator = Obj("EnemyGenerator").AddComponent<EnemyGenerator>();
		generator.enemyPool = Obj("EnemyPool").transform;
		generator.placementDifference = 20;
		generator.maxPteranodon = generator.maxParasaurolophus = generator.maxTriceratops = 2;
		generator.maxSpinosarurus = generator.maxTrex = generator.maxRaptor = 2;
		generator.maxRabbit = 4;
		generator.maxPig = 3;
		generator.maxBirdDino = 6;
		generator.maxSmallPig = 4;
		generator.maxSmallRaptor = 6;
		generator.enemies = new[]
		{
			Dino("Pteranodon", Constants.EnemyType.kEnemyPteranodon, true, 500, 6, 120, 3, 100, true),
			Dino("Parasaurolophus", Constants.EnemyType.kEnemyParasaurolophus, true, 400, 6, 140, 3, 120),
			Dino("Triceratops", Constants.EnemyType.kEnemyTriceratops, true, 350, 8, 160, 4, 150),
			Dino("Spinosarurus", Constants.EnemyType.kEnemySpinosarurus, true, 400, 10, 200, 4, 180),
			Dino("Trex", Constants.EnemyType.kEnemyTrex, true, 450, 10, 220, 4, 200),
			Dino("Raptor", Constants.EnemyType.kEnemyRaptor, true, 550, 6, 100, 2, 90),
			Dino("Rabbit", Constants.EnemyType.kEnemyRabbit, false, 350, 0, 30, 0.6f, 30),
			Dino("Pig", Constants.EnemyType.kEnemyPig, false, 300, 0, 60, 1, 50),
			Dino("BirdDino", Constants.EnemyType.kEnemyBirdDino, false, 350, 0, 40, 0.8f, 40, true),
			Dino("SmallPig", Constants.EnemyType.kEnemySmallPig, false, 300, 0, 40, 0.8f, 40),
			Dino("SmallRaptor", Constants.EnemyType.kEnemySmallRaptor, true, 450, 10, 40, 1, 40),
		};
	}

	// An inactive enemy: collider, rigidbody, model with its clips and renderer, line-cast end and energy bar.
	static Enemy Dino(string name, Constants.EnemyType type, bool canAttack, int speed, int damage, int health, float size, int reward, bool canFly = false)
	{
		// Enemies are built inactive on EnemyLayer, with a box of size by size by 2·size and drag
		// 5.
		GameObject go = Obj(name, null, active: false);
		go.layer = EnemyLayer;
		BoxCollider box = Body<BoxCollider>(go, new Vector3(size, size, size * 2), 5);
		Enemy enemy = go.AddComponent<Enemy>();
		enemy.type = type;
		enemy.canAttack = canAttack;
		// A size below 1 marks an enemy as small: Rabbit (0.6), BirdDino (0.8) and SmallPig (0.8)
		// are small, while SmallRaptor at size 1 is not.
		enemy.isSmall = size < 1;
		enemy.canFly = canFly;
		enemy.normalColliderHeight = size;
		// The flying collider is 1.5 times the normal height, e.g. 6 for a size-4 Trex, whose
		// distanceCheckValue is also 2 + 4 = 6.
		enemy.flyingColliderHeight = size * 1.5f;
		enemy.speed = speed;
		enemy.damageValue = damage;
		enemy.maxHealth = health;
		enemy.rewardValue = reward;
		enemy.distanceCheckValue = 2 + size;
		enemy.model = Obj(name + "Model", go);
		enemy.model.AddComponent<Renderer>();
		// EnemyRenderer keeps a link back to its Enemy.
		enemy.model.AddComponent<EnemyRenderer>().parent = enemy;
		Anim(enemy.model, "~idle:1.5", "idle2:1", "~run:0.8", "~attack:1.2", "death:1.5");
		// These names must match the clips added just above.
		enemy.idleAnimName = new[] { "idle", "idle2" };
		enemy.runningAnimName = "run";
		enemy.attackAnimName = "attack";
		enemy.deathAnimName = "death";
		// The line-cast end lies size + 1 ahead on z, and the energy bar sits size + 1 above the
		// origin, so both clear a body of that size.
		enemy.lineCastEnd = Obj("LineCastEnd", go, 0, 0, size + 1).transform;
		enemy.energyBar = Bar(go, size + 1);
		// Each enemy gets two audio sources named after it, one holding a 1.5-second death clip
		// and one a 0.8-second attack clip.
		enemy.deathSource = go.AddComponent<AudioSource>();
		enemy.deathSource.clip = Clip(name + "Death", 1.5f);
		enemy.attackSource = go.AddComponent<AudioSource>();
		enemy.attackSource.clip = Clip(name + "Attack", 0.8f);
		return enemy;
	}
	#endregion
}
