using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using System;
using Soomla.Profile;

public class BottlesMenuController : MonoBehaviour
{
	#region Information
	public Texture2D buttonBackground;
	public BottlesButtonInfo buttonsInfo;
	public MenuScreen.ButtonsSeriesInfo seriesInfo;
	public Rect backButtonRect;
	public Rect bannerRect;
	public GUIStyle customGUIStyle;
	#endregion Information
	
	#region Menu Mechanism
	
	#region MonoBehaviour
	private static bool IsIpad()
	{
		return false;
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		GetComponent<MenuScreen>().OnScrollViewGUI += DisplayContent;
		
		BottlesButton.InitButtons();
		foreach (BottlesButton button in BottlesButton.Instance.Buttons)
		{
			button.ButtonBackground = buttonBackground;
			
			button.Info = buttonsInfo;
			
			button.CheckedInfo = buttonsInfo;
			
			button.MenuSkin = UISkinManager.Instance.skinMenu;
			button.OptionsSkin = UISkinManager.Instance.skinOption;
			button.InGameSkin = UISkinManager.Instance.skinInGame;
			button.ButtonNameFont = UISkinManager.Instance.skinMenu.font;
			
			button.BottlesButtonClicked += OnBottlesButtonClicked;
		}
	}

	/// <summary>
	/// Subscribes to the profile events.
	/// </summary>
	private void OnEnable()
	{
		ProfileEvents.OnLoginFinished += OnLoginFinished;
		ProfileEvents.OnSocialActionFinished += OnSocialActionFinished;
	}

	/// <summary>
	/// Unsubscribes from the profile events.
	/// </summary>
	private void OnDisable()
	{
		ProfileEvents.OnLoginFinished -= OnLoginFinished;
		ProfileEvents.OnSocialActionFinished -= OnSocialActionFinished;
	}
	
	/// <summary>
	/// Diplays the content of the screen.
	/// </summary>
	/// <param name='handleTap'>
	/// Whether the tap event should be handled or not.
	/// </param>
	private void DisplayContent(bool handleTap)
	{
		float offset = 0.0f;

		GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(offset), Screen.width, Screen.height));
		offset += GetComponent<MenuScreen>().DisplayButtonsSeries("Paid Coins", BottlesButton.Instance.GetNonBoughtButtonsById(
			new List<string>()
		{
			"UpgradeEverything",
		}
		), seriesInfo, handleTap);
		GUI.EndGroup();

		var promotions = BottlesButton.Instance.GetButtonsById(new List<string>()
			{
				"ShareOnFacebook",
				"ShareOnTwitter",
				"LikeOnFacebook",
				"FollowOnTwitter",
				"SubscribeOnYoutube",

			}
		);

		if (promotions.Count != 0)
		{
			GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(offset), Screen.width, Screen.height));
			offset += GetComponent<MenuScreen>().DisplayButtonsSeries("Free Coins", promotions, seriesInfo, handleTap);
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Raises the GU event.
	/// </summary>
	private void OnGUI()
	{
		GUI.skin = UISkinManager.Instance.skinMenu;
		
		if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect, true, false), "Back"))
		{
			BottlesButton.Instance.UncheckAll();
			SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
		}

		if (!GameConstants.IsPromotionGot("UpgradeEverything") && AudioController.ButtonSound(Tools.ScaleRect(bannerRect, true, false), string.Empty, customGUIStyle))
		{
			BuyBottles(GameConstants.UpgradeEverythingInAppPurchaseId);
		}
	}
	#endregion MonoBehaviour
	
	#region Bottles Button depended methods
	/// <summary>
	/// Raises the bottles button clicked event.
	/// </summary>
	/// <param name='button'>
	/// Button.
	/// </param>
	private void OnBottlesButtonClicked(BottlesButton button)
	{
		switch (button.ButtonType)
		{
		case BottlesButtonType.InAppPurchase:
			BuyBottles(button.InAppPurchaseId);
			break;
		case BottlesButtonType.SocialPromotion:
			switch (button.Id)
			{
			case "ShareOnFacebook":
				ShareOnFacebook();
				break;
			case "ShareOnTwitter":
				ShareOnTwitter();
				break;
			case "LikeOnFacebook":
				LikeOnFacebook();
				break;
			case "FollowOnTwitter":
				FollowOnTwitter();
				break;
			case "SubscribeOnYoutube":
				SubscribeOnYoutube();
				break;
			case "ReviewInAppStore":
				ReviewInAppStore();
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Buies the bottles.
	/// </summary>
	/// <param name='prod_id'>
	/// Product bottles count.
	/// </param>
	private void BuyBottles(string prod_id)
	{
		StoreInventory.BuyItem(prod_id);
	}

	/// <summary>
	/// Raises the login finished event.
	/// </summary>
	/// <param name="profile">Profile.</param>
	/// <param name="payload">Payload.</param>
	private void OnLoginFinished(UserProfile profile, string payload)
	{
		string message = "This game is too cool! Gangnam Style Fly.. it's a must play guys! https://get.example/game";
		
		string name = "Ninja Sky Run";
		string caption = "Ninja Sky Run";
		string link = "https://get.example/game";
		SoomlaProfile.UpdateStory(
			profile.Provider,                          // Social network to use
			message,                // Message string
			name,                                  // Story name
			caption,                     // Caption
			link,                                // Link
			"",      //image
			"", // Snapshot image
			"", // Snapshot image URL
			null                                   // Reward
			);
	}
	
	/// <summary>		
	/// Raises the social action finished event.	
	/// </summary>		
	/// <param name="provider">Provider.</param>
	/// <param name="action">Action.</param>		
	/// <param name="payload">Payload.</param>		
	private void OnSocialActionFinished(Provider provider, SocialActionType action, string payload)
	{
		if (provider == Provider.FACEBOOK)		
		{			
			if (!Convert.ToBoolean(PlayerPrefs.GetInt("ShareOnFacebookIsBought")))
			{
				AddBottlesToTotalBottlesCount(GameConstants.ShareOnFacebookBottlesQuantity);		
			}
			MarkButtonAsBought("ShareOnFacebook");
		}		
		else if (provider == Provider.TWITTER)	
		{			
			if (!Convert.ToBoolean(PlayerPrefs.GetInt("ShareOnTwitterIsBought")))
			{
				AddBottlesToTotalBottlesCount(GameConstants.ShareOnTwitterBottlesQuantity);
			}
				
			MarkButtonAsBought("ShareOnTwitter");
		}

		GetComponent<MenuScreen>().ShowDialog("Sent successfully", "Your message was sent successfully.", MenuScreen.DialogInfo.DialogButtonsType.Ok);
	}		
	 
	/// <summary>
	/// Shares the Ninja Sky Run on facebook.
	/// </summary>
	private static void ShareOnFacebook()
	{
		if (SNSController.IsFacebookLoggedIn) 
		{
			string message = "This game is too cool! Gangnam Style Fly.. it's a must play guys! https://get.example/game";
			string name = "Ninja Sky Run";
			string caption = "Ninja Sky Run";
			string link = "https://get.example/game";
			
			SoomlaProfile.UpdateStory(
				Provider.FACEBOOK,                          // Social network to use
				message,                // Message string
				name,                                  // Story name
				caption,                     // Caption
				link,                                // Link
				"",      //image
				"", // Snapshot image
				"", // Snapshot image URL
				null                                   // Reward
			);
		}
		else
		{
			SNSController.LoginFacebook();
		}
	}
	
	/// <summary>
	/// Shares the Ninja Sky Run on twitter.
	/// </summary>
	private static void ShareOnTwitter()
	{
		if (SNSController.IsTwitterLoggedIn) 
		{
			string message = "This game is too cool! Gangnam Style Fly.. it's a must play guys! https://get.example/game";
			string name = "Ninja Sky Run";
			string caption = "Ninja Sky Run";
			string link = "https://get.example/game";
			
			SoomlaProfile.UpdateStory(
				Provider.TWITTER,                          // Social network to use
				message,                // Message string
				name,                                  // Story name
				caption,                     // Caption
				link,                                // Link
				"",      //image
				"", // Snapshot image
				"", // Snapshot image URL
				null                                   // Reward
			);
		}
		else
		{
			SNSController.LoginTwitter();
		}
	}
	
	/// <summary>
	/// Likes the page on facebook.
	/// </summary>
	private static void LikeOnFacebook()
	{
		if (!Convert.ToBoolean(PlayerPrefs.GetInt("LikeOnFacebookIsBought")))
		{
			AddBottlesToTotalBottlesCount(GameConstants.LikeOnFacebookBottlesQuantity);
		}
		
		Application.OpenURL("https://www.facebook.com/pages/example-page/0000000000000000");
		MarkButtonAsBought("LikeOnFacebook");
	}
	
	/// <summary>
	/// Follows on twitter.
	/// </summary>
	private static void FollowOnTwitter()
	{
		if (!Convert.ToBoolean(PlayerPrefs.GetInt("FollowOnTwitterIsBought")))
		{
			AddBottlesToTotalBottlesCount(GameConstants.FollowOnTwitterBottlesQuantity);
		}
		
		Application.OpenURL("https://twitter.com/ExamplePage");
		MarkButtonAsBought("FollowOnTwitter");
	}
	
	/// <summary>
	/// Subscribes the on youtube.
	/// </summary>
	private static void SubscribeOnYoutube()
	{
		if (!Convert.ToBoolean(PlayerPrefs.GetInt("SubscribeOnYoutubeIsBought")))
		{
			AddBottlesToTotalBottlesCount(GameConstants.SubscribeOnYoutubeBottlesQuantity);
		}
		
		Application.OpenURL("https://www.youtube.com/");
		MarkButtonAsBought("SubscribeOnYoutube");
	}
	
	/// <summary>
	/// Rewards the review in app store.
	/// </summary>
	private static void ReviewInAppStore()
	{
		if (!Convert.ToBoolean(PlayerPrefs.GetInt("ReviewInAppStoreIsBought")))
		{
			AddBottlesToTotalBottlesCount(GameConstants.ReviewInAppStoreBottlesQuantity);
		}
		
		MarkButtonAsBought("ReviewInAppStore");
	}
	
	/// <summary>
	/// Adds the bottles to total amount.
	/// </summary>
	/// <param name='addBottleCount'>
	/// Add bottle count.
	/// </param>
	private static void AddBottlesToTotalBottlesCount(int addBottleCount)
	{
		StatsController.Instance.BuyBottleOnStore(addBottleCount);
	}
	
	/// <summary>
	/// Marks the button as bought.
	/// </summary>
	/// <param name='buttonId'>
	/// Button identifier.
	/// </param>
	private static void MarkButtonAsBought(string buttonId)
	{
		foreach (BottlesButton button in BottlesButton.Instance.Buttons)
		{
			if (button.Id == buttonId)
			{
				button.IsBought = true;
				GameConstants.BuyPromotion(button.Id);
			}
		}
	}
	#endregion Bottles Button depended methods
	
	/// <summary>
	/// Bottles button.
	/// </summary>
	private class BottlesButton : MenuListButton
	{
		#region Button statics
		/// <summary>
		/// Bottles button event.
		/// </summary>
		public delegate void BottlesButtonEventsHandler(BottlesButton button);
		/// <summary>
		/// Occurs when bottles button clicked.
		/// </summary>
		public event BottlesButtonEventsHandler BottlesButtonClicked;

		/// <summary>
		/// Instance.
		/// </summary>
		public static BottlesButton Instance;
		#endregion
		
		#region Button properties
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="BottlesMenuController.BottlesButton"/> is free.
		/// </summary>
		/// <value>
		/// <c>true</c> if is free; otherwise, <c>false</c>.
		/// </value>
		public bool IsFree { get; set; }
		/// <summary>
		/// Gets or sets the bottles count.
		/// </summary>
		/// <value>
		/// The bottles count.
		/// </value>
		public int BottlesCount { get; set; }
		/// <summary>
		/// Gets or sets the price.
		/// </summary>
		/// <value>
		/// The price.
		/// </value>
		public float Price { get; set; }
		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		/// <value>
		/// The icon.
		/// </value>
		public Texture2D Icon { get; set; }
		/// <summary>
		/// Gets or sets the type of the button.
		/// </summary>
		/// <value>
		/// The type of the button.
		/// </value>
		public BottlesButtonType ButtonType { get; set; }
		/// <summary>
		/// Gets or sets the in app purchase identifier.
		/// </summary>
		/// <value>
		/// The in app purchase identifier.
		/// </value>
		public string InAppPurchaseId { get; set; }

		public GUISkin InGameSkin { get; set; }

		public GUISkin OptionsSkin { get; set; }
		#endregion Button properties
		
		/// <summary>
		/// Inits the social buttons.
		/// </summary>
		public static void InitButtons()
		{
			Instance = new BottlesButton
			{
				Buttons = new List<MenuListButton>
				{
					new BottlesButton
					{
						Id = "UpgradeEverything",
						Name = "Upgrade Everything",
						BottlesCount = GameConstants.UpgradeEverythingBottlesQuantity,
						IsBought = false,
						Price = 1.29f,
						ButtonType = BottlesButtonType.InAppPurchase,
						InAppPurchaseId = GameConstants.UpgradeEverythingInAppPurchaseId
					},
					new BottlesButton
					{
						Id = "ShareOnFacebook",
						Name = "Share Ninja Sky Run",
						BottlesCount = GameConstants.ShareOnFacebookBottlesQuantity,
						IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("ShareOnFacebookIsBought")),
						Icon = Resources.Load("facebook-share") as Texture2D,
						ButtonType = BottlesButtonType.SocialPromotion
					},
					new BottlesButton
					{
						Id = "ShareOnTwitter",
						Name = "Tweet Ninja Sky Run",
						BottlesCount = GameConstants.ShareOnTwitterBottlesQuantity,
						IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("ShareOnTwitterIsBought")),
						Icon = Resources.Load("twitter-share") as Texture2D,
						ButtonType = BottlesButtonType.SocialPromotion
					},
					new BottlesButton
					{
						Id = "LikeOnFacebook",
						Name = "Like On Facebook",
						IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(
							"LikeOnFacebookIsBought"))
						,					
						BottlesCount = GameConstants.LikeOnFacebookBottlesQuantity,
						Icon = Resources.Load("facebook-like") as Texture2D,
						ButtonType = BottlesButtonType.SocialPromotion
					},
					new BottlesButton
					{
						Id = "FollowOnTwitter",
						Name = "Follow On Twitter",
						IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("FollowOnTwitterIsBought")),
						BottlesCount = GameConstants.FollowOnTwitterBottlesQuantity,
						Icon = Resources.Load("twitter-follow") as Texture2D,
						ButtonType = BottlesButtonType.SocialPromotion
					},
					new BottlesButton
					{
						Id = "SubscribeOnYoutube",
						Name = "Subscribe On YouTube",
						IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("SubscribeOnYoutubeIsBought")),
						BottlesCount = GameConstants.SubscribeOnYoutubeBottlesQuantity,
						Icon = Resources.Load("youtube-subscribe") as Texture2D,
						ButtonType = BottlesButtonType.SocialPromotion
					}
				}
			};
		}
		
		/// <summary>
		/// Diplays the button.
		/// </summary>
		/// <param name='padding'>
		/// Padding.
		/// </param>
		/// <param name='handleTap'>
		/// Whether the tap event should be handled or not.
		/// </param>
		public override void DisplayButton(float padding, bool handleTap)
		{
			GUI.skin = MenuSkin;
			var localInfo = IsChecked ? (BottlesButtonInfo) Info : (BottlesButtonInfo)Info;
			
			GUIStyle buyButtonStyle = new GUIStyle(OptionsSkin.button);
			buyButtonStyle.font = ButtonNameFont;
			buyButtonStyle.contentOffset = MenuSkin.button.contentOffset;
			buyButtonStyle.fontSize = MenuSkin.label.fontSize;
			buyButtonStyle.padding.top = 2;

			if (GUI.Button(Tools.ScaledRect(localInfo.buyButtonRect.x, localInfo.buyButtonRect.y + padding, localInfo.buyButtonRect.width, localInfo.buyButtonRect.height, true), "Buy", buyButtonStyle))
			{
			}

			GUIStyle backgroundStyle = new GUIStyle();			
			backgroundStyle.normal.background = ButtonBackground;
			
			if (AudioController.ButtonSound(Tools.ScaledRect(localInfo.backgroundRect.x, localInfo.backgroundRect.y + padding, localInfo.backgroundRect.width, localInfo.backgroundRect.height, true, false), string.Empty, backgroundStyle) && handleTap)
			{
				Instance.UncheckAll();
				SetChecked(this);
				
				if (BottlesButtonClicked != null)
				{
					BottlesButtonClicked(this);
				}
			}

			if (Icon != null)
			{
				GUIStyle iconStyle = new GUIStyle();
				iconStyle.normal.background = Icon;
				AudioController.ButtonSound(Tools.ScaledRect(localInfo.iconRect.x, localInfo.iconRect.y + padding, localInfo.iconRect.width, localInfo.iconRect.height, false, false), string.Empty, iconStyle);
			}

			GUIStyle buttonNameStyle = new GUIStyle();
			buttonNameStyle.font = ButtonNameFont;
			buttonNameStyle.fontSize = MenuSkin.label.fontSize;
			buttonNameStyle.alignment = TextAnchor.MiddleLeft;
			buttonNameStyle.normal.textColor = Color.white;
			GUI.Label(Tools.ScaledRect(localInfo.nameRect.x + (Icon != null ? localInfo.iconPadding.width + localInfo.iconRect.width : 0), localInfo.nameRect.y + padding, localInfo.nameRect.width, localInfo.nameRect.height, true), Name, buttonNameStyle);

			GUIStyle buttonBottlesStyle = new GUIStyle();
			buttonBottlesStyle.font = InGameSkin.font;
			buttonBottlesStyle.fontSize = UISkinManager.GetFontSizeBaseOnResolution(50, UISkinManager.TARGET_SCREEN_HEIGHT);
			buttonBottlesStyle.alignment = TextAnchor.MiddleRight;
			buttonBottlesStyle.normal.textColor = Color.white;
			GUI.Label(Tools.ScaledRect(localInfo.bottlesRect.x, localInfo.bottlesRect.y + padding, localInfo.bottlesRect.width, localInfo.bottlesRect.height, true), string.Format("{0:N0}", BottlesCount), buttonBottlesStyle);
			
			GUIStyle buttonPriceStyle = new GUIStyle();
			buttonPriceStyle.font = MenuSkin.font;
			buttonPriceStyle.fontSize = UISkinManager.GetFontSizeBaseOnResolution(45, UISkinManager.TARGET_SCREEN_HEIGHT);
			buttonPriceStyle.alignment = TextAnchor.MiddleRight;
			buttonPriceStyle.normal.textColor = Color.white;
			GUI.Label(Tools.ScaledRect(localInfo.priceRect.x, localInfo.priceRect.y + padding, localInfo.priceRect.width, localInfo.priceRect.height, true), string.Format("${0:0.00}", Price), buttonPriceStyle);
		}
	}
	
	/// <summary>
	/// Bottles button info.
	/// </summary>
	[Serializable]
	public class BottlesButtonInfo : MenuListButton.ButtonInfo
	{
		/// <summary>
		/// The icon rect.
		/// </summary>
		public Rect iconRect;
		/// <summary>
		/// The bottles rect.
		/// </summary>
		public Rect bottlesRect;
		/// <summary>
		/// The price rect.
		/// </summary>
		public Rect priceRect;
		/// <summary>
		/// The icon padding.
		/// </summary>
		public Rect iconPadding;
		/// <summary>
		/// The buy button rect.
		/// </summary>
		public Rect buyButtonRect;
	}
	#endregion
	
	/// <summary>
	/// Bottles button type.
	/// </summary>
	public enum BottlesButtonType
	{
		/// <summary>
		/// The in app purchase type.
		/// </summary>
		InAppPurchase,
		/// <summary>
		/// The social promotion type.
		/// </summary>
		SocialPromotion
	}
}
