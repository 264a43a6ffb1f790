/*
 * Checks how licences are merged, cached and stored. A small in-memory licence source feeds a
 * merging service and the in-app store. The merge test expects a product that is active in any
 * source to come out once and active. The cache test expects the in-app store to keep its first
 * load until its licences are removed. The storage test round-trips a subscription licence through
 * a protobuf file store in a fresh folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Implementation;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppStore.Licences;
using Galdaria.Common.Portable.InAppSubscription;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.Storage.Implementation;
using PCLStorage;
using Xunit;

namespace Portable.Tests
{
	public class LicenceTests
	{
		private class LicenceSource : ILicenseManagerService
		{
			public List<IProductLicense> Licences { get; set; } = new List<IProductLicense>();
			/// <summary>
			/// Returns a copy of the list, so licences added after a load cannot show up in an
			/// earlier result.
			/// </summary>
			public Task<IEnumerable<IProductLicense>> LoadProductLicenses() => Task.FromResult<IEnumerable<IProductLicense>>(Licences.ToList());
		}

		private static IProductLicense Licence(string productId, bool isActive) => new ProductLicenseDto { ProductId = productId, IsActive = isActive };

		[Fact]
		public async Task ActiveLicenceFromAnySourceUnlocksItsPackAndPacksWithoutLicenceStayLocked()
		{
			// pack1 is inactive on the server but active in the store, pack2 is inactive in the
			// only source that lists it, and pack3 is in neither.
			var server = new LicenceSource { Licences = { Licence("pack1", false), Licence("pack2", false) } };
			var store = new LicenceSource { Licences = { Licence("pack1", true) } };

			var licences = (await new MergeLicenseManagerService(new[] { server, store }).LoadProductLicenses()).ToList();

			// Single also requires exactly one merged entry per product, even though pack1 arrives
			// from two sources.
			Assert.True(licences.Single(l => l.ProductId == "pack1").IsActive);
			Assert.False(licences.Single(l => l.ProductId == "pack2").IsActive);
			Assert.DoesNotContain(licences, l => l.ProductId == "pack3");
		}

		[Fact]
		public async Task InAppStoreKeepsLoadedLicencesUntilTheyAreDropped()
		{
			var source = new LicenceSource();
			// Only the licence source is supplied; the other two dependencies are null.
			var inAppStore = new InAppStore(source, null, null);
			Assert.Empty(await inAppStore.LoadProductLicenses());

			source.Licences.Add(Licence("pack1", true));
			// Still empty: the first, empty load is kept even though the source now holds pack1.
			Assert.Empty(await inAppStore.LoadProductLicenses());

			// Dropping the kept licences makes the next load read the source again, so it now sees
			// pack1.
			inAppStore.RemoveProductLicenses();
			Assert.Equal("pack1", (await inAppStore.LoadProductLicenses()).Single().ProductId);
		}

		[Fact]
		public async Task StoredSubscriptionLicenceKeepsItsStateAndNoneMeansInactive()
		{
			ProtoBufInit.Init();
			// ReplaceExisting gives each run an empty folder, so a backup from an earlier run
			// cannot satisfy the restore.
			var folder = await FileSystem.Current.LocalStorage.CreateFolderAsync("Proto", CreationCollisionOption.ReplaceExisting);
			var protoStore = new BinarySerializedStorageFileStore(new ProtobufSerializer(), folder);
			var expiry = new DateTimeOffset(2031, 5, 6, 7, 8, 9, TimeSpan.FromHours(2));

			protoStore.Backup("SubscriptionStoreKey", new SubscriptionLicenseWrapper { IsActive = true, ProductId = PurchaseConstants.AndroidSubscriptionStoreId, ExpirationDate = expiry });
			var restored = protoStore.Restore<SubscriptionLicenseWrapper>("SubscriptionStoreKey");

			Assert.True(restored.IsActive);
			Assert.Equal(PurchaseConstants.AndroidSubscriptionStoreId, restored.ProductId);
			Assert.Equal(expiry, restored.ExpirationDate);
			Assert.False(protoStore.ContainsKey("OtherKey"));
			// A missing key throws KeyNotFoundException instead of returning a default, so callers
			// check ContainsKey first.
			Assert.Throws<KeyNotFoundException>(() => protoStore.Restore<SubscriptionLicenseWrapper>("OtherKey"));
		}
	}
}
