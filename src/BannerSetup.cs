/*
 * Makes room for a banner by shifting the menu widget's bottom anchor, the optional user widget's
 * bottom anchor and the banner's top anchor by one shared offset, or by setting them back to zero
 * and hiding the banner.
 */
using UnityEngine;

public class BannerSetup : MonoBehaviour
{
	public UIWidget menuWidget;
	public UIWidget bannerWidget;
	public UIWidget userWidget;
	public UIRoot uiRoot;

	void Awake()
    {
        menuWidget.gameObject.SetActive(true);
    }

    private void ShowBanner()
    {
		// manualHeight and the screen sizes are ints, so the product divides as integers: at 1920
		// by 1080 with manualHeight 1080 this gives min(1080, 1920) * 0.16 = 172.
		int value = (int)(Mathf.Min(uiRoot.manualHeight, (uiRoot.manualHeight * Screen.width / Screen.height)) * 0.16f);

		bannerWidget.gameObject.SetActive(true);
		menuWidget.bottomAnchor.absolute = value;
		if (userWidget)userWidget.bottomAnchor.absolute = value;
		bannerWidget.topAnchor.absolute = value;
    }

	private void HideBanner()
	{
		menuWidget.bottomAnchor.absolute = 0;
		if (userWidget)userWidget.bottomAnchor.absolute = 0;
		bannerWidget.topAnchor.absolute = 0;
		bannerWidget.gameObject.SetActive(false);
	}

	public void SetBanner()
	{
		SetBanner (AMConfigsParser.AMBuildParamsInside.hasBanner);
	}

	public void SetBanner(bool value)
	{
        if (value)
        {
            ShowBanner();
        }
        else
        {
            HideBanner();
        }
    }
}
