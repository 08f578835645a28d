/*
 * Component whose public OpenURL forwards to the private premium-store method; it keeps store URL
 * prefixes for Android and iOS, with separate in-app-purchase promotion ones.
 */
using PRIBEVAN;
using UnityEngine;

public class OpenApp : ManagedBehaviour
{
    //Android paid URL
    private string _androidAppMarketURL= "market://details?id=";

    //Android IAPpromo URL
    private string _androidIAPAppMarketURL= "market://details?id=";

    //iOS
    private string _iOSAppStoreURL= "itms-apps://itunes.apple.com/app/id";
    private string _iOSIAPAppStoreURL= "itms-apps://itunes.apple.com/app/id";

    private void OpenURLPremium()
    {
    }

    // IAP Promo
    private void OpenUrlIAP()
    {
    }

    public void OpenURL()
    {
        OpenURLPremium();
    }
}
