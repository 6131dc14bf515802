/*
 * Builds level 1 entirely in code. Build first calls SceneBuilder.Common, then creates one object
 * per settings component and fills in the tuned values. It then sets up the terrain with its
 * controllers and the obstacle and item templates, which Host.MakePrefab turns into prefabs. After
 * that come the UI, the character, the tutorial, the highscore message and the FPS display.
 * Template is the base that Arc, Dragon and Item add their children to. GameController is created
 * last and handed to the character's controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level 1: the run. The road, the obstacle, bottle and power-up templates, the character with its
/// cameras, the HUD with the pause menu and the death screen.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// One stripe spacing is used both for the Arc block offsets and for the character's
	/// stripeWidth. With stripes -1 to 1, blocks and lanes sit at x = -3, 0 and 3.
	/// </summary>
	private const float StripeWidth = 3f;
	/// <summary>
	/// Shared by PersonPosition and by the Person object, so both start at the same height.
	/// </summary>
	private const float FlyingHeight = 6f;

	public static void Build()
	{
		SceneBuilder.Common();

		SpeedProperties speed = SceneBuilder.Create("SpeedProperties").AddComponent<SpeedProperties>();
		speed.forwardMinMovingSpeed = 30;
		speed.forwardMinMovingSpeed_Survival = 25;
		speed.forwardMaxMovingSpeed = 60;
		speed.speedIncreasingTime = 60;
		speed.obstaclesFreqFrequence = 0.05f;
		speed.obstaclesFreqMin = 0.04f;
		speed.obstaclesFreqMax = 0.1f;
		speed.obstaclesFreqChangeCoefficient = 1.02f;
		speed.doubleStripeFreqFrequence = 0.2f;
		speed.doubleStripeFreqMin = 0.1f;
		speed.doubleStripeFreqMax = 0.5f;
		speed.doubleStripeFreqChangeCoefficient = 1.01f;
		speed.movingUpTime = 1f;
		speed.movingDownTime = 1f;
		speed.movingUpAltitude = 3f;
		speed.movingDownAltitude = -2.5f;
		speed.movingUpXRotation = -10f;
		speed.movingDownXRotation = 10f;
		speed.cameraDeltaY = -7f;
		// The same offset (0, 9, -10) is used for the FollowingCamera that Person creates under
		// the Player.
		speed.CameraTransform = SceneBuilder.Create("CameraPosition", null, new Vector3(0, 9, -10)).transform;
		speed.PersonTransform = SceneBuilder.Create("PersonPosition", null, new Vector3(0, FlyingHeight, 0)).transform;

		CharactersProperties characters = SceneBuilder.Create("CharactersProperties").AddComponent<CharactersProperties>();
		characters.MinFallShifted = 2f;
		characters.MaxFallShifted = 5f;

		// One object carries the TerrainController, the TerrainProperties and the
		// GrassTerrainController. The TerrainController is passed on to Person.
		GameObject terrain = SceneBuilder.Create("Terrain");
		TerrainController terrainController = terrain.AddComponent<TerrainController>();
		TerrainProperties properties = terrain.AddComponent<TerrainProperties>();
		properties.curve = true;
		properties.straight = true;
		properties.straightParts = 30;
		properties.curveParts = 10;
		properties.roadAngle = 20;
		properties.roadWidth = 12;
		properties.destroyingDistance = 40;
		properties.matRoad = new Material { mainTexture = SceneBuilder.Art("road") };
		GrassTerrainController grass = terrain.AddComponent<GrassTerrainController>();
		grass.grass = SceneBuilder.Create("Grass", terrain.transform, new Vector3(0, -1, 0)).transform;
		grass.grass.gameObject.AddComponent<Renderer>();
		grass.offsetCoefficient = 0.01f;
		SceneBuilder.Create("BuildingsController").AddComponent<BuildingsController>();

		// Obstacle templates go to HidrancesProperties and pickup templates to ItemsProperties,
		// each as its own list.
		HidrancesProperties hindrances = SceneBuilder.Create("HidrancesProperties").AddComponent<HidrancesProperties>();
		hindrances.obstacles = Obstacles();
		ItemsProperties items = SceneBuilder.Create("ItemsProperties").AddComponent<ItemsProperties>();
		items.obstacles = Items();
		SceneBuilder.Create("ObjectsPool").AddComponent<ObjectsPool>();
		ObstaclesController obstacles = SceneBuilder.Create("ObstaclesController").AddComponent<ObstaclesController>();
		obstacles.startAtPart = 15;

		// UserInterface must come first, because Tutorial and the objects below are parented to
		// its transform. Person looks up its InputController with FindObjectOfType, so it gets one
		// only if one exists by this call.
		UIController ui = UserInterface();
		PersonController person = Person(terrainController);
		Tutorial(ui.transform);

		GameObject highscore = SceneBuilder.Create("NewHighscore", ui.transform, new Vector3(-1, 0.8f, 0));
		GUITexture message = highscore.AddComponent<GUITexture>();
		message.texture = SceneBuilder.Art("new-highscore");
		message.pixelInset = new Rect(-150, -40, 300, 80);
		// The message starts fully transparent (alpha 0).
		message.color = new Color(1, 1, 1, 0);
		highscore.AddComponent<NewHighscore>();

		GameObject fps = SceneBuilder.Create("FPS", ui.transform, Vector3.zero);
		fps.AddComponent<GUIText>();
		fps.AddComponent<HUDFPS>();

		// GameController is created last, after every object it works with, and its reference goes
		// straight to the character's controller.
		person.gameController = SceneBuilder.Create("GameController").AddComponent<GameController>();
	}

	/// <summary>
	/// A template: the Obstacle on its root, its trigger box on a child.
	/// </summary>
	private static Obstacle Template(Obstacle.ObstacleType type, Obstacle.ObstaclePosition position, Obstacle.ObstacleWidth width,
		Obstacle.ObstacleAvoidWay avoidWay, float length, Vector3 boxCenter, Vector3 boxSize)
	{
		// The root is named after the type's ToString, for example "Dragon", and is made a prefab
		// through Host.MakePrefab.
		GameObject go = Host.MakePrefab(SceneBuilder.Create(type.ToString()));
		Obstacle obstacle = go.AddComponent<Obstacle>();
		obstacle.Type = type;
		obstacle.Position = position;
		obstacle.Width = width;
		obstacle.AvoidWay = avoidWay;
		obstacle.lenght = length;
		// Every template gets Frequency 1 and both environments, City and Mountains.
		obstacle.Frequency = 1f;
		obstacle.environmentTypes = new List<BuildingsController.Environment.EnvironmentType>
		{
			BuildingsController.Environment.EnvironmentType.City,
			BuildingsController.Environment.EnvironmentType.Mountains
		};
		// Template always creates ModelHolder/Model, and the FindChild calls in Arc, Dragon,
		// Obstacles and Item rely on that path.
		GameObject model = SceneBuilder.Create("ModelHolder", go.transform, Vector3.zero);
		SceneBuilder.Create("Model", model.transform, Vector3.zero).AddComponent<Renderer>();
		// A zero box size skips the Collider child. Arc and PortalEnd pass zero, so Arc puts its
		// boxes on the blocks instead.
		if (boxSize.magnitude > 0)
		{
			Box(SceneBuilder.Create("Collider", go.transform, Vector3.zero), boxCenter, boxSize);
		}
		return obstacle;
	}

	private static void Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = center;
		box.size = size;
	}

	/// <summary>
	/// An arc across the road with a block in each stripe but the free ones.
	/// </summary>
	private static Obstacle Arc(Obstacle.ObstacleType type, params int[] blockedStripes)
	{
		// Arc has no root collider. Each blocked stripe gets a box and a plane at x = stripe *
		// StripeWidth, named with stripe + 2: stripe -1 gives "box1" and "plane01" at x = -3, and
		// stripe 1 gives "box3" at x = 3.
		Obstacle arc = Template(type, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Aside, 4, Vector3.zero, Vector3.zero);
		Transform model = arc.transform.FindChild("ModelHolder");
		foreach (int stripe in blockedStripes)
		{
			Box(SceneBuilder.Create(string.Format("box{0}", stripe + 2), model, new Vector3(stripe * StripeWidth, 0, 0)), Vector3.zero, new Vector3(2, 3, 1));
			SceneBuilder.Create(string.Format("plane0{0}", stripe + 2), model, new Vector3(stripe * StripeWidth, 0, 0)).AddComponent<Renderer>();
		}
		return arc;
	}

	private static Obstacle Dragon(Obstacle.ObstacleType type, Obstacle.ObstacleWidth width, Obstacle.ObstacleAvoidWay avoidWay, float acrossStartX)
	{
		// Length 8 and a 2x2x6 box. The three bones are placed at z = 2, 4 and 6 under the body
		// model.
		Obstacle dragon = Template(type, Obstacle.ObstaclePosition.CharacterLevel, width, avoidWay, 8, Vector3.zero, new Vector3(2, 2, 6));
		Transform body = dragon.transform.FindChild("ModelHolder/Model");
		for (int i = 1; i <= 3; i++)
		{
			SceneBuilder.Create(string.Format("Bone{0:00}", i), body, new Vector3(0, 0, i * 2f));
		}
		DragonController controller = dragon.gameObject.AddComponent<DragonController>();
		controller.bonesCount = 3;
		controller.acrossStartX = acrossStartX;
		controller.acrossStartMovingFarness = 60;
		controller.amplitude = 0.5f;
		controller.frequency = 2f;
		controller.conciseness = 0.5f;
		// Added disabled and with no velocity set, so it does not move the dragon on its own.
		ConstantMotion motion = dragon.gameObject.AddComponent<ConstantMotion>();
		motion.enabled = false;
		return dragon;
	}

	private static List<Obstacle> Obstacles()
	{
		// The fire template is built before the list so that it can get the extra BurntPlane child
		// and its controller.
		Obstacle fire = Template(Obstacle.ObstacleType.DragonsFire, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Up, 4, Vector3.zero, new Vector3(9, 2, 1));
		SceneBuilder.Create("BurntPlane", fire.transform.FindChild("ModelHolder"), Vector3.zero).AddComponent<Renderer>();
		fire.gameObject.AddComponent<DragonsFireController>();

		// Eleven templates. Arc blocks stripes -1, 0 and 1; ArcLeft leaves stripe -1 free,
		// ArcMiddle leaves 0 free and ArcRight leaves 1 free.
		return new List<Obstacle>
		{
			Template(Obstacle.ObstacleType.Obstacle, Obstacle.ObstaclePosition.OnGround, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.Aside, 4, new Vector3(0, 4, 0), new Vector3(2, 8, 1)),
			Arc(Obstacle.ObstacleType.Arc, -1, 0, 1),
			Dragon(Obstacle.ObstacleType.Dragon, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.Aside, 0),
			Dragon(Obstacle.ObstacleType.DragonRight, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Up, 15),
			Dragon(Obstacle.ObstacleType.DragonLeft, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Up, -15),
			Template(Obstacle.ObstacleType.Bridge, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Down, 4, Vector3.zero, new Vector3(9, 2, 1)),
			Template(Obstacle.ObstacleType.ArcLanterns, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Up, 4, Vector3.zero, new Vector3(9, 2, 1)),
			fire,
			Arc(Obstacle.ObstacleType.ArcLeft, 0, 1),
			Arc(Obstacle.ObstacleType.ArcMiddle, -1, 1),
			Arc(Obstacle.ObstacleType.ArcRight, -1, 0)
		};
	}

	private static Obstacle Item(Obstacle.ObstacleType type)
	{
		// Pickups use length 0 and AvoidWay None. Their trigger box is 1.5x5x1.5, centred 1.5
		// below the root.
		Obstacle item = Template(type, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.None, 0, new Vector3(0, -1.5f, 0), new Vector3(1.5f, 5f, 1.5f));
		SurvivalObject survival = item.gameObject.AddComponent<SurvivalObject>();
		// Texture names are built from the type: Claw gives "Claw-normal" and "Claw-survival".
		survival.normalTexture = SceneBuilder.Art(type + "-normal");
		survival.survivalTexture = SceneBuilder.Art(type + "-survival");
		// Only the template's single model renderer is listed for SurvivalObject.
		survival.renderers = new List<Renderer> { item.transform.FindChild("ModelHolder/Model").renderer };
		return item;
	}

	private static List<Obstacle> Items()
	{
		// The bottle has its own smaller 1.5 cube box centred on the root and a WineController. It
		// comes first in the items list.
		Obstacle bottle = Template(Obstacle.ObstacleType.Alcohol, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.None, 0, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f));
		bottle.gameObject.AddComponent<WineController>();
		return new List<Obstacle>
		{
			bottle,
			Item(Obstacle.ObstacleType.Claw),
			Item(Obstacle.ObstacleType.Portal),
			Item(Obstacle.ObstacleType.WineBooster),
			Item(Obstacle.ObstacleType.GoldenStaff),
			Template(Obstacle.ObstacleType.PortalEnd, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.None, 0, Vector3.zero, Vector3.zero)
		};
	}

	/// <summary>
	/// Each effect is Continuous and drives one ParticleSystem, added to the same object.
	/// </summary>
	private static SpecialEffect Effect(string name, Transform parent)
	{
		GameObject go = SceneBuilder.Create(name, parent, Vector3.zero);
		SpecialEffect effect = go.AddComponent<SpecialEffect>();
		effect.type = SpecialEffect.EffectType.Continuous;
		effect.particles = new List<ParticleSystem> { go.AddComponent<ParticleSystem>() };
		return effect;
	}

	/// <summary>
	/// The hierarchy is Player &gt; Person &gt; Character &gt; Holder &gt; Model &gt; ModelHolder
	/// &gt; Inner, with Wings and Body under Inner. ResettableObject is put on the Player, the
	/// Person and the FollowingCamera.
	/// </summary>
	private static PersonController Person(TerrainController terrain)
	{
		GameObject player = SceneBuilder.Create("Player");
		player.AddComponent<ResettableObject>();
		GameObject person = SceneBuilder.Create("Person", player.transform, new Vector3(0, FlyingHeight, 0));
		person.AddComponent<ResettableObject>();
		GameObject character = SceneBuilder.Create("Character", person.transform, Vector3.zero);
		Transform holder = SceneBuilder.Create("Holder", character.transform, Vector3.zero).transform;
		Transform model = SceneBuilder.Create("Model", holder, Vector3.zero).transform;
		Transform modelHolder = SceneBuilder.Create("ModelHolder", model, Vector3.zero).transform;
		GameObject inner = SceneBuilder.Create("Inner", modelHolder, Vector3.zero);
		Animation animation = inner.AddComponent<Animation>();
		// Six empty clips are registered under these names on the Inner object's Animation.
		foreach (string clip in new[] { "flying", "right", "left", "jump", "bend", "death" })
		{
			animation.AddClip(new AnimationClip(), clip);
		}
		SceneBuilder.Create("Wings", inner.transform, Vector3.zero).AddComponent<Renderer>();
		Renderer body = SceneBuilder.Create("Body", inner.transform, Vector3.zero).AddComponent<Renderer>();
		// Character gets the Body transform, not the Inner or Model one, as its model.
		character.AddComponent<Character>().characterModel = body.transform;
		Transform effects = SceneBuilder.Create("SpecialEffects", character.transform, new Vector3(0, -1, 0)).transform;

		PersonController controller = player.AddComponent<PersonController>();
		controller.person = person.transform;
		controller.terrainController = terrain;
		controller.inputController = Object.FindObjectOfType<InputController>();
		GameObject following = SceneBuilder.Create("FollowingCamera", player.transform, new Vector3(0, 9, -10));
		controller.followingCamera = following.AddComponent<Camera>();
		following.AddComponent<ResettableObject>();
		controller.personCamera = SceneBuilder.Create("PersonCamera", player.transform, new Vector3(0, 4.5f, -0.5f)).AddComponent<Camera>();
		controller.asideMovingSpeed = 4;
		controller.stripeWidth = StripeWidth;
		// Three stripes, -1 to 1, at StripeWidth apart.
		controller.minStripe = -1;
		controller.maxStripe = 1;
		controller.followingCameraCoeficient = 0.5f;
		controller.collideRadius = 2;
		controller.alcoholDecSpeed = 4;
		controller.followingCameraSmoothRate = 5;
		controller.specialEffects = new PersonController.SpecialEffectsInfo
		{
			MagnetEffect = Effect("Magnet", effects),
			ShieldEffect = Effect("Shield", effects),
			WineBoosterEffect = Effect("WineBooster", effects),
			CoinBoostEffect = Effect("CoinBoost", effects),
			RebirthEffect = Host.MakePrefab(SceneBuilder.Create("RebirthEffect")).transform
		};
		controller.specialEffects.RebirthEffect.gameObject.AddComponent<ParticleSystem>();

		// AlcoholText and Flash are root objects with no parent. Their positions are screen
		// fractions, so the flash sits at the centre.
		GameObject alcohol = SceneBuilder.Create("AlcoholText", null, new Vector3(0.05f, 0.9f, 0));
		controller.alcoholText = alcohol.AddComponent<GUIText>();
		GameObject flash = SceneBuilder.Create("Flash", null, new Vector3(0.5f, 0.5f, 0));
		flash.AddComponent<GUITexture>().texture = SceneBuilder.Art("flash");
		controller.flashTexture = flash.transform;
		return controller;
	}

	private static Text Label(string name, Transform parent)
	{
		return SceneBuilder.Create(name, parent, Vector3.zero).AddComponent<Text>();
	}

	private static UIController UserInterface()
	{
		UIController ui = SceneBuilder.Create("UI").AddComponent<UIController>();
		ui.gameObject.AddComponent<iAdController>();
		ui.cameraButton = SceneBuilder.Art("camera-button");
		ui.pauseButton = SceneBuilder.Art("pause-button");
		ui.cameraButtonRect = new Rect(20, 20, 80, 80);
		ui.pauseButtonRect = new Rect(-100, 20, 80, 80);
		ui.pauseButtonsPos = new Vector2(170, 560);
		ui.buttonsSize = new Vector2(300, 80);
		ui.buttonsPaddingY = 100;
		ui.pauseMenuLeftTextRect = new Rect(20, 200, 280, 50);
		ui.pauseMenuRightTextRect = new Rect(330, 200, 280, 50);
		ui.pauseMenuTextPadding = 60;
		ui.deathScreenTextRect = new Rect(0, 130, 500, 50);
		ui.gameOverTextRect = new Rect(0, 180, 500, 60);
		ui.deathScreenScoreRect = new Rect(0, 250, 500, 60);
		ui.deathScreenLeftTextRect = new Rect(20, 330, 280, 50);
		ui.deathScreenRightTextRect = new Rect(330, 330, 280, 50);
		ui.deathScreenTextPadding = 60;
		ui.deathScreenTwitterRect = new Rect(180, 790, 120, 120);
		ui.deathScreenFacebookRect = new Rect(340, 790, 120, 120);
		ui.deathScreenTwitterButton = SceneBuilder.Art("twitter-button");
		ui.deathScreenFacebookButton = SceneBuilder.Art("facebook-button");
		// Both menus come from SceneBuilder.Menu; the death screen gets an empty title.
		ui.pausedMenu = SceneBuilder.Menu("PauseMenu", "Paused", ui.transform).transform;
		ui.deathScreenMenu = SceneBuilder.Menu("DeathScreen", string.Empty, ui.transform).transform;

		InGameController hud = SceneBuilder.Create("HUD", ui.transform, Vector3.zero).AddComponent<InGameController>();
		// CoolDown is created with a RectTransform from the start, rather than through
		// SceneBuilder.Create, because the cast below needs one. With a plain Transform, that cast
		// would throw.
		GameObject coolDown = new GameObject("CoolDown", typeof(RectTransform));
		coolDown.transform.parent = hud.transform;
		hud.trCoolDown = (RectTransform)coolDown.transform;
		hud.sliderCoolDown = coolDown.AddComponent<Slider>();
		hud.imgItem = SceneBuilder.Create("Item", hud.transform, Vector3.zero).AddComponent<Image>();
		hud.lblScore = Label("Score", hud.transform);
		hud.lblMultipler = Label("Multiplier", hud.transform);
		hud.lblPickedCoin = Label("Coins", hud.transform);
		// The icons are empty sprites that carry only a name.
		hud.bottleIcon = new Sprite { name = "bottle-icon" };
		hud.goldenStaffIcon = new Sprite { name = "golden-staff-icon" };
		hud.wormholeIcon = new Sprite { name = "wormhole-icon" };
		hud.wineBoosterIcon = new Sprite { name = "wine-booster-icon" };
		hud.tigerClawIcon = new Sprite { name = "tiger-claw-icon" };
		ui.inGameMenu = hud;
		return ui;
	}

	private static void Tutorial(Transform parent)
	{
		// TutorialText and TutorialArrow are siblings of the Tutorial object under the UI, not its
		// children. They are linked to it only through its fields.
		Tutorial tutorial = SceneBuilder.Create("Tutorial", parent, Vector3.zero).AddComponent<Tutorial>();
		GameObject text = SceneBuilder.Create("TutorialText", parent, new Vector3(0.5f, 0.8f, 0));
		text.AddComponent<GUITexture>().pixelInset = new Rect(-200, -50, 400, 100);
		GameObject arrow = SceneBuilder.Create("TutorialArrow", parent, new Vector3(0.5f, 0.5f, 0));
		arrow.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
		tutorial.tutorialText = text.transform;
		tutorial.tutorialArrow = arrow.transform;
	}
}
