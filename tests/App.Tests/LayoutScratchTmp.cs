using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Android.Views;
namespace App.Tests
{
	[Collection("phone")]
	public class LayoutScratchTmp
	{
		private readonly PhoneFixture _phone; private readonly ITestOutputHelper _out;
		public LayoutScratchTmp(PhoneFixture phone, ITestOutputHelper o) { _phone = phone; _out = o; }
		void Dump(View v, string ind)
		{
			var loc = new int[2]; v.GetLocationInWindow(loc);
			_out.WriteLine($"{ind}{v.GetType().Name} {Phototastic.Device.DeviceSession.IdName(v)} [{loc[0]},{loc[1]} {v.Width}x{v.Height}] vis={v.Visibility} a={v.Alpha} ty={v.TranslationY}");
			if (v is ViewGroup g) for (int i = 0; i < g.ChildCount && ind.Length < 14; i++) Dump(g.GetChildAt(i), ind + "  ");
		}
		[Fact]
		public void Scratch()
		{
			_phone.StartApp();
			_phone.Device.Run("tap chooseFromPhotos");
			_phone.Device.Run("item select_image_recyclerView 1");
			_phone.Device.Run("item select_image_recyclerView 2");
			_phone.Device.Run("tap done_button");
			_phone.Device.Run("item colageTemplatesRecyclerView 0");
			_phone.Device.Run("tap effects_layout");
			Android.Host.UiThread.Send(() => Dump(_phone.Device.Activity.Window.DecorView, ""));
		}
	}
}
