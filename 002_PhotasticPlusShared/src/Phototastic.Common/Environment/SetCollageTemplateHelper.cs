/*
 * Turns a template choice into navigation. A locked template sends the user to the subscription
 * purchase page, and one with variations goes to the variation picker. Any other template becomes
 * a new saved collage that is made current before the editor opens. AppState, navigation and
 * GridTemplates are read from CommonAppEnvironment.Current, so that must be published first.
 */
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common.CollageModel;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageStore.Templates;

namespace Phototastic.Common.Environment
{
    public static class SetCollageTemplateHelper
    {
        private static CommonAppEnvironment Environment => CommonAppEnvironment.Current;

        private static IPhototasticNavigationService NavigationService => Environment.NavigationService;
        private static AppState AppState => Environment.AppState;

        public static async Task CheckLockedAndSetCollageTemplateAndNavigate(bool isLocked, CollageTemplate collageTemplate)
        {
            if (isLocked)
            {
                var args = new PurchaseProductPageArguments(PurchaseProductOriginPage.CollageSelection);
                NavigationService.NavigateTo(NavigationPageType.SubscriptionPurchase, args);
            }
            else
            {
                AppState.SelectedCollageTemplate.SetSelectedTemplate(collageTemplate);
                // The template is stored as selected on both unlocked paths, before this branch.
                if (collageTemplate.Variations?.Any() ?? false)
                {
                    NavigationService.NavigateTo(NavigationPageType.CollageVariationSelection);
                }
                else
                {
                    CollageState collage = collageTemplate.CollageState;
                    await SetCurrentCollageState(collage);
                    NavigationService.NavigateTo(NavigationPageType.CollageCreation, collage);
                }
            }
        }

        public static async Task SetTemplateForNumberOfPhotos(int numPhotos)
        {
            var template = GetTemplateWithNPhotos(numPhotos);

            await SetCurrentCollageState(template.CollageState);
        }

        /// <summary>
        /// Converts the description to a collage state and saves it as a new collage under
        /// CollageStoreBaseFolder. Only then is it made current, which also restarts the undo
        /// history.
        /// </summary>
        public static async Task SetCurrentCollageState(this CollageState collage)
        {
            CollageState state = CollageDescriptionToCollageStateConverter.Convert(collage);
            await state.SaveAsNew(AppState.CollageStoreBaseFolder);
            AppState.CurrentCollage = state;
        }

        /// <summary>
        /// Prefers an all-rectangular template with exactly numPhotos tiles, then any template with
        /// that count. With none, 0 falls back to the first template and any other count to the
        /// last; for example, 7 with no 7-tile template gives the last in the list. GridTemplates
        /// must hold at least one template, or First/Last throws.
        /// </summary>
        public static CollageTemplate GetTemplateWithNPhotos(int numPhotos)
        {
            var allTemplates = CommonAppEnvironment.Current.GridTemplates;
            var templatesForNPhotos = allTemplates.Where(t => t.NumTiles == numPhotos).ToList();
            var templateWithSameNPhotos = templatesForNPhotos.FirstOrDefault(t => t.CollageState.IsAllPhotosRectangular);

            if (templateWithSameNPhotos != null)
            {
                return templateWithSameNPhotos;
            }
            if (!templatesForNPhotos.Any())
            {
                templatesForNPhotos = numPhotos == 0 ? allTemplates.Take(1).ToList() : new[] {allTemplates.Last()}.ToList();
            }
            return templatesForNPhotos.First();
        }
    }
}
