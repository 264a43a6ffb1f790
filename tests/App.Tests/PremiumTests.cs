/*
 * Checks the subscription page and purchase, the store re-check, the rating dialog and push
 * notifications on the shared device. App state is read through AppEnvironment.Current. The
 * billing client has test hooks: GrantForTest and RevokeForTest change what the store reports, and
 * LaunchedFlows records the purchase flows started. A test that grants the subscription revokes it
 * in a finally block and re-checks, so later tests on the same device see the locks again.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.BillingClient.Api;
using Android.Host;
using Galdaria.Common.Portable.InAppStore;
using Phototastic.Common.Environment;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.Start.Store;
using Xunit;

namespace App.Tests
{
	/// <summary>The subscription page and purchase (J26), the re-check at billing connect (J27), the rating dialog (J29), push notifications (J30).</summary>
	[Collection("phone")]
	public class PremiumTests
	{
		const string Sku = PurchaseConstants.AndroidSubscriptionStoreId;
		private readonly PhoneFixture _phone;

		public PremiumTests(PhoneFixture phone)
		{
			_phone = phone;
		}

		/// <summary>
		/// Read from the current environment on each use.
		/// </summary>
		static PurchaseHelper Purchases => AppEnvironment.Current.PurchaseHelper;

		/// <summary>Takes back a test's grant and lets the app re-check with the store, as it does at billing connect: the stored licence goes inactive.</summary>
		static void RevokeGrant()
		{
			// The store drops the purchase first; the re-check then makes the app's stored licence
			// follow it.
			BillingClient.RevokeForTest(Sku);
			Recheck();
		}

		/// <summary>The app's re-check with the store (CheckSubscriptionStatus), as at billing connect.</summary>
		static void Recheck() => Task.Run(() => AppEnvironment.Current.InAppStore.CheckSubscriptionStatus()).Wait();

		[Fact]
		public void J26_SubscribeWithoutPaymentLeavesEverythingLocked()
		{
			_phone.StartApp();
			var page = _phone.Device.Run("tap designsSelectionLayout");
			Assert.Contains("[SubscriptionActivity]", page);
			Assert.Contains("upgrade_name TextView \"Stickers\"", page);
			Assert.Contains(BillingClient.StandInPrice, page);
			Assert.Contains("ButtonSubscribe Button \"Try for free\"", page);

			// Counting the flows before the tap lets the assert look only at flows this tap
			// started, whatever earlier tests left in the list.
			int flows = BillingClient.LaunchedFlows.Count;
			var after = _phone.Device.Run("tap ButtonSubscribe");
			// Single fails unless exactly one new flow was launched, and it must be for this SKU.
			Assert.Equal(Sku, BillingClient.LaunchedFlows.Skip(flows).Single());
			Assert.Contains("[SubscriptionActivity]", after);
			// With no grant the flow ends without a purchase: the page stays open and every lock
			// stays.
			Assert.False(Purchases.IsSubscriptionActive);
			Assert.True(Purchases.ShouldShowLockForCollageWithNumTiles(5));
			Assert.True(Purchases.ShouldShowLockForAssets(9));
		}

		[Fact]
		public void J26_PurchaseGrantedByTheTestStoresTheLicenceOpensTheLocksAndClosesThePage()
		{
			_phone.StartApp();
			// The first subscription item also leads to the subscription page.
			Assert.Contains("[SubscriptionActivity]", _phone.Device.Run("item subscriptionItemRecyclerView 0"));
			BillingClient.GrantForTest(Sku);
			try
			{
				var home = _phone.Device.Run("tap ButtonSubscribe");
				Assert.Contains("[StartActivity]", home);
				Assert.Contains("Premium membership active", home);
				// The licence is stored under this key.
				Assert.True(AppEnvironment.Current.ProtoStore.ContainsKey("SubscriptionStoreKey"));
				Assert.True(Purchases.IsSubscriptionActive);
				Assert.False(Purchases.ShouldShowLockForCollageWithNumTiles(5));
			}
			finally
			{
				// This runs even when an assert fails, so no grant outlives the test.
				RevokeGrant();
			}
			Assert.False(Purchases.IsSubscriptionActive);
			Assert.True(Purchases.ShouldShowLockForCollageWithNumTiles(5));
		}

		[Fact]
		public void J27_BillingConnectLoadsTheOfferAndRestoresNothingUnpaid()
		{
			_phone.StartApp();
			// The offer was loaded at billing connect during start.
			var info = AppEnvironment.Current.BillingHelper.SubscriptionInfo;
			Assert.Equal(BillingClient.StandInPrice, info.Price);
			Assert.True(info.HasTrialPeriod);
			// The key is already present with no purchase, so the key alone does not mean the
			// subscription is active.
			Assert.True(AppEnvironment.Current.ProtoStore.ContainsKey("SubscriptionStoreKey"));
			Assert.False(Purchases.IsSubscriptionActive);

			// a purchase the store knows of (granted by this test) is restored by the same re-check
			BillingClient.GrantForTest(Sku);
			try
			{
				Recheck();
				Assert.True(Purchases.IsSubscriptionActive);
			}
			finally
			{
				RevokeGrant();
			}
			Assert.False(Purchases.IsSubscriptionActive);
		}

		[Fact]
		public void J29_RatingDialogOnlyAfterThreeStartsAndLowRatingRecordsFeedback()
		{
			_phone.StartApp();
			var prompts = (UserPromptService)AppEnvironment.Current.UserPromptService;
			// Starts are counted across all launches on the shared device, so earlier tests may
			// already have reached three. Only below three is the dialog checked to stay hidden,
			// and then the count is raised.
			if (prompts.AppStarts < 3)
			{
				UiThread.Send(() => AppEnvironment.Current.NavigationService.NavigateTo(NavigationPageType.RateAppDialog));
				Assert.DoesNotContain("ratingBar", _phone.Device.Run("screen"));
				while (prompts.AppStarts < 3) prompts.RegisterAppStart();
			}

			UiThread.Send(() => AppEnvironment.Current.NavigationService.NavigateTo(NavigationPageType.RateAppDialog));
			var dialog = _phone.Device.Run("screen");
			Assert.Contains("ratingBar", dialog);
			Assert.Contains("How do you like Phototastic?", dialog);

			_phone.Device.Run("tap ratingBar"); // the middle star: 3
			_phone.Device.Run("type textGiveFeedback More frames please");
			// The log is counted before submitting so that only lines this submit wrote are
			// searched.
			int lines = Logcat.Lines.Count;
			var done = _phone.Device.Run("tap rateAppSubmitTextView");
			Assert.DoesNotContain("ratingBar", done);
			Assert.Contains("Thank you for your feedback!", done);
			// The lines are enumerated while holding the list's own lock.
			lock (Logcat.Lines)
				Assert.Contains(Logcat.Lines.Skip(lines), l => l.Contains("UserFeedback") && l.Contains("More frames please"));
			Assert.DoesNotContain("market://", done);

			// asked once: not again within the week
			UiThread.Send(() => AppEnvironment.Current.NavigationService.NavigateTo(NavigationPageType.RateAppDialog));
			Assert.DoesNotContain("ratingBar", _phone.Device.Run("screen"));
		}

		[Fact]
		public void J30_PushNotificationOpensTheScreenItsDataNames()
		{
			_phone.StartApp();
			// The command's key=value pairs become the notification's title, message and data;
			// page and key name the screen to open and the pack it shows.
			var posted = _phone.Device.Run("push title=Sale message=New designs page=DesignPage key=Love");
			Assert.Contains("notification #0: \"Sale\" \"New designs\"", posted);

			var designs = _phone.Device.Run("tap Sale");
			Assert.Contains("[DesignsActivity]", designs);
			// Tapping the notification removes it.
			Assert.DoesNotContain("notification #0", designs);
			// The key value reaches the opened activity as an intent extra.
			Assert.Equal("Love", _phone.Device.Activity.Intent.GetStringExtra(DesignsActivity.DesignNotificationPackNameKey));

			// A push with no page opens the start screen.
			_phone.Device.Run("push title=Hello message=Welcome back");
			Assert.Contains("[StartActivity]", _phone.Device.Run("tap Hello"));
		}
	}
}
