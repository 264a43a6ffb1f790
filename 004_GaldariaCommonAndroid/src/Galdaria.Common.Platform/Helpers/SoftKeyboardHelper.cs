/*
 * Shows, hides or toggles the soft keyboard through the input method service of the application
 * context.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Galdaria.Common.Platform.Helpers
{
    public static class SoftKeyboardHelper
    {
        /// <summary>
        /// Fetched again on every use.
        /// </summary>
        private static InputMethodManager InputManager
        {
            get
            {
                return (InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
            }
        }

        public static void ShowSoftKeyboard(View input)
        {
            InputManager.ShowSoftInput(input, ShowFlags.Implicit);
        }

        public static void HideSoftKeyboard(View input)
        {
            // ImplicitOnly hides the keyboard only if it was not shown explicitly.
            InputManager.HideSoftInputFromWindow(input.WindowToken, HideSoftInputFlags.ImplicitOnly);
        }
        /// <summary>
        /// Skips a null view, and otherwise hides the keyboard however it was shown.
        /// </summary>
        public static void HideSoftKeyboardForced(View input)
        {
            if (input != null)
            {
                InputManager.HideSoftInputFromWindow(input.WindowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Toggles the keyboard: shows it if hidden, hides it if visible.
        /// </summary>
        public static void ShowHideKeyBoardForced(Context context)
        {
            InputManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
        }
    }
}
