// Stand-in for Android.Content.Res.TypedArray and Context.ObtainStyledAttributes (Mono.Android):
// the values of requested attributes of a layout element (framework attributes by their android:
// name, app attributes by their generated Resource.Attribute name).
using System;
using System.Globalization;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Content.Res
{
	public class TypedArray : Java.Lang.Object
	{
		readonly string[] _values;
		internal TypedArray(string[] values) { _values = values; }

		public int Length() => _values.Length;
		public bool HasValue(int index) => index >= 0 && index < _values.Length && _values[index] != null;
		string Raw(int index) => HasValue(index) ? Resources.ResolveValue(_values[index]) : null;

		public int GetDimensionPixelSize(int index, int defValue) => Raw(index) is string v ? (int)Math.Round(Resources.ParseDimension(v, Resources.App.DisplayMetrics)) : defValue;
		public float GetDimension(int index, float defValue) => Raw(index) is string v ? Resources.ParseDimension(v, Resources.App.DisplayMetrics) : defValue;
		public int GetInt(int index, int defValue) => int.TryParse(Raw(index), out var i) ? i : defValue;
		public int GetInteger(int index, int defValue) => GetInt(index, defValue);
		public float GetFloat(int index, float defValue) => float.TryParse(Raw(index), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defValue;
		public bool GetBoolean(int index, bool defValue) => bool.TryParse(Raw(index), out var b) ? b : defValue;
		public string GetString(int index) => Raw(index) is string v ? Resources.UnescapeString(v) : null;
		public Color GetColor(int index, Color defValue) => Raw(index) is string v ? Color.ParseColor(v) : defValue;
		public int GetResourceId(int index, int defValue) { var id = HasValue(index) ? Resources.IdOfReference(_values[index]) : 0; return id == 0 ? defValue : id; }
		/// <summary>
		/// Does nothing here, so a second Recycle is harmless, whereas Android returns the array to
		/// a pool and throws on a second Recycle.
		/// </summary>
		public void Recycle() { }
	}
}

namespace Android.Content
{
	using Android.Content.Res;

	public partial class Context
	{
		/// <summary>Reads the given attributes (framework android.R.attr ids or the app's Resource.Attribute ids) of a layout element.</summary>
		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs)
		{
			var values = new string[attrs.Length];
			for (int i = 0; i < attrs.Length; i++)
			{
				var name = Android.Resource.Attribute.NameOf(attrs[i]);
				string ns = Resources.AndroidNs;
				if (name == null && Resources.NameOf(attrs[i]) is var n && n?.type == "attr") { name = n.Value.name; ns = null; }
				values[i] = name == null || set == null ? null : set.GetAttributeValue(ns, name);
			}
			return new TypedArray(values);
		}

		/// <summary>
		/// Both default-style arguments are ignored, so only values written on the element count;
		/// Android also falls back to that style attribute and style resource.
		/// </summary>
		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => ObtainStyledAttributes(set, attrs);
	}
}
