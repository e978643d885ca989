using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Apple stores through Unity IAP: PELLATORStoreGoogle with each item under its Apple ids.
/// </summary>
public class PELLATORStoreUIAP : PELLATORStoreGoogle
{
	public override void Init(PELLATORItemBase[] items)
	{
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (var i in items)
		{
			builder.AddProduct(i.id, i.type, new IDs {
				{ Application.platform == RuntimePlatform.tvOS ? i.idTVOS : i.idIOS, AppleAppStore.Name },
				{ i.idOSX, MacAppStore.Name },
			});
		}
		Debug.Log("[DDDSTORE]: initialization");
		UnityPurchasing.Initialize(this, builder);
	}
}
