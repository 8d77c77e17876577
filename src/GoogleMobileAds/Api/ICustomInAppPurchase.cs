/*
 * A purchase contract that exposes a product id and accepts its final resolution.
 */
#region
using UnityEngine;

#endregion

namespace GoogleMobileAds.Api
{
    public interface ICustomInAppPurchase
    {
        

        string ProductId { get; }

        void RecordResolution(PurchaseResolutionType resolution);
    }
}
