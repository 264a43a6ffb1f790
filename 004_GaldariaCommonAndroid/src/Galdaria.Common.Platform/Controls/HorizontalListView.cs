/*
 * A horizontally scrolling strip of adapter-supplied views with single selection. Items live in an
 * inner LinearLayout nested inside LinearLayoutMain. SetAdapter fills the strip, tagging each view
 * with its index and wiring its click to set SelectedItemPosition. Setting the position asks the
 * adapter to render the old and new views again with their selected flag, then raises
 * SelectionChanged with the new view and index.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Platform.Extensions;

namespace Galdaria.Common.Platform.Controls
{
	[Preserve(AllMembers = true)]
	public class HorizontalListView1 : HorizontalScrollView
	{
		private IHorizontalListViewAdapter _adapter;
	    private LinearLayout _linearLayout;
		protected LinearLayout LinearLayoutMain;
		/// <summary>
		/// Builds a new list from the inner layout on every read.
		/// </summary>
		public List<View> Children => _linearLayout.GetChildren();
		#region Selected Item

		public View SelectedView
		{
			get
			{
				if (_selectedItemPosition < 0)
					return null;
				return Children[_selectedItemPosition];
			}
		}
		/// <summary>
		/// -1 means nothing is selected, and SelectedView returns null in that state.
		/// </summary>
		private int _selectedItemPosition = -1;
		public int SelectedItemPosition
		{
			get { return _selectedItemPosition; }
			set
			{
				var oldPosition = _selectedItemPosition;
				_selectedItemPosition = value;
				if (oldPosition >= 0)
				{
					var oldView = Children[oldPosition];
					// The field is already updated, so the old view compares unequal to
					// SelectedView (unless the same position is chosen again) and the adapter
					// redraws it as unselected.
					_adapter.GetTextView(oldView == SelectedView, oldPosition, oldView);
				}
				var view = Children[_selectedItemPosition];
				_adapter.GetTextView(view == SelectedView, _selectedItemPosition, view);

				SelectionChanged?.Invoke(view, _selectedItemPosition);
			}
		}

		public delegate void SelectionChangedDelegate(object sender, int selectedItemPos);
		public event SelectionChangedDelegate SelectionChanged;

		#endregion

		#region trivial constructor

		public HorizontalListView1(System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
	   : base(handle, transfer)
		{
			InitView();
		}
		public HorizontalListView1(Context context) : this(context, null) { }
		public HorizontalListView1(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public HorizontalListView1(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			InitView();
		}

		#endregion

		private void InitView()
		{
			LinearLayoutMain = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
			LinearLayoutMain.SetViewGroup_MatchParent_WrapContent_Size();
			this.AddView(LinearLayoutMain);

            _linearLayout = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            _linearLayout.SetViewGroup_MatchParent_WrapContent_Size();
			LinearLayoutMain.AddView(_linearLayout);

			LinearLayoutMain.RequestLayout();
		}

		public void SetAdapter(IHorizontalListViewAdapter a)
		{
			_adapter = a;
			InitList();
		}

		void V_Click(object sender, System.EventArgs e)
		{
			var v = (sender as View);
			// Tag holds the index assigned in InitList and unboxes as int.
			var pos = (int)v.Tag;
			SelectedItemPosition = pos;
		}
		
		private void InitList()
		{
			for (var i = 0; i < _adapter.Count; i++)
			{
				var v = _adapter.GetTextView(false, i, null);
				// The adapter may return a view already in the strip, so it is added only once but
				// still gets its tag and click handler set.
				if (!_linearLayout.GetChildren().Contains(v))
				{
					_linearLayout.AddView(v);
				}
				v.Tag = i;
				v.Click += V_Click;
			}
			RequestLayout();
		}
	}
}
