using System;

/// <summary>
/// Store for builds without billing: it is ready at once and sells nothing.
/// </summary>
public class PELLATORStoreFake : PELLATORStoreBase
{
	public override void Init(PELLATORItemBase[] items)
	{
		Initialized();
	}

	public override void Buy(PELLATORItemBase i, Action<PELLATORItemBase> c, Action<PELLATORItemBase> f)
	{
		base.Buy(i, c, f);
		PurchaseFailed(i);
	}
}
