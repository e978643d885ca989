/*
 * Runs purchases through Unity IAP on Android using each item's Amazon id. Init registers the
 * items and starts UnityPurchasing with this object as the listener. OnInitialized then keeps the
 * controller and copies localized title, description and price into the manager's items. Buy
 * starts a purchase whose result arrives in ProcessPurchase or OnPurchaseFailed. The inherited
 * isPurchasing flag blocks a second Buy until one of those callbacks, or an unavailable product,
 * clears it. Buy relies on OnInitialized having run, because it reads the stored controller.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class PELLATORStoreAmazon : PELLATORStoreBase, IStoreListener
{
	private IStoreController m_StoreController;
	private IExtensionProvider m_StoreExtensionProvider; 

	public override void Init(PELLATORItemBase[] items)
	{
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach(var i in items)
		{
			// Only items with an Amazon id are registered, and only on Android. The product keeps
			// the item's own id, so the callbacks report i.id and FindItemByID maps it back to the
			// item.
			if (Application.platform == RuntimePlatform.Android && i.idAmazon != string.Empty)
			{
				builder.AddProduct(i.id, i.type, new IDs {{i.idAmazon, AmazonApps.Name}});
			}
		}
		Debug.Log ("[DDDSTORE]: initialization");
		UnityPurchasing.Initialize (this, builder);
	}

	public override void Buy(PELLATORItemBase i,Action<PELLATORItemBase> c,Action<PELLATORItemBase> f)
	{
		if (isPurchasing) return;
		isPurchasing = true;
		// The base class keeps c and f so that Purchase or PurchaseFailed can call them when the
		// store answers.
		base.Buy (i,c,f);
		var item = m_StoreController.products.WithID (i.id);
		if (item != null && item.availableToPurchase)
		{
			Debug.Log (string.Format("[DDDSTORE]: initiating purchase of {0}", item.definition.id));
			m_StoreController.InitiatePurchase (item);
		}
		else
		{
			Debug.LogError ("[DDDSTORE]: cant buy product");
			// Clearing the flag lets a later Buy try again. The failure callback is not called on
			// this path.
			isPurchasing = false;
		}
	}
	
	public void OnInitializeFailed (InitializationFailureReason error)
	{
		base.InitializeFailed ();
		Debug.Log ("[DDDSTORE]: Billing failed to initialize!");
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("[DDDSTORE]: Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			Debug.Log("[DDDSTORE]: Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			Debug.Log("[DDDSTORE]: No products available for purchase!");
			break;
		}
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		Purchase (PELLATORStoreManager.Instance.FindItemByID(e.purchasedProduct.definition.id));
		isPurchasing = false;
		// Complete tells Unity IAP the purchase is finished, so it is not delivered again.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
	{
		isPurchasing = false;
		PurchaseFailed (PELLATORStoreManager.Instance.FindItemByID(i.definition.id));
	}
	
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		//Store controller init
		m_StoreController = controller;
		Initialized ();
		//Debug available products
		Debug.Log("[DDDSTORE]: Available items:");
		foreach (var item in controller.products.all)
		{
			if (item.availableToPurchase)
			{
				Debug.Log(string.Join(" - ",
				                      new[]
				                      {
					item.metadata.localizedTitle,
					item.metadata.localizedDescription,
					item.metadata.isoCurrencyCode,
					item.metadata.localizedPrice.ToString(),
					item.metadata.localizedPriceString,
					item.definition.type.ToString()
				}));


				// Each available product overwrites the matching item's text and price string, so
				// the UI can show the store's localized values.
				PELLATORStoreManager.Instance.UpdateItemInformation(PELLATORStoreManager.Instance.FindItemByID(item.definition.id),
				                                               item.metadata.localizedTitle,
				                                               item.metadata.localizedDescription,
				                                               item.metadata.localizedPriceString);
			}
		}
	}
	
	private void OnDeferred(Product item)
	{
		Debug.Log("[DDDSTORE]: Purchase deferred: " + item.definition.id);
	}
	
	public override bool Restore()
	{
		return false;
	}
}
