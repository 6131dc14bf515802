/*
 * Holds fixed strings and numbers for the store, social and power-up screens: product and button
 * ids, bottle rewards per action, and power-up level limits and prices. Purchase and upgrade flags
 * live in PlayerPrefs. The static members read and write them by key, so they last between
 * sessions and are shared with any other code that uses the same keys.
 */
using System;
using UnityEngine;

public sealed class GameConstants 
{
	public const string NEXTPEER_KEY				= "YOUR_NEXTPEER_KEY";
	public const string UNITYADS_APPID 				= "YOUR_UNITYADS_APP_ID";
	public const string PUSH_WOOSH_APPID			= "YOUR_PUSHWOOSH_APP_ID";

	/// <summary>
	/// Store product ids. The flag helpers below key their saved state on whatever id they receive.
	/// </summary>
	public const string UpgradeEverythingInAppPurchaseId		= "com.telrizo.ninjaskyrun.upe";
	public const string UpgradeEverythingInAppPurchaseId_removeads		= "com.telrizo.ninjaskyrun.rads";

	public const string LikeOnFacebookURL 			= "https://www.facebook.com/pages/TelriZo/1572495406311823";
	public const string FollowOnTwitterURL			= "https://twitter.com/TelriZo";
	public const string SubscribeOnYoutubeURL  		= "https://www.youtube.com/";

	public const string UpgradeEverythingButtonId 	= "UpgradeEverything";
	public const string UpgradeEverythingButtonId_RemoveAds 	= "RemoveAds";
	public const string ShareOnFacebookButtonId 	= "ShareOnFacebook";
	public const string ShareOnTwitterButtonId 		= "ShareOnTwitter";
	public const string LikeOnFacebookButtonId 		= "LikeOnFacebook";
	public const string FollowOnTwitterButtonId 	= "FollowOnTwitter";
	public const string SubscribeOnYoutubeButtonId 	= "SubscribeOnYoutube";
	public const string ReviewInAppStoreButtonId 	= "ReviewInAppStore";
	public const string IsBoughtPlayerPrefsPrefix 	= "IsBought";
	public const string Xplode_BreakPoint 			= "breakpoint1";

	public const int UpgradeEverythingBottlesQuantity 	= 300000;
	public const int ShareOnFacebookBottlesQuantity 	= 500;
	public const int ShareOnTwitterBottlesQuantity 		= 500;
	public const int LikeOnFacebookBottlesQuantity 		= 1000;
	public const int FollowOnTwitterBottlesQuantity 	= 1000;
	public const int SubscribeOnYoutubeBottlesQuantity 	= 1000;
	public const int ReviewInAppStoreBottlesQuantity 	= 500;


	public const string GoldenStaffButtonId 		= "GoldenStaff";
	public const string WormHoleButtonId 			= "WormHole";
	public const string WineBoosterButtonId 		= "WineBooster";
	public const string TigerClawButtonId 			= "TigerClaw";
	public const string TheFatDragonButtonId 		= "TheFatDragon";
	public const string HoverBoardButtonId 			= "HoverBoard";
	public const string StolenCapeButtonId 			= "StolenCape";
	public const string UFOFromPlutoButtonId 		= "UFOFromPluto";
	public const string SurvivalModeButtonId		= "SurvivalMode";
	
	public const string LevelPlayerPrefsPrefix 		= "Level";
	public const string BottlesCountPlayerPrefsPrefix= "BottlesCount";
	/// <summary>
	/// Appended after an id to form a flag key, so RemoveAds becomes RemoveAdsIsBought.
	/// IsBoughtPlayerPrefsPrefix holds the same text, but the methods here use only this postfix.
	/// </summary>
	public const string IsBoughtPlayerPrefsPostfix 	= "IsBought";
	public const string PlayerVehicleKey 			= "PlayerVehicle";

	public const int MaxPowerUpLevel 				= 5;
	/// <summary>
	/// Five prices for five levels, matching MaxPowerUpLevel. Readonly stops the array from being
	/// replaced, but its elements can still be changed.
	/// </summary>
	public readonly static int[] PowerUpUpgradePrices = { 1000, 3000, 8000, 10000, 15000 };
		
	public static bool IsPromotionGot(string sPromotionId)
	{
		// Only a stored 1 counts as bought; a missing key gives the default 0.
		return PlayerPrefs.GetInt( sPromotionId + IsBoughtPlayerPrefsPostfix,0) == 1;
	}
	
	public static void BuyPromotion(string productId)
	{
		PlayerPrefs.SetInt(productId + IsBoughtPlayerPrefsPostfix, 1);
	}

	public static bool IsProVersion 
	{
		get
		{
			// GetInt without a default returns 0 for a missing key, so the flag starts false. Any
			// nonzero value reads as true, unlike IsPromotionGot, which needs exactly 1.
			return Convert.ToBoolean( PlayerPrefs.GetInt("IsGameUpgradedToProVersion") );
		}
		set
		{
			PlayerPrefs.SetInt("IsGameUpgradedToProVersion", Convert.ToInt32(value) );
		}
	}

	public static bool IsRemoveAds 
	{
		get
		{
			return Convert.ToBoolean( PlayerPrefs.GetInt("IsRemoveAds") );
		}
		set
		{
			PlayerPrefs.SetInt("IsRemoveAds", Convert.ToInt32(value) );
		}
	}
}
