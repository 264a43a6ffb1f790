/*
 * One feature tile: title, count label, and drawable resource id.
 */
namespace PhototasticAndroid.InAppSubscription
{
    public class SubscriptionUpgradeItem
    {
        public string Title { get; set; }
        public int ImageSource { get; set; }
        public string TitleWithCount { get; set; }
    }
}
