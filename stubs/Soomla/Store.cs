/*
 * Stand-in for the Soomla Store billing plugin (namespaces Soomla and Soomla.Store): no store is
 * reached. Initialize keeps the assets; the store is unpaid, so buying an item that the assets hold
 * is cancelled, and nothing is ever owned. Only the tests may switch purchases to succeed.
 */
using System;
using System.Collections.Generic;

namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogDebug(string tag, string message)
        {
            Console.WriteLine("[Soomla] {0}: {1}", tag, message);
        }
    }
}

namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public class PurchaseWithMarket
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseWithMarket PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }

        /// <summary>Consumables are bought again and again and never restored.</summary>
        internal virtual bool Consumable { get { return false; } }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }

        internal override bool Consumable { get { return true; } }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds;
        }
    }

    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public static class StoreEvents
    {
        public static event Action OnSoomlaStoreInitialized;
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;

        internal static void Reset()
        {
            OnSoomlaStoreInitialized = null;
            OnMarketPurchase = null;
            OnMarketPurchaseCancelled = null;
        }

        internal static void Initialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }

        internal static void Purchased(PurchasableVirtualItem item)
        {
            // In this stub the payload is always empty and the extra dictionary is always empty,
            // whereas Soomla passes the payload given to the purchase along with market details.
            if (OnMarketPurchase != null) OnMarketPurchase(item, string.Empty, new Dictionary<string, string>());
        }

        internal static void Cancelled(PurchasableVirtualItem item) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item); }
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets assets;
        internal static readonly List<PurchasableVirtualItem> owned = new List<PurchasableVirtualItem>();

        /// <summary>Set by the tests alone: purchases then succeed. The program never sets it.</summary>
        internal static bool purchasesSucceed;

        internal static void Reset()
        {
            assets = null;
            owned.Clear();
            purchasesSucceed = false;
            StoreEvents.Reset();
        }

        public static void Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            Console.WriteLine("[Soomla Store] initialized, version {0}", storeAssets.GetVersion());
            StoreEvents.Initialized();
        }

        public static void RestoreTransactions()
        {
            Console.WriteLine("[Soomla Store] restoring transactions");
            // This only replays OnMarketPurchase for each owned item that is not consumable;
            // Soomla also raises its restore started and restore finished events, which this stub
            // does not have.
            foreach (PurchasableVirtualItem item in owned.ToArray())
                if (!item.Consumable)
                    StoreEvents.Purchased(item);
        }
    }

    public static class StoreInventory
    {
        private static PurchasableVirtualItem Find(string itemId)
        {
            if (SoomlaStore.assets == null)
                return null;
            List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>(SoomlaStore.assets.GetCurrencyPacks());
            items.AddRange(SoomlaStore.assets.GetGoods());
            return items.Find(item => item.ItemId == itemId);
        }

        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = Find(itemId);
            if (item == null)
            {
                // In this stub an unknown item id is only logged, and the call returns without
                // raising anything, unlike Soomla's BuyItem, which throws
                // VirtualItemNotFoundException.
                Console.WriteLine("[Soomla Store] unknown item {0}", itemId);
                return;
            }
            if (!SoomlaStore.purchasesSucceed)
            {
                Console.WriteLine("[Soomla Store] purchase of {0} cancelled: the store is unpaid", itemId);
                StoreEvents.Cancelled(item);
                return;
            }
            Console.WriteLine("[Soomla Store] purchased {0}", itemId);
            SoomlaStore.owned.Add(item);
            StoreEvents.Purchased(item);
        }
    }
}
