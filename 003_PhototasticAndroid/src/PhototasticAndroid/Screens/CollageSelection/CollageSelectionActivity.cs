/*
 * Portrait screen listing collage templates grouped by tile count. OnCreate awaits the app
 * environment, then builds the view model and loads its groups before inflating the layout. The
 * outer adapter is given the view model's AllGroups and SelectedTemplate as its tap callback. A
 * purchase helper subscription refreshes every row once a subscription is active, so lock badges
 * are drawn again.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Extensions;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;
using Phototastic.Common.Extensions;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Controls.CanvasDrawers;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageSelection.Adapters;
using PhototasticAndroid.Screens.CollageSelection.ViewHolders;
using PhototasticAndroid.Screens.CollageSelection.ViewModels;
using System;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Extensions;

namespace PhototasticAndroid.Screens.CollageSelection
{
    [Activity(Label = "CollageSelectionActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CollageSelectionActivity : PhototasticActivityWithToolbar
    {
        private CollageSelectionViewModel _vm;
        private CollageTemplateSelectionAdapter _adapter;

        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // LoadCategories reads CommonAppEnvironment.Current, so the view model is created only
            // after this await.
            await InitAppEnvironment();
            _vm = new CollageSelectionViewModel();
            _vm.LoadCategories();
            SetContentView(Resource.Layout.activity_collage_selection);
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetupToolbar(toolbar, Resources.GetLocalizedString(Resource.String.collage_selection_header));

            // NotifyDataSetChanged rebinds each row, and each rebind builds a new inner adapter
            // that recomputes the lock flags.
            AppEnvironment.Current.PurchaseHelper.PropertyChanged += delegate
            {
                if (AppEnvironment.Current.PurchaseHelper.IsSubscriptionActive)
                {
                    _adapter.NotifyDataSetChanged();
                }
            };

            var recyclerView = FindViewById<RecyclerView>(Resource.Id.collageTemplateRecyclerView);
            recyclerView.SetDefaultRecyclerViewStyle(true);
            _adapter = new CollageTemplateSelectionAdapter(_vm.AllGroups, SelectedTemplate);
            recyclerView.SetAdapter(_adapter);
        }

        /// <summary>
        /// The static call uses no state from this activity.
        /// </summary>
        private void SelectedTemplate(CollageItemViewModel viewModel)
        {
            CollageSelectionViewModel.CollageTemplateSelected(viewModel);
        }
    }
}
