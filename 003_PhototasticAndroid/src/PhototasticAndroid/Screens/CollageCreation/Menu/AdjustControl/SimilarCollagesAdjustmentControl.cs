/*
 * Offers layouts similar to the selected template. Each template group becomes one asset container
 * tab. Opening a tab builds a list of that group's layouts. Picking an unlocked layout turns its
 * description into a collage state at maximum control size, applies it to the collage and records
 * an undo checkpoint. Picking a locked one opens the purchase page and closes the open menu. The
 * base class is given the current number of tiles.
 */
using Android.Views;
using Phototastic.Common;
using Phototastic.Common.Android.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl.Base;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.SimilarCollages;
using PhototasticAndroid.Controls.CanvasDrawers;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.CollageModel;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.ProductAssets;
using Galdaria.Common.Portable.Geometry;
using Phototastic.Common.Environment;
using Android.App;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl
{
    public class SimilarCollagesAdjustmentControl : AssetContainerControlBase
    {
        #region ### Privates ###
        private SimilarTemplatesInitializer _similarTemplatesInitializer;
        private readonly ICollageThumbnailDrawerPaintProvider _collagePaintProvider;
        #endregion

        #region ### Construction ###

        public SimilarCollagesAdjustmentControl(CollageController collageController, IAndroidCollageCreationPage collageCreationPage) 
            : base(collageController, collageController.CollageShape.State.TileStates.Count, true)
        {
            // If the selected template is not a CollageTemplate, the `as` cast passes null to the
            // initializer.
            _similarTemplatesInitializer = new SimilarTemplatesInitializer(AppEnvironment.AppState.SelectedCollageTemplate.GetSelectedTemplate() as CollageTemplate);
            _collagePaintProvider = new TileCollageThumbnailDrawerPaintProvider();
        }

        #endregion

        #region ### Overriden methods ###

        protected override View GetSelectedContainerView(int position)
        {
            var recyclerView = new RecyclerView(global::Android.App.Application.Context);
            recyclerView.SetAssetRecyclerView();

            var groupCount = _similarTemplatesInitializer.CollageGroups.Count;
            // A position beyond the known groups gives the adapter a null list rather than
            // throwing an index error.
            var adapter = new ChooseTemplateViewAdapter(recyclerView, position < groupCount ?
                _similarTemplatesInitializer.CollageGroups[position].Item2 : null, _collagePaintProvider, OnSelectedLayoutChanged);
            recyclerView.SetAdapter(adapter);
            return recyclerView;
        }

        private async void OnSelectedLayoutChanged(CollageState collage, bool isLocked)
        {
            // A null selection does nothing, so neither a navigation nor a checkpoint happens.
            if (collage == null)
                return;

            if (isLocked)
            {
                var args = new PurchaseProductPageArguments(PurchaseProductOriginPage.SimilarCollagesList);
                AppEnvironment.NavigationService.NavigateTo(NavigationPageType.PurchaseAssets, args);
                CollageController.Menu.CloseAnyOpenMenu();
            }
            else
            {
                // Both sides use the same maximum control size, so the converted layout is scaled
                // into a square box.
                var size = new Galdaria.Common.Portable.Geometry.Size2F((float)SizeConstants.MaxCollageControlSize, (float)SizeConstants.MaxCollageControlSize);
                var state = CollageDescriptionToCollageStateConverter.Convert(collage, size);
                await CollageController.CollageShape.ApplyNewState(state, 400, false);
                // Added only after the awaited state change has finished, so the checkpoint holds
                // the new layout.
                AppState.UndoRedoChain.AddCheckPoint();
            }
        }

        public override void ReplaceAssetContainers()
        {
            // Rebuilds the initializer from the selected template if it is missing before the tabs
            // are listed.
            if (_similarTemplatesInitializer == null)
                _similarTemplatesInitializer = new SimilarTemplatesInitializer(AppEnvironment.AppState.SelectedCollageTemplate.GetSelectedTemplate() as CollageTemplate);

            var source = new System.Collections.ObjectModel.ObservableCollection<Phototastic.Common.ProductAssets.IAssetContainer>();
            foreach (var group in _similarTemplatesInitializer.CollageGroups)
            {
                // One container per group, named from the group's first item and in CollageGroups
                // order, so a tab position matches the group index used when the tab's view is
                // built.
                source.Add(new AssetContainerViewModel(new Galdaria.Common.Portable.InAppStore.Assets.AssetContainer { Name = group.Item1 }));
            }
            ReplaceAssetContainers(source);
        }

        #endregion
    }
}
