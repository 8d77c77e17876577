/*
 * A contract that supplies an Android public key, checks whether a SKU is valid, and receives
 * completed purchase results.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{



    public interface IDefaultInAppPurchaseProcessor
    {
        string AndroidPublicKey { get; }

        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);
    }
}
