/*
 * A singleton MonoBehaviour that owns the item catalog and chooses the store. Awake keeps the
 * first instance alive across scene loads. Init picks the fake, Google, Amazon or UIAP store,
 * gathers consumables, non-consumables and subscriptions into all, and passes them to that store.
 * BuyItem and Restore forward to the store, and the store callbacks use FindItemByID and
 * UpdateItemInformation on Instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PELLATORStoreManager : MonoBehaviour
{
	public static Action<bool> onRestorePurchases = delegate { };
	public static Action<bool> onInit = delegate { };
	
	public bool fakeStore;
	public PELLATORItemConsumable[] consumables;
	public PELLATORItemNonconsumable[] nonconsumables;
	public PELLATORItemSubscription[] subscriptions;
	public bool inited { get { return store.inited; } }
	
	public List<PELLATORItemBase> all = new List<PELLATORItemBase>();
	
	public static PELLATORStoreManager Instance;
	
	private PELLATORStoreBase store;

	public PELLATORItemBase FindItemByID(string id)
	{
		foreach (var _item in all)
		{
			// An item matches if id equals its shared id or any of its platform ids. The first
			// match in the order of all wins, and null is returned when nothing matches.
			if (_item.id == id) return _item;
			if (_item.idTVOS == id) return _item;
			if (_item.idAmazon == id) return _item;
			if (_item.idIOS == id) return _item;
			if (_item.idOSX == id) return _item;
			if (_item.idGooglePlay == id) return _item;
		}

		return null;
	}
	
	private void Awake()
	{
		if (Instance)
		{
			// A duplicate manager destroys itself, so Instance keeps pointing at the first one.
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
		
		DontDestroyOnLoad(gameObject);
		
		Init();
	}

	private void Init()
	{
		if (fakeStore)
		{
			
			store = new PELLATORStoreFake();
		}
		else
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// On Android, an innerID that contains "google" selects the Google store, and any
				// other value selects Amazon.
				if (AMConfigsParser.AMBuildParamsInside.innerID.Contains("google"))
				{
					store = new PELLATORStoreGoogle();
				}
				else
				{
					store = new PELLATORStoreAmazon();
				}
			}
			else
			{
				store = new PELLATORStoreUIAP();
			}
		}
		
		// The static onInit is attached before store.Init, so a result reported during that call
		// still reaches it. Its current delegate value is copied, so handlers added to the static
		// later are not forwarded.
		store.onInit += onInit;
		
		all.AddRange(consumables);
		all.AddRange(nonconsumables);
		all.AddRange(subscriptions);
		Debug.Log("[DDDSTORE]: trying to init store");
		store.Init(all.ToArray());
	}

	public void UpdateItemInformation(PELLATORItemBase item,string locTitle,string locDescription,string locPrice)
	{
		item.Title = locTitle;
		item.description = locDescription;
		item.price = locPrice;
	}
	
	public void BuyItem(PELLATORItemBase item, Action<PELLATORItemBase> success, Action<PELLATORItemBase> failure = null)
	{
		store.Buy(item,success, failure);
	}
	
	public void Restore()
	{
		var result = store.Restore();
		
		onRestorePurchases(result);
	}
}
