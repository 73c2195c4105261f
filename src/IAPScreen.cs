/*
 * Runs the remove-ads purchase screen on top of Soomla. Start disables both buttons, waits a frame
 * and subscribes to store events. It then initializes the store, or reuses goods cached by an
 * earlier visit. OnStoreInit starts a once-per-second poll that either records an already owned
 * purchase or writes the market price on the buy button. Buy and restore keep the buttons disabled
 * and the spinner shown until a cancel, restore-finished or purchase event arrives. A purchase
 * stores the no_ads flag and leaves the screen, and OnDestroy removes every handler that Start
 * added.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Soomla.Store;
using System.Collections.Generic;
using System;

public class IAPScreen : MonoBehaviour 
{
	public Button BuyBtn;
	public Button RestoreBtn;
	public RectTransform LoadingSpinner;

	/// <summary>
	/// Static, so it outlives this screen; a non-empty list on a later Start skips
	/// SoomlaStore.Initialize and calls OnStoreInit directly.
	/// </summary>
	static List<VirtualGood> items = new List<VirtualGood>();
	bool priceRecieved = false;

	IEnumerator Start () 
	{
		BuyBtn.interactable = false;
		RestoreBtn.interactable = false;
		yield return null;

		StoreEvents.OnMarketPurchaseCancelled += EnableInput;
		StoreEvents.OnMarketItemsRefreshFailed += ShowMessage;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized += OnStoreInit;

		if(items.Count == 0)
		{
			SoomlaStore.Initialize(new IAPAssets());
		}
		else
		{
			OnStoreInit();
		}
	}

	void OnDestroy()
	{
		StoreEvents.OnMarketPurchaseCancelled -= EnableInput;
		StoreEvents.OnMarketItemsRefreshFailed -= ShowMessage;
		StoreEvents.OnItemPurchased -= OnItemPurchased;
		StoreEvents.OnRestoreTransactionsStarted -= OnRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized -= OnStoreInit;
	}

	void ShowMessage(string obj)
	{
		Dependencies.Get<GenericDialogManager>().AddMessage(obj);
	}

	/// <summary>
	/// The optional parameter lets this handle the one-argument cancel event and also be called
	/// with no argument.
	/// </summary>
	void EnableInput(object obj = null)
	{
		BuyBtn.interactable = true;
		RestoreBtn.interactable = true;
		LoadingSpinner.gameObject.SetActive(false);
	}

	void OnRestoreTransactionsStarted()
	{
	}

	void OnRestoreTransactionsFinished(bool success)
	{
		if(!success)
		{
			ShowMessage("There was an unknown error when restoring your purchases");
		}
		EnableInput();
	}

	void OnItemPurchased(PurchasableVirtualItem pvi, string payload) 
	{		
		Debug.Log("OnItemPurchased: "+pvi.Name);
		ShowMessage("Purchase completed!");
		Persistent persist = Dependencies.Get<Persistent>();
		// Writes the same Persistent flag as CheckForMarketData and saves it at once.
		persist.SetInt("no_ads", 1);
		persist.Save();
		// Leaves the screen without re-enabling input; OnDestroy then detaches the handlers.
		Dependencies.Get<MainMenu>().OnBackButton();
	}

	void OnStoreInit()
	{
		items = StoreInfo.Goods;
		if(items.Count == 0)
		{
			Debug.LogWarning("Error, no items in store");
			ShowMessage("Error, no items in store");
		}
		else
		{
			foreach(var vg in items)
			{
				// Each good is cast to a market purchase, which is the only purchase type
				// IAPAssets defines.
				var mi = (vg.PurchaseType as PurchaseWithMarket).MarketItem;
				var price = mi.MarketPriceAndCurrency;
				Debug.Log("ITEM: "+vg.Name+", "+vg.Description+"PRICE: "+price);
				Debug.Log("ID "+vg.ID);
			}

			// The buttons are enabled here, while the price may still be empty until the poll
			// fills it in.
			StartCoroutine(CheckForMarketData());
			EnableInput();
		}
	}

	IEnumerator CheckForMarketData()
	{
		// The loop ends early once the first good has a positive balance or a non-empty market
		// price.
		while(gameObject != null) // game object is destroyed when goes back to main menu
		{
			yield return new WaitForSeconds(1);

			// Only the first good is checked, matching the single good in IAPAssets.
			var item = items[0];

			if(item.GetBalance() > 0)
			{
				ShowMessage("You already own this purchase");
				Persistent persist = Dependencies.Get<Persistent>();
				persist.SetInt("no_ads", 1);
				persist.Save();
				break;
			}

			var mi = (item.PurchaseType as PurchaseWithMarket).MarketItem;
			var price = mi.MarketPriceAndCurrency;
			// The button label is rewritten every second, so it shows an empty price until the
			// market data arrives.
			BuyBtn.gameObject.GetComponentInChildren<Text>().text = Localization.Get("buy", price);

			if(string.IsNullOrEmpty(price) == false)
			{
				priceRecieved = true;
				break;
			}
		}
	}

	public void RestoreItems()
	{
		try
		{
			BuyBtn.interactable = false;
			RestoreBtn.interactable = false;
			LoadingSpinner.gameObject.SetActive(true);
			// The buttons stay disabled until OnRestoreTransactionsFinished runs, unless this call
			// throws, in which case input is restored right away.
			SoomlaStore.RestoreTransactions();
			Debug.Log("SoomlaStore.RestoreTransactions();");
		}
		catch (Exception ex) 
		{
			Debug.LogError("SOOMLA/UNITY "+ ex.Message);
			EnableInput();
		}
	}

	public void BuyRemoveAds()
	{
		if(items.Count == 0)
		{
			Debug.LogWarning("Error, no items in store");
			return;
		}

		var item = items[0];
		// This is the virtual item id, not the market product id.
		var itemId = item.ItemId;
		try
		{
			BuyBtn.interactable = false;
			RestoreBtn.interactable = false;
			LoadingSpinner.gameObject.SetActive(true);
			StoreInventory.BuyItem(itemId);
			Debug.Log("StoreInventory.BuyItem(itemID); "+itemId);
		}
		catch (Exception ex) 
		{
			Debug.LogError("SOOMLA/UNITY "+itemId+", "+ ex.Message);
			EnableInput();
		}
	}
}
