/*
 * Runs a popup for picking a solid color for the selected tile of a collage. StartDialog hands the
 * controller a SetTileColorDialogView, which hosts a color picker control wired to SetColor. Each
 * pick applies a brush to the selected tile and records an undo checkpoint. The popup stays open
 * for further picks. A back key or tap closes it through FinshDialog.
 */
using System;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Helpers;
using PhototasticAndroid.Extensions;
using Phototastic.Common.Android.Collage.MenuControls;
using Phototastic.Common.Android.Extensions;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using Phototastic.Common.Environment;
using Phototastic.Common.Menu;
using Galdaria.Common.Portable.InAppStore.Assets;
using Phototastic.Common.Menu.AssetMenu;
using AppEnvironment = PhototasticAndroid.Environment.AppEnvironment;

namespace PhototasticAndroid.Screens.CollageCreation.Dialogs
{
	public class SetTileColorDialogHandler : IDialogHandler
	{
		public string Tag => "SetTileColorDialogHandler ";

		private readonly CollageController _collageController;

		public SetTileColorDialogHandler(CollageController collageController)
		{
			_collageController = collageController;
		}

		/// <summary>
		/// Returns true so the back key is treated as consumed after the popup closes.
		/// </summary>
		public bool HandleBackKey()
		{
			FinshDialog();
			return true ;
		}

		public bool HandleTap()
		{
			FinshDialog();
			return true;
		}

		public void StartDialog()
		{
			var setTileColorDialogView = new SetTileColorDialogView(AppEnvironment.Activity.BaseContext, SetColor);
			setTileColorDialogView.SetViewGroup_MatchParent_WrapContent_Size();
			_collageController.ShowDialogPopup(setTileColorDialogView);
		}

		/// <summary>
		/// Async void, passed as the picker callback; exceptions from loading or applying the brush
		/// are logged and not raised to the picker.
		/// </summary>
		private async void SetColor(AssetModel obj)
		{
			// With no tile selected there is nothing to color, so the popup just closes.
			if (_collageController.SelectedTile == null)
			{
				FinshDialog();
				return;
			}
			try
			{
				await _collageController.SelectedTile.SetNewBrush(await obj.GetFullSizeBrushProvider(_collageController.CollageState), true);
				// The checkpoint is added only after the brush is applied, so a failed apply
				// leaves the undo chain unchanged.
				AppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint("SetColor");
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex);
			}
		}
		/// <summary>
		/// Clears the tile selection, then removes the popup view, then ends the dialog state on
		/// the controller.
		/// </summary>
		private void FinshDialog()
		{
			_collageController.DeselectAll();
			_collageController.HideDialogPopup();
			_collageController.FinishDialog();
		}
	}
	
	public class SetTileColorDialogView : LinearLayout
	{
		public SetTileColorDialogView(Android.Content.Context context, Action<AssetModel> setColorAction) : base(context)
		{
			// Inflating with attachToRoot true places the layout inside this LinearLayout; the
			// cast is to the layout's root view.
			var setColorView = (LinearLayout)Environment.AppEnvironment.Current.LayoutInflater.Inflate(Resource.Layout.SetColorDialog, this, true);
			var textView = setColorView.FindViewById<TextView>(Resource.Id.textView);
			textView.Text = Environment.AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.SetColorDialogTitle);
			var frameLayout = setColorView.FindViewById<FrameLayout>(Resource.Id.frameLayout);
			var setColorAdjustmentControl = new SetColorOrGradientPivotAdjustmentControl(setColorAction, false);
			var setColorAdjustmentControlView = setColorAdjustmentControl.GetView();
			// We can see the full height of the recycler View if we have some background color set
			setColorAdjustmentControlView.SetBackgroundColor(Color.GreenYellow);
			// Fills the popup's width and fixes the picker at 120 dp, converted to pixels for the
			// current screen density.
			setColorAdjustmentControlView.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, DisplayUnitsHelper.DpToIntPixels(120));
			frameLayout.AddView(setColorAdjustmentControlView);
			RequestLayout();
			setColorView.RequestLayout();
		}
	}
}
