/*
 * Connects the Soomla store to the game's save data and menus. Start subscribes three handlers to
 * store events and only then initializes the store with an IAPModel catalog, so the handlers are
 * attached before initialization begins. A completed purchase is matched against the two product
 * ids in IAPModel. The first id unlocks every upgrade, grants 300000 bottles and sets four
 * power-ups to level 5. The second id turns ads off. Both then show a success dialog, and a
 * cancelled purchase shows a failure dialog the same way.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

public class IAPController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		SoomlaStore.Initialize (new IAPModel ());
	}
	
	public void onSoomlaStoreInitialized() {
		SoomlaUtils.LogDebug("IAPController", "onSoomlaStoreInitialized()!");
	}
	
	/// <summary>
	/// Purchases whose id matches neither product still reach the success dialog below.
	/// </summary>
	public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		SoomlaUtils.LogDebug("SOOMLA IAP :::: OnMarketPurchase", "--------------OnMarketPurchase");
		if (pvi.ItemId == IAPModel.DIAMOND_CURRENCY_ID_1) {
            PlayerPrefs.SetInt(GameConstants.UpgradeEverythingButtonId + GameConstants.IsBoughtPlayerPrefsPostfix, 1);
            StatsController.Instance.BuyBottleOnStore(300000);
            GameConstants.IsProVersion = true;
            // Levels are written both to PlayerPrefs and, below, to the live PowerUp durations, so
            // saved and in-memory state agree at level 5.
            PlayerPrefs.SetInt("GoldenStaffLevel", 5);
            PlayerPrefs.SetInt("WormHoleLevel", 5);
            PlayerPrefs.SetInt("WineBoosterLevel", 5);
            PlayerPrefs.SetInt("TigerClawLevel", 5);
            // Flushes the unlock flags and levels to storage at once rather than waiting for a
            // later save.
            PlayerPrefs.Save();
            
            PowerUp.SetPowerUpDurationTimeForPowerUpType(PowerUp.PowerUpType.GoldenStaff, 5);
            PowerUp.SetPowerUpDurationTimeForPowerUpType(PowerUp.PowerUpType.TigerClaw, 5);
            PowerUp.SetPowerUpDurationTimeForPowerUpType(PowerUp.PowerUpType.WineBooster, 5);
            PowerUp.SetPowerUpDurationTimeForPowerUpType(PowerUp.PowerUpType.WormHole, 5);

            // Called after the levels are set so the store button redraws with the upgraded state.
            StoreMenuController.StoreButton.UpgradeAllButton();//refresh button when buying upg

        } else if (pvi.ItemId == IAPModel.DIAMOND_CURRENCY_ID_2) {
            PlayerPrefs.SetInt("RemoveAdsIsBought", 1);
            GameConstants.IsRemoveAds = true;
        }

        // FindObjectOfType yields null when no MenuScreen exists in the scene; the check then
        // skips the dialog instead of throwing.
        MenuScreen ms = FindObjectOfType<MenuScreen>();
        if (ms)
            ms.ShowDialog("Purchase successful",
                "The purchase was done successfully.", MenuScreen.DialogInfo.DialogButtonsType.Ok);
    }
	
	public void OnMarketPurchaseCancelled(PurchasableVirtualItem item) {
		SoomlaUtils.LogDebug("SOOMLA IAP :::: OnMarketPurchaseCancelled", "--------------OnMarketPurchaseCancelled");
        MenuScreen ms = FindObjectOfType<MenuScreen>();
        if (ms)
            ms.GetComponent<MenuScreen>().ShowDialog("Purchase failed",
                "The purchase failed.", MenuScreen.DialogInfo.DialogButtonsType.Ok);
	}

}
