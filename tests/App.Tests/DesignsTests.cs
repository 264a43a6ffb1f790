using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Host;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Environment;
using Phototastic.Server;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageCreation;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The content server started in-process and the app pointed at it (PHOTOTASTIC_SERVER_URI) for this class's tests;
	/// the setting is restored after, as the other tests run without a server.
	/// </summary>
	public sealed class ServerFixture : IDisposable
	{
		/// <summary>
		/// Read before the constructor body sets the variable, since initializers run first. It is
		/// null when unset, and restoring null removes the variable again.
		/// </summary>
		private readonly string _previous = Environment.GetEnvironmentVariable(ContentServer.UrlSetting);

		/// <summary>
		/// Port 0 lets the system pick a free port; Server.Url gives the address actually bound.
		/// This initializer runs before the constructor uses Server.
		/// </summary>
		public ContentServer Server { get; } = ContentServer.Start("http://127.0.0.1:0");

		public ServerFixture()
		{
			PointAppAt(Server.Url);
		}

		/// <summary>
		/// Sets the app's setting and makes the app's environment again, as a start of the app with this setting does
		/// (the environment takes its server addresses when it is made).
		/// </summary>
		private static void PointAppAt(string url)
		{
			Environment.SetEnvironmentVariable(ContentServer.UrlSetting, url);
			// The environment is disposed and made again on the UI thread. Current is null when no
			// environment has been made yet.
			UiThread.Send(() =>
			{
				CommonAppEnvironment.Current?.Dispose();
				return AppEnvironment.Create();
			}).Wait();
		}

		public void Dispose()
		{
			// The app is pointed back before the server stops, so the environment left behind does
			// not name a stopped server.
			PointAppAt(_previous);
			Server.Dispose();
		}
	}

	/// <summary>The Home tab's design rows and the designs screen (J6), the coupon code (J28).</summary>
	[Collection("phone")]
	public class DesignsTests : IClassFixture<ServerFixture>
	{
		private const string PremiumBadge = "design_premium_pack_shopping_cart_icon";
		private readonly PhoneFixture _phone;

		private readonly ContentServer _server;

		public DesignsTests(PhoneFixture phone, ServerFixture server)
		{
			_phone = phone;
			_server = server.Server;
		}

		/// <summary>
		/// A design never viewed has no entry and counts as 0.
		/// </summary>
		private int Views(int designId) => _server.ViewCounts.TryGetValue(designId, out var views) ? views : 0;

		/// <summary>Done → Save in the editor, and the dialog after it closed.</summary>
		private void SaveCollage()
		{
			_phone.Device.Run("tap collageCreation_layout_ButtonDone");
			Assert.Contains("saved", _phone.Device.Run("tap saveCollageLayout"));
			_phone.Device.Run("tap debug_button_Close_Dialog");
		}

		/// <summary>The collage the editor on top holds.</summary>
		private CollageState EditorCollage()
		{
			// Checked first, so a wrong screen fails here with a clear message rather than at the
			// cast.
			Assert.IsType<CollageCreationActivity>(_phone.Device.Activity);
			return UiThread.Send(() => ((CollageCreationActivity)_phone.Device.Activity).CollageController.CollageState);
		}

		[Fact]
		public void J6_HomeRowsListTheServersDesignsAndAFreeOneOpensInTheEditor()
		{
			var home = _phone.StartApp();
			// These counts are the content the in-process server offers: three trending designs
			// and two new ones, with two premium badges among them.
			Assert.Contains("TrendingDesignCategoryRecyclerView RecyclerView items=3", home);
			Assert.Contains("NewDesignCategoryRecyclerView RecyclerView items=2", home);
			Assert.Equal(2, Regex.Matches(home, PremiumBadge).Count);

			// New designs #1: design 102, three photos
			_phone.Device.Run("item NewDesignCategoryRecyclerView 1");
			var collage = EditorCollage();
			Assert.Equal("Design 102", collage.Name);
			Assert.Equal(3, collage.TileStates.Count);
			Assert.Single(collage.OverlayStates.OfType<StickerState>());
		}

		[Fact]
		public void J6_SavingACollageMadeFromADesignCountsOneViewOfIt()
		{
			_phone.StartApp();
			// Read before saving, because the other tests in this class share the server and its
			// counts.
			int views = Views(201);
			_phone.Device.Run("item TrendingDesignCategoryRecyclerView 1");
			Assert.Equal("Design 201", EditorCollage().Name);
			SaveCollage();
			Assert.Equal(views + 1, Views(201));

			// a collage of the user's own photos counts no design
			var counted = _server.ViewCounts.Values.Sum();
			_phone.StartApp();
			_phone.Device.Run("tap chooseFromPhotos");
			_phone.Device.Run("item select_image_recyclerView 1");
			_phone.Device.Run("tap done_button");
			SaveCollage();
			Assert.Equal(counted, _server.ViewCounts.Values.Sum());
		}

		[Fact]
		public void J6_FreeDesignFromTheDesignsScreenOpensInTheEditor()
		{
			_phone.StartApp();
			var designs = _phone.Device.Run("tap designShopLayout");
			Assert.Contains("[DesignsActivity]", designs);
			Assert.Contains("asset_text TextView \"Basics\"", designs);
			Assert.Contains("asset_text TextView \"Love\"", designs);

			// Item 0 is the free design 101; item 2 carries the premium badge (see the next test).
			_phone.Device.Run("tap bitmapImageView 0");
			var collage = EditorCollage();
			Assert.Equal("Design 101", collage.Name);
			Assert.Equal(2, collage.TileStates.Count);
			Assert.All(collage.TileStates, tile => Assert.True(tile.Width > 0 && tile.Height > 0));
		}

		[Fact]
		public void J6_PremiumDesignLeadsToThePurchasePage()
		{
			_phone.StartApp();
			var designs = _phone.Device.Run("tap designShopLayout");
			Assert.Contains(PremiumBadge, designs);
			Assert.Contains("[SubscriptionActivity]", _phone.Device.Run("tap bitmapImageView 2"));
		}

		[Fact]
		public void J28_CouponCodeIsRefusedAndAnEmptyOneAsksForACode()
		{
			_phone.StartApp();
			_phone.Device.Run("tap designShopLayout");
			Assert.Contains("Enter coupon code", _phone.Device.Run("tap menu_item_couponCode"));
			_phone.Device.Run("type EditText FREE-FOREVER");
			var refused = _phone.Device.Run("tap Redeem");
			Assert.Contains("Sorry, this coupon code is not valid.", refused);
			Assert.False(AppEnvironment.Current.IsCouponCodeApplied);
			// After Ok the premium badge still shows, so nothing was unlocked.
			Assert.Contains(PremiumBadge, _phone.Device.Run("tap Ok"));

			_phone.Device.Run("tap menu_item_couponCode");
			// Redeem on the still-empty field gives a toast instead of a dialog.
			Assert.Contains("toast: \"Please enter a coupon code\"", _phone.Device.Run("tap Redeem"));
		}
	}
}
