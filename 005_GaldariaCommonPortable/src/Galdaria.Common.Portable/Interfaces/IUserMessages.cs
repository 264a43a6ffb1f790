/*
 * Shows messages and dialogs to the user asynchronously, from errors and exceptions to OK/cancel
 * and yes/no questions whose answers come back as UserMessageResult.
 */
using System;
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.Interfaces
{
    /// <summary>
    /// Only two distinct values exist: Ok equals Positive, while Cancel and No both equal Negative,
    /// so testing a ShowYesNo answer against Cancel gives the same outcome as testing it against
    /// No.
    /// </summary>
    public enum UserMessageResult
    {
        Positive,
        Negative,
        Ok = Positive,
        Cancel = Negative,
        No = Negative
    }

    public interface IUserMessages
    {
        Task ShowErrorMessage(string error);

        /// <summary>
        /// Default message texts are constants compiled into each call site, so changing them
        /// affects only callers that are rebuilt.
        /// </summary>
        Task ShowException(Exception ex, string message = "Sorry, but an error occurred :(");

        Task ShowAndLogException(Exception ex, string message = "Sorry, but an error occurred :(");

        Task ShowInfoMessage(string info);

        Task ShowMessage(string message, string title);

        Task<UserMessageResult> ShowOkCancel(string message, string title);

        Task<UserMessageResult> ShowYesNo(string message, string title);

        Task ShowNoInternetAvailableMessage();


        Task ShowSomethingWentWrong(string text = "Sorry, but something went wrong :(");

        bool TryDismissCurrentDialog();
    }
}
