/*
 * Builds the tab that shows recent collages in a two-column staggered grid, or an empty-state
 * container when there are none. LoadItems copies RecentCollages.Collages into the local Collages
 * list that the grid adapter was built with, and UpdateView then chooses which view is visible.
 * Tapping an item loads that collage's state from its folder, records it as the current collage
 * and selected template, and navigates to the designer. Long-pressing an item, or tapping one
 * whose folder is missing, asks the user to confirm and then deletes it from storage and reloads.
 * The constructor must create the adapter before the first load, because LoadItems notifies it.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;
using Phototastic.Common.RecentCollages;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Logging;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Helpers;
using PCLStorage.Exceptions;
using Plugin.CurrentActivity;
using Phototastic.Common.CollageModel.CollageState.Collage;

namespace PhototasticAndroid.Screens.Start
{
    public class CreationsTab : RecyclerView.OnScrollListener
    {
        private readonly RecyclerView _recyclerView;
        private readonly LinearLayout _nothingHereYetContainer;

        private LoadingProgressDialogAnimation _progress;
        /// <summary>
        /// Set by LoadItems and read by UpdateView, so UpdateView is only correct after a load.
        /// </summary>
        private bool _noCollagesAvailable;
        /// <summary>
        /// The adapter is built with this list instance, so LoadItems refills it in place rather
        /// than assigning a new list.
        /// </summary>
        private List<RecentCollageModel> Collages { get; } = new List<RecentCollageModel>();

        public View View;

        #region Environment shortcuts

        private AppEnvironment Environment => AppEnvironment.Current;
        private RecentCollagesModel RecentCollages => Environment.AppState.RecentCollages;

        #endregion

        public CreationsTab(LayoutInflater inflater, ViewGroup parent, ImageAquiringService imageAquiringService, StartActivity startActivity)
        {
            // attachToRoot is false, so parent only supplies layout parameters and the caller must
            // add View to the hierarchy itself.
            View = inflater.Inflate(Resource.Layout.TabCreations, parent, false);

            _progress = new LoadingProgressDialogAnimation(startActivity, Resource.Drawable.progress_animation);

            _nothingHereYetContainer = View.FindViewById<LinearLayout>(Resource.Id.nothingHereYetContainer);

            var photoLibraryButton = View.FindButton(Resource.Id.BTN_select_photo);
            photoLibraryButton.SetAnimatedClickHandler(
                async () => await imageAquiringService.AquirePhotosFromMediaLibraryAsync());

            _recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            // Must run before LoadItemsAndUpdateView, because LoadItems calls
            // _adapter.NotifyDataSetChanged and _adapter is null until SetRecyclerView assigns it.
            SetRecyclerView();

            LoadItemsAndUpdateView();
        }

        private void SetRecyclerView()
        {
            // Two vertical columns. GapHandlingNone stops the layout manager from moving items to
            // close gaps by itself, which is why OnScrollStateChanged invalidates span
            // assignments.
            var layout = new StaggeredGridLayoutManager(2, GridLayoutManager.Vertical) { GapStrategy = StaggeredGridLayoutManager.GapHandlingNone };
            _recyclerView.SetLayoutManager(layout);
            _recyclerView.AddOnScrollListener(this);
            // Turns off item animations, so a full data-set refresh redraws the grid without
            // animating it.
            _recyclerView.SetItemAnimator(null);

            _adapter = new RecentsCollagesBitmapGridView(Collages, OnItemSelected, OnLongClick);
            _recyclerView.SetAdapter(_adapter);
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
            ((StaggeredGridLayoutManager)recyclerView.GetLayoutManager()).InvalidateSpanAssignments();
        }

        private async void OnItemSelected(Android.Views.View v)
        {
            // The child's layout position is used as an index into Collages, which matches because
            // the adapter shows that list in order.
            var itemPosition = _recyclerView.GetChildLayoutPosition(v);
            // Read before the try block so the catch block can still offer to delete this entry.
            var folderKey = Collages[itemPosition].Key;
            try
            {
                _progress.ShowProgress(true);

                var appState = Environment.AppState;
                // A missing collage folder shows up here as DirectoryNotFoundException, which the
                // catch block turns into a delete prompt.
                var file = await appState.GetCollageFileFromFolderName(folderKey);

                appState.CurrentCollage = await CollageState.LoadCollageState(file);
                // The template combines three values: the state just loaded, the asset container
                // name from the list entry, and the path of the file the state came from.
                this.Environment.AppState.SelectedCollageTemplate.SetSelectedTemplate(new CollageStateTemplate()
                {
                    CollageState = appState.CurrentCollage,
                    SourceAssetContainerName = Collages[itemPosition].AssetContainerName,
                    DesignSourceFileName = file.Path
                });
                Environment.Analytics.LogSuccess(EventType.LoadedCollage);
                Environment.NavigationService.NavigateTo(NavigationPageType.CollageDesigner);
            }
            catch (System.Exception ex)
            {
                Analytics.AddHandledExceptionEvent(ex, nameof(OnItemSelected));
                // Only DirectoryNotFoundException leads to the delete prompt. Every other
                // exception is only recorded as a handled exception.
                RunFailSafe.Run(() =>
                {
                    if (ex is DirectoryNotFoundException)
                        RemoveCollageAndRefresh(folderKey);
                });
            }
            finally
            {
                // Runs on both success and failure, so the progress animation is always hidden.
                _progress.ShowProgress(false);
            }
        }

        private void OnLongClick(Android.Views.View v)
        {
            var itemPosition = _recyclerView.GetChildLayoutPosition(v);
            RemoveCollageAndRefreshYourCreation(Collages[itemPosition].Key);
        }

        /// <summary>
        /// If the user cancels or the key is null, nothing happens. If the user confirms, the entry
        /// is deleted from RecentCollagesStorage and the tab reloads. Exceptions are caught because
        /// this method is async void.
        /// </summary>
        private async void RemoveCollageAndRefreshYourCreation(string collageKey)
        {
            try
            {
                var message = AndroidHelper.GetString(Resource.String.TXT_creation_delete_are_you_sure_you_want_to_delete);
                var caption = AndroidHelper.GetString(Resource.String.TXT_app_name);

                var result = await MessageBoxHelper.ShowOkCancel(CrossCurrentActivity.Current.Activity, message, caption);
                if (result)
                {
                    if (collageKey != null)
                    {
                        await RunFailSafe.Run(
                            async () =>
                            {
                                await Environment.AppState.RecentCollagesStorage.Delete(collageKey);
                                // Reloads only after the delete has been awaited, so the refresh
                                // comes after the storage change.
                                LoadItemsAndUpdateView();
                            });
                    }
                }
            }
            catch (System.Exception ex)
            {
                Analytics.AddHandledExceptionEvent(ex, nameof(RemoveCollageAndRefreshYourCreation));
            }
        }

        /// <summary>
        /// The flow matches RemoveCollageAndRefreshYourCreation. It is reached from the item-tap
        /// failure path and logs exceptions under its own name.
        /// </summary>
        private async void RemoveCollageAndRefresh(string collageKey)
        {
            try
            {
                var message = AndroidHelper.GetString(Resource.String.TXT_creation_delete_are_you_sure_you_want_to_delete);
                var caption = AndroidHelper.GetString(Resource.String.TXT_app_name);

                var result = await MessageBoxHelper.ShowOkCancel(CrossCurrentActivity.Current.Activity, message, caption);
                if (result)
                {
                    if (collageKey != null)
                    {
                        await RunFailSafe.Run(
                            async () =>
                            {
                                await Environment.AppState.RecentCollagesStorage.Delete(collageKey);
                                LoadItemsAndUpdateView();
                            });
                    }
                }
            }
            catch (System.Exception ex)
            {
                Analytics.AddHandledExceptionEvent(ex, nameof(RemoveCollageAndRefresh));
            }
        }

        /// <summary>
        /// The order matters: LoadItems sets _noCollagesAvailable, and UpdateView reads it.
        /// </summary>
        public void LoadItemsAndUpdateView()
        {
            LoadItems();
            UpdateView();
        }

        public void LoadItems()
        {
            var recentCollagesCount = RecentCollages.Collages.Count;
            // For example, zero recent collages shows the empty-state container, and three recent
            // collages shows the grid.
            _noCollagesAvailable = recentCollagesCount == 0;

            var items = RecentCollages.Collages;

            // The list is cleared before it is refilled, so entries removed from RecentCollages
            // disappear from the grid instead of piling up.
            Collages.Clear();
            Collages.AddRange(items);

            _adapter.NotifyDataSetChanged();
        }

        private RecentsCollagesBitmapGridView _adapter;

        private void UpdateView()
        {
            // Exactly one of the empty-state container and the grid is visible at a time.
            _nothingHereYetContainer.Visibility = _noCollagesAvailable ? ViewStates.Visible : ViewStates.Gone;
            _recyclerView.Visibility = _noCollagesAvailable ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
