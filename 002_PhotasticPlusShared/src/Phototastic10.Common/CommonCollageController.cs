/*
 * Coordinates a collage editing screen. It holds the current CollageShape and passes shape add and
 * remove notifications from its ShapeRegister on to the manipulation controller, the adorner
 * manager and the selection manager. Derived classes supply the busy state and menu refresh. They
 * must set CollageShape and the managers before calling HookupEvents or any editing member,
 * because most members use them directly. Deletes, sticker adds and undo or redo go through the
 * shared UndoRedoChain. Duplication clones a selected shape's state, shifts it and adds it back to
 * the collage, and going back asks for confirmation while the state is unsaved.
 */
using System;
using GalaSoft.MvvmLight;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.Adorners;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;
using Phototastic.Common.Resources;
using Phototastic10.Common.Controls.Manipulation;
using Phototastic10.Views.CollageCreation;
using PCLStorage;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.Interfaces;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.StorageFiles;

namespace Phototastic10.Common
{
    public abstract class CommonCollageController : ObservableObject, IShapeRegister
    {
        private readonly ICollageCreationControlCommon _collageCreationControl;
        /// <summary>
        /// Step of 40 units used when shifting duplicated tiles. It is also the free margin a
        /// duplicated sticker or text needs on the far side before it is moved forward instead of
        /// back.
        /// </summary>
        private const float MinOffset = 40f;

        protected CommonCollageController(ICollageCreationControlCommon collageCreation, ITranslations translations,
            IImageSizeProvider imageSizeProvider, IImageAquiringService imageAquiringService)
        {
            _collageCreationControl = collageCreation;
            Translations = translations;
           
            ImageSizeProvider = imageSizeProvider;
            ImageAquiringService = imageAquiringService;
        }

        public abstract bool IsBusy { get; set; }
        /// <summary>
        /// Derived classes rebuild the menu here. ShowMenuBasedOnSelection is called after deletes
        /// and deselection, and RefreshMenuForNewSelection after undo and redo.
        /// </summary>
        protected abstract void ShowMenuBasedOnSelection();

        protected abstract void RefreshMenuForNewSelection();



        /// <summary>
        /// The sticker is created through the collage's shape adder, and then an undo checkpoint is
        /// recorded so the addition can be undone.
        /// </summary>
        public async Task<StickerShape> AddNewSticker(FromFolderKeyStorageFileProvider fileProvider)
        {
            var shape = await CollageShape.ShapeAdder.AddNewSticker(fileProvider, ImageSizeProvider);
            AddUndoRedoCheckpoint();
            return shape;
        }

        private IShapeRegister _manipulationController;

        protected IShapeRegister ManipulationController
        {
            get => _manipulationController;
            set {
                if (Equals(_manipulationController, value)) return;
                _manipulationController = value;
                RaisePropertyChanged(nameof(ManipulationController));
            }
        }

        private SelectionManager _selectionManager;

        public SelectionManager SelectionManager
        {
            get => _selectionManager;
            // Replacing the manager changes every selection-derived property, so each of them is
            // announced along with the manager itself.
            set
            {
                if (Equals(_selectionManager, value)) return;
                _selectionManager = value;
                RaisePropertyChanged(nameof(SelectedShape));
                RaisePropertyChanged(nameof(SelectionState));
                RaisePropertyChanged(nameof(SelectedTile));
                RaisePropertyChanged(nameof(SelectedOrFirstTile));
                RaisePropertyChanged(nameof(IsFreePhotoSelected));
                RaisePropertyChanged(nameof(SelectionManager));

            }
        }

        public IImageAquiringService ImageAquiringService { get; }


        private bool _isConfirmGoBackDialogVisible = false;

        public bool IsConfirmGoBackDialogVisible
        {
            get => _isConfirmGoBackDialogVisible;
            protected set
            {
                if (_isConfirmGoBackDialogVisible == value) return;
                _isConfirmGoBackDialogVisible = value;
                RaisePropertyChanged(nameof(IsConfirmGoBackDialogVisible));
            }
        }

        private bool _isInit;

        protected bool IsInit
        {
            get => _isInit;
            set
            {
                if (_isInit == value) return;
                _isInit = value;
                RaisePropertyChanged(nameof(IsInit));
            }
        }

        private AdornerManager _adornerManager;

        public AdornerManager AdornerManager
        {
            get => _adornerManager;
            set
            {
                if (Equals(_adornerManager, value)) return;
                _adornerManager = value;
                RaisePropertyChanged(nameof(AdornerManager));
            }
        }

        protected void OnRemoveShapeEvent(object sender, ShapeRegisterEventArgs e) => RemoveShape(e.Shape);
        protected void OnAddShapeEvent(object sender, ShapeRegisterEventArgs e) => AddShape(e.Shape);

        public IImageSizeProvider ImageSizeProvider { get; }
        private IUserBrushesService _userBrushesOovm;

        public IUserBrushesService UserBrushes
        {
            get => _userBrushesOovm;
            set
            {
                if (Equals(_userBrushesOovm, value)) return;
                _userBrushesOovm = value;
                RaisePropertyChanged(nameof(UserBrushes));
            }
        }

        public ITranslations Translations { get; }

        /// <summary>
        /// Implements IShapeRegister by forwarding the shape to the manipulation controller, then
        /// the adorner manager, then the selection manager. All three must be set before the first
        /// shape arrives.
        /// </summary>
        public void AddShape(IShape shape)
        {
            ManipulationController.AddShape(shape);
            AdornerManager.AddShape(shape);
            SelectionManager.AddShape(shape);
        }

        /// <summary>
        /// Mirrors AddShape, except that the selection manager drops the shape before the adorner
        /// manager does.
        /// </summary>
        public void RemoveShape(IShape shape)
        {
            ManipulationController.RemoveShape(shape);
            SelectionManager.RemoveShape(shape);
            AdornerManager.RemoveShape(shape);

        }

        public ShapeRegister ShapeRegister => CollageShape.ShapeRegister;

        private bool _ignoreNextTap = false;

        public bool IgnoreNextTap
        {
            get => _ignoreNextTap;
            set
            {
                if (_ignoreNextTap == value) return;
                _ignoreNextTap = value;
                RaisePropertyChanged(nameof(IgnoreNextTap));
            }
        }

        public bool False => false;

        private CollageShape _collageShape;

        public CollageShape CollageShape
        {
            get => _collageShape;
            // Every property computed from the collage, such as tiles, shapes and the selected
            // overlay, is re-announced so bindings read it again from the new collage.
            protected set
            {
                if (Equals(_collageShape, value)) return;
                _collageShape = value;
                RaisePropertyChanged(nameof(ShapeRegister));
                RaisePropertyChanged(nameof(Shapes));
                RaisePropertyChanged(nameof(TextOverlayControls));
                RaisePropertyChanged(nameof(CollageState));
                RaisePropertyChanged(nameof(Tiles));
                RaisePropertyChanged(nameof(SelectedOrFirstTile));

                RaisePropertyChanged(nameof(SelectedTileWithImageBrush));
                RaisePropertyChanged(nameof(NumberOfTiles));

                RaisePropertyChanged(nameof(SelectedOverlay));
                RaisePropertyChanged(nameof(SelectedText));
                RaisePropertyChanged(nameof(SelectedSticker));
                RaisePropertyChanged(nameof(CollageShape));
            }
        }

        public IReadOnlyList<IShape> Shapes => ShapeRegister?.Shapes;

        public ISelectableShape SelectedShape => SelectionManager?.SelectedShape;

        /// <summary>
        /// Falls back to NothingSelected while no selection manager is set.
        /// </summary>
        public SelectionState SelectionState => SelectionManager?.ShapeSelectionState ?? SelectionState.NothingSelected;
        public CollageState CollageState => CollageShape?.State;

        public UndoRedoChain UndoRedo => CommonAppEnvironment.Current.AppState.UndoRedoChain;

        public IEnumerable<TileShape> Tiles => CollageShape.Tiles;

        public IEnumerable<TextShape> TextOverlayControls => Shapes.OfType<TextShape>();

        /// <summary>
        /// Falls back to the first tile when no tile is selected. It is null for a collage with no
        /// tiles.
        /// </summary>
        public TileShape SelectedOrFirstTile => SelectedTile ?? Tiles.FirstOrDefault();

        /// <summary>
        /// Gives the first tile that both has an image and is selected, or null when there is none.
        /// </summary>
        public TileShape SelectedTileWithImageBrush => Tiles.Where(t=> t.HasImage).Where(i => i.IsSelected).FirstOrDefault();

        public TileShape SelectedTile => SelectionManager?.SelectedTile;
        
       

        /// <summary>
        /// When there is no manager or no selected tile, the negated nullable is null and the ??
        /// turns it into false. Otherwise the result is true only for a selected tile that is not
        /// predefined.
        /// </summary>
        public bool IsFreePhotoSelected => !SelectionManager?.SelectedTile?.IsPredefined ?? false;

        public int NumberOfTiles => Tiles.Count();

        /// <summary>
        /// Gives the first selected overlay shape in the register. SelectedText and SelectedSticker
        /// cast it, and each gives null when the overlay is the other kind.
        /// </summary>
        public IContainedShapeWithState SelectedOverlay => CollageShape.ShapeRegister.OverlayShapes.FirstOrDefault(s => s.IsSelected);

        public TextShape SelectedText => SelectedOverlay as TextShape;

        public StickerShape SelectedSticker => SelectedOverlay as StickerShape;

        public abstract Task AddOrEditText();

        /// <summary>
        /// If both an overlay and a tile are selected, both are deleted. The menu is then rebuilt
        /// for the new selection, and a checkpoint is added even when nothing was selected.
        /// </summary>
        public void DeleteSelected()
        {
            if (CollageShape.SelectedOverlay != null)
                DeleteShape(CollageShape.SelectedOverlay);
            if (CollageShape.SelectedTile != null)
                DeleteShape(CollageShape.SelectedTile);

            HideAddImageToEmptyTilePopup();
            ShowMenuBasedOnSelection();
            CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint($"DeleteSelected");
        }

        public void HideAddImageToEmptyTilePopup()
        {
            _collageCreationControl.HideAddImageToEmptyTilePopup();
        }

        /// <summary>
        /// The adorner is hidden before the shape leaves the collage. Any failure is logged through
        /// Dbg and swallowed, so the caller carries on.
        /// </summary>
        public void DeleteShape(IContainedShape shape)
        {
            try
            {
                AdornerManager.SetAdornerVisibility(shape, false);
                CollageShape.RemoveChild(shape);

            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e, nameof(DeleteShape));
            }
        }

        public void CenterShapeWithState(IShapeState state)
        {
            var shape = CollageShape.ShapeRegister.GetShapeByState(state);
            shape.Center();
        }

        /// <summary>
        /// Saves only when IsSaved reports that the state is not saved yet.
        /// </summary>
        protected async Task SaveCollageStateIfNotSaved()
        {
            var currentState = CollageShape.State;
            if (!await currentState.IsSaved())
            {
                await currentState.Save();
            }
        }

        /// <summary>
        /// Navigates back at once when the state is saved. Otherwise it asks a yes/no question and
        /// stays on the page only when the answer is No.
        /// </summary>
        protected async Task ConfirmAndNavigateBack()
        {
            var currentState = CollageShape.State;
            //check if last state is saved
            if (!await currentState.IsSaved())
            {
                // A back request that arrives while the question is already shown is ignored, so
                // at most one dialog is open at a time.
                if (IsConfirmGoBackDialogVisible)
                    return;

                IsConfirmGoBackDialogVisible = true;
                try
                {
                    var res =
                        await
                            CommonAppEnvironment.Current.UserMessageService.ShowYesNo(
                                AppResources.UnsavedChangesMessage, AppResources.ReallyWithQuestion);

                    if (res == UserMessageResult.No)
                        return;
                }
                finally
                {
                    // Cleared in finally, so a dialog call that throws still lets later back
                    // requests ask again.
                    IsConfirmGoBackDialogVisible = false;
                }
            }

            CommonAppEnvironment.Current.NavigationService.GoBack();
        }

        protected virtual void HookupEvents()
        {
            // Unsubscribing first keeps repeated calls from attaching the add and remove handlers
            // twice.
            UnhookEvents();
            ShapeRegister.ShapeAdded += OnAddShapeEvent;
            ShapeRegister.ShapeRemoved += OnRemoveShapeEvent;

            ShapeRegister.RequestManipulationContainerReloadEvent += ReloadManipulationContainer;
        }

        protected virtual void UnhookEvents()
        {
            if (ShapeRegister != null)
            {
                ShapeRegister.ShapeAdded -= OnAddShapeEvent;
                ShapeRegister.ShapeRemoved -= OnRemoveShapeEvent;
            }
        }

        /// <summary>
        /// Re-registers the shape with the manipulation controller only, by removing it and adding
        /// it again. Adorner and selection state stay as they are.
        /// </summary>
        private void ReloadManipulationContainer(object sender, ShapeRegisterEventArgs e)
        {
            ManipulationController.RemoveShape(e.Shape);
            ManipulationController.AddShape(e.Shape);
        }

        public void AddUndoRedoCheckpoint()
        {
            UndoRedo.AddCheckPoint("AddUndoRedoCheckpoint");
        }

        /// <summary>
        /// As an async void method, it lets callers such as Undo and Redo continue before the state
        /// has been applied.
        /// </summary>
        public async void SetUndoRedoState(CollageState currentState)
        {
            await CollageShape.ApplyUndoRedoState(currentState);
        }

        /// <summary>
        /// Steps the shared chain forward, applies its new current state to the collage and
        /// rebuilds the menu. It does nothing when there is no state to redo.
        /// </summary>
        public void Redo()
        {
            if (!UndoRedo.CanRedo)
                return;

            UndoRedo.Redo();
            SetUndoRedoState(UndoRedo.CurrentState);
            RefreshMenuForNewSelection();
        }

        /// <summary>
        /// Mirrors Redo, stepping the chain back instead.
        /// </summary>
        public void Undo()
        {
            if (!UndoRedo.CanUndo)
                return;

            UndoRedo.Undo();
            SetUndoRedoState(UndoRedo.CurrentState);
            RefreshMenuForNewSelection();
        }

       

        public void HideTemporaryTileAdorners()
        {
            // When no tile is selected, the excluded element is null, so the adorner of every tile
            // is hidden.
            var hideAdornerTiles = Tiles.Except(new[] {SelectedTile});
            foreach (var tile in hideAdornerTiles)
            {
                AdornerManager.SetAdornerVisibility(tile, false);
            }
        }

        /// <summary>
        /// Shows adorners for exactly the given tiles and hides all the others. The call is ignored
        /// before initialization or when the list is null.
        /// </summary>
        public void ShowTemporaryTileAdorners(IEnumerable<TileShape> showAdornerTiles)
        {
            if (!IsInit || showAdornerTiles == null)
                return;
            
            var hideAdornerTiles = Tiles.Except(showAdornerTiles);
            foreach (var tile in hideAdornerTiles)
            {
                AdornerManager.SetAdornerVisibility(tile, false);
            }
            
            foreach (var tile in showAdornerTiles)
            {
                AdornerManager.SetAdornerVisibility(tile, true);
            }
        }

        /// <summary>
        /// Runs on the UI dispatcher inside RunFailSafe. It shows the adorner of the current
        /// selection again and rebuilds the menu for it.
        /// </summary>
        protected void RestoreSelectedItem()
        {
            CommonAppEnvironment.Current.Dispatcher.Invoke(() => RunFailSafe.Run(() =>
            {
                var selected = SelectedShape;
                var adorner = selected != null ? AdornerManager.GetAdorner(selected) : null;
                adorner?.ShowAdorner(true);

                ShowMenuBasedOnSelection();
            }));
        }

        public async Task AddAquiredImagesToCollage(IImageStore imageStore)
        {
            // True only when a tile is waiting for an image and has no content yet. Such a fill
            // ends with everything deselected.
            var isNewImage = WaitingForImage != null && !WaitingForImage.HasContent;

            // The file list is copied before the store is cleared, so the handler still receives
            // the files.
            var files = imageStore.Files.ToList();
            imageStore.RemoveAll();

            // Images go to the waiting tile if one is set, and otherwise to the selected tile,
            // which may be null.
            var tileToAddImageTo = WaitingForImage ?? SelectedTile;

            var aquiredImagesHandler = new AquiredImagesHandler(CollageShape, tileToAddImageTo, files, CollageShape.ImageSizeCache);
            await aquiredImagesHandler.AddImagesToCollage();
            if (isNewImage)
            {
                DeselectAll();
            }

            // Cleared after every call, so a waiting tile receives only one batch.
            WaitingForImage = null;
        }

        /// <summary>
        /// Tile chosen to receive the next batch of acquired images. AddAquiredImagesToCollage
        /// reads it and then clears it.
        /// </summary>
        public TileShape WaitingForImage;

        public void DeselectAll()
        {
            SelectionManager.DeselectAll();
            // HandleCollageZoom does nothing in this class. Derived classes can override it to
            // react over the given number of milliseconds.
            HandleCollageZoom(400);
            ShowMenuBasedOnSelection();
        }

        public virtual void HandleCollageZoom(int animationTimeInMillis = 400)
        {
        }

        /// <summary>
        /// Duplicates a selected sticker, tile or text. Any other selection, or no selection,
        /// leaves the collage unchanged.
        /// </summary>
        public async void DuplicateShape()
        {
            if (SelectedShape is StickerShape sticker)
            {
                await DuplicateSticker(sticker.State);
            }

            if (SelectedShape is TileShape tile)
            {
                await DuplicateTile(tile.State);
            }

            if (SelectedShape is TextShape text)
            {
                await DuplicateText(text.State);
            }
        }

        private async Task DuplicateText(TextState state)
        {
            if (state == null)
                return;

            // All later edits go to the copy returned by ProtoClone, not to the selected shape's
            // own state.
            state = state.ProtoClone();

            // Offsets use the scaled size, so a text 200 wide at scale 1.5 counts as 300.
            var width = state.Scale.X * state.Width;
            var height = state.Scale.Y * state.Height;

            state.CenterX = GetShapeOffsetPosition(state.CenterX, width, CollageShape.Width);
            state.CenterY = GetShapeOffsetPosition(state.CenterY, height, CollageShape.Height);

            await AddDuplicateShapeWithState(state);
        }

        /// <summary>
        /// Applies the same cloning and centre shift as DuplicateText to a sticker's state.
        /// </summary>
        private async Task DuplicateSticker(StickerState state)
        {
            if (state == null) return;

            state = state.ProtoClone();

            var width = state.Scale.X * state.Width;
            var height = state.Scale.Y * state.Height;

            state.CenterX = GetShapeOffsetPosition(state.CenterX, width, CollageShape.Width);
            state.CenterY = GetShapeOffsetPosition(state.CenterY, height, CollageShape.Height);

            await AddDuplicateShapeWithState(state);
        }

        private async Task DuplicateTile(TileState state)
        {
            if (state == null) return;

            state = state.ProtoClone();

            var width = state.Scale.X * state.Width;
            var height = state.Scale.Y * state.Height;

            // Tiles are placed by their X and Y rather than by a centre, so they use the tile
            // offset rule.
            state.X = GetTileOffsetPosition(state.X, width, CollageShape.Width);
            state.Y = GetTileOffsetPosition(state.Y, height, CollageShape.Height);

            await AddDuplicateShapeWithState(state);
        }

        /// <summary>
        /// The copy is unselected, gets a new GUID as its id so it does not share the source's id,
        /// and sits one z-level above the source before it is added.
        /// </summary>
        private async Task AddDuplicateShapeWithState(IContainedShapeState state)
        {
            state.IsSelected = false;
            state.Id = Guid.NewGuid().ToString();
            state.ZIndex += 1;

            var newShape = await CollageShape.AddShape(state);
            var shape = newShape;

            // Selecting the new shape is posted to the dispatcher, where it first waits 100 ms.
            CommonAppEnvironment.Current.Dispatcher.Invoke(async () =>
            {
                await Task.Delay(100);
                SelectionManager.SingleSelect(shape as ISelectableShape);
            });
        }

        /// <summary>
        /// Moves a centre coordinate for a copy. Take a collage of 1000 and a shape of 100: a
        /// centre of -5 gives 50, and 30 gives 70. A centre of 980 gives 950, and 500 gives 520
        /// because 450 units remain past the shape. A centre of 920 gives 900 because only 30 units
        /// remain, which is under MinOffset.
        /// </summary>
        private float GetShapeOffsetPosition(float currentPosition, float shapeSize, float collageSize)
        {
            float resPosition;

            if (currentPosition < 0)
            {
                resPosition = shapeSize / 2;
            }
            else if (currentPosition < (shapeSize / 2))
            {
                resPosition = shapeSize / 2 + 20;
            }
            else if (currentPosition + shapeSize / 2 > collageSize)
            {
                resPosition = collageSize - shapeSize / 2;
            }
            else if ((collageSize - (currentPosition + shapeSize / 2)) > MinOffset)
            {
                resPosition = currentPosition + 20;
            }
            else
            {
                resPosition = currentPosition - 20;
            }

            return resPosition;
        }

        /// <summary>
        /// Moves a tile's leading edge, using a collage of 1000 and a tile of 100. A negative
        /// position becomes 40. A tile that would overflow, such as one at 950, is pulled back
        /// flush with the far edge at 900. Any other position shifts by 40, so 100 gives 140.
        /// </summary>
        private float GetTileOffsetPosition(float currentPosition, float tileSize, float collageSize)
        {
            float resPosition;

            if (currentPosition < 0)
            {
                resPosition = MinOffset;
            }
            else if (currentPosition + tileSize > collageSize)
            {
                resPosition = collageSize - tileSize;
            }
            else
            {
                resPosition = currentPosition + MinOffset;
            }

            return resPosition;
        }
    }
}
