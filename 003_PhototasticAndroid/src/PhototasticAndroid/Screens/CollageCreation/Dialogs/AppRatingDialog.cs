/*
 * Shows a one-time app rating prompt and lets the caller await its closing. ShowRateAppDialog
 * checks with the prompt service, builds the dialog, and awaits a TaskCompletionSource. That
 * source is completed only in DimissDialog. Moving the rating bar updates _appRating, which
 * decides whether the feedback box is shown. On submit, a rating of 3 or lower with typed text is
 * logged as feedback. A rating above 3 marks the review as made and opens the Play Store listing.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Phototastic.Common.Environment;
using PhototasticAndroid.Extensions;
using Galdaria.Common.Platform.Helpers;
using AlertDialog = Android.App.AlertDialog;
using AppEnvironment = PhototasticAndroid.Environment.AppEnvironment;

namespace PhototasticAndroid.Screens.CollageCreation.Dialogs
{
	/// <summary>
	/// A new instance is created for each prompt. Its fields hold the inflated views, which are
	/// valid only between CreateDialogAndShow and DimissDialog.
	/// </summary>
	public class AppRatingDialog
	{
		// Ask for feedback if app rating is less than or equal to a specific Rating
		private const int AskForFeedbackTillRating = 3;
		/// <summary>
		/// Last value read from the rating bar; it stays 0 until the user first changes the bar.
		/// </summary>
		private float _appRating;
		private TextView RatingHeadingTextView;
		private TextView RatingSubHeadingTextView;
		private RatingBar RatingBar;
		private EditText FeedbackTextInputEditText;
		private Button SubmitButton;
		private ViewGroup CloseMenu;
		private readonly AlertDialog _dialog;
		private readonly TaskCompletionSource<bool> _dialogTcs;

		private Resources Resources => AppEnvironment.Activity.Resources;
		public string RatingHeading => Resources.GetLocalizedString(Resource.String.Howwelikephototastic);
		public string RatingSubHeading => Resources.GetLocalizedString(Resource.String.Helpusenjoyinstep);
		public string EnterFeedbackHint => Resources.GetLocalizedString(Resource.String.Howcanwemakeitbetter);
		public string Submit => Resources.GetLocalizedString(Resource.String.Submit);

		public AppRatingDialog()
		{
			_dialogTcs = new TaskCompletionSource<bool>();
			// The builder takes the current activity as its context, so the dialog belongs to
			// whichever activity is in the foreground when the object is created.
			_dialog = new AlertDialog.Builder(CrossCurrentActivity.Current.Activity, Resource.Style.AppTheme).Create();
			_dialog.Window.Attributes.WindowAnimations = Resource.Style.AlertDialogAnimation;
		}

		/// <summary>
		/// Returns false only when the prompt service says not to prompt. Once the dialog is shown,
		/// the task completes with true however it closes: submit, the close button or cancel.
		/// </summary>
		public static async Task<bool> ShowRateAppDialog()
		{
			if (!AppEnvironment.Current.UserPromptService.CheckShouldShowReviewAppPrompt())
			{
				return false;
			}

			var appRatingDialog = new AppRatingDialog();
			appRatingDialog.CreateDialogAndShow();
			return await appRatingDialog._dialogTcs.Task;
		}

		/// <summary>
		/// The steps run in order because BindData and SetEventHandlers use the fields that
		/// InitViews fills. Once shown, the method returns at once, and the caller waits on the
		/// task instead.
		/// </summary>
		private void CreateDialogAndShow()
		{
			var view = CrossCurrentActivity.Current.Activity.LayoutInflater.Inflate(Resource.Layout.Rating_Dialog, null);
			InitViews(view);
			BindData();
			SetEventHandlers();
			_dialog.SetView(view);
			_dialog.SetCancelable(true);
			_dialog.Show();
			_dialog.CancelEvent += (s, e) => DimissDialog();
		}

		private void InitViews(View view)
		{
			RatingHeadingTextView = view.FindViewById<TextView>(Resource.Id.rateAppTextView);
			RatingSubHeadingTextView = view.FindViewById<TextView>(Resource.Id.rateAppSubTextView);
			RatingBar = view.FindViewById<RatingBar>(Resource.Id.ratingBar);
			SubmitButton = view.FindViewById<Button>(Resource.Id.rateAppSubmitTextView);
			CloseMenu = view.FindViewById<ViewGroup>(Resource.Id.closeMenu);
			FeedbackTextInputEditText = view.FindViewById<EditText>(Resource.Id.textGiveFeedback);
			// Until a rating is chosen, the feedback box stays hidden and submit stays disabled;
			// UpdateRatingControls changes both later.
			FeedbackTextInputEditText.SetRawInputType(InputTypes.ClassText);
			FeedbackTextInputEditText.RequestFocus();
			FeedbackTextInputEditText.SetVisibility(false);
			SetSubmitButtonEnabled(false);
		}

		private void BindData()
		{
			RatingHeadingTextView.Text = RatingHeading;
			RatingSubHeadingTextView.Text = RatingSubHeading;
			FeedbackTextInputEditText.Hint = EnterFeedbackHint;
			SubmitButton.Text = Submit;
		}

		private void SetEventHandlers()
		{
			// Removing each handler before adding it keeps one subscription if this runs again for
			// the same views.
			SubmitButton.Click -= OnClickSubmitButton;
			SubmitButton.Click += OnClickSubmitButton;
			CloseMenu.Click -= OnClickCloseButton;
			CloseMenu.Click += OnClickCloseButton;
			RatingBar.RatingBarChange += UpdateRatingControls;
		}

		private void OnClickCloseButton(object sender, EventArgs e)
		{
			DimissDialog();
		}

		/// <summary>
		/// Example: with rating 2 and blank text, the dialog only closes; with 2 and text, the
		/// feedback is logged; with 4, the Play Store opens, whatever the text.
		/// </summary>
		private void OnClickSubmitButton(object sender, EventArgs e)
		{
			DimissDialog();
			if (_appRating <= AskForFeedbackTillRating && !string.IsNullOrWhiteSpace(FeedbackTextInputEditText.Text))
			{
				StoreFeedbackOnAppCenter();
			}
			else if (_appRating > AskForFeedbackTillRating)
			{
				AppEnvironment.Current.UserPromptService.UserMadeReview();
				NavigateTheUserToPlayStore();
			}
		}

		private void StoreFeedbackOnAppCenter()
		{
			var messageBox = Toast.MakeText(Application.Context, Resources.GetLocalizedString(Resource.String.Fullrateaapp_userFeedback), ToastLength.Short);
			messageBox.Show();

			// Sends the typed feedback to the analytics service as a UserFeedback event, with a
			// localized label.
			AppEnvironment.Current.Analytics.LogEvent(EventType.UserFeedback, Resources.GetLocalizedString(Resource.String.Fullrateaapp_rating), FeedbackTextInputEditText.Text);
		}

		private void SetSubmitButtonEnabled(bool isEnabled)
		{
			SubmitButton.Enabled = isEnabled;
		}

		private void UpdateRatingControls(object sender, EventArgs e)
		{
			_appRating = RatingBar.Rating;
			SetSubmitButtonEnabled(_appRating >= 0);
			// Example: 3 shows the feedback box, while 3.5 or 4 hides it and forces the soft
			// keyboard closed.
			var ratingEqualOrLessThanSpecifiedRating = _appRating >= 0 && _appRating <= AskForFeedbackTillRating;
			ChangeFeedbackEditTextVisibility(ratingEqualOrLessThanSpecifiedRating);
		}

		private void ChangeFeedbackEditTextVisibility(bool isVisible)
		{
			if (!isVisible)
			{
				SoftKeyboardHelper.HideSoftKeyboardForced(FeedbackTextInputEditText);
			}
			FeedbackTextInputEditText.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// TrySetResult does not throw if the task is already complete, so the close button and the
		/// cancel event can both call this.
		/// </summary>
		private void DimissDialog()
		{
			_dialog?.Hide();
			_dialog?.Dismiss();
			_dialog?.Dispose();
			_dialogTcs.TrySetResult(true);
		}

		private void NavigateTheUserToPlayStore()
		{
			try
			{
				// to launch rate app dialog of play store directly
				var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + AppEnvironment.Activity.BaseContext.PackageName));
				intent.SetFlags(ActivityFlags.NewTask);
				AppEnvironment.Activity.BaseContext.StartActivity(intent);
			}
			catch(Exception ex)
			{
				AppEnvironment.Current.Analytics.LogHandledException(ex);
			}
		}
	}
}
