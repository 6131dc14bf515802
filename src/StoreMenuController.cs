/*
 * Builds and runs the in-game store menu, where players spend coins on power-up upgrades, vehicles
 * and a survival mode unlock. The nested StoreButton class keeps a static list of item buttons,
 * reads their state from PlayerPrefs and draws each row with immediate-mode GUI.
 * StoreMenuController hands shared layout and art to those buttons in Start, draws the header and
 * three item sections, and handles the buy and select events the buttons raise. Purchases and
 * vehicle choices are written back to PlayerPrefs under keys built from each button's Id. The Ids
 * in CreateButton therefore have to match the keys used everywhere else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreMenuController : MonoBehaviour
{
    /* Public Declarations
    */
    public enum StoreMenuButtonType
    {
		/// <summary>
		/// Picks the purchase handler in OnBuyButtonClicked and decides whether tapping a bought
		/// item selects it; only Vehicle items react to selection.
		/// </summary>
		PowerUp,
        Vehicle,
        Location
    }
    /// <summary>
    /// One store row. The static Instance is a holder whose inherited Buttons list contains every
    /// store item, so UncheckAll, UnselectAll and GetButtonsById calls on Instance act on the whole
    /// store.
    /// </summary>
    public class StoreButton : MenuListButton
    {
        /* Public Declarations
        */
        public delegate void StoreButtonEventsHandler(StoreButton button);
        /// <summary>
        /// Raised when the buy hit area of a row is clicked; StoreMenuController subscribes to it
        /// in Start.
        /// </summary>
        public event StoreButtonEventsHandler OnBuyButtonClicked;
        /// <summary>
        /// Raised only for bought items when their row background is tapped.
        /// </summary>
        public event StoreButtonEventsHandler OnStoreItemSelected;
        public static StoreButton Instance;

        /* Public Properties
        */
        public StoreMenuButtonType ButtonType { get; set; }
        public PersonController.PlayerVehicle PlayerVehicle { get; set; }
		public PowerUp.PowerUpType PowerUpType {get; set; }
        public int BottlesCount { get; set; }
        /// <summary>
        /// Upgrade level of a power-up, from 0 to GameConstants.MaxPowerUpLevel; -1 marks a vehicle
        /// or location, which hides the level icons and always shows the description.
        /// </summary>
        public int Level { get; set; }
        public string AchievementId { get; set; }
        public GUISkin OptionsSkin { get; set; }
        public GUISkin InGameSkin { get; set; }
        public Font DescriptionFont { get; set; }

        public Texture2D IconBackground { get; set; }
        public Texture2D Icon { get; set; }
        public Texture2D BottleIcon { get; set; }
        public Texture2D LevelIconOn { get; set; }
        public Texture2D LevelIconOff { get; set; }

		/// <summary>
		/// Must run before anything reads Instance.Buttons, because CreateButton returns early
		/// while Instance is null.
		/// </summary>
		public static void InitButtons() 
		{
            Instance = new StoreButton();
			CreateButton();
		}
		
		/// <summary>
		/// Sets the first four list entries to the maximum level. This relies on the power-ups
		/// being the first four items in CreateButton; the new levels are not written to
		/// PlayerPrefs here.
		/// </summary>
		public static void UpgradeAllButton()
		{
			if (Instance == null) 
			{
				return;
			}
			
			(Instance.Buttons[0] as StoreButton).Level = GameConstants.MaxPowerUpLevel; 
			(Instance.Buttons[1] as StoreButton).Level = GameConstants.MaxPowerUpLevel; 
			(Instance.Buttons[2] as StoreButton).Level = GameConstants.MaxPowerUpLevel; 
			(Instance.Buttons[3] as StoreButton).Level = GameConstants.MaxPowerUpLevel;
		}
		
		/// <summary>
		/// Rebuilds every item from saved state. A missing IsBought key reads as 0, so
		/// Convert.ToBoolean gives false; a missing Level reads as 0; a missing BottlesCount falls
		/// back to the first upgrade price. The Id of each item is the prefix of its saved keys, so
		/// renaming an Id loses the saved progress for that item.
		/// </summary>
		public static void CreateButton() 
		{
			if (Instance == null) 
			{
				return;
			}
			
			Instance.Buttons = new List<MenuListButton>()
			{
				new StoreButton()
				{
					// Power-up entries store their current upgrade price under Id +
					// "BottlesCount", because the price rises with each level bought.
					Id = "GoldenStaff",
					Name = "Magnet",
					ButtonType = StoreMenuButtonType.PowerUp,
					PowerUpType = PowerUp.PowerUpType.GoldenStaff,
					PlayerVehicle = PersonController.PlayerVehicle.None,
					BottlesCount = PlayerPrefs.GetInt("GoldenStaffBottlesCount", GameConstants.PowerUpUpgradePrices[0]),
					IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("GoldenStaffIsBought")),
                    IsSelected = false,
					Description = "Increase the duration of the Magnet",
					Level = PlayerPrefs.GetInt("GoldenStaffLevel", 0),
					AchievementId = "in.ellavel.gangnamrun.fullyupgrademagnet",
					Icon = Resources.Load("icon-golden-staff") as Texture2D
				},
				new StoreButton()
				{
					Id = "WormHole",
					Name = "Coin Boost",
					ButtonType = StoreMenuButtonType.PowerUp,
					PowerUpType = PowerUp.PowerUpType.WormHole,
					PlayerVehicle = PersonController.PlayerVehicle.None,
					BottlesCount = PlayerPrefs.GetInt("WormHoleBottlesCount", GameConstants.PowerUpUpgradePrices[0]),
					IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("WormHoleIsBought")),
                    IsSelected = false,
					Description = "Increase the duration of the Coin Boost",
					Level = PlayerPrefs.GetInt("WormHoleLevel", 0),
					AchievementId = "in.ellavel.gangnamrun.fullyupgradedoodledoo",
					Icon = Resources.Load("icon-wormhole") as Texture2D
				},
				new StoreButton()
				{
					Id = "WineBooster",
					Name = "Two Lives",
					ButtonType = StoreMenuButtonType.PowerUp,
					PowerUpType = PowerUp.PowerUpType.WineBooster,
					PlayerVehicle = PersonController.PlayerVehicle.None,
					BottlesCount = PlayerPrefs.GetInt("WineBoosterBottlesCount", GameConstants.PowerUpUpgradePrices[0]),
					IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("WineBoosterIsBought")),
                    IsSelected = false,
					Description = "Increase the duration of the Two Lives",
					Level = PlayerPrefs.GetInt("WineBoosterLevel", 0),
					AchievementId = "in.ellavel.gangnamrun.fullyupgrade2xbigbite",
					Icon = Resources.Load("icon-megabottle") as Texture2D
				},
				new StoreButton()
				{
					Id = "TigerClaw",
					Name = "Shield",
					ButtonType = StoreMenuButtonType.PowerUp,
					PowerUpType = PowerUp.PowerUpType.TigerClaw,
					PlayerVehicle = PersonController.PlayerVehicle.None,
					BottlesCount = PlayerPrefs.GetInt("TigerClawBottlesCount", GameConstants.PowerUpUpgradePrices[0]),
					IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("TigerClawIsBought")),
                    IsSelected = false,
					Description = "Increase the duration of the Shield",
					Level = PlayerPrefs.GetInt("TigerClawLevel", 0),
					AchievementId = "in.ellavel.gangnamrun.fullyupgradeshield",
					Icon = Resources.Load("icon-lion") as Texture2D
				},
				new StoreButton()
				{
					Id = "TheFatDragon",
					Name = "Ninja Hoverboard Surfer",
					ButtonType = StoreMenuButtonType.Vehicle,
					PowerUpType = PowerUp.PowerUpType.None,
					PlayerVehicle = PersonController.PlayerVehicle.TheFatDragon,
					BottlesCount = 0,
					IsBought = true,
                    IsSelected = PlayerPrefs.GetInt("PlayerVehicle", 0) == (int)PersonController.PlayerVehicle.TheFatDragon,
					Description = string.Empty,
					Level = -1,
					AchievementId = null,
					Icon = Resources.Load("icon-dragon") as Texture2D
				},
				new StoreButton()
				{
					Id = "HoverBoard",
					Name = "Rocket Rider",
					ButtonType = StoreMenuButtonType.Vehicle,
					PowerUpType = PowerUp.PowerUpType.None,
					PlayerVehicle = PersonController.PlayerVehicle.HoverBoard,
					BottlesCount = 25000,
					IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("HoverBoardIsBought")),
                    IsSelected = PlayerPrefs.GetInt("PlayerVehicle", 0) == (int)PersonController.PlayerVehicle.HoverBoard,
					Description = string.Empty,
					Level = -1,
					AchievementId = "in.ellavel.gangnamrun.unlockhoverboard",
					Icon = Resources.Load("icon-hoverboard") as Texture2D
				},
				new StoreButton()
				{
					Id = "StolenCape",
					Name = "Jet Pack Joyride",
					ButtonType = StoreMenuButtonType.Vehicle,
					PowerUpType = PowerUp.PowerUpType.None,
					PlayerVehicle = PersonController.PlayerVehicle.StolenCape,
					BottlesCount = 30000,
					IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("StolenCapeIsBought")),
                    IsSelected = PlayerPrefs.GetInt("PlayerVehicle", 0) == (int)PersonController.PlayerVehicle.StolenCape,
					Description = string.Empty,
					Level = -1,
					AchievementId = "in.ellavel.gangnamrun.unlockstolencape",
					Icon = Resources.Load("icon-stolencape") as Texture2D
				},
				new StoreButton()
				{
					Id = "UFOFromPluto",
					Name = "Super Space Craft",
					ButtonType = StoreMenuButtonType.Vehicle,
					PowerUpType = PowerUp.PowerUpType.None,
					PlayerVehicle = PersonController.PlayerVehicle.UFOFromPluto,
					BottlesCount = 45000,
					IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("UFOFromPlutoIsBought")),
                    IsSelected = PlayerPrefs.GetInt("PlayerVehicle", 0) == (int)PersonController.PlayerVehicle.UFOFromPluto,
					Description = string.Empty,
					Level = -1,
					AchievementId = "in.ellavel.gangnamrun.unlockufofrompluto",
					Icon = Resources.Load("icon-ufo") as Texture2D
				},
				new StoreButton()
				{
					Id = "SurvivalMode",
					Name = "Survival Mode",
					ButtonType = StoreMenuButtonType.Location,
					PowerUpType = PowerUp.PowerUpType.None,
					PlayerVehicle = PersonController.PlayerVehicle.None,
					BottlesCount = 50000,
					IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("SurvivalModeIsBought")),
                    IsSelected = false,
					Description = string.Empty,
					Level = -1,
					AchievementId = null,
					Icon = Resources.Load("icon-survival") as Texture2D
				}
			};
		}

        /// <summary>
        /// Draws one row at the vertical offset padding. Order matters: an invisible buy hit area
        /// is laid down first and then the full-width background, so a click inside the buy area
        /// reaches the buy handler before the background. The visible "Buy" caption, icon, texts
        /// and level icons are drawn afterwards on top.
        /// </summary>
        public override void DisplayButton(float padding, bool handleTap)
        {
            GUI.skin = MenuSkin;

            // A checked (tapped) row uses the CheckedInfo layout, which can hold a taller rect set
            // with room for the description.
            StoreButtonInfo info = IsChecked ? CheckedInfo as StoreButtonInfo : Info as StoreButtonInfo;
            
            // This style is reused below for the visible "Buy" caption, so the hit area and the
            // caption have the same shape.
            var buyButtonStyle = new GUIStyle(OptionsSkin.button)
            {
                font = ButtonNameFont,
                contentOffset = MenuSkin.button.contentOffset,
                fontSize = MenuSkin.label.fontSize,
                padding = { top = 2 }
            };
            // The hit area is there whether or not the item is bought; the handlers decide what a
            // click on a bought item does.
            if (AudioController.ButtonSound(Tools.ScaledRect(info.buyButtonRect.x, info.buyButtonRect.y + padding, info.buyButtonRect.width, info.buyButtonRect.height, true), string.Empty, buyButtonStyle))
            {
                // Null when nothing has subscribed, so the event is checked before it is raised.
                if (OnBuyButtonClicked != null)
                {
                    OnBuyButtonClicked(this);
                }
            }

            var backgroundStyle = new GUIStyle()
            {
                normal = { background = ButtonBackground }
            };
            if (AudioController.ButtonSound(Tools.ScaledRect(info.backgroundRect.x, info.backgroundRect.y + padding, info.backgroundRect.width, info.backgroundRect.height, true), string.Empty, backgroundStyle))
            {
                // When handleTap is false, taps on the row background are ignored.
                if (handleTap)
                {
                    // Clears the check on all rows before checking this one, so at most one row is
                    // expanded at a time.
                    Instance.UncheckAll();
                    SetChecked(this);

                    // Unbought items still expand on tap, which shows their description, but they
                    // raise no selection event.
                    if (IsBought)
                    {
                        if (OnStoreItemSelected != null)
                        {
                            OnStoreItemSelected(this);
                        }
                    }
                }
            }

            // Drawn over the invisible buy area added above, so the caption appears only for
            // unbought items.
            if (!IsBought)
            {
                AudioController.ButtonSound(Tools.ScaledRect(info.buyButtonRect.x, info.buyButtonRect.y + padding, info.buyButtonRect.width, info.buyButtonRect.height, true), "Buy", buyButtonStyle);
            }

            if (Icon != null)
            {
                var iconStyle = new GUIStyle()
                {
                    normal = { background = Icon }
                };

                // Drawn through ButtonSound with no caption so the icon looks like the other
                // images; its click result is not used.
                AudioController.ButtonSound(Tools.ScaledRect(info.iconRect.x, info.iconRect.y + padding, info.iconRect.width, info.iconRect.height, true), string.Empty, iconStyle);
            }

            var nameStyle = new GUIStyle()
            {
                font = ButtonNameFont,
                fontSize = MenuSkin.label.fontSize,
                alignment = TextAnchor.MiddleLeft,
                normal = { textColor = Color.white }
            };
            GUI.Label(Tools.ScaledRect(info.nameRect.x, info.nameRect.y + padding, info.nameRect.width, info.nameRect.height, true), Name, nameStyle);

            // The font size is scaled from a base of 45 to the current resolution against
            // UISkinManager.TARGET_SCREEN_HEIGHT.
            var bottlesTextStyle = new GUIStyle()
            {
                font = InGameSkin.font,
                fontSize = UISkinManager.GetFontSizeBaseOnResolution(45, UISkinManager.TARGET_SCREEN_HEIGHT),
                alignment = TextAnchor.MiddleRight,
                normal = { textColor = Color.white }
            };
            string bottlesText;
            // Unbought items show their price with group separators from the current culture, for
            // example 25000 as "25,000" under an English culture. Bought items show "Active" if
            // they are the selected vehicle and "Bought" otherwise.
            if (!IsBought)
            {
                bottlesText = string.Format("{0:N0}", BottlesCount);
            }
            else if (IsSelected)
            {
                bottlesText = "Active";
                // The gold tint marks the active vehicle.
                bottlesTextStyle.normal.textColor = new Color(1f, 0.75f, 0.15f);
            }
            else
            {
                bottlesText = "Bought";
            }
            GUI.Label(Tools.ScaledRect(info.bottlesRect.x, info.bottlesRect.y + padding, info.bottlesRect.width, info.bottlesRect.height, true), bottlesText, bottlesTextStyle);

            if (!IsBought)
            {
                var bottleStyle = new GUIStyle()
                {
                    normal = { background = BottleIcon }
                };

                AudioController.ButtonSound(Tools.ScaledRect(info.bottleIconRect.x, info.bottleIconRect.y + padding, info.bottleIconRect.width, info.bottleIconRect.height, true), string.Empty, bottleStyle);
            }

			//If this is a power-up button
            if (Level > -1)
            {
				//Draw the 5 small level indicator icons
				for (int i = 0; i != GameConstants.MaxPowerUpLevel; ++i)
				{					
	                // Icon i is lit when i < Level; at Level 2, icons 0 and 1 are on and the rest
	                // are off.
	                var levelIconStyle = new GUIStyle()
	                {
	                    normal = { background = i <= (Level - 1) ? LevelIconOn : LevelIconOff }
	                };
					
	                // Each icon is shifted right by i times levelIconPaddingX from the first
	                // icon's rect.
	                AudioController.ButtonSound(Tools.ScaledRect(info.levelIconRect.x + i * info.levelIconPaddingX, info.levelIconRect.y + padding, info.levelIconRect.width, info.levelIconRect.height, true), string.Empty, levelIconStyle);
				}
            }

            // Power-ups show their description only while expanded. Other items always show it,
            // and they take its rect from the unchecked Info layout even when checked.
            if (Level == -1 || IsChecked)
            {
                var descriptionStyle = new GUIStyle()
                {
                    font = DescriptionFont,
                    fontSize = UISkinManager.GetFontSizeBaseOnResolution(45, UISkinManager.TARGET_SCREEN_HEIGHT),
                    alignment = TextAnchor.MiddleLeft,
                    normal = { textColor = Color.white }
                };
                var descriptionInfo = Level == -1 ? Info as StoreButtonInfo : info;
                GUI.Label(Tools.ScaledRect(descriptionInfo.descriptionRect.x, descriptionInfo.descriptionRect.y + padding, descriptionInfo.descriptionRect.width, descriptionInfo.descriptionRect.height, true), Description, descriptionStyle);
            }
        }
    }
    /// <summary>
    /// Unscaled rects for the parts of one row. Each is turned into screen space by
    /// Tools.ScaledRect after padding is added to its y. The controller keeps one instance for
    /// normal rows and one for checked rows.
    /// </summary>
    [Serializable]
    public class StoreButtonInfo : MenuListButton.ButtonInfo
    {
        public Rect iconRect;
        public Rect iconPadding;
        public Rect iconBackgroundRect;
        public Rect bottlesRect;
        public Rect descriptionRect;
        public Rect bottleIconRect;
        public Rect levelIconRect;
		/// <summary>
		/// Horizontal step, in the same units as the rects, between one level icon and the next.
		/// </summary>
		public float levelIconPaddingX;
        public Rect buyButtonRect;
    }
    /// <summary>
    /// Layout rects and art for the screen header and the shared row assets. They are set in the
    /// Inspector and passed through Tools.ScaleRect, or copied into every StoreButton in Start.
    /// </summary>
    public Rect bottlesRect;
    public Rect bottlesIconRect;
	public Rect getBottlesButtonRect;
    public Rect backButtonRect;
    public Rect bannerRect;
    public Rect labelsRect;
    /// <summary>
    /// Layout used by rows that are not checked.
    /// </summary>
    public StoreButtonInfo buttonsInfo;
    /// <summary>
    /// Layout used by the one checked row.
    /// </summary>
    public StoreButtonInfo buttonsCheckedInfo;
    public float labelsTopPadding;
    public float labelsBottomPadding;
    public float buttonsPadding;
    public Texture2D buttonBackground;
    public Texture2D iconBackground;
    public Texture2D bottleIcon;
    public Texture2D levelIconOn;
    public Texture2D levelIconOff;
    /// <summary>
    /// Style of the upgrade-everything banner drawn in OnGUI.
    /// </summary>
    public GUIStyle customGUIStyle;

    /* Public Methods
    */
    public static bool IsVehicleBought(PersonController.PlayerVehicle vehicle)
    {
        // These strings must equal the Ids used in CreateButton, because MarkItemAsBought writes
        // Id + "IsBought".
        string prefString = null;
        switch (vehicle)
        {
            case PersonController.PlayerVehicle.HoverBoard:
                prefString = "HoverBoard";
                break;
            case PersonController.PlayerVehicle.StolenCape:
                prefString = "StolenCape";
                break;
            case PersonController.PlayerVehicle.UFOFromPluto:
                prefString = "UFOFromPluto";
                break;
        }
        // Vehicles not listed above, such as TheFatDragon or None, need no purchase and count as
        // bought.
        if (prefString == null)
        {
            return true;
        }
        else
        {
            // A stored 1 from MarkItemAsBought gives true, and a missing key reads as 0, which
            // gives false.
            return PlayerPrefs.GetInt(prefString + "IsBought") != 0;
        }
    }

    /* Private Methods
    */
    void Start()
    {
        // The item list is drawn inside the MenuScreen scroll view through this callback, while
        // the fixed header is drawn by OnGUI.
        this.GetComponent<MenuScreen>().OnScrollViewGUI += DisplayContent;

        // Builds the button list first, because the loop below reads Instance.Buttons.
        StoreButton.InitButtons();
        foreach (StoreButton button in StoreButton.Instance.Buttons)
        {
            button.ButtonBackground = buttonBackground;
            button.Info = buttonsInfo;
            button.CheckedInfo = buttonsCheckedInfo;
            button.MenuSkin = UISkinManager.Instance.skinMenu;
            button.OptionsSkin = UISkinManager.Instance.skinOption;
            button.InGameSkin = UISkinManager.Instance.skinInGame;
            // Reads the font from MenuSkin, so it must come after MenuSkin is assigned on the line
            // above.
            button.ButtonNameFont = button.MenuSkin.font;
            button.DescriptionFont = button.MenuSkin.font;
            button.IconBackground = iconBackground;
            button.BottleIcon = bottleIcon;
            button.LevelIconOn = levelIconOn;
            button.LevelIconOff = levelIconOff;
            // Every button reports to the same two handlers, which switch on the button's type.
            button.OnBuyButtonClicked += OnBuyButtonClicked;
            button.OnStoreItemSelected += OnStoreItemSelected;
        }
    }
	
	void OnGUI()
	{
        GUI.skin = UISkinManager.Instance.skinMenu;
        // GUI.depth 5 sets where this header draws relative to other OnGUI scripts; lower depth
        // values draw on top.
        GUI.depth = 5;

        var textStyle = new GUIStyle()
        {
            font = GUI.skin.font,
            fontSize = UISkinManager.GetFontSizeBaseOnResolution(50, UISkinManager.TARGET_SCREEN_HEIGHT),
            alignment = TextAnchor.MiddleLeft,
            normal = { textColor = Color.yellow }
        };
        // Shows the player's coin total with thousands separators.
        GUI.Label(Tools.ScaleRect(bottlesRect), string.Format("{0:N0}", StatsController.Instance.TotalBottles), textStyle);

        var iconStyle = new GUIStyle()
        {
            normal = { background = bottleIcon }
        };
        // ButtonSound with no caption is used here to draw the coin icon; its result is ignored.
        AudioController.ButtonSound(Tools.ScaleRect(bottlesIconRect), string.Empty, iconStyle);

        if (AudioController.ButtonSound(Tools.ScaleRect(getBottlesButtonRect), "Get Coins"))
        {
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.BottlesMenu);
        }

        // Collapses any expanded row before leaving, so the store opens with no row checked next
        // time.
        if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect, true), "Back"))
        {
            StoreButton.Instance.UncheckAll();
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        }

        // The banner stays until the UpgradeEverything promotion has been obtained, and a click on
        // it starts that in-app purchase.
        if (!GameConstants.IsPromotionGot("UpgradeEverything"))
        {
            if (AudioController.ButtonSound(Tools.ScaleRect(bannerRect, true), string.Empty, customGUIStyle))
            {
				Soomla.Store.StoreInventory.BuyItem(GameConstants.UpgradeEverythingInAppPurchaseId);
            }
        }
	}

    /// <summary>
    /// Stacks three sections down the scroll view. currentYPos collects the height returned by each
    /// DisplayButtonsSeries call in unscaled units, and Tools.ScaleScalar turns it into the y of
    /// the next group. The Ids listed must match those in CreateButton.
    /// </summary>
    void DisplayContent(bool handleTap)
    {
        float currentYPos = 0f;

        // Each section is drawn inside its own group starting at the running offset, so its
        // buttons lay out from y = 0 within that group.
        GUI.BeginGroup(new Rect(0f, Tools.ScaleScalar(currentYPos), Screen.width, Screen.height));
        var layoutInfo = new MenuScreen.ButtonsSeriesInfo()
        {
            buttonsPadding = new Rect(0f, 0f, 0f, buttonsPadding),
            labelBottomPadding = labelsBottomPadding,
            labelTopPadding = labelsTopPadding,
            labelRect = labelsRect
        };
        //Draw the power-ups
        currentYPos += this.GetComponent<MenuScreen>().DisplayButtonsSeries("Powerups", StoreButton.Instance.GetButtonsById(new List<string>() { "GoldenStaff", "WormHole", "WineBooster", "TigerClaw" }), layoutInfo, handleTap);
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(0f, Tools.ScaleScalar(currentYPos), Screen.width, Screen.height));
        //Draw the vehicles
        currentYPos += this.GetComponent<MenuScreen>().DisplayButtonsSeries("Vehicles & Lives", StoreButton.Instance.GetButtonsById(new List<string>() { "TheFatDragon", "HoverBoard", "StolenCape", "UFOFromPluto" }), layoutInfo, handleTap);
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(0f, Tools.ScaleScalar(currentYPos), Screen.width, Screen.height));
        //Draw the locations
        currentYPos += this.GetComponent<MenuScreen>().DisplayButtonsSeries("Unlock Levels", StoreButton.Instance.GetButtonsById(new List<string>() { "SurvivalMode" }), layoutInfo, handleTap);
        GUI.EndGroup();
    }

    /// <summary>
    /// Sends the click to the purchase logic for the item type; each case also gathers the item
    /// name, and power-ups their level, into a string dictionary.
    /// </summary>
    void OnBuyButtonClicked(StoreButton button)
    {
        switch (button.ButtonType)
        {
            case StoreMenuButtonType.PowerUp:
                {
                    OnUpgradePowerUpButtonClicked(button);
					
					Dictionary<string, string> flurryParameters = new Dictionary<string, string>();  
					flurryParameters.Add("Power up", button.Name); 					
					flurryParameters.Add("Level", button.Level.ToString());
				}
                break;
            case StoreMenuButtonType.Vehicle:
                {
                    OnBuyVehicleButtonClicked(button);
					
					Dictionary<string, string> flurryParameters = new Dictionary<string, string>();  
					flurryParameters.Add("Vehicle", button.Name); 
				}
                break;
            case StoreMenuButtonType.Location:
                {
                    OnBuyLocationButtonClicked(button);
					
					Dictionary<string, string> flurryParameters = new Dictionary<string, string>();  
					flurryParameters.Add("Location", button.Name); 
				}
                break;
        }
    }

    /// <summary>
    /// Buys the next level of a power-up. At Level 0 the price is PowerUpUpgradePrices[0]; after a
    /// purchase Level becomes 1, the new level is saved under Id + "Level", and the next price
    /// becomes PowerUpUpgradePrices[1]. A power-up already at the maximum level does nothing and
    /// shows no dialog.
    /// </summary>
    void OnUpgradePowerUpButtonClicked(StoreButton button)
    {
        if (button.Level < GameConstants.MaxPowerUpLevel)
        {
            // A false result means the player cannot afford the upgrade, and the dialog below is
            // shown instead.
            if (StatsController.TakeBottleLikeGameCoins( button.BottlesCount))
            {
                button.Level++;
                PlayerPrefs.SetInt(button.Id + "Level", button.Level);
                // Applies the new level to the power-up's duration right away, so it takes effect
                // without reloading.
                PowerUp.SetPowerUpDurationTimeForPowerUpType(button.PowerUpType, button.Level);
                // Reaching the maximum marks the item bought, so its row shows "Bought" and no
                // price or Buy caption. The price array is indexed only up to MaxPowerUpLevel - 1.
                if (button.Level >= GameConstants.MaxPowerUpLevel)
                {
                    MarkItemAsBought(button);
                    ReportButtonAchievement(button);
                }
                else
                {
                    button.BottlesCount = GameConstants.PowerUpUpgradePrices[button.Level];
                    PlayerPrefs.SetInt(button.Id + "BottlesCount", button.BottlesCount);
                }
            }
            else
            {
                GetComponent<MenuScreen>().ShowDialog("Get Coins", "Sorry, you have too few coins to purchase the item.", MenuScreen.DialogInfo.DialogButtonsType.Ok);
            }
        }
    }

    /// <summary>
    /// Items with a null AchievementId, such as TheFatDragon and SurvivalMode, report nothing.
    /// </summary>
    static void ReportButtonAchievement(StoreButton button)
    {
        if (button.AchievementId != null)
        {
            AchievementsController.ReportAchievement(button.AchievementId);
        }
    }

    /// <summary>
    /// A successful vehicle purchase also makes that vehicle active right away.
    /// </summary>
    void OnBuyVehicleButtonClicked(StoreButton button)
    {
        if (StatsController.TakeBottleLikeGameCoins( button.BottlesCount))
        {
            MarkItemAsBought(button);
            SelectPlayerVehicle(button);
            ReportButtonAchievement(button);
        }
        else
        {
            GetComponent<MenuScreen>().ShowDialog("Get Coins", "Sorry, you have too few coins to purchase the item.", MenuScreen.DialogInfo.DialogButtonsType.Ok);
        }
    }

    /// <summary>
    /// Buys a location, which only needs marking as bought.
    /// </summary>
    void OnBuyLocationButtonClicked(StoreButton button)
    {
        if (StatsController.TakeBottleLikeGameCoins( button.BottlesCount))
        {
            MarkItemAsBought(button);
        }
        else
        {
            GetComponent<MenuScreen>().ShowDialog("Get Coins", "Sorry, you have too few coins to purchase the item.", MenuScreen.DialogInfo.DialogButtonsType.Ok);
        }
    }

    /// <summary>
    /// Only vehicles can be made active by tapping; tapping a bought power-up or location has no
    /// effect here.
    /// </summary>
    static void OnStoreItemSelected(StoreButton button)
    {
        if (button.ButtonType == StoreMenuButtonType.Vehicle)
        {
            SelectPlayerVehicle(button);
        }
    }

    /// <summary>
    /// Writes Id + "IsBought" = 1, the key that CreateButton and IsVehicleBought read, then
    /// collapses all rows.
    /// </summary>
    private static void MarkItemAsBought(StoreButton button)
    {
        button.IsBought = true;
        PlayerPrefs.SetInt(button.Id + "IsBought", 1);
        StoreButton.Instance.UncheckAll();
    }

    /// <summary>
    /// Saves the vehicle under "PlayerVehicle", the key CreateButton compares against, then clears
    /// IsSelected on every button before setting it here, so only one row shows "Active".
    /// </summary>
    static void SelectPlayerVehicle(StoreButton button)
    {
        PlayerPrefs.SetInt("PlayerVehicle", (int)button.PlayerVehicle);
        StoreButton.Instance.UnselectAll();
        button.IsSelected = true;
    }
}
