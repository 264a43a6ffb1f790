/*
 * Shows the selected collage template and its variations in a grid and, when one is tapped, makes
 * it the current collage and navigates to the collage screen. The environment is awaited before
 * the layout is set, since the template is read from shared app state.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views.Animations;
using AndroidX.AppCompat.Widget;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageSelection.Adapters;
using PhototasticAndroid.Environment;
using Phototastic.Common.Environment;

namespace PhototasticAndroid.Screens.CollageVariationSelection
{
    [Activity(Label = "CollageVariationSelectionActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CollageVariationSelectionActivity : PhototasticActivityWithToolbar
    {
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            await InitAppEnvironment();

            SetContentView(Resource.Layout.collage_variation_selection);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetupToolbar(toolbar, Resources.GetLocalizedString(Resource.String.select_a_template));

            var recyclerView = FindViewById<AutofitRecyclerView>(Resource.Id.variation_recycler_view);

            var selectedTemplate = AppEnvironment.Current.AppState.SelectedCollageTemplate.GetSelectedTemplate();
            // The template's own state is placed first, then only rotation-free states are kept:
            // for [base, V1 with a tile at 90, V2] the list becomes [base, V2] when base has no
            // rotated tile.
            var variations = selectedTemplate.Variations.Prepend(selectedTemplate.CollageState);
            var items = variations.ToList().Where(x => x.TileStates.All(t => t.Rotation == 0)).ToList();
            var adapter = new TemplateVariationsAdapter(recyclerView, items, false) { OnItemSelectedAction = async (view, position) =>
            {
                var clickAnim = AnimationUtils.LoadAnimation(this, Resource.Animation.zoomin);

                // position indexes the filtered items list, not the template's full variation
                // list.
                await items[position].SetCurrentCollageState();

                AppEnvironment.Current.NavigationService.NavigateTo(NavigationPageType.Collage);
                view.StartAnimation(clickAnim);
            } };

            recyclerView.SetAdapter(adapter);
        }
    }
}
