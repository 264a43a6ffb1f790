/*
 * Supplies the subscription screen with a fixed list of feature highlights and with the product's
 * price and trial status. The constructor fills six items, each with a localized title, a count
 * label and a drawable resource id. Most count labels are fixed text, while the photo label entry
 * uses a localized value instead. HasTrialPeriod queries the in-app store and stores the price
 * along the way, so Price is only set once that call has completed.
 */
using Android.Content.Res;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;
using Application = Android.App.Application;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace PhototasticAndroid.InAppSubscription
{
    public class SubscriptionViewModel
    {
        /// <summary>
        /// Resolved from the application context on each access, so texts follow the app's current
        /// configuration.
        /// </summary>
        private Resources Resources => Application.Context.Resources;

        public string Price { get; set; }
        /// <summary>
        /// Initialized inline, so it is never null when the constructor clears and fills it.
        /// </summary>
        public List<SubscriptionUpgradeItem> SubscriptionUpgrades { get; set; } = new List<SubscriptionUpgradeItem>();

        public SubscriptionViewModel()
        {
            SubscriptionUpgrades.Clear();
            //Add your features to gain a value proposition
            List<SubscriptionUpgradeItem> subscriptionUpgradeItems = new List<SubscriptionUpgradeItem>
            {
                new SubscriptionUpgradeItem
                {
                    Title = Resources.GetLocalizedString(Resource.String.SubscriptionFeatureStickersTitle),
                    TitleWithCount = $"1100+",
                    ImageSource = Resource.Drawable.ic_emoji_emotions_24px
                },
                new SubscriptionUpgradeItem
                {
                    Title = Resources.GetLocalizedString(Resource.String.SubscriptionFeatureLabelsTitle),
                    TitleWithCount = $"1400+",
                    ImageSource = Resource.Drawable.ic_texture_24px
                },
                new SubscriptionUpgradeItem
                {
                    Title = Resources.GetLocalizedString(Resource.String.SubscriptionFeatureColorsTitle),
                    TitleWithCount = $"40+",
                    ImageSource = Resource.Drawable.ic_palette_24px
                },
                new SubscriptionUpgradeItem
                {
                    Title = Resources.GetLocalizedString(Resource.String.SubscriptionFeatureGradientsTitle),
                    TitleWithCount = $"500+",
                    ImageSource = Resource.Drawable.ic_gradient_24px
                },
                new SubscriptionUpgradeItem
                {
                    Title = Resources.GetLocalizedString(Resource.String.SubscriptionFeaturePhotoLabelTitle),
                    TitleWithCount = Resources.GetLocalizedString(Resource.String.SubscriptionFeaturePhotoLabelValue),
                    ImageSource = Resource.Drawable.ic_label_24px
                },
                new SubscriptionUpgradeItem
                {
                    Title = Resources.GetLocalizedString(Resource.String.SubscriptionFeatureDesignsTitle),
                    TitleWithCount = $"200+",
                    ImageSource = Resource.Drawable.ic_brush_24px
                }
            };

            SubscriptionUpgrades.AddRange(subscriptionUpgradeItems);
        }

        public async Task<bool> HasTrialPeriod()
        {
            var skuInfo = await AppEnvironment.Current.InAppStore.GetSubscriptionSkuInfo();
            // Price is overwritten on every call. A null SKU info sets it to null and reports no
            // trial.
            Price = skuInfo?.Price;

            return skuInfo?.HasTrialPeriod ?? false;
        }
    }
}
