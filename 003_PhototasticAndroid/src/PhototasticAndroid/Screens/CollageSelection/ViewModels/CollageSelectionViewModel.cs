/*
 * View models for collage selection. LoadCategories groups the environment's grid templates by
 * tile count into CollageGroupViewModels titled with localized text, each template wrapped in a
 * CollageItemViewModel. IsLocked is computed on every read from the purchase helper and is raised
 * as changed on any purchase helper property change. CollageTemplateSelected sends zero-tile
 * templates to the free-form page and every other template through the lock check and navigation
 * helper.
 */
using Android.App;
using Android.Content.Res;
using Android.Provider;
using GalaSoft.MvvmLight;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Phototastic.Common.CollageModel.CollageState.Collage;

namespace PhototasticAndroid.Screens.CollageSelection.ViewModels
{
    public class CollageGroupViewModel : ViewModelBase 
    {
        public ObservableCollection<CollageItemViewModel> Items { get; } = new ObservableCollection<CollageItemViewModel>();

        public CollageGroupViewModel(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        /// <summary>
        /// An empty group throws ArgumentOutOfRangeException; groups from LoadCategories always
        /// hold at least one item, since GroupBy yields no empty groups.
        /// </summary>
        public int NumberOfTilesInMosaicGroup => Items[0].Collage.NumTiles;
    }

    public class CollageItemViewModel : ObservableObject
    {
        public CollageTemplate Collage { get; }

        public bool IsLocked => AppEnvironment.Current.PurchaseHelper.ShouldShowLockForCollageWithNumTiles(Collage.NumTiles);
        
        public CollageItemViewModel(CollageTemplate collage)
        {
            Collage = collage;
            // Any purchase helper property change raises IsLocked, whichever property changed.
            AppEnvironment.Current.PurchaseHelper.PropertyChanged += (sender, args) => RaisePropertyChanged(() => IsLocked);
        }
    }

    public class CollageSelectionViewModel 
    {
        public Resources Resources => Application.Context.Resources;

        public string HeaderText => Resources.GetLocalizedString(Resource.String.collage_selection_header);

        public void LoadCategories()
        {
            // Groups follow the first appearance of each tile count: templates with 2, 3 and 2
            // tiles give groups 2 then 3.
            var groupedByNumPhotos = CommonAppEnvironment.Current.GridTemplates.GroupBy(t => t.NumTiles);
            foreach (var groupByTemplatesCollection in groupedByNumPhotos)
            {
                var viewModel = new CollageGroupViewModel(GetNumberOfPhotosText(groupByTemplatesCollection.Key));
                foreach (var template in groupByTemplatesCollection)
                {
                    var collageVm = new CollageItemViewModel(template);
                    viewModel.Items.Add(collageVm);
                }
                // Appends without clearing, so a second call would add every group again.
                AllGroups.Add(viewModel);
            }
        }

        /// <summary>
        /// 0 gives the free-form text, 1 gives "1 " plus the singular word, and 4 gives "4 " plus
        /// the plural.
        /// </summary>
        private string GetNumberOfPhotosText(int numPhotos)
        {
            switch (numPhotos)
            {
                case 0:
                    return Resources.GetLocalizedString(Resource.String.collage_or_free_form);
                case 1:
                    return "1 " + Resources.GetLocalizedString(Resource.String.photo);
                default:
                    return numPhotos + " " + Resources.GetLocalizedString(Resource.String.photos);
            }
        }

        public static async void CollageTemplateSelected(CollageItemViewModel collageItem)
        {
            // Zero tiles skips the lock check and goes to the free-form template.
            if (collageItem.Collage.NumTiles == 0)
            {
                await SetCollageTemplateHelper.SetTemplateForNumberOfPhotos(0);
                CommonAppEnvironment.Current.NavigationService.NavigateTo(NavigationPageType.CollageCreationTileContainerPage);
                return;
            }

            // IsLocked is read once here, so its value at tap time is what the helper receives.
            var (isLocked, collageTemplate) = (collageItem.IsLocked, collageItem.Collage);

            await SetCollageTemplateHelper.CheckLockedAndSetCollageTemplateAndNavigate(isLocked, collageTemplate);
        }

        public ObservableCollection<CollageGroupViewModel> AllGroups { get; } = new ObservableCollection<CollageGroupViewModel>();
    }
}
