/*
 * Checks when the purchase helper shows locks on collage templates and assets, driving it through
 * the shared test environment. The constructor installs a licence manager that loads nothing and a
 * fake subscription whose IsActive flag the tests flip. Each test then replaces the in-app store's
 * ProductLicenses and asserts the lock answers. Locks are expected past the free limits unless an
 * active lifetime licence or an active subscription is present.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppStore.Licences;
using Galdaria.Common.Portable.InAppSubscription;
using Galdaria.Common.Portable.Subscription.Interfaces;
using Phototastic.Common.Environment;
using Xunit;

namespace Common.Tests
{
	public class PurchaseHelperTests
	{
		/// <summary>
		/// Loads an empty list every time; the tests set licences directly on the in-app store
		/// instead.
		/// </summary>
		private class Licences : ILicenseManagerService
		{
			public Task<IEnumerable<IProductLicense>> LoadProductLicenses() => Task.FromResult(Enumerable.Empty<IProductLicense>());
		}

		/// <summary>
		/// Both the synchronous and asynchronous active checks read the settable IsActive flag;
		/// purchase does nothing and both info lookups return null.
		/// </summary>
		private class Subscription : IInAppStoreSubscriptionService
		{
			public bool IsActive { get; set; }
			public string SubscriptionStoreKey => "SubscriptionStoreKey";
			public Task Purchase(string productId) => Task.CompletedTask;
			public bool IsSubscriptionActive() => IsActive;
			public Task<bool> CheckSubscriptionStatus() => Task.FromResult(IsActive);
			public Task<ISubscriptionInfo> GetSubscriptionInfo() => Task.FromResult<ISubscriptionInfo>(null);
			public Task<ISubscriptionInfo> GetLifetimePurchasePrice() => Task.FromResult<ISubscriptionInfo>(null);
		}

		private readonly Subscription _subscription = new Subscription();
		private readonly PurchaseHelper _purchaseHelper;

		public PurchaseHelperTests()
		{
			// xUnit builds a new test class instance per test, so each test reinstalls the store
			// with a fresh, inactive subscription on the shared environment.
			TestEnvironment.Instance.SetStore(new Licences(), _subscription);
			_purchaseHelper = TestEnvironment.Instance.PurchaseHelper;
		}

		private void AssertNoLocks()
		{
			// 9 tiles and asset index 20 lie past the limits checked in the first test (4 tiles,
			// index 8), so false here shows the unlock reaches beyond them.
			Assert.False(_purchaseHelper.ShouldShowLockForCollageWithNumTiles(9));
			Assert.False(_purchaseHelper.ShouldShowLockForAssets(20));
		}

		[Fact]
		public void WithoutLicenceTemplatesAbove4TilesAndAssetsPastIndex8AreLocked()
		{
			// Reset explicitly because ProductLicenses lives on the shared environment, where an
			// earlier test may have left an active lifetime licence.
			TestEnvironment.Instance.InAppStore.ProductLicenses = new IProductLicense[0];

			// Boundaries: 4 tiles and index 8 are the last free values, 5 and 9 the first locked
			// ones.
			Assert.False(_purchaseHelper.ShouldShowLockForCollageWithNumTiles(4));
			Assert.True(_purchaseHelper.ShouldShowLockForCollageWithNumTiles(5));
			Assert.False(_purchaseHelper.ShouldShowLockForAssets(8));
			Assert.True(_purchaseHelper.ShouldShowLockForAssets(9));
		}

		[Fact]
		public void AnInactiveOrForeignLicenceUnlocksNothing()
		{
			// A lifetime licence that is inactive and an active licence for an unrelated product
			// id; neither may lift the locks.
			TestEnvironment.Instance.InAppStore.ProductLicenses = new IProductLicense[]
			{
				new ProductLicenseDto { ProductId = PurchaseConstants.LifetimeSubscriptionStoreId, IsActive = false },
				new ProductLicenseDto { ProductId = "000042", IsActive = true }
			};

			Assert.True(_purchaseHelper.ShouldShowLockForCollageWithNumTiles(5));
			Assert.True(_purchaseHelper.ShouldShowLockForAssets(9));
		}

		[Fact]
		public void AnActiveLifetimeLicenceUnlocksEverything()
		{
			TestEnvironment.Instance.InAppStore.ProductLicenses = new IProductLicense[]
			{
				new ProductLicenseDto { ProductId = PurchaseConstants.LifetimeSubscriptionStoreId, IsActive = true }
			};

			AssertNoLocks();
		}

		[Fact]
		public void AnActiveSubscriptionUnlocksEverything()
		{
			TestEnvironment.Instance.InAppStore.ProductLicenses = new IProductLicense[0];
			// No licences and an active subscription, so the subscription is the only thing that
			// can unlock.
			_subscription.IsActive = true;

			AssertNoLocks();
		}
	}
}
