/*
 * Implements IUserMessages on Android, using MessageBoxHelper dialogs and toasts. A context getter
 * supplied at construction chooses the context on each call. It falls back to the application
 * context when the getter is null or returns null. ShowException and ShowAndLogException send
 * network-unavailable errors to a toast and other errors to a generic message dialog. Both the
 * message dialog and the toast are posted to the current activity's UI thread.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Phototastic.Common.Environment;
using Plugin.CurrentActivity;
using Galdaria.Common.Portable.Exceptions;
using Galdaria.Common.Portable.Interfaces;
using Galdaria.Common.Platform.Helpers;
using Phototastic.Common.Resources;

namespace PhototasticAndroid.Environment
{
    public class UserMessagesService : IUserMessages
    {
        private readonly Func<Context> _contextGetter;

        /// <summary>
        /// The getter is evaluated on every access, so it can return whichever activity is current
        /// at that moment.
        /// </summary>
        private Context Context => _contextGetter?.Invoke() ?? Application.Context;

        public UserMessagesService(Func<Context> contextGetter)
        {
            _contextGetter = contextGetter;
        }

        public async Task ShowErrorMessage(string error)
        {
            await MessageBoxHelper.ShowError(Context, error);
        }

        /// <summary>
        /// When ex is null, the default "something went wrong" text is shown and the message
        /// argument is not used.
        /// </summary>
        public async Task ShowException(Exception ex, string message = "Sorry, but an error occurred :(")
        {
            if (ex is NetworkNotAvailableException)
            {
                await ShowNoInternetAvailableMessage();
            }
            else if (ex != null)
            {
                await ShowSomethingWentWrong(message);
            }
            else
            {
                await ShowSomethingWentWrong();
            }
        }

        public async Task ShowAndLogException(Exception ex, string message = "Sorry, but an error occurred :(")
        {
            await ShowException(ex, message);
            // Logging happens after the message call completes, and ex is passed on even when it
            // is null.
            CommonAppEnvironment.Current.Analytics.LogHandledException(ex, nameof(ShowAndLogException));
        }

        public async Task ShowInfoMessage(string info)
        {
            await ShowMessage(info, AppResources.Info);
        }

        public async Task ShowMessage(string message, string title)
        {
            // The dialog is posted to the UI thread, so this method returns once the dialog is
            // queued rather than after the user closes it.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(
                async () => { await MessageBoxHelper.Show(Context, message, title, MessageBoxButton.Ok, "Ok", "Cancel"); });
        }

        public async Task ShowNoInternetAvailableMessage()
        {
            // The toast uses the resolved Context, while the UI thread comes from the current
            // activity.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(
                () => { Toast.MakeText(Context, AppResources.NoInternetPleaseTryAgain, ToastLength.Long).Show(); });
        }

        public async Task<UserMessageResult> ShowYesNo(string message, string title)
        {
            // A true result from the helper maps to Ok, and false maps to Cancel.
            return await MessageBoxHelper.ShowYesNo(Context, message, title) ? UserMessageResult.Ok : UserMessageResult.Cancel;
        }

        public async Task<InputMessageBoxResult> ShowInputDialog(string title, bool isMultiline, string postiveButtonText = "Ok", string prefilledText = "")
        {
            // Unlike the other dialogs, this one always uses the current activity instead of the
            // context getter.
            return await MessageBoxHelper.ShowInputDialog(CrossCurrentActivity.Current.Activity, title, isMultiline, postiveButtonText, prefilledText);
        }

        public async Task<UserMessageResult> ShowOkCancel(string message, string title)
        {
            return await MessageBoxHelper.ShowOkCancel(Context, message, title) ? UserMessageResult.Ok : UserMessageResult.Cancel;
        }

        public async Task ShowSomethingWentWrong(string text = "Sorry, but something went wrong :(")
        {
            await ShowMessage(text, "Sorry...");
        }

        public bool TryDismissCurrentDialog()
        {
            // No dialog is tracked here, so this always reports that nothing was dismissed.
            return false;
        }
    }
}
