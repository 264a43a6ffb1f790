/*
 * Lets the user pick a collage layout for several photos passed in through the static FilePaths
 * list. OnCreate caps the photo count and waits for the app environment. For suitable counts it
 * builds four stitch previews from the photos' aspect ratios, then fills a four-column grid with
 * templates whose tile count matches the photos, or the nearest available count. Choosing a stitch
 * or an unlocked template goes through SetCollageAndNavigate. That method records the template,
 * sets the current collage state, copies every file into the shared ImageStore and opens collage
 * creation. A locked template opens the purchase page instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Widget;
using Phototastic.Common;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageStore;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;
using PhototasticAndroid.Controls;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageSelection;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Imaging;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using AndroidX.AppCompat.Widget;
using PhototasticAndroid.Screens.CollageCreation;
using PhototasticAndroid.Screens.CollageSelection.ViewHolders;
using Size2 = Galdaria.Common.Portable.Geometry.Size2;

namespace PhototasticAndroid.Screens.Start
{
    /// <summary>
    /// NoHistory keeps this screen out of the back stack once the user leaves it.
    /// </summary>
    [Activity(Label = "SelectTemplateForPhotosActivity", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class SelectTemplateForPhotosActivity : PhototasticActivityWithToolbar, ILoggable
    {
        static IPhototasticNavigationService NavigationService => Environment.NavigationService;
        static AppState AppState => Environment.AppState;

        /// <summary>
        /// Must be set before the activity starts; OnCreate, the stitch builder and the navigation
        /// step all read it, and being static it outlives the activity instance.
        /// </summary>
        public static IList<string> FilePaths { get; set; }

        private const int MaxNumberOfStitchPhotos = 8;

        private LinearLayout _stitchControlLayout;
        private LinearLayout _fixedHorizontalLayout;
        private LinearLayout _variableHorizontalLayout;
        private LinearLayout _fixedVerticalLayout;
        private LinearLayout _variableVerticalLayout;

        private static ImageStore ImageStore => Environment.ImageStore;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            // Only this count, used for the fixed stitches and for template matching, is capped at
            // the supported maximum; the stitch aspect ratios and the file copying still use every
            // path in FilePaths.
            var numPhotos = FilePaths.Count;
            if(numPhotos > GlobalConstants.MaxNumberOfSupportedImages)
                numPhotos = GlobalConstants.MaxNumberOfSupportedImages; 
                
            SetContentView(Resource.Layout.SelectTemplateForPhotosLayout);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetupToolbar(toolbar, Resources.GetLocalizedString(Resource.String.choosetemplate_title));
            
            //wait to ensure that environment has been initialized and that the current grid list is filled after upgrading IAP
            await InitAppEnvironment();

            var recyclerView = FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.colageTemplatesRecyclerView);

            // Templates are laid out four per row, with a decoration built from a spacing value of
            // 20.
            AndroidX.RecyclerView.Widget.RecyclerView.LayoutManager layoutManager = new AndroidX.RecyclerView.Widget.GridLayoutManager(this, 4);
            recyclerView.SetLayoutManager(layoutManager);

            recyclerView.AddItemDecoration(new TemplateItemDecoration(20));

            _stitchControlLayout = FindViewById<LinearLayout>(Resource.Id.stitchControlLayout);

            var selectTemplateHeadingTextView = FindViewById<TextView>(Resource.Id.selectTemplateTextView);

            // Stitch options appear only for counts of at most eight other than one: 5 photos
            // shows them, while 9 or 1 hides the section and its heading.
            if (numPhotos <= MaxNumberOfStitchPhotos && numPhotos != 1)
            {
                _stitchControlLayout.Visibility = Android.Views.ViewStates.Visible;
                selectTemplateHeadingTextView.Visibility = Android.Views.ViewStates.Visible;
                
                await AddStitchTemplates(numPhotos);
            }
            else
            {
                _stitchControlLayout.Visibility = Android.Views.ViewStates.Gone;
                selectTemplateHeadingTextView.Visibility = Android.Views.ViewStates.Gone;
            }

            // The first grid template is left out of the choices. If no remaining template has
            // exactly numPhotos tiles, the count is replaced by the closest tile count, so a
            // non-empty template list always yields some matching templates.
            var all = AppEnvironment.Current.GridTemplates.Skip(1).ToList();
            var isTemplateNotExists = all.Where(x => x.NumTiles == numPhotos).Count() == 0;
            if (isTemplateNotExists)
            {
                numPhotos = FindClosestPhotoTemplatesNumber(numPhotos, all);
            } 

            var templates = all.Where(x => x.NumTiles == numPhotos);

            var adapter = new CollageSelectionAdapter(recyclerView, templates.Select(x => x.CollageState).ToList(), true)
            {
                OnItemSelectedAction = async (view, template) =>
                {
                   // The position comes from the clicked view; the template is then matched by
                   // name among the filtered templates.
                   int pos = recyclerView.GetChildAdapterPosition(view);

                    var clickAnim = Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.anim);
                    var selectedTemplate = templates.First(x => x.Name == template.Name);

                    var isPremium = AppEnvironment.Current.PurchaseHelper.ShouldShowLockForCollageWithNumTiles(selectedTemplate.NumTiles);
                    // The item at position 0 is never treated as locked, whatever the purchase
                    // helper says; other locked items open the purchase page.
                    isPremium = pos != 0 && isPremium;

                    if (isPremium)
                    {
                        PurchaseProductPageArguments args = new PurchaseProductPageArguments(PurchaseProductOriginPage.CreateCollage);
                        NavigationService.NavigateTo(NavigationPageType.PurchaseProductPage, args);
                    }
                    else
                    {
                        await SetCollageAndNavigate(selectedTemplate);
                        // The click animation runs only for unlocked choices, after the collage
                        // has been set and navigation requested.
                        view.StartAnimation(clickAnim);
                    }
                }
            };

            recyclerView.SetAdapter(adapter);
        }

        /// <summary>
        /// Picks the tile count nearest to numPhotos with Aggregate, keeping the earlier value only
        /// when it is strictly closer, so ties go to the later one. Example: numPhotos 7 over
        /// counts 6 then 8 compares distance 1 with 1, so 8 is returned.
        /// </summary>
        private int FindClosestPhotoTemplatesNumber(int numPhotos, List<CollageTemplate> all)
        {
            var nums = all.Select(x => x.NumTiles).ToList();
            Func<int, int, int> reducer = (x, y) => { return Math.Abs(x - numPhotos) < Math.Abs(y - numPhotos) ? x : y; };
            var closestPhotoNumber = nums.Aggregate(reducer);
            return closestPhotoNumber;
        }

        /// <summary>
        /// Builds four stitch layouts. The fixed ones come from the tile count and a 40 by 40 size.
        /// The variable ones come from each photo's width-to-height ratio with a short side of 40.
        /// Sizes are read for every path, one awaited lookup at a time.
        /// </summary>
        private async Task AddStitchTemplates(int numberOfTiles)
        {
            var shortSide = 40;
            var longSide = 40;

            var aspects = new List<float>();
            var imageSizeCache = new ImageSizeCache();

            foreach (var filePath in FilePaths)
            {
                var size = await imageSizeCache.GetSize(filePath);
                // Example: a 4000 by 3000 image gives an aspect of about 1.33.
                aspects.Add(size.Width / (float)size.Height);
            }

            var stitchFixedHorizontal = TemplateStitcher.GetFixedSizeStitch(numberOfTiles, new Size2(shortSide, longSide), TemplateStitcher.Orientation.Horizontal);
            var stitchVariableHorizontal = TemplateStitcher.GetVariableSizeStitch(aspects, shortSide, TemplateStitcher.Orientation.Horizontal);

            var stitchFixedVertical = TemplateStitcher.GetFixedSizeStitch(numberOfTiles, new Size2(longSide, shortSide), TemplateStitcher.Orientation.Vertical);
            var stitchVariableVertical = TemplateStitcher.GetVariableSizeStitch(aspects, shortSide, TemplateStitcher.Orientation.Vertical);

            _fixedHorizontalLayout = FindViewById<LinearLayout>(Resource.Id.fixedHorizontalLayout);
            _variableHorizontalLayout = FindViewById<LinearLayout>(Resource.Id.variableHorizontalLayout);

            _fixedVerticalLayout = FindViewById<LinearLayout>(Resource.Id.fixedVerticalLayout);
            _variableVerticalLayout = FindViewById<LinearLayout>(Resource.Id.variableVerticalLayout);

            // GetControl returns null when the conversion throws; it is called once for this check
            // and again for the view that is added. A preview whose conversion fails leaves its
            // layout empty and without a click handler.
            if (GetControl(stitchFixedHorizontal) != null)
            {
                _fixedHorizontalLayout.AddView(GetControl(stitchFixedHorizontal));
                _fixedHorizontalLayout.Click += async (s, e) => await SetCollageFromDescriptionAndNavigate(stitchFixedHorizontal);
            }

            if (GetControl(stitchVariableHorizontal) != null)
            {
                _variableHorizontalLayout.AddView(GetControl(stitchVariableHorizontal));
                _variableHorizontalLayout.Click += async (s, e) => await SetCollageFromDescriptionAndNavigate(stitchVariableHorizontal);
            }

            if (GetControl(stitchFixedVertical) != null)
            {
                _fixedVerticalLayout.AddView(GetControl(stitchFixedVertical));
                _fixedVerticalLayout.Click += async (s, e) => await SetCollageFromDescriptionAndNavigate(stitchFixedVertical);
            }

            if (GetControl(stitchVariableVertical) != null)
            {
                _variableVerticalLayout.AddView(GetControl(stitchVariableVertical));
                _variableVerticalLayout.Click += async (s, e) => await SetCollageFromDescriptionAndNavigate(stitchVariableVertical);
            }
        }

        /// <summary>
        /// Converts a collage state to a bordered view sized to the state's own width and height
        /// and centres its content; any exception is logged and turned into null.
        /// </summary>
        private static global::Android.Views.View GetControl(CollageState stitch)
        {
            try
            {
                var controls = CollageDescriptionToViewConverter.ConvertWithBorder(stitch, new Size2F(stitch.Width, stitch.Height));

                controls.Tag = controls;
                controls.SetGravity(Android.Views.GravityFlags.Center);

                return controls;
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e, nameof(GetControl));
                return null;
            }
        }

        /// <summary>
        /// Wraps a single stitch in a template whose only variation is the stitch itself, so
        /// stitches follow the same path as grid templates.
        /// </summary>
        private static async Task SetCollageFromDescriptionAndNavigate(CollageState collage)
        {
            var template = new CollageTemplate
            {
                Variations = new List<CollageState> { collage},
                CollageState = collage
            };

            await SetCollageAndNavigate(template);
        }


        /// <summary>
        /// The template is recorded and the converted state set before the images are copied into
        /// the ImageStore one after another. Navigation happens only after every copy has
        /// completed.
        /// </summary>
        private static async Task SetCollageAndNavigate(CollageTemplate template)
        {
            AppState.SelectedCollageTemplate.SetSelectedTemplate(template);

            var state = Phototastic.Common.CollageModel.CollageDescriptionToCollageStateConverter.Convert(template.CollageState);
            await SetCollageTemplateHelper.SetCurrentCollageState(state);

            foreach (var filePath in FilePaths)
            {
               await ImageAquiringResultHandler.CopyFileAndAdd(filePath, ImageStore);
            }

            NavigationService.NavigateTo(NavigationPageType.CollageCreationPage, null);
        }
    }
}
