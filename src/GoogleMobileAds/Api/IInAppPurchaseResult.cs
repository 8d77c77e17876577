/*
 * A purchase result that carries a product id and a call to finish it.
 */
#region
using UnityEngine;

#endregion

namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseResult
    {
        

        string ProductId { get; }

        void FinishPurchase();
    }
}
