/*
 * Checks the first start from the launcher: the splash screen and its permission request, then the
 * home tab, and that a denial does not stop the app. Both tests revoke permissions first, so the
 * request appears even when earlier tests on the shared device granted them.
 */
using Xunit;

namespace App.Tests
{
	[Collection("phone")]
	public class StartTests
	{
		private readonly PhoneFixture _phone;

		public StartTests(PhoneFixture phone)
		{
			_phone = phone;
		}

		[Fact]
		public void J1_StartsThroughSplashAndPermissionToTheHomeTab()
		{
			_phone.RevokePermissions();
			_phone.Device.Launch();
			var splash = _phone.Device.Run("screen");
			Assert.Contains("[SplashActivity]", splash);
			Assert.Contains("permission", splash);

			var start = _phone.Device.Run("grant");
			Assert.Contains("[StartActivity]", start);
			foreach (var entry in new[] { "designSelecetionLayout", "designShopLayout", "freeModeLayout", "chooseFromPhotos", "homeButtonLayout", "yourCreationLayout" })
				Assert.Contains(entry, start);

			var creations = _phone.Device.Run("tap yourCreationLayout");
			Assert.DoesNotContain("designShopLayout", creations);
			// The placeholder shows if no collage was saved on this device and the list shows if
			// one was, which depends on earlier tests.
			Assert.Matches("nothingHereYetContainer|recyclerView", creations);
		}

		[Fact]
		public void J1_DeniedPermissionLeavesTheAppStanding()
		{
			_phone.RevokePermissions();
			_phone.Device.Launch();
			Assert.Contains("[StartActivity]", _phone.Device.Run("deny"));
		}
	}
}
