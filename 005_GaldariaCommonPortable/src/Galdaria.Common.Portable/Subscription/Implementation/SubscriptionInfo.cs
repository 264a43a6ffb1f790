using Galdaria.Common.Portable.Subscription.Interfaces;

namespace Galdaria.Common.Portable.Subscription.Implementation
{
	/// <summary>What the store tells about the subscription offer: its price (and base price when on sale) and whether a trial applies.</summary>
	public class SubscriptionInfo : ISubscriptionInfo
	{
		public string Price { get; set; }

		public string BasePrice { get; set; }

		public bool IsOnSale => !string.IsNullOrEmpty(BasePrice) && BasePrice != Price;

		public bool HasTrialPeriod { get; set; }
	}
}
