/*
 * Shows Android alert dialogs and exposes the user's choice as an awaitable task. Each dialog
 * completes a TaskCompletionSource from its button or cancel callbacks. TrySetResult is used, so
 * only the first callback sets the result. ShowDialog skips showing when the context is a
 * finishing Activity, and the callers then complete the task as if the dialog were cancelled.
 * While the input dialog is open it keeps its text field in the static InputEditText, and clears
 * it when the dialog ends.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Net;
using Android.Runtime;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using AlertDialog = Android.App.AlertDialog;
using Button = Android.Widget.Button;

using Galdaria.Common.Portable.Interfaces;
using Galdaria.Common.Portable.Resources;
using Phototastic.Common.Environment;
using Galdaria.Common.Platform.Extensions;

namespace Galdaria.Common.Platform.Helpers
{
    public class MessageBoxHelper
    {
        /// <summary>
        /// Holds the field of the input dialog that is currently open. A second input dialog
        /// replaces the reference, and it is set to null when the dialog ends.
        /// </summary>
        public static EditText InputEditText;

        /// <summary>
        /// Uses "error" as the caption and shows only the Ok button.
        /// </summary>
        public static async Task ShowError(Context context, string message)
        {
            await Show(context, message, "error", MessageBoxButton.Ok, "Ok", "Cancel");
        }

        public static async Task ShowOk(Context context, string message, string caption)
        {
            await Show(context, message, caption, MessageBoxButton.Ok, "Ok", "Cancel");
        }

        /// <summary>
        /// The dialog cannot be dismissed without a button. The positive button resolves to true
        /// and the negative one to false. The negative button exists only for OkCancel and YesNo,
        /// so with Ok the result is true once the dialog is shown. If the dialog is not shown, the
        /// result is false immediately.
        /// </summary>
        public static async Task<bool> Show(Context context, string message, string caption, MessageBoxButton button = MessageBoxButton.Ok,
    string positiveButtonText = "Ok", string negativeButtonText = "Cancel")
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle(caption);
            alert.SetMessage(message);
            alert.SetCancelable(false);
            alert.SetPositiveButton(positiveButtonText, (o, args) => tcs.TrySetResult(true));
            if (button == MessageBoxButton.OkCancel || button == MessageBoxButton.YesNo)
            {
                alert.SetNegativeButton(negativeButtonText, (o, args) => tcs.TrySetResult(false));
            }
            if (!ShowDialog(context, alert))
            {
                tcs.TrySetResult(false);
            }
            return await tcs.Task;
        }


        public static async Task<bool> ShowYesNo(Context context, string message, string title)
        {
            return await Show(context, message, title, MessageBoxButton.YesNo, AppResources.Yes, AppResources.No);
        }

        public static async Task<bool> ShowOkCancel(Context context, string message, string caption)
        {
            return await Show(context, message, caption, MessageBoxButton.OkCancel);
        }

        public static async Task<InputMessageBoxResult> ShowInputDialog(Context context, string title, bool isMultiline,
           string postiveButtonText, string prefilledText)
        {
            TaskCompletionSource<InputMessageBoxResult> tcs = new TaskCompletionSource<InputMessageBoxResult>();

            InputMessageBoxResult messageBoxResult = new InputMessageBoxResult();
            // Shared by back or outside cancellation, the negative button and the not-shown case.
            // It marks the result as cancelled, clears InputEditText and completes the task.
            void Cancelled()
            {
                messageBoxResult.IsCancel = true;
                InputEditText = null;
                tcs.TrySetResult(messageBoxResult);
            }

            AlertDialog.Builder dialog = new AlertDialog.Builder(context);
            dialog.SetTitle(title);
            // Unlike Show, this dialog can be dismissed with back or an outside touch, which runs
            // the cancel listener.
            dialog.SetCancelable(true);
            dialog.SetOnCancelListener(new CancelListener(() =>
            {
                SoftKeyboardHelper.HideSoftKeyboardForced(InputEditText);
                Cancelled();
            }));
            CommonAppEnvironment.Current.Analytics.LogEvent(EventType.Information, nameof(MessageBoxHelper), "DialogCreated");
            InputEditText = new EditText(context)
            {
                Text = prefilledText
            };
            InputEditText.SetSingleLine(!isMultiline);

            // The keyboard is toggled open only when the new field accepted focus.
            if (InputEditText.RequestFocus())
            {
                SoftKeyboardHelper.ShowHideKeyBoardForced(context);
            }

            FrameLayout container = new FrameLayout(context);
            // The field spans the dialog width, with an 8 dp top margin and 16 dp side margins
            // converted to pixels.
            FrameLayout.LayoutParams parms = new FrameLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            {
                TopMargin = DisplayUnitsHelper.DpToIntPixels(8),
                LeftMargin = DisplayUnitsHelper.DpToIntPixels(16),
                RightMargin = DisplayUnitsHelper.DpToIntPixels(16),
            };
            InputEditText.LayoutParameters = parms;
            container.AddView(InputEditText);

            dialog.SetView(container);
            dialog.SetPositiveButton(postiveButtonText,
               (sender, args) =>
               {
                   SoftKeyboardHelper.HideSoftKeyboardForced(InputEditText);
                   messageBoxResult.IsCancel = false;
                   // The text is read before InputEditText is cleared.
                   messageBoxResult.InputText = InputEditText?.Text;
                   InputEditText = null;
                   tcs.TrySetResult(messageBoxResult);
               });

            dialog.SetNegativeButton(AppResources.Cancel, (sender, args) =>
            {
                SoftKeyboardHelper.HideSoftKeyboardForced(InputEditText);
                Cancelled();
                // Releases the builder after the result has been set.
                dialog.Dispose();
            });

            if (!ShowDialog(context, dialog))
            {
                Cancelled();
            }
            return await tcs.Task;
        }

        /// <summary>
        /// Shows the dialog unless the context is an Activity that is finishing; any other context,
        /// including one that is not an Activity, counts as usable. Returns whether the dialog was
        /// shown.
        /// </summary>
        private static bool ShowDialog(Context context, AlertDialog.Builder alert)
        {

            if ((context as Activity)?.IsFinishing != true)
            {
                alert.Show();
                CommonAppEnvironment.Current.Analytics.LogEvent(EventType.Information, nameof(MessageBoxHelper), "Dialog Shown");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adapts an Action to Android's cancel listener interface, deriving from Java.Lang.Object
        /// so it can be passed to the Java dialog API.
        /// </summary>
        private class CancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
        {
            private readonly Action _onCancel;

            public CancelListener(Action onCancel)
            {
                _onCancel = onCancel;
            }

            public void OnCancel(IDialogInterface dialog)
            {
                _onCancel();
            }
        }

    }
}
