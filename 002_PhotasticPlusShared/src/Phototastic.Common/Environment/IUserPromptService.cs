/*
 * Records that the user made a review and decides whether to show the review prompt or restore
 * products.
 */
namespace Phototastic.Common.Environment
{
    public interface IUserPromptService
    {
        void UserMadeReview();
        bool CheckShouldShowReviewAppPrompt();
        bool CheckShouldRestoreProducts();
    }
}
