/*
 * A store item typed NonConsumable on creation.
 */
using System;
using UnityEngine.Purchasing;

[Serializable]
public class PELLATORItemNonconsumable : PELLATORItemBase
{
	public PELLATORItemNonconsumable() { type = ProductType.NonConsumable; }
}
