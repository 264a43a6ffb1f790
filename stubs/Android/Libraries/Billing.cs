// Stand-in for Xamarin.Android.Google.BillingClient (Android.BillingClient.Api) and
// Plugin.InAppBilling. Google Play can't be had here, so billing answers UNPAID: the client connects,
// lists the requested products, owns nothing, and every purchase flow ends as cancelled by the user
// with no purchase. Only a test's explicit BillingClient.GrantForTest call makes a product owned
// (then queries list it and a purchase flow for it ends paid).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;

namespace Android.BillingClient.Api
{
	public enum BillingResponseCode
	{
		ServiceTimeout = -3, FeatureNotSupported = -2, ServiceDisconnected = -1, Ok = 0, UserCanceled = 1, ServiceUnavailable = 2,
		BillingUnavailable = 3, ItemUnavailable = 4, DeveloperError = 5, Error = 6, ItemAlreadyOwned = 7, ItemNotOwned = 8,
	}

	public enum PurchaseState { UnspecifiedState = 0, Purchased = 1, Pending = 2 }

	public class BillingResult : Java.Lang.Object
	{
		public BillingResult(BillingResponseCode code, string message) { ResponseCode = code; DebugMessage = message; }
		public BillingResponseCode ResponseCode { get; }
		public string DebugMessage { get; }
	}

	public interface IPurchasesUpdatedListener : Android.Runtime.IJavaObject
	{
		void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases);
	}

	public interface IBillingClientStateListener : Android.Runtime.IJavaObject
	{
		void OnBillingSetupFinished(BillingResult billingResult);
		void OnBillingServiceDisconnected();
	}

	public class Purchase : Java.Lang.Object
	{
		internal Purchase(string sku) { Skus = new List<string> { sku }; PurchaseToken = "test-token-" + sku; }
		public IList<string> Skus { get; }
		public string PurchaseToken { get; }
		/// <summary>
		/// Every purchase here reads Purchased and never Pending, unlike the real Purchase, whose
		/// state comes from Google Play.
		/// </summary>
		public PurchaseState PurchaseState => PurchaseState.Purchased;
		public bool IsAcknowledged { get; internal set; }
		/// <summary>
		/// The order ID is the purchase token itself, whereas Google Play order IDs differ from
		/// purchase tokens.
		/// </summary>
		public string OrderId => PurchaseToken;
	}

	public class PurchaseHistoryRecord : Java.Lang.Object
	{
		internal PurchaseHistoryRecord(string sku) { Skus = new List<string> { sku }; }
		public IList<string> Skus { get; }
	}

	public class SkuDetails : Java.Lang.Object
	{
		internal SkuDetails(string sku, string type, string price) { Sku = sku; Type = type; Price = price; }
		public string Sku { get; }
		public string Type { get; }
		public string Price { get; }
		/// <summary>
		/// The title repeats the SKU, where the real SkuDetails gives the product title set in the
		/// Play Console.
		/// </summary>
		public string Title => Sku;
	}

	public class QuerySkuDetailsResult : Java.Lang.Object
	{
		internal QuerySkuDetailsResult(BillingResult r, IList<SkuDetails> d) { Result = r; SkuDetails = d; }
		public BillingResult Result { get; }
		public IList<SkuDetails> SkuDetails { get; }
	}

	public class QueryPurchasesResult : Java.Lang.Object
	{
		internal QueryPurchasesResult(BillingResult r, IList<Purchase> p) { Result = r; Purchases = p; }
		public BillingResult Result { get; }
		public IList<Purchase> Purchases { get; }
	}

	public class QueryPurchaseHistoryResult : Java.Lang.Object
	{
		internal QueryPurchaseHistoryResult(BillingResult r, IList<PurchaseHistoryRecord> p) { Result = r; PurchaseHistoryRecords = p; }
		public BillingResult Result { get; }
		public IList<PurchaseHistoryRecord> PurchaseHistoryRecords { get; }
	}

	public class SkuDetailsParams : Java.Lang.Object
	{
		internal List<string> Skus = new List<string>();
		internal string Type;
		public static Builder NewBuilder() => new Builder();
		public class Builder : Java.Lang.Object
		{
			readonly SkuDetailsParams _p = new SkuDetailsParams();
			public Builder SetSkusList(IList<string> skus) { _p.Skus = skus.ToList(); return this; }
			public Builder SetType(string type) { _p.Type = type; return this; }
			public SkuDetailsParams Build() => _p;
		}
	}

	public class QueryPurchasesParams : Java.Lang.Object
	{
		internal string ProductType;
		public static Builder NewBuilder() => new Builder();
		public class Builder : Java.Lang.Object
		{
			readonly QueryPurchasesParams _p = new QueryPurchasesParams();
			public Builder SetProductType(string type) { _p.ProductType = type; return this; }
			public QueryPurchasesParams Build() => _p;
		}
	}

	public class BillingFlowParams : Java.Lang.Object
	{
		internal SkuDetails Sku;
		public static Builder NewBuilder() => new Builder();
		public class Builder : Java.Lang.Object
		{
			readonly BillingFlowParams _p = new BillingFlowParams();
			public Builder SetSkuDetails(SkuDetails details) { _p.Sku = details; return this; }
			public BillingFlowParams Build() => _p;
		}
	}

	public class AcknowledgePurchaseParams : Java.Lang.Object
	{
		internal string Token;
		public static Builder NewBuilder() => new Builder();
		public class Builder : Java.Lang.Object
		{
			readonly AcknowledgePurchaseParams _p = new AcknowledgePurchaseParams();
			public Builder SetPurchaseToken(string token) { _p.Token = token; return this; }
			public AcknowledgePurchaseParams Build() => _p;
		}
	}

	public class BillingClient : Java.Lang.Object
	{
		public static class SkuType
		{
			public const string Inapp = "inapp";
			public const string Subs = "subs";
		}

		/// <summary>The price the store lists for each product (a stand-in price when not set).</summary>
		public static readonly Dictionary<string, string> ProductPrices = new Dictionary<string, string>();
		public const string StandInPrice = "1.99 €";
		static readonly HashSet<string> Owned = new HashSet<string>();
		/// <summary>Every purchase flow launched (sku), for the device and tests to see.</summary>
		public static readonly List<string> LaunchedFlows = new List<string>();

		/// <summary>Test hook only: makes the product owned, as if bought earlier. Nothing else grants.</summary>
		public static void GrantForTest(string sku) { lock (Owned) Owned.Add(sku); }
		public static void RevokeForTest(string sku) { lock (Owned) Owned.Remove(sku); }

		readonly IPurchasesUpdatedListener _listener;
		BillingClient(IPurchasesUpdatedListener listener) { _listener = listener; }

		public bool IsReady { get; private set; }
		static BillingResult Ok() => new BillingResult(BillingResponseCode.Ok, "");

		public static Builder NewBuilder(Context context) => new Builder();

		public class Builder : Java.Lang.Object
		{
			IPurchasesUpdatedListener _listener;
			public Builder EnablePendingPurchases() => this;
			public Builder SetListener(IPurchasesUpdatedListener listener) { _listener = listener; return this; }
			public BillingClient Build() => new BillingClient(_listener);
		}

		public void StartConnection(IBillingClientStateListener listener)
		{
			UiThread.Post(() =>
			{
				IsReady = true;
				listener.OnBillingSetupFinished(Ok());
			});
		}

		public void EndConnection() => IsReady = false;

		public Task<QuerySkuDetailsResult> QuerySkuDetailsAsync(SkuDetailsParams p) =>
			Task.FromResult(new QuerySkuDetailsResult(Ok(), p.Skus.Select(s => new SkuDetails(s, p.Type, ProductPrices.TryGetValue(s, out var price) ? price : StandInPrice)).ToList()));

		public Task<QueryPurchasesResult> QueryPurchasesAsync(QueryPurchasesParams p)
		{
			// The product type in the params is ignored. Every owned product is listed, in-app and
			// subscription alike, whereas the real client lists only purchases of the requested
			// type.
			lock (Owned) return Task.FromResult(new QueryPurchasesResult(Ok(), Owned.Select(s => new Purchase(s)).ToList()));
		}

		public Task<QueryPurchasesResult> QueryPurchasesAsync(string skuType) => QueryPurchasesAsync(new QueryPurchasesParams { ProductType = skuType });

		public Task<QueryPurchaseHistoryResult> QueryPurchaseHistoryAsync(string skuType)
		{
			// The SKU type is ignored here too, so the history is the full owned set.
			lock (Owned) return Task.FromResult(new QueryPurchaseHistoryResult(Ok(), Owned.Select(s => new PurchaseHistoryRecord(s)).ToList()));
		}

		/// <summary>
		/// Nothing is recorded. IsAcknowledged stays false, and later queries build new Purchase
		/// objects with it still false, unlike the real client, which reports acknowledged
		/// purchases as such.
		/// </summary>
		public Task<BillingResult> AcknowledgePurchaseAsync(AcknowledgePurchaseParams p) => Task.FromResult(Ok());

		/// <summary>Opens the store's purchase sheet; the user backs out of it: UserCanceled, no purchase.
		/// Only for a product a test granted (GrantForTest) does the sheet end paid, handing the purchase over.</summary>
		public BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams p)
		{
			var sku = p.Sku?.Sku;
			bool granted;
			lock (Owned) granted = sku != null && Owned.Contains(sku);
			lock (LaunchedFlows) LaunchedFlows.Add(sku);
			Logcat.Write('I', "Billing", "purchase flow for " + sku + (granted ? ": paid (granted by a test)" : ": cancelled (no purchases on this device)"));
			UiThread.Post(() => _listener?.OnPurchasesUpdated(granted ? Ok() : new BillingResult(BillingResponseCode.UserCanceled, "User canceled"),
				granted ? new List<Purchase> { new Purchase(sku) } : null));
			return Ok();
		}
	}
}

namespace Plugin.InAppBilling.Abstractions
{
	public interface IInAppBilling : IDisposable
	{
		Task<bool> ConnectAsync();
		Task DisconnectAsync();
	}
}

namespace Plugin.InAppBilling
{
	using Plugin.InAppBilling.Abstractions;

	/// <summary>The plugin's billing connection: connects, owns nothing.</summary>
	public static class CrossInAppBilling
	{
		static IInAppBilling _current;
		public static bool IsSupported { get; set; } = true;
		public static IInAppBilling Current => _current ?? (_current = new Billing());
		public static void Dispose() { _current?.Dispose(); _current = null; }

		sealed class Billing : IInAppBilling
		{
			public Task<bool> ConnectAsync() => Task.FromResult(true);
			public Task DisconnectAsync() => Task.CompletedTask;
			public void Dispose() { }
		}
	}
}
