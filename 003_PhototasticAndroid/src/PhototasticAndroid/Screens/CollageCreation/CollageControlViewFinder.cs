using Android.Views;
using Android.Widget;

namespace PhototasticAndroid.Screens.CollageCreation
{
	/// <summary>
	/// Looks up the editor's views by id in a view: <c>CollageControlViewFinder.In(view).Button(id)</c>.
	/// A view that is missing or of another type is an error of the layout, reported with its id.
	/// </summary>
	public class CollageControlViewFinder
	{
		private readonly View _root;

		private CollageControlViewFinder(View root)
		{
			_root = root;
		}

		public static CollageControlViewFinder In(View root)
		{
			return new CollageControlViewFinder(root);
		}

		public ViewGroup ViewGroup(int id) => Find<ViewGroup>(id);

		public T ViewGroup<T>(int id) where T : ViewGroup => Find<T>(id);

		public ImageButton ImageButton(int id) => Find<ImageButton>(id);

		public Button Button(int id) => Find<Button>(id);

		public LinearLayout LinearLayout(int id) => Find<LinearLayout>(id);

		public FrameLayout FrameLayout(int id) => Find<FrameLayout>(id);

		private T Find<T>(int id) where T : View
		{
			var view = _root.FindViewById(id);
			return view as T ?? throw new System.InvalidOperationException(
				$"The layout has no {typeof(T).Name} with id 0x{id:x8} (found: {view?.GetType().Name ?? "nothing"})");
		}
	}
}
