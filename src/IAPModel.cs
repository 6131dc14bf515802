/*
 * Supplies the store catalog passed to SoomlaStore.Initialize: one virtual currency, two packs
 * bought through the market at 0.99 each, one category that groups the two pack ids, and an empty
 * goods list. The instance arrays are filled from the static fields when the object is
 * constructed, and each Get method returns its array unchanged. GetVersion reports 6 as the
 * catalog version.
 */
using System.Collections.Generic;
using Soomla.Store;

public class IAPModel : IStoreAssets {
	
	/** Virtual Currencies **/
	
	public static VirtualCurrency DIAMOND_CURRENCY = new VirtualCurrency(
		"diamond",
		"",
		"currency_diamond"
		);
	
	/** Virtual Currency Packs **/

    public static string DIAMOND_CURRENCY_ID_1 = "com.telrizo.ninjaskyrun.upe";
    public static string DIAMOND_CURRENCY_ID_2 = "com.telrizo.ninjaskyrun.rads";

    /// <summary>
    /// Static fields are initialized in textual order, so both id strings above are already set
    /// when this list and the packs below are built; declaring the ids lower would capture null.
    /// </summary>
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
        "GENERAL", new List<string>(new string[] { DIAMOND_CURRENCY_ID_1, DIAMOND_CURRENCY_ID_2 })
    );

	/// <summary>
	/// The item id doubles as the market product id, and IAPController compares purchased ids
	/// against DIAMOND_CURRENCY_ID_1 and DIAMOND_CURRENCY_ID_2.
	/// </summary>
	public static VirtualCurrencyPack DIAMOND_CURRENCY_1 = new VirtualCurrencyPack(
		"10 Diamonds", // name
		"Test consumable of an item", // description
        DIAMOND_CURRENCY_ID_1, // item id
		10, // number of currencies in the pack
		"currency_diamond", // the currency associated with this pack
		new PurchaseWithMarket(DIAMOND_CURRENCY_ID_1, 0.99));

    /// <summary>
    /// Though named Remove Ads, this is built as a currency pack granting 20 units of
    /// currency_diamond.
    /// </summary>
    public static VirtualCurrencyPack DIAMOND_CURRENCY_2 = new VirtualCurrencyPack(
        "Remove Ads", // name
        "Test consumable of an item", // description
        DIAMOND_CURRENCY_ID_2, // item id
        20, // number of currencies in the pack
        "currency_diamond", // the currency associated with this pack
        new PurchaseWithMarket(DIAMOND_CURRENCY_ID_2, 0.99));

    public VirtualCurrency[] CurrencyUnits = new VirtualCurrency[] {
		DIAMOND_CURRENCY
	};
	
	public VirtualCurrencyPack[] CurrencyPacks = new VirtualCurrencyPack[] {
		DIAMOND_CURRENCY_1,DIAMOND_CURRENCY_2
	};
	
	public VirtualGood[] Goods = new VirtualGood[] {
	};

    public VirtualCategory[] Categories = new VirtualCategory[] { GENERAL_CATEGORY };

    /// <summary>
    /// Same string as the item id of DIAMOND_CURRENCY and the currency referenced by both packs.
    /// </summary>
    public const string CURRENCY_ITEM_ID = "currency_diamond";

	public int GetVersion() {
        return 6;
	}

	public VirtualCurrency[] GetCurrencies() {
		return CurrencyUnits;
	}

	public VirtualGood[] GetGoods() {
		return Goods;
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return CurrencyPacks;
	}

    public VirtualCategory[] GetCategories() {
        return Categories;
    }

}
