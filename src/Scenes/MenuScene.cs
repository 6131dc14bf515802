/*
 * Builds the level 0 scene from code, with no scene file. It first adds the UI skin manager, the
 * objects that both scenes share (through SceneBuilder.Common) and the achievements controller. It
 * then builds a plugin object, turns it into a prefab with Host.MakePrefab and hands that to
 * RuntimeScript. Last, it adds the select-mode controller and places six menu screens under it.
 * Each menu comes from SceneBuilder.Menu, gets its own controller and is filled with fixed layout
 * rects and placeholder textures.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level 0: the menus, the plugins' runtime and the start's achievement report.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// Shared back-button rect for the options, stats, bottles and location menus; the store menu
	/// sets its own. Rect is a struct, so each controller gets its own copy, and changing one
	/// leaves the others as they are.
	/// </summary>
	private static readonly Rect BackButton = new Rect(0, 860, 200, 70);

	public static void Build()
	{
		SceneBuilder.Create("UISkinManager").AddComponent<UISkinManager>();
		SceneBuilder.Common();
		SceneBuilder.Create("AchievementsController").AddComponent<AchievementsController>();

		// The seven plugin components sit on one object; RuntimeScript keeps only what
		// Host.MakePrefab returns for it, as singlePluginRuntimePrefab.
		GameObject plugins = SceneBuilder.Create("PluginRuntime");
		plugins.AddComponent<IAPController>();
		plugins.AddComponent<SNSController>();
		plugins.AddComponent<FlurryController>();
		plugins.AddComponent<MutilplayerController>();
		plugins.AddComponent<XplodePromotion>();
		plugins.AddComponent<UnityAdsController>();
		plugins.AddComponent<IntervalInternetChecker>();
		SceneBuilder.Create("RuntimeScript").AddComponent<RuntimeScript>().singlePluginRuntimePrefab = Host.MakePrefab(plugins);

		// Every menu is parented under this controller's transform, and each builder's MenuScreen
		// is stored in the matching field of the controller.
		SelectModeSceneController scene = SceneBuilder.Create("SelectModeScene").AddComponent<SelectModeSceneController>();
		Transform menus = scene.transform;
		scene.mainMenu = MainMenu(menus);
		scene.optionsMenu = OptionsMenu(menus);
		scene.statsMenu = StatsMenu(menus);
		scene.storeMenu = StoreMenu(menus);
		scene.bottlesMenu = BottlesMenu(menus);
		scene.locationMenu = LocationMenu(menus);
	}

	private static MenuScreen MainMenu(Transform parent)
	{
		MenuScreen menu = SceneBuilder.Menu("MainMenu", "Main Menu", parent);
		MainMenuController controller = menu.gameObject.AddComponent<MainMenuController>();
		controller.buttonsSize = new Vector2(260, 80);
		controller.buttonsPos = new Vector2(0, 330);
		controller.buttonsPaddingY = 95;
		return menu;
	}

	private static MenuScreen OptionsMenu(Transform parent)
	{
		MenuScreen menu = SceneBuilder.Menu("OptionsMenu", "Options", parent);
		OptionsController controller = menu.gameObject.AddComponent<OptionsController>();
		controller.optionsPos = new Vector2(0, 250);
		controller.optionsPadding = new Vector2(110, 100);
		controller.sliderThumbSize = 30;
		controller.backButtonRect = BackButton;
		return menu;
	}

	private static MenuScreen StatsMenu(Transform parent)
	{
		MenuScreen menu = SceneBuilder.Menu("StatsMenu", "Stats", parent);
		StatsMenuController controller = menu.gameObject.AddComponent<StatsMenuController>();
		controller.singleHeaderRect = new Rect(0, 180, 400, 50);
		controller.singleTextRect = new Rect(0, 240, 400, 50);
		controller.singleTextPadding = new Vector2(220, 60);
		controller.totalHeaderRect = new Rect(0, 460, 400, 50);
		controller.totalTextRect = new Rect(0, 520, 400, 50);
		controller.totalTextPadding = new Vector2(220, 60);
		controller.buttonBackRect = BackButton;
		return menu;
	}

	/// <summary>
	/// Layout for one store row, relative to a 600-wide background; only the row height and the
	/// description's y change. The buy button ends at 470 + 110 = 580, inside the row. Plain rows
	/// use (90, 45) and checked rows (130, 85), so a checked row is 40 taller and its description
	/// moves down by the same 40.
	/// </summary>
	private static StoreMenuController.StoreButtonInfo StoreButtonInfo(float height, float descriptionY)
	{
		return new StoreMenuController.StoreButtonInfo
		{
			backgroundRect = new Rect(0, 0, 600, height),
			buyButtonRect = new Rect(470, 20, 110, 50),
			iconRect = new Rect(10, 10, 70, 70),
			nameRect = new Rect(95, 5, 360, 40),
			bottlesRect = new Rect(250, 45, 170, 40),
			bottleIconRect = new Rect(425, 50, 30, 30),
			levelIconRect = new Rect(95, 55, 25, 25),
			levelIconPaddingX = 30,
			descriptionRect = new Rect(95, descriptionY, 400, 40)
		};
	}

	private static MenuScreen StoreMenu(Transform parent)
	{
		MenuScreen menu = SceneBuilder.Menu("StoreMenu", "Upgrades", parent);
		// The 640-high view scrolls over content 1120 high, so 480 units of rows lie outside it at
		// any time.
		menu.scrollViewRect = new Rect(0, 200, 600, 640);
		menu.scrollHeight = 1120;
		StoreMenuController controller = menu.gameObject.AddComponent<StoreMenuController>();
		controller.bottlesIconRect = new Rect(20, 130, 40, 40);
		controller.bottlesRect = new Rect(70, 125, 200, 50);
		controller.getBottlesButtonRect = new Rect(420, 120, 200, 60);
		controller.backButtonRect = new Rect(20, 870, 190, 70);
		controller.bannerRect = new Rect(230, 870, 390, 70);
		controller.labelsRect = new Rect(0, 0, 400, 50);
		controller.labelsTopPadding = 100;
		controller.labelsBottomPadding = 60;
		controller.buttonsPadding = 100;
		// Rows switch between these two layouts; both share every rect except the background
		// height and the description position.
		controller.buttonsInfo = StoreButtonInfo(90, 45);
		controller.buttonsCheckedInfo = StoreButtonInfo(130, 85);
		controller.buttonBackground = SceneBuilder.Art("store-button");
		controller.iconBackground = SceneBuilder.Art("store-icon-background");
		controller.bottleIcon = SceneBuilder.Art("coin");
		controller.levelIconOn = SceneBuilder.Art("level-on");
		controller.levelIconOff = SceneBuilder.Art("level-off");
		// SceneBuilder.Art makes a new texture on each call, so the store and bottles banners get
		// separate textures even though they use the same art name.
		controller.customGUIStyle = new GUIStyle { normal = { background = SceneBuilder.Art("upgrade-everything-banner") } };
		return menu;
	}

	private static MenuScreen BottlesMenu(Transform parent)
	{
		MenuScreen menu = SceneBuilder.Menu("BottlesMenu", "Get Coins", parent);
		// A 600-high view over content 720 high leaves 120 units to scroll.
		menu.scrollViewRect = new Rect(0, 160, 600, 600);
		menu.scrollHeight = 720;
		BottlesMenuController controller = menu.gameObject.AddComponent<BottlesMenuController>();
		controller.buttonBackground = SceneBuilder.Art("coins-button");
		controller.buttonsInfo = new BottlesMenuController.BottlesButtonInfo
		{
			backgroundRect = new Rect(0, 0, 600, 90),
			buyButtonRect = new Rect(470, 20, 110, 50),
			iconRect = new Rect(10, 10, 70, 70),
			iconPadding = new Rect(0, 0, 15, 0),
			nameRect = new Rect(10, 5, 300, 40),
			bottlesRect = new Rect(200, 45, 120, 40),
			priceRect = new Rect(320, 45, 130, 40)
		};
		controller.seriesInfo = new MenuScreen.ButtonsSeriesInfo
		{
			labelRect = new Rect(0, 0, 400, 50),
			labelBottomPadding = 60,
			labelTopPadding = 100,
			buttonsPadding = new Rect(0, 0, 0, 100)
		};
		controller.backButtonRect = BackButton;
		controller.bannerRect = new Rect(0, 780, 560, 70);
		controller.customGUIStyle = new GUIStyle { normal = { background = SceneBuilder.Art("upgrade-everything-banner") } };
		return menu;
	}

	private static MenuScreen LocationMenu(Transform parent)
	{
		MenuScreen menu = SceneBuilder.Menu("LocationMenu", "Choose Mode", parent);
		LocationMenuController controller = menu.gameObject.AddComponent<LocationMenuController>();
		// The list order matters: normal mode is first and survival second, next to a 400 by 500
		// card size starting 120 to the left.
		controller.locationsTextures = new List<Texture2D> { SceneBuilder.Art("mode-normal"), SceneBuilder.Art("mode-survival") };
		controller.locationsSize = new Vector2(400, 500);
		controller.locationsPadding = new Rect(120, 0, 0, 0);
		controller.startPosition = new Vector2(-120, 0);
		controller.lockTexture = SceneBuilder.Art("lock");
		controller.lockedRect = new Rect(150, 200, 100, 100);
		controller.buttonBackRect = BackButton;
		// A new skin named no-borders with no styles set; only its name is given here.
		controller.noBordersSkin = new GUISkin { name = "no-borders" };
		controller.buttonBackground = SceneBuilder.Art("location-button");
		return menu;
	}
}
