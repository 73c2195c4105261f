// Stand-in for the Soomla store (Soomla.Store): a billing stand-in that answers unpaid. Initialize
// reads the goods from the IStoreAssets and prices them; a purchase is always cancelled by the
// market; a restore fails, as there is no market to restore from; a balance is 0 unless a test
// gives the item.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class VirtualCurrency { }

    public class VirtualCurrencyPack { }

    public class VirtualCategory { }

    public class MarketItem
    {
        public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }

        public string ProductId;
        public Consumable consumable;
        public double Price;
        public string MarketPriceAndCurrency;

        public MarketItem(string productId, Consumable consumable, double price)
        {
            ProductId = productId;
            this.consumable = consumable;
            Price = price;
        }
    }

    public class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
    }

    public class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;

        public string ID { get { return ItemId; } }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public int GetBalance() { return StoreInventory.GetItemBalance(ItemId); }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
            PurchaseType = purchaseType;
        }
    }

    public static class StoreInfo
    {
        public static List<VirtualGood> Goods = new List<VirtualGood>();
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<string> OnMarketItemsRefreshFailed = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
    }

    public static class SoomlaStore
    {
        public static void Initialize(IStoreAssets assets)
        {
            StoreInfo.Goods = new List<VirtualGood>(assets.GetGoods());
            foreach (var good in StoreInfo.Goods)
            {
                var item = ((PurchaseWithMarket)good.PurchaseType).MarketItem;
                item.MarketPriceAndCurrency = "$" + item.Price.ToString("0.00", CultureInfo.InvariantCulture);
            }
            StoreEvents.OnSoomlaStoreInitialized();
        }

        /// <summary>There is no market to restore from: the restore starts, then fails.</summary>
        public static void RestoreTransactions()
        {
            StoreEvents.OnRestoreTransactionsStarted();
            StoreEvents.OnRestoreTransactionsFinished(false);
        }
    }

    public static class StoreInventory
    {
        static Dictionary<string, int> balances = new Dictionary<string, int>();

        /// <summary>The market cancels every purchase: nothing is paid and nothing is owned.</summary>
        public static void BuyItem(string itemId)
        {
            StoreEvents.OnMarketPurchaseCancelled(StoreInfo.Goods.Find(g => g.ItemId == itemId));
        }

        public static int GetItemBalance(string itemId)
        {
            return balances.TryGetValue(itemId, out var n) ? n : 0;
        }

        /// <summary>Only a test's own call gives an item.</summary>
        public static void GiveItem(string itemId, int amount)
        {
            balances[itemId] = GetItemBalance(itemId) + amount;
        }
    }
}
