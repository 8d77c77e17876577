/*
 * A contract for handling one in-app purchase given as an ICustomInAppPurchase.
 */
#region
using UnityEngine;

#endregion

namespace GoogleMobileAds.Api
{
    public interface ICustomInAppPurchaseProcessor
    {
        

        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
