/*
 * Dialog contract: start the dialog, expose a tag, and answer back-key and tap events with a bool.
 */
namespace PhototasticAndroid.Screens.CollageCreation.Dialogs
{
    public interface IDialogHandler
    {
        bool HandleBackKey();
        bool HandleTap();
        void StartDialog();
        string Tag { get; }
    }
}
