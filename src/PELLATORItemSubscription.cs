/*
 * A store item typed Subscription on creation.
 */
using System;
using UnityEngine.Purchasing;

[Serializable]
public class PELLATORItemSubscription : PELLATORItemBase
{
	public PELLATORItemSubscription() { type = ProductType.Subscription; }
}
