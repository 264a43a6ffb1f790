/*
 * Constants for in-app purchases: client id, API version, content and product-description server
 * addresses, pack ids and names, product languages and per-platform version numbers. The Android
 * subscription id is forwarded from the shared library's PurchaseConstants.
 */
namespace Phototastic.Common.Constants
{
	public static class InAppPurchaseConstants
	{
		public const string ClientId = "YOUR_CLIENT_ID";

		public const string ApiVersion = "1";

		public const string ContentBasePath = "https://assets.example";

		public const string ProductsDescriptionServerAddress = "https://assets.example/universal-assets";

		public static string PremiumPackId => "000001";

		public static string BasicPackId => "000000";

		public static string AndroidSubscriptionStoreId => Galdaria.Common.Portable.InAppStore.PurchaseConstants.AndroidSubscriptionStoreId;

		public static string PremiumPackName => "Premium";

		public static string PremiumFullPackName => "Premium Pack";

		/// <summary>
		/// A static field set once when the type is initialized, unlike the expression-bodied
		/// members, which return their literal on each access.
		/// </summary>
		public static string[] ProductLanguages = new[] { "de", "en" };

		public static class Android
		{
			public const int Version = 1;

		}

		public static class WindowsUniversal
		{
			public const int Version = 40;
		}
	}
}
