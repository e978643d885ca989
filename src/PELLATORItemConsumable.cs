/*
 * A store item typed Consumable on creation, with an integer value.
 */
using System;
using UnityEngine.Purchasing;

[Serializable]
public class PELLATORItemConsumable : PELLATORItemBase
{
	public int value;

	public PELLATORItemConsumable() { type = ProductType.Consumable; }
}
