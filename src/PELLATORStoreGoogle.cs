/*
 * Connects the game's item list to Unity IAP for Google Play. Init registers each item that has a
 * Google Play id, but only on Android, and starts asynchronous initialization with this object as
 * the listener. OnInitialized keeps the store controller and pushes each purchasable product's
 * localized title, description and price into PELLATORStoreManager. Buy depends on that controller
 * and allows one purchase at a time through the shared isPurchasing flag, which ProcessPurchase or
 * OnPurchaseFailed clears when the store answers. Results reach the base class through Purchase or
 * PurchaseFailed, with the item looked up by product id.
 */
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class PELLATORStoreGoogle : PELLATORStoreBase, IStoreListener
{
	private IStoreController m_StoreController;
	private IExtensionProvider m_StoreExtensionProvider;

	public PELLATORStoreGoogle()
	{
	}

	public override void Init(PELLATORItemBase[] items)
	{
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		foreach (var i in items)
		{
			// Items with an empty Google Play id, and every item off Android, are not registered,
			// so Buy later finds no product for them and takes the error branch.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android && i.idGooglePlay != string.Empty)
				builder.AddProduct(i.id, i.type, new  IDs{
					{ i.idGooglePlay, GooglePlay.Name },
				});
		}

		UnityEngine.Debug.Log("[DDDSTORE]: initialization");

		UnityPurchasing.Initialize(this, builder);
	}

	public override void Buy(PELLATORItemBase i, Action<PELLATORItemBase> c, Action<PELLATORItemBase> f)
	{
		// A second call while a purchase is pending is dropped; the flag is cleared only by
		// ProcessPurchase, OnPurchaseFailed or the unavailable branch below.
		if (isPurchasing)
			return;

		isPurchasing = true;

		base.Buy(i, c, f);

		Product product = m_StoreController.products.WithID(i.id);

		if (product != null && product.availableToPurchase)
		{
			UnityEngine.Debug.Log("[DDDSTORE]: initiating purchase of " + product.definition.id);
			m_StoreController.InitiatePurchase(product);
		}
		else
		{
			UnityEngine.Debug.LogError("[DDDSTORE]: cant buy product");
			isPurchasing = false;
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		InitializeFailed();

		UnityEngine.Debug.Log("[DDDSTORE]: Billing failed to initialize!");
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			UnityEngine.Debug.LogError("[DDDSTORE]: Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			UnityEngine.Debug.Log("[DDDSTORE]: Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			// Developer configuration error; check product metadata.
			UnityEngine.Debug.Log("[DDDSTORE]: No products available for purchase!");
			break;
		}
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Purchase(PELLATORStoreManager.Instance.FindItemByID(e.purchasedProduct.definition.id));
		isPurchasing = false;
		// Complete tells Unity IAP the purchase is finished, so it is not handed back again on a
		// later start.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		isPurchasing = false;
		// чтото пошло не так
		PurchaseFailed(PELLATORStoreManager.Instance.FindItemByID(i.definition.id));
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;

		Initialized();

		UnityEngine.Debug.Log("[DDDSTORE]: Available items:");
		foreach (var item in controller.products.all)
		{
			if (item.availableToPurchase)
			{
				UnityEngine.Debug.Log(string.Join(" - ",
					new[] {
						item.metadata.localizedTitle,
						item.metadata.localizedDescription,
						item.metadata.isoCurrencyCode,
						item.metadata.localizedPrice.ToString(),
						item.metadata.localizedPriceString,
						item.definition.type.ToString()
					}));

				// Products not available to purchase keep whatever text the manager already holds.
				PELLATORStoreManager.Instance.UpdateItemInformation(PELLATORStoreManager.Instance.FindItemByID(item.definition.id), 
					item.metadata.localizedTitle, item.metadata.localizedDescription, item.metadata.localizedPriceString);
			}
		}
	}

	void OnDeferred(Product item)
	{
		UnityEngine.Debug.Log("[DDDSTORE]: Purchase deferred: " + item.definition.id);
	}

	public override bool Restore()
	{
		// Reports that restoring purchases is not supported here.
		return false;
	}

}
