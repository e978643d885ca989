/*
 * Holds the state and callbacks that the platform stores share. Buy keeps the success and failure
 * actions, and subclasses report results through Purchase, PurchaseFailed, Initialized and
 * InitializeFailed. These fire onInit or the kept action. Init and Restore do nothing here and are
 * overridden by each platform.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Common store class. All platforms inherit it.
/// </summary>
public class PELLATORStoreBase
{
	public bool isPurchasing = false;
	public bool inited;

	public static event PurchaseFinished buySuccess = delegate {  };
	public static event PurchaseFail buyFail = delegate{  };
	public static event RestoreFinished restoreSuccess = delegate {  };
	public static event RestoreFail restoreFailed = delegate {  };
	
	protected Action<PELLATORItemBase> callback;
	protected Action<PELLATORItemBase> fail;
	public Action<bool> onInit = delegate {  };

	public virtual void Init (PELLATORItemBase[] items)
	{
	}

	public virtual void Buy(PELLATORItemBase i,Action<PELLATORItemBase> c,Action<PELLATORItemBase> f)
	{
		callback = c;
		fail = f;
	}

	public virtual void InitializeFailed()
	{
		onInit(false);
		Debug.LogError("[DDDSTORE]: Can't init store plug-in");
	}
	
	public virtual void Purchase(PELLATORItemBase item)
	{
		Debug.Log(string.Format("[DDDSTORE]: Purchased {0}", item.id));
		if (item is PELLATORItemNonconsumable)
		{
			// Non-consumables and subscriptions are marked as owned. Consumables stay unbought so
			// they can be bought again.
			item.bought = true;
		}
		if (item is PELLATORItemSubscription)
		{
			item.bought = true;
		}
		if (callback != null)
		{		
			callback(item);
			// Clearing the action means each Buy call reports success at most once.
			callback = null;
		}
	}

	public virtual void PurchaseFailed(PELLATORItemBase item)
	{
		Debug.LogError(string.Format("[DDDSTORE]: Can't buy item{0}",item.id));
		if (fail != null)
		{	
			fail(item);
		}
		// The action is cleared whether or not it was set, so a later failure does not reach an
		// older caller.
		fail = null;
	}

	public virtual void Initialized()
	{
		inited = true;
		onInit(true);
		Debug.Log("[DDDSTORE]: inited store plug-in");
	}
	
	public virtual bool Restore()
	{
		return false;
	}

	public delegate void PurchaseFail();
	
	public delegate void PurchaseFinished();
	
	public delegate void RestoreFail();
	
	public delegate void RestoreFinished();
}
