/*
 * A serializable store item: ids per store, product type, texts and a bought flag.
 */
using System;
using UnityEngine.Purchasing;

[Serializable]
public class PELLATORItemBase
{
	public string id = "", idTVOS = "", idAmazon = "", idIOS = "", idOSX = "", idGooglePlay = "";
	public ProductType type;
	public string Title, description, price;
	public bool bought;
}
