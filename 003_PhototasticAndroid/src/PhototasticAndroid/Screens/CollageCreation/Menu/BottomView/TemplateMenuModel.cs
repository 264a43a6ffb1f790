/*
 * Builds the layout style menu for the collage editor. It has one button, and what the button
 * opens depends on the kind of collage. For a design collage, the click opens a control of similar
 * fancy collages taken from the selected template's asset container. Otherwise, it opens a
 * similar-collages control that also receives the creation page given to the constructor. The list
 * is built when MenuButtons is first read.
 */
#region

using System.Collections.Generic;

using Android.App;


using PhototasticAndroid.Environment;
using PhototasticAndroid.Extensions;

using PhototasticAndroid.Screens.CollageCreation.Menu.AdjustControl;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using Galdaria.Common.Platform;

#endregion

namespace PhototasticAndroid.Screens.CollageCreation.Menu.BottomView
{
    public class TemplateMenu:MenuButtonsModel
    {
        /// <summary>
        /// Used only in the non-design branch, where it is passed to
        /// SimilarCollagesAdjustmentControl.
        /// </summary>
        private readonly IAndroidCollageCreationPage _collageCreationPage;
        private List<MenuButtonModel> _menuButtons;

        public override List<MenuButtonModel> MenuButtons => _menuButtons ?? GetMenuButtons();


        public TemplateMenu(MenuController menuController, IAndroidCollageCreationPage collageCreationPage)
            : base(menuController)
        {
            _collageCreationPage = collageCreationPage;
            MenuIndex = 1;
        }

        private List<MenuButtonModel> GetMenuButtons()
        {
            _menuButtons = new List<MenuButtonModel>();

            // IsDesignCollage is read only when the list is first built. Both branches give the
            // button the same localized label and differ only in what the click opens.
            if (CollageController.IsDesignCollage)
            {
                _menuButtons.Add(new MenuButtonModel()
                {
                    Text = AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.LayoutStyle),
                    ClickAction = OnStylesClick
                });
            }
            else
            {
                _menuButtons.Add(new MenuButtonModel()
                {
                    Text = AppEnvironment.Activity.Resources.GetLocalizedString(Resource.String.LayoutStyle),
                    ClickAction = () => ShowAdjustmentControl(new SimilarCollagesAdjustmentControl(MenuController.CollageController, _collageCreationPage))
                });
            }


            return _menuButtons;
        }

        private void OnStylesClick()
        {

            // The container name is read from the app state when the button is tapped, not when
            // the list is built, so it follows whichever template is selected at that moment. A
            // null SelectedCollageTemplate would throw at this point.
            ShowAdjustmentControl(
                        new SimilarFancyCollageAdjustmentControl(MenuController.CollageController,
                            AppEnvironment.Current.AppState.SelectedCollageTemplate.DesignSourceAssetContainerName)
                        {
                            MenuIndex = 3
                        }
                    );
        }
    }
}
