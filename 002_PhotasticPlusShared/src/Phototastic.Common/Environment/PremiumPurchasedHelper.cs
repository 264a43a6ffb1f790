/*
 * Bindable base that reports whether the premium pack is owned, reading FancyAssets from the
 * global environment on every access.
 */
using System;
using GalaSoft.MvvmLight;
using Phototastic.Common.Constants;
using Phototastic.Common.ProductAssets;

namespace Phototastic.Common.Environment
{
    public class PremiumPurchasedHelper : ObservableObject
    {
        protected CommonAppEnvironment Environment => CommonAppEnvironment.Current;

        protected FancyAssetContainers FancyProducts => Environment.FancyAssets;

        public bool IsPremiumPurchased
        {
            get
            {
                try
                {
                    // A missing FancyAssets counts as not purchased, and any exception is logged
                    // to analytics and also reported as false.
                    return FancyProducts?.IsProductPurchased(InAppPurchaseConstants.PremiumPackId) ?? false;
                }
                catch (Exception e)
                {
                    Environment.Analytics.LogHandledException(e, nameof(IsPremiumPurchased));
                    return false;
                }
            }
        }
    }
}
