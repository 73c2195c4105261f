/*
 * Defines the catalog passed to SoomlaStore.Initialize. It has one lifetime good, bought through
 * the market as a non-consumable product, and no currencies, currency packs or categories.
 */
using UnityEngine;
using Soomla.Store;

public class IAPAssets : IStoreAssets 
{
	/// <summary>
	/// The market product id. The good's own item id, which IAPScreen passes to
	/// StoreInventory.BuyItem, is the separate "no_ads_item_id" string.
	/// </summary>
	public const string NO_ADS_PRODUCT_ID 	= "no_ads";

	/** The first is just one time purchasable no ads **/
	public static LifetimeVG NO_ADS = new LifetimeVG(
		"No Ads",                                                                        	// name
		"Removes ads",                                                            			// description
		"no_ads_item_id",                                                            		// item id
		new PurchaseWithMarket(new MarketItem(NO_ADS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 0)));

	public int GetVersion() 
	{
		return 1;
	}

	public VirtualCurrency[] GetCurrencies() 
	{
		return new VirtualCurrency[0];
	}

	public VirtualGood[] GetGoods() 
	{
		return new VirtualGood[]{NO_ADS};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() 
	{
		return new VirtualCurrencyPack[0];
	}

	public VirtualCategory[] GetCategories() 
	{
		return new VirtualCategory[0];
	}
}
