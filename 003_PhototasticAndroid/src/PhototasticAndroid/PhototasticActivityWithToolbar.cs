using Android.Views;
using AndroidX.AppCompat.Widget;

namespace PhototasticAndroid
{
    /// <summary>An activity with a toolbar as its action bar (title and back arrow), keeping its content view as BindingView.</summary>
    public abstract class PhototasticActivityWithToolbar : PhototasticActivity
    {
        /// <summary>The root of the layout set with SetContentView.</summary>
        public View BindingView { get; private set; }

        public override void SetContentView(int layoutResID)
        {
            BindingView = LayoutInflater.Inflate(layoutResID, null);
            SetContentView(BindingView);
        }

        protected void SetupToolbar(Toolbar toolbar, string title)
        {
            SetSupportActionBar(toolbar);
            SupportActionBar.Title = title;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnSupportNavigateUp()
        {
            OnBackPressed();
            return true;
        }
    }
}
